/*
 * Builds a row of heart icons under this object, alternating two prefabs, and tracks how many are
 * lit. RemoveLife fades out the last lit heart, AddLife fades in the next one, and SetLife(int)
 * sets every heart at once. Individual hearts can switch to poison or bleed sprites that blink
 * through an added AlphaFade, and SetLifeOriginal puts back the base sprite. The list is built
 * lazily by Init, from Start or from SetLife(int).
 */
using System;
using System.Collections;
using UnityEngine;

public class LifeManager : MonoBehaviour
{
	public GameObject m_LifeObject1;
	public GameObject m_LifeObject2;
	/// <summary>
	/// Number of hearts built; also the cap that AddLife clamps to.
	/// </summary>
	public int m_nMaxLife;
	public float m_fScale1;
	public float m_fScale2;
	public float m_fPosOffsetX;
	public float m_fPosOffsetY;
	public float m_fGap;

	private const float posX = 32.5f;
	private const float posY = -32.5f;
	private const float LIFE_MAX_WIDTH = 32.5f;
	private const float LIFE_MAX_HEIGHT = -32.5f;

	// 현재 두개의 객체를 오가며 설정이 불가능해서 추가함
	private const float gap_offsetX = 5;
	private const float gap_offsetY = 5;

	/// <summary>
	/// Count of lit hearts, starting from index 0; the last lit heart is at m_nCurrentLife - 1.
	/// </summary>
	private int m_nCurrentLife;
	private ArrayList m_LifeList;

    private const string poisonSpriteName = "HP4";
    private const string bleedingSpriteName = "HP3";

    /// <summary>
    /// Base sprites by heart index, alternating like the two prefabs; SetLifeOriginal ignores any
    /// index past these five entries.
    /// </summary>
    private string[] hpSpriteNameArray = new string[] { "HP2", "HP1", "HP2", "HP1", "HP2" };

    /// <summary>
    /// Init runs here or from SetLife(int), whichever comes first; AddLife and RemoveLife need the
    /// list to exist by then.
    /// </summary>
    private void Start()
	{
		if (null == m_LifeList)
		{
			Init();
		}
	}

	private void Init()
	{
		m_LifeList = new ArrayList();

		m_nCurrentLife = m_nMaxLife;
		InitLifeList(m_nCurrentLife);
	}

    public void SetLifeBlighted(int index)
    {
        SetLife(index, poisonSpriteName);
    }

    public void SetLifeBleed(int index)
    {
        SetLife(index, bleedingSpriteName);
    }

    public void SetLifeOriginal(int index)
    {
        if (index < 0 || index >= hpSpriteNameArray.Length)
            return;

        string spriteName = hpSpriteNameArray[index];
        SetLife(index, spriteName);
    }

    private void SetLife(int index, string spriteName)
    {
        if (index < 0 || index >= m_LifeList.Count)
            return;

        GameObject target = (GameObject)m_LifeList[index];

        // The first UISprite found, inactive ones included, is the one changed. The early return
        // keeps a sprite that is already applied from resetting its blink.
        UISprite[] sprArray = target.GetComponentsInChildren<UISprite>(true);
        UISprite uiSprite = null;
        if (sprArray != null && sprArray.Length > 0)
            uiSprite = sprArray[0];

        if (uiSprite != null)
        {
            if (spriteName.Equals(uiSprite.spriteName)) //이미 적용 중
                return;

            uiSprite.spriteName = spriteName;

            AlphaFade alphaFade = null;
            switch (spriteName)
            {
                // Poison and bleed hearts blink between 0.5 and full alpha in steps of 0.05; an
                // existing AlphaFade is kept rather than added twice.
                case bleedingSpriteName:
                case poisonSpriteName:
                    if (uiSprite.gameObject.GetComponent<AlphaFade>() == null)
                    {
                        alphaFade = uiSprite.gameObject.AddComponent<AlphaFade>();
                        alphaFade.SetMinFadeValue(0.5f);
                        alphaFade.SetAddFadeValue(0.05f);
                    }
                    break;
                default:
                    // Any other sprite name restores the sprite's alpha and removes the blink.
                    alphaFade = uiSprite.gameObject.GetComponent<AlphaFade>();
                    if (alphaFade != null)
                    {
                        alphaFade.ResetSpriteAlpha();
                        Destroy(alphaFade);
                    }
                    break;
            }

            // Resizes the widget to the new sprite's own size.
            uiSprite.MakePixelPerfect();
        }
    }

