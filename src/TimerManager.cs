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
            TimerInfo timer;
            if (!_Timers.TryGetValue(pair.Key, out timer) || timer != pair.Value)
                continue;
            timer._Remain -= Time.deltaTime;
            if (timer._Remain > 0)
                continue;
            _Timers.Remove(pair.Key);
            timer._CallBack();
        }
    }
}
