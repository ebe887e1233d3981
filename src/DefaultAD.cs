/*
 * Plays ads with the A_Config type but checks readiness against A_Auto.
 */
using EVVANOR;

public class DefaultAD : IRewardPlayer
{
	protected override EVVANOR.ADTYPE _Type => EVVANOR.ADTYPE.A_Config;

	protected override bool IsRewardReaded()
	{
		return AdManager.Instance.IsRewardAdOk(EVVANOR.ADTYPE.A_Auto);
	}
}
