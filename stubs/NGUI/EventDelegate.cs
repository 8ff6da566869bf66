// Stand-in for NGUI's EventDelegate: a callback kept in a List<EventDelegate> (UIButton.onClick,
// UITweener.onFinished, UIProgressBar.onChange). Made from a delegate, or from a target and the
// name of a parameterless method on it, which is found by name when it runs (public or not, base
// classes included; a missing method logs "Could not find method" and does nothing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	[NonSerialized] Callback mCachedCallback;

	static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	/// <summary>A callback that has something to call.</summary>
	public bool isValid
	{
		get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	void Set(Callback call)
	{
		Clear();
		if (call == null) return;
		mCachedCallback = call;
		MonoBehaviour mb = call.Target as MonoBehaviour;
		if (mb != null)
		{
			mTarget = mb;
			mMethodName = call.Method.Name;
		}
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	public void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mCachedCallback = null;
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		string key = type.FullName + ":" + name;
		MethodInfo found;
		if (methods.TryGetValue(key, out found)) return found;
		for (Type t = type; t != null && found == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
				{
					found = m;
					break;
				}
			}
		}
		methods[key] = found;
		return found;
	}

	/// <summary>Runs the callback. Returns whether something was called.</summary>
	public bool Execute()
	{
		// a delegate made in code (a lambda or a method group) runs as it is
		if (mCachedCallback != null && (mTarget == null || mCachedCallback.Target == (object)mTarget))
		{
			if (mCachedCallback.Target is UnityEngine.Object && (UnityEngine.Object)mCachedCallback.Target == null) return false;
			mCachedCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;

		MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
		if (method == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}
		object result;
		try
		{
			result = method.Invoke(mTarget, null);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
			if (Engine.ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			return false;
		}
		IEnumerator routine = result as IEnumerator;
		if (routine != null && mTarget.gameObject.activeInHierarchy) mTarget.StartCoroutine(routine);
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback)
		{
			Callback call = (Callback)obj;
			if (call.Equals(mCachedCallback)) return true;
			MonoBehaviour mb = call.Target as MonoBehaviour;
			return mb != null && mTarget == mb && string.Equals(mMethodName, call.Method.Name);
		}
		EventDelegate del = obj as EventDelegate;
		if (del != null)
		{
			if (ReferenceEquals(del, this)) return true;
			if (mCachedCallback != null && del.mCachedCallback != null && mTarget == null && del.mTarget == null)
				return mCachedCallback.Equals(del.mCachedCallback);
			return mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName);
		}
		return false;
	}

	public override int GetHashCode() { return 0; }

	public override string ToString()
	{
		if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
		return mCachedCallback != null ? "[delegate]" : null;
	}

	// list helpers

	/// <summary>Runs every callback of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}

	/// <summary>Replaces the list's contents with this one callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Adds the callback unless the list already holds it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	/// <summary>Adds the delegate unless the list already holds an equal one.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(ev)) return;
		list.Add(ev);
	}
}
