/// <summary>
/// How a rewarded ad request went.
/// </summary>
public enum RewardPlayResult
{
	Null,
	Error,
	ViableAndSuc,
	FallbackSuc,
	NofillAny,
	BETA,
}
