/*
 * Entry point for reward ads. Construction sets a DefaultAD with no fallback as the main player,
 * and PlayReward throws if that player was set to null.
 */
using System;
using System.Diagnostics;

public class RewardCtrl
{
	public IRewardPlayer _MainPlayer;

	public RewardCtrl() { Init(); }

	public void Init()
	{
		_MainPlayer = new DefaultAD();
	}

	public RewardPlayResult PlayReward(Action<bool> callback)
	{
		if (_MainPlayer == null)
			throw new Exception("MainPlayer空指针");

		return _MainPlayer.PlayReward(callback);
	}

	[Conditional("UNITY_EDITOR"), Conditional("Verbose")]
	static void TestLog(string message, string title = "RewardCtrl") { }
}
