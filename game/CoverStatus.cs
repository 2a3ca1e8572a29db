/// <summary>
/// The four cover states of an enemy; Program prints each change of EnemyCover.coverStatus,
/// starting from None.
/// </summary>
public enum CoverStatus
{
	None,
	Busy,
	Fire,
	Safe
}
