/// <summary>
/// The afflictions a character can suffer. None and NONE both mean no affliction.
/// </summary>
public class Debuff
{
	public enum E_Debuff
	{
		None = 0,
		NONE = 0,
		CanX,
		Blighted,
		Bleeding
	}
}
