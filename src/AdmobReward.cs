/// <summary>
/// Reward player using the A_Admob type with base readiness and playback.
/// </summary>
public class AdmobReward : IRewardPlayer
{
	protected override EVVANOR.ADTYPE _Type => EVVANOR.ADTYPE.A_Admob;
}
