using UnityEngine;

/// <summary>
/// Analytics of rewarded ads, recorded as charges: a request gives an order ID that the success
/// reports again.
/// </summary>
public static class GA_Helper
{
	private static int _OrderCount;

	public static string ChargeRequest(PlayRewardArgs args)
	{
		_OrderCount++;
		string orderID = string.Format("Reward_{0}_{1}", TimeHelp.NowTimeStampTicks, _OrderCount);
		Debug.Log(string.Format("GA ChargeRequest {0} {1}", orderID, args._EventValueID_Format));
		return orderID;
	}

	public static void ChargeSuccess(string orderID, PlayRewardArgs args)
	{
		Debug.Log(string.Format("GA ChargeSuccess {0} {1}", orderID, args._EventValueID_Format));
	}
}
