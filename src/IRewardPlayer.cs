/*
 * Base for reward ad players chained through fallbacks. PlayReward plays this player's own ad type
 * when it is viable and ready; otherwise it hands the request down the chain.
 */
using System;
using System.Diagnostics;
using EVVANOR;

/// <summary>播放激励视频接口</summary>
public abstract class IRewardPlayer
{
	protected abstract EVVANOR.ADTYPE _Type { get; }

	/// <summary>准备,失败,安装 任意一个失败的话,则执行FallBack播放</summary>
	public IRewardPlayer _FallBack { get; private set; }

	public void AddFallBack(IRewardPlayer fallback)
	{
		_FallBack = fallback;
	}

	[Conditional("UNITY_EDITOR"), Conditional("Verbose")]
	protected static void TestLog(string message, string title = "激励广告播放逻辑") { }

	public RewardPlayResult PlayReward(Action<bool> callback)
	{
		// When a fallback is set, the A_Auto check below is skipped at this level, and only the
		// last player in the chain reaches it. For example, with A falling back to B and neither
		// ready, it is B that tries A_Auto.
		if (IsViable() && IsRewardReaded())
		{
			PlayRewardAds(callback);
			return RewardPlayResult.ViableAndSuc;
		}
		else if (_FallBack != null)
		{
			return _FallBack.PlayReward(callback);
		}
		else if(AdManager.Instance.IsRewardAdOk(EVVANOR.ADTYPE.A_Auto))
		{
			AdManager.Instance.ShowRewardAd(callback, EVVANOR.ADTYPE.A_Auto);
			return RewardPlayResult.FallbackSuc;
		}
		return RewardPlayResult.NofillAny;
	}

	/// <summary>使用此广告是否可行</summary>
	public virtual bool IsViable()
	{
		return true;
	}

	/// <summary>奖励广告是否已经准备完毕</summary>
	protected virtual bool IsRewardReaded()
	{
		return AdManager.Instance.IsRewardAdOk(_Type);
	}

	/// <summary>播放奖励广告</summary>
	protected virtual void PlayRewardAds(Action<bool> callback)
	{
		AdManager.Instance.ShowRewardAd(callback, _Type);
	}
}
