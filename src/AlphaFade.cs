using UnityEngine;

/// <summary>
/// Pulses the alpha of the UISprite on its object: down by the add value each frame to the
/// minimum value, then back up to 1, over and over until it is removed.
/// </summary>
public class AlphaFade : MonoBehaviour
{
	private float minFadeValue = 0f;
	private float addFadeValue = 0f;
	private float alpha = 1f;
	private bool isFadeDown = true;
	private UISprite sprite = null;

	public void SetMinFadeValue(float value)
	{
		minFadeValue = value;
	}

	public void SetAddFadeValue(float value)
	{
		addFadeValue = value;
	}

	public void ResetSpriteAlpha()
	{
		alpha = 1f;
		isFadeDown = true;
		if (GetSprite() != null)
		{
			sprite.alpha = alpha;
		}
	}

	void Update()
	{
		if (GetSprite() == null)
		{
			return;
		}

		if (isFadeDown)
		{
			alpha -= addFadeValue;
			if (alpha <= minFadeValue)
			{
				alpha = minFadeValue;
				isFadeDown = false;
			}
		}
		else
		{
			alpha += addFadeValue;
			if (alpha >= 1f)
			{
				alpha = 1f;
				isFadeDown = true;
			}
		}
		sprite.alpha = alpha;
	}

	UISprite GetSprite()
	{
		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}
		return sprite;
	}
}