	public void RemoveLife()
	{
		// Removes the last lit heart: with 3 lit, heart 2 fades out and the count drops to 2.
		if (m_nCurrentLife <= 0 || m_nCurrentLife > m_LifeList.Count)
			return;

		GameObject item = (GameObject) m_LifeList[m_nCurrentLife - 1];
		m_nCurrentLife--;
		if (m_nCurrentLife < 0)
		{
			m_nCurrentLife = 0;
		}
		if (!item.activeSelf)
		{
			item.SetActive(true);
		}

		// The blink component is removed before the fade-out tween starts; the heart stays active
		// and only its alpha goes to 0.
		AlphaFade fadeObj = item.GetComponentInChildren<AlphaFade>();
		if (fadeObj != null)
		{
			Destroy(fadeObj);
		}

		TweenAlpha.Begin(item, 0.5f, 0f);
	}

	private void RemoveLifeTwFinish()
	{
		
	}

	public void SetLife(int life)
	{
		if (null == m_LifeList)
		{
			Init();
		}

		// Shows the first life hearts and hides the rest at once: life 2 of 5 leaves hearts 0 and
		// 1 at full alpha and hides hearts 2 to 4.
		if (life < 0 || life > m_LifeList.Count)
			return;
		
		GameObject aObject = null;
		UISprite aSprite = null;
		for (int iIdx = 0; iIdx < m_LifeList.Count; iIdx++)
		{
			aObject = (GameObject) m_LifeList[iIdx];
			aSprite = aObject.GetComponentsInChildren<UISprite>(true)[0];
			// A fade still running from RemoveLife or AddLife would otherwise overwrite the alpha set here.
			TweenAlpha fade = aObject.GetComponent<TweenAlpha>();
			if (fade != null) fade.enabled = false;
			if (life > iIdx)
			{
				aSprite.alpha = 1f;
				aObject.SetActive(true);
			}
			else
			{
				aSprite.alpha = 0f;
				aObject.SetActive(false);
			}
		}
		m_nCurrentLife = life;
	}

	/// <summary>
	/// Lights the heart just past the last lit one: with 2 lit, heart 2 fades in and the count
	/// becomes 3. That heart and the previous one return to base sprites, which drops any poison or
	/// bleed marks.
	/// </summary>
	public void AddLife()
	{
		if (m_nCurrentLife < 0 || m_nCurrentLife >= m_LifeList.Count)
		{
			return;
		}
		GameObject item = (GameObject) m_LifeList[m_nCurrentLife];

		if (!item.activeSelf)
		{
			item.SetActive(true);
		}

        if(m_nCurrentLife - 1 >= 0)
            SetLifeOriginal(m_nCurrentLife - 1);
        SetLifeOriginal(m_nCurrentLife);
		
		m_nCurrentLife++;
		if (m_nCurrentLife > m_nMaxLife)
		{
			m_nCurrentLife = m_nMaxLife;
		}

		TweenAlpha.Begin(item, 0.5f, 1f);
	}

	private void InitLifeList(int nLifeCount)
	{
		if (null == m_LifeList || nLifeCount < 0)
			return;
		
		m_LifeList.Clear();

		GameObject aLife = null;
		float valueX = 0;
		float offsetY = 0;
		// Lays hearts out left to right. Even indexes use the first prefab and scale, add
		// gap_offsetX and drop 8 units; odd indexes use the second prefab and scale. From index 1
		// on, each heart adds posX times its own scale plus m_fGap, so with both scales at 1 and a
		// gap of 2 the first three X offsets are 5, 39.5 and 79.
		for (int iIdx = 0; iIdx < nLifeCount; iIdx++)
		{
			float scale;
			if (iIdx % 2 == 0)
			{
				aLife = Instantiate(m_LifeObject1);
				scale = m_fScale1;

				valueX += gap_offsetX;

				//하트의 사이즈가 다른 관계로 추가되는 오프셋 값
				offsetY = -8;
			}
			else
			{
				aLife = Instantiate(m_LifeObject2);
				scale = m_fScale2;
				offsetY = 0;
			}
			
			if(iIdx != 0)
				valueX += posX*scale + m_fGap;

			// Because SetParent keeps local values, this translated position ends up as the
			// heart's offset from this object.
			aLife.transform.Translate(m_fPosOffsetX + valueX, m_fPosOffsetY + posY*scale + offsetY, 0);

			aLife.transform.SetParent(transform, false);
			aLife.transform.localScale = new Vector2(scale, scale);
			
			m_LifeList.Add(aLife);
		}
	}
}
