using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerData : ILocalData
{
    public List<string> studentTotal = new List<string>();
    public int starPoint;
    /// <summary>
    /// When the player left (paused or quit), 0 while playing.
    /// </summary>
    public int LeaveGameTimeStamp;

    public void OnReset()
    {
        studentTotal = new List<string>();
        starPoint = 0;
        LeaveGameTimeStamp = 0;
    }

    /// <summary>
    /// Seconds spent away since the player left, 0 when not away.
    /// </summary>
    public int GetLeaveGameTime()
    {
        if (LeaveGameTimeStamp <= 0)
            return 0;
        return Mathf.Max(0, TimeHelp.NowTimeStampTicks - LeaveGameTimeStamp);
    }
}
