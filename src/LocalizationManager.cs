using UnityEngine;

/// <summary>
/// Sets up the current language.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	/// <summary>
	/// Takes the saved language option, or the system language: a GoogleLanguages.Language value, whose
	/// order E_Languege follows.
	/// </summary>
	public void Init()
	{
		ApplicationManager.forceLanguege = (ApplicationManager.E_Languege)DataManager.Instance.GetLanguageValue();
	}
}
