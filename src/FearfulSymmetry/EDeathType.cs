namespace FearfulSymmetry
{
	/// <summary>
	/// Its int value selects the death animation (the iDeathType animator parameter).
	/// </summary>
	public enum EDeathType
	{
		DEATH_NORMAL,
	}
}
