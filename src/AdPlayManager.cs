/*
 * Coordinates rewarded-ad playback on top of a reward controller. PlayReward asks the controller
 * to play and, when a play starts, stores the request in one shared slot. A platform callback
 * later marks that request watched, reports the charge, broadcasts PlayRewardSuc and runs the
 * caller's callback before clearing the slot. Init must run before PlayReward because it creates
 * the controller. Feed ads are skipped while the static free flag is set.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EVVANOR;

public class AdPlayManager : Singleton<AdPlayManager>
{
	/// <summary>
	/// When true, both feed-ad methods return without calling the ad manager.
	/// </summary>
	public static bool IsExpressFeedFree;
	
	private bool _Inited = false;
	/// <summary>
	/// True from a successful play start until the bonus is granted or a later play fails; only one
	/// pending request is tracked at a time.
	/// </summary>
	public bool IsPlayingAD
	{
		get { return _CurrentRewardInfo != null; }
	}

	private AdPlayInfo _CurrentRewardInfo;
	private RewardCtrl _RewardCtrl;

	public AdPlayDatas _Datas
	{
		get { return Singleton<LocalDataCtrl>.Instance._AdPlayDatas; }
	}

	public void Init()
	{
		// Repeat calls return here, so the SDK init, close handler and controller are set up once.
		// The remote config result is applied only when the request succeeds.
		if (_Inited)
			return;

		_Inited = true;
		
		EVVANOR.EVVANOR.Instance.Init(UIRoot.Instance.m_Canvas);
		AdManager.OnRewardClose = () => EventCentre.Broadcast(GameEventType.RewardClosed_Noargs);
		_RewardCtrl = new RewardCtrl();
		
		string url = "http://www.sdk-config.example/api/get_sdk_setting_arod.php";
		HttpRequest.Instance.Request(url, (isSuc, request) =>
		{
			if (isSuc)
			{
				AdRandomCtr.InitRandomConfig(request.text);
			}
		});
	}
	
	#region Banner

	public void ShowBannerAd()
	{
	}

	public void HideBannerAd()
	{
	}

	#endregion

	#region 自渲染(原生模板)信息流广告
	public void ShowExpressFeedAd()
	{
		if(IsExpressFeedFree)
			return;
		
		AdManager.Instance.ShowExpressFeedAd();
	}
	
	public void HideExpressFeedAd()
	{
		if(IsExpressFeedFree)
			return;
		
		AdManager.Instance.HideExpressFeedAd();
	}
	#endregion

	#region Reward
	
	public static void TestLog(string message, string title = "Reward")
	{
	}
	public static void TestLogError(string message, string title = "Reward")
	{
		Debug.Log(string.Format("{0}Error : {1}", title, message));
	}

	/// <summary>
	/// Reward平台回调
	/// </summary>
	private Action<bool> PlatformCallBack()
	{
		// The delegate ignores its flag argument, so any invocation is treated as a completed
		// watch. It does nothing when no request is pending or the pending request has no args.
		return (flag) =>
		{
			if (_CurrentRewardInfo == null || _CurrentRewardInfo.args == null)
				return;
			TestLog(string.Format("广告收到回调 【{0}】", _CurrentRewardInfo.args.GetValueFormatLanguage(MultiLanguageType.Chinese)));
			SetRewardComplete();
		};
	}


	
	public void PlayReward(Action callBack, PlayRewardArgs args)
	{
		if (callBack == null || args == null)
		{
			TestLogError("invoke callback/args null ptr");
			return;
		}


		TestLog("播放广告-调用开始");
		var result = _RewardCtrl.PlayReward(PlatformCallBack());

		//播放Beta广告
		bool playBeta = false;

		// Only FallbackSuc, ViableAndSuc and BETA set playBeta. Null, Error and NofillAny fall
		// through to clearing the pending slot.
		switch (result)
		{
			case RewardPlayResult.Null:
				Debug.LogError("播放广告-Result==Null");
				break;
			case RewardPlayResult.Error:
				Debug.LogError("播放广告-遇到错误");
				break;
			case RewardPlayResult.FallbackSuc:
				TestLog("播放广告-成功-自动选取可播放广告");
				playBeta = true;
				break;
			case RewardPlayResult.ViableAndSuc:
				TestLog("播放广告-成功");
				playBeta = true;
				break;
			case RewardPlayResult.NofillAny:
				TestLog("播放广告-事件-无广告填充");
				UIRoot.Instance.NoAdFill();
				EventCentre.Broadcast(GameEventType.RewardNotFill, args);
				break;
			case RewardPlayResult.BETA:
				playBeta = true;
				// BETA triggers completion itself after 0.1 seconds; appending Time.time gives
				// each timer its own name.
				TimerManager.Instance.AddTimer("BetaReward_" + Time.time, 0.1f,
					() => { PlatformCallBack().Invoke(true); });
				break;
		}

		if (playBeta)
		{
			
			// An earlier pending request is only logged, then replaced by the new one.
			if (_CurrentRewardInfo != null)
			{
				TestLog(string.Format("警告:存在未处理rwd, Name:{0} ,isComplete:{1}",
					_CurrentRewardInfo.args.GetValueFormatLanguage(MultiLanguageType.Chinese),
					_CurrentRewardInfo.adWatchedComplete));
			}

			// The order id is kept with the request so the matching ChargeSuccess can be reported
			// on completion.
			string ordId = GA_Helper.ChargeRequest(args);
			_CurrentRewardInfo = new AdPlayInfo(callBack, ordId, args);
			TestLog("播放广告-事件-开始播放广告");
			EventCentre.Broadcast(GameEventType.StartPlayReward, args);
		}
		else
		{
			TestLog("播放广告-失败-清除_CurrentRewardInfo ");
			_CurrentRewardInfo = null;
		}
	}

	
	private void SetRewardComplete()
	{
		if (_CurrentRewardInfo != null)
		{
			TestLog("SetRewardComplete");
			_CurrentRewardInfo.adWatchedComplete = true;
			GetRewardBonusFromInfo();
		}
		else
		{
			Debug.LogError("Null Cur Ad Info");
		}
	}

	private void GetRewardBonusFromInfo()
	{
		TestLog("GetRewardBonusFromInfo");
		if (_CurrentRewardInfo == null)
			return;
		// Together these checks make a call after the slot is cleared, or before the watch is
		// complete, a no-op.
		if (!_CurrentRewardInfo.adWatchedComplete)
			return;
		TestLog(string.Format("获得Reward奖励 , Name:{0}",
			_CurrentRewardInfo.args.GetValueFormatLanguage(MultiLanguageType.Chinese)));

		///调用
		var args = _CurrentRewardInfo.args;
		var orderID = _CurrentRewardInfo.orderID;
		var callBack = _CurrentRewardInfo.callBack;

		if (args != null)
		{
			TestLog("播放广告-事件-广告播放成功");
			// ChargeSuccess is skipped for a null or empty order id, but the success event still
			// fires.
			if (!string.IsNullOrEmpty(orderID))
				GA_Helper.ChargeSuccess(orderID, _CurrentRewardInfo.args);
			EventCentre.Broadcast(GameEventType.PlayRewardSuc, args);
		}

		if (callBack != null)
		{
			TestLog("=====执行回调方法=====");
			callBack();
		}

		// Clearing last means IsPlayingAD is still true while the caller's callback runs.
		_CurrentRewardInfo = null;
	}
	
	#endregion
	
}
