using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour, ICoroutineManager
{
	private static CoroutineManager m_Instance;

	/// <summary>协程管理器接口</summary>
	public static ICoroutineManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
			}

			return m_Instance;
		}
	}

	private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

	/// <summary>启动协程</summary>
	/// <param name="name">协程名</param>
	/// <param name="action">协程执行体</param>
	public void AddCoroutine(string name, IEnumerator action)
	{
		// Starting under a name already in use stops the older coroutine first, keeping one
		// coroutine per name.
		RemoveCoroutine(name);
		Coroutine routine = StartCoroutine(action);
		m_Coroutines.Add(name, routine);
	}
	/// <summary>停止协程</summary>
	/// <param name="name">协程名</param>
	public void RemoveCoroutine(string name)
	{
		Coroutine routine;
		if (m_Coroutines.TryGetValue(name, out routine))
		{
			if (null != routine)
				base.StopCoroutine(routine);
			m_Coroutines.Remove(name);
		}
	}

	/// <summary>
	/// 延时开始执行Action
	/// </summary>
	/// <param name="Frame">可等待的帧数</param>
	/// <param name="Action">延时执行的函数</param>
	public void DelayStart(int Frame, Action Action)
	{
		StartCoroutine(Delay(Frame, Action));
	}
	/// <summary>
	/// 延时开始执行Action
	/// </summary>
	/// <param name="Time">可等待的时间/秒</param>
	/// <param name="Action">延时执行的函数</param>
	public void DelayStart(float Time, Action Action)
	{
		StartCoroutine(Delay(Time, Action));
	}

	/// <summary>
	/// 延时开始执行Action
	/// </summary>
	/// <param name="Time">可等待的时间/秒</param>
	/// <param name="Action">延时执行的函数</param>
	public void DelayStart(string keyName, float Time, Action Action)
	{
		// The entry is removed before the action runs, so the action may schedule a new task under
		// the same key.
		void OnDelayFinished()
		{
			m_Coroutines.Remove(keyName);
			Action();
		}
		var name = keyName;
		// Add throws if the key is already running, before the delay starts; unlike AddCoroutine
		// this overload does not replace it.
		m_Coroutines.Add(name, null);
		m_Coroutines[name] = StartCoroutine(Delay(Time, OnDelayFinished));
	}

	IEnumerator Delay(int Frame, Action Action)
	{
		// A frame count of zero or less runs the action on the first step, without waiting a
		// frame.
		for (int i = 0; i < Frame; i++)
			yield return null;
		Action();
	}

	IEnumerator Delay(float Time, Action Action)
	{
		yield return new WaitForSeconds(Time);
		Action();
	}
}
