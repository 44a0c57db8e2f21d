// Stand-in for the game engine (UnityEngine): scripts, coroutines and timed calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt = -1f;
		internal int frame;
		internal bool endOfFrame, done;
		internal Coroutine waitingFor;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();
		public bool useGUILayout = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var method = Scene.FindMethod(GetType(), methodName, value);
			// A name with no matching method makes this line throw a NullReferenceException in
			// this stub, where Unity logs that the coroutine couldn't be started.
			IEnumerator routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			return StartCoroutine(routine, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Scene.Step(co);
			return co;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.methodName == methodName).ToList()) Scene.EndCoroutine(co);
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.Where(c => c.stack.Contains(routine)).ToList()) Scene.EndCoroutine(co);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) Scene.EndCoroutine(routine); }
		public void StopAllCoroutines() { foreach (Coroutine co in coroutines.ToList()) Scene.EndCoroutine(co); }

		public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.Key == methodName); }
	}
}
