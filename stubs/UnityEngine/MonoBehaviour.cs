// Stand-in for UnityEngine.MonoBehaviour: coroutines on scaled time, Invoke and InvokeRepeating, print.
// The life-cycle messages (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy) are sent by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal string methodName;
		internal double resumeAt;
		internal int resumeFrame;
		internal Coroutine waitingFor;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
		[NonSerialized] internal List<Invocation> invocations = new List<Invocation>();

		internal class Invocation
		{
			public string method;
			public double at;
			public float repeat;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			// A name with no matching method throws here, where Unity only logs that the coroutine
			// couldn't be started.
			object routine = GetType().GetMethod(methodName, Engine.AnyInstance, null, Type.EmptyTypes, null).Invoke(this, null);
			return Start((IEnumerator)routine, methodName);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object routine = GetType().GetMethod(methodName, Engine.AnyInstance).Invoke(this, new object[] { value });
			return Start((IEnumerator)routine, methodName);
		}

		/// <summary>
		/// Unity refuses to start a coroutine on an inactive game object and logs an error; this
		/// stub has no such check.
		/// </summary>
		Coroutine Start(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { routine = routine, methodName = methodName };
			coroutines.Add(c);
			Engine.Step(this, c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.methodName == methodName) c.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines) c.done = true;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { method = methodName, at = Time.now + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
