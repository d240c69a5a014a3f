using UnityEngine;

/// <summary>
/// The stamina bar: the bar sprite's x scale follows the value (its prefab x scale is the full
/// bar), and its colour shows the state: normal, warning below the run value, red when empty.
/// </summary>
public class SteminaManager : MonoBehaviour
{
	[SerializeField] private UISprite bar;
	[SerializeField] private Color normalColor = Color.white;
	[SerializeField] private Color switchingColor = new Color(1f, 0.6f, 0f, 1f);
	[SerializeField] private Color redColor = Color.red;

	private float fullScaleX = -1f;
	private int maxValue;
	private float minValue;

	public void Init(int curValue, int maxValue, float minValue, int runValue)
	{
		if (fullScaleX < 0f)
		{
			fullScaleX = bar.transform.localScale.x;
		}
		this.maxValue = maxValue;
		this.minValue = minValue;

		UpdateValue(curValue);
		if (curValue <= minValue)
		{
			SetBarRed();
		}
		else if (curValue < runValue)
		{
			SetBarSwitching();
		}
		else
		{
			SetBarNormal();
		}
	}

	public void UpdateValue(int value)
	{
		float rate = Mathf.Clamp01((value - minValue) / (maxValue - minValue));
		Vector3 scale = bar.transform.localScale;
		bar.transform.localScale = new Vector3(fullScaleX * rate, scale.y, scale.z);
	}

	public void SetBarRed()
	{
		bar.color = redColor;
	}

	public void SetBarSwitching()
	{
		bar.color = switchingColor;
	}

	public void SetBarNormal()
	{
		bar.color = normalColor;
	}
}
