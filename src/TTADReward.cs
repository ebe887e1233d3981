/// <summary>
/// Reward player for A_TTAd, limited by a stored play count. It stays viable while the count is at
/// most 20, and each play increments and saves that count.
/// </summary>
public class TTADReward : IRewardPlayer
{
	const int _Limit = 20;

	protected override EVVANOR.ADTYPE _Type => EVVANOR.ADTYPE.A_TTAd;

	/// <summary>可行则返回true，不可行返回false</summary>
	public override bool IsViable()
	{
		return Singleton<AdPlayManager>.Instance._Datas._TTAdPlayTimes <= _Limit;
	}

	protected override void PlayRewardAds(System.Action<bool> callback)
	{
		base.PlayRewardAds(callback);
		// 数据操作
		Singleton<AdPlayManager>.Instance._Datas._TTAdPlayTimes ++;
		Singleton<LocalDataCtrl>.Instance.SaveAdPlayDatas();
		UnityEngine.Debug.Log($"TTAD {Singleton<AdPlayManager>.Instance._Datas._TTAdPlayTimes}");
	}
}
