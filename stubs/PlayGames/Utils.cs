// Stand-in for the Prime31 Utils helper: logObject prints an object, lists and dictionaries item by item.
using System.Collections;
using UnityEngine;

namespace Prime31 {
	public static class Utils {
		public static void logObject(object obj)
		{
			IDictionary dictionary = obj as IDictionary;
			IEnumerable list = obj as IEnumerable;
			if(dictionary != null)
			{
				foreach(DictionaryEntry entry in dictionary)
					Debug.Log(entry.Key + ": " + entry.Value);
			}
			else if(list != null && !(obj is string))
			{
				foreach(object item in list)
					Debug.Log("" + item);
			}
			else
			{
				Debug.Log("" + obj);
			}
		}
	}
}
