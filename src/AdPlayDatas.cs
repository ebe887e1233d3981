/*
 * Serializable counter of TT ad plays with the stamp of its last reset. OnReset, or CheckPassDay
 * finding a new day, zeroes the count and restamps it.
 */
using UnityEngine;
using System;

[Serializable]
public class AdPlayDatas : ILocalData, ISerializationCallbackReceiver
{
	public int _LastInitStamp;	// 上一次计算时间
	public int _TTAdPlayTimes;	// TT广告播放次数

	public AdPlayDatas() { }

	public void OnReset()
	{
		ResetValues();
	}

	void ResetValues()
	{
		Debug.Log("TTAD, 重置次数");
		_TTAdPlayTimes = 0;
		_LastInitStamp = TimeHelp.NowTimeStampTicks;
	}

	public void CheckPassDay()
	{
		int lastStamp = TimeHelp.GetStampDay(_LastInitStamp);
		int currentStamp = TimeHelp.GetStampDay(TimeHelp.NowTimeStampTicks);
		Debug.Log($"ad pass day, 本次={currentStamp} 上一次={lastStamp}");
		// Only a later day resets the count. The same day or an earlier one keeps it.
		if(currentStamp > lastStamp) {
			ResetValues();
		}
	}

	public void OnAfterDeserialize() { }

	public void OnBeforeSerialize() { }
}
