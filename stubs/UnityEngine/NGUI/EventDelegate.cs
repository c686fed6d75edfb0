// Stand-in for NGUI's EventDelegate: a call bound to a method of a behaviour (any access level),
// with no argument or with the value of a component's (or static) property read when it runs. The
// prefab and scene loader builds them with FromBinding.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	MonoBehaviour m_rTarget;
	string m_strMethod, m_strProperty;
	Component m_rArgSource;

	public static EventDelegate FromBinding(MonoBehaviour rTarget, string strMethod, Component rArgSource, string strProperty)
	{
		return new EventDelegate { m_rTarget = rTarget, m_strMethod = strMethod, m_rArgSource = rArgSource, m_strProperty = strProperty };
	}

	public static void Execute(List<EventDelegate> rList)
	{
		if (rList == null) { return; }
		for (int i = 0; i < rList.Count; ++i) { rList[i]?.Execute(); }
	}

	public void Execute()
	{
		if (m_rTarget == null) { return; }
		object[] rArgs = string.IsNullOrEmpty(m_strProperty) ? new object[0] : new[] { Read() };
		MethodInfo rMethod = Find(m_rTarget.GetType(), t => t.GetMethods(All).FirstOrDefault(m => m.Name == m_strMethod && m.GetParameters().Length == rArgs.Length))
			?? throw new MissingMethodException(m_rTarget.GetType().Name, m_strMethod);
		try { rMethod.Invoke(m_rTarget, rArgs); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}

	object Read()
	{
		Type rType = m_rArgSource.GetType();
		PropertyInfo rProperty = Find(rType, t => t.GetProperty(m_strProperty, All | BindingFlags.Static)) ?? throw new MissingMemberException(rType.Name, m_strProperty);
		return rProperty.GetValue(m_rArgSource);
	}

	static T Find<T>(Type rType, Func<Type, T> rLookup) where T : class
	{
		for (; rType != null; rType = rType.BaseType)
		{
			T rFound = rLookup(rType);
			if (rFound != null) { return rFound; }
		}
		return null;
	}
}
