/// <summary>
/// The languages of the text tables.
/// </summary>
public class GoogleLanguages
{
	public enum Language
	{
		eEN,
		eKO,
		eRU,
		eFR,
		eTH,
		eCN,
		eJP,
		eTU,
		eSP
	}
}
