using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a keyed callback once after its delay; adding a key that is still waiting replaces it.
/// </summary>
public class TimerManager : MonoSingleton<TimerManager>
{
    private class TimerInfo
    {
        public float _Remain;
        public Action _CallBack;
    }

    private Dictionary<string, TimerInfo> _Timers = new Dictionary<string, TimerInfo>();

    public void AddTimer(string key, float seconds, Action callBack)
    {
        _Timers[key] = new TimerInfo() { _Remain = seconds, _CallBack = callBack };
    }

    void Update()
    {
        // A snapshot, since a callback may add or replace timers.
        foreach (var pair in new List<KeyValuePair<string, TimerInfo>>(_Timers))
        {
            pair.Value._Remain -= Time.deltaTime;
            if (pair.Value._Remain > 0)
                continue;
            if (_Timers.TryGetValue(pair.Key, out TimerInfo current) && current == pair.Value)
                _Timers.Remove(pair.Key);
            pair.Value._CallBack();
        }
    }
}
