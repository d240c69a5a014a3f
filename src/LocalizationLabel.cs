using UnityEngine;

/// <summary>
/// Adapts a label to the current language: its UILabel shows the text of textId whenever it is enabled.
/// </summary>
public class LocalizationLabel : MonoBehaviour
{
	[SerializeField]
	private string textId;

	/// <summary>
	/// Whether this label sets its own font size for the language, as a title or as content text.
	/// </summary>
	[SerializeField]
	private bool isSettingFontSize;

	[SerializeField]
	private bool isTitle;

	void OnEnable()
	{
		UILabel label = GetComponent<UILabel>();

		if (!string.IsNullOrEmpty(textId))
		{
			label.text = DBRoader.Instance.GetText(textId);
		}

		if (isSettingFontSize)
		{
			float size = GetFontSize();
			label.transform.localScale = new Vector3(size, size, 1);
		}
	}

	float GetFontSize()
	{
		SettingManager.FontSize fontSize = SettingManager.FontSizeInstance;

		switch (ApplicationManager.forceLanguege)
		{
		case ApplicationManager.E_Languege.Korean:
			return isTitle ? fontSize.KorSizeTitleText : fontSize.KorSizeContentText;
		case ApplicationManager.E_Languege.Russian:
			return isTitle ? fontSize.RsnSizeTitleText : fontSize.RsnSizeContentText;
		default:
			return isTitle ? fontSize.EngSizeTitleText : fontSize.EngSizeContentText;
		}
	}

	public bool CheckSettingFontSize()
	{
		return isSettingFontSize;
	}
}
