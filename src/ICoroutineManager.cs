/*
 * Contract for named coroutines and delayed actions; an int delay binds to the frame overload of
 * DelayStart, a float one to seconds.
 */
using System;
using System.Collections;

/// <summary>协程管理器接口</summary>
public interface ICoroutineManager
{
    void AddCoroutine(string name, IEnumerator action);

    void RemoveCoroutine(string name);

    void DelayStart(int Frame, Action Action);

    void DelayStart(float Time, Action Action);

    void DelayStart(string keyName, float Time, Action Action);
}
