// Stand-in for the NGUI UIButton: a click calls the method named in its On Click entry on the target, as NGUI does.
using System;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public MonoBehaviour target;
	public string method;

	public void OnClick()
	{
		if(target == null || string.IsNullOrEmpty(method))
			return;
		MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if(info == null)
		{
			Debug.Log("UIButton " + name + ": " + target.GetType().Name + " has no method " + method + "()");
			return;
		}
		info.Invoke(target, null);
	}
}
