namespace FearfulSymmetry
{
	/// <summary>
	/// Characters as bit flags, so a selection or a save mask can hold several of them.
	/// </summary>
	[System.Flags]
	public enum ECharacters
	{
		CHAR_NONE = 0,
		CHAR_HERO = 1 << 0,
		CHAR_DOPPELGANGER = 1 << 1,
		CHAR_NULAN = 1 << 2,
		CHAR_HAIM = 1 << 3,
		CHAR_ENEMYGUARDIAN = 1 << 4,
		CHAR_ANY = CHAR_HERO | CHAR_DOPPELGANGER | CHAR_NULAN | CHAR_HAIM,
	}
}
