/*
 * Plays a short damage animation built from this object's children. Start puts the first three
 * children in one group and the rest in a second, and gathers the UIAnchor-tagged children of
 * MainGameUI as positions. StartDamagedEffect picks a random position and group, then
 * ContinueDamagedEffect instantiates the group's entries one after another, 0.01 s apart, each
 * replacing the previous copy. The third entry fades and grows, and StopDamage destroys it after
 * the computed display time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamagedEffectParts : MonoBehaviour
{	
	private const float ZOrder = -50;
	public float ScaleValue;
	public float ScaleingTime;  
	public float OpacityTime;  
	public float StopTime;

	//카운트 1-3
	private ArrayList DamagedEffectPartsList_1;
	
	//카운트 4-8
	private ArrayList DamagedEffectPartsList_2;
	
	private ArrayList SelectedDamagedEffectPartsList;

	private ArrayList DamagedEffectPositionList;

	private Transform m_SelectedEffectPart;

	private float m_fDisplayTime;
	private int m_nEffectCount;
	private const int MAX_EFFECT_GROUP_COUNT = 2;
	private const int MAX_EFFECT_COUNT = 3;	
	private int nCurrentIndex;
	
	private Transform m_SelecetedEffectPosition;

	private void Start()
	{		
		DamagedEffectPartsList_1 = new ArrayList();
		DamagedEffectPartsList_2 = new ArrayList(); 
		
		DamagedEffectPositionList = new ArrayList();
		var mainGameUi = GameObject.FindGameObjectWithTag("MainGameUI");
		for (int i = 0, listCnt = mainGameUi.transform.childCount; i < listCnt; i++) 
		{
			if( "UIAnchor" == mainGameUi.transform.GetChild(i).transform.tag)
			{
				DamagedEffectPositionList.Add(mainGameUi.transform.GetChild(i));
			}
		}

		m_nEffectCount = transform.childCount;
		for(int i=0;i<m_nEffectCount;i++)
		{
			if( i>=0 && i<MAX_EFFECT_COUNT)
			{
				DamagedEffectPartsList_1.Add(transform.GetChild(i));
			}else{
				DamagedEffectPartsList_2.Add(transform.GetChild(i));
			}
		}
	}

	private void Update()
	{		
		
	}

	public void ContinueDamagedEffect()
	{
		// Once the index reaches MAX_EFFECT_COUNT it wraps to 0 and returns, so a call after the
		// last entry plays nothing.
		if(nCurrentIndex < 0 || nCurrentIndex >= MAX_EFFECT_COUNT)
		{
			nCurrentIndex = 0;
			return;
		}
		if(null != m_SelectedEffectPart)
		{
			StopDamagedEffect(); 
		}
		// Only indices 0 to 2 are reached, so at most three entries of either group play.
		m_SelectedEffectPart = Instantiate((Transform)SelectedDamagedEffectPartsList[nCurrentIndex]);
		if(null == m_SelectedEffectPart)
		{
			return;
		}
		m_SelectedEffectPart.gameObject.SetActive(true);
		m_SelectedEffectPart.transform.SetParent(m_SelecetedEffectPosition.transform);
		
		// Centres the copy on the chosen anchor at z -50.
		m_SelectedEffectPart.gameObject.transform.localPosition = new Vector3(0f, 0f, ZOrder);
		
		// Entries 0 and 1 chain to the next after 0.01 s. Entry 2 fades, scales by ScaleValue and
		// schedules its own removal.
		if(nCurrentIndex < (MAX_EFFECT_COUNT-1))
		{
			StartCoroutine("ConitnueDamage", 0.01f);
		}else{
			Vector3 originalScale = m_SelectedEffectPart.gameObject.transform.localScale;
			TweenAlpha.Begin(m_SelectedEffectPart.gameObject, ScaleingTime, 0.0f);
			TweenScale.Begin(m_SelectedEffectPart.gameObject, OpacityTime, new Vector3(originalScale.x * ScaleValue, originalScale.y * ScaleValue, originalScale.z * ScaleValue));

			float fWaitTime = 0.0f;
			// The wait takes the smaller of OpacityTime and ScaleingTime, then adds StopTime, e.g.
			// 0.5 and 1.2 with StopTime 0.3 gives 0.8 s.
			if(OpacityTime > ScaleingTime)
			{
				fWaitTime = ScaleingTime;
			}else{
				fWaitTime = OpacityTime;
			}
			
			m_fDisplayTime = fWaitTime + StopTime;
			StartCoroutine("StopDamage");
		}
		nCurrentIndex++;
	}

	public void StartDamagedEffect() 
	{
		nCurrentIndex = 0;
		StopDamagedEffect(); 
		
		GameObject mainGameUi = GameObject.FindGameObjectWithTag("MainGameUI"); 
		int nPositionCount = 0;
		
		if(null != mainGameUi)
		{
			nPositionCount = DamagedEffectPositionList.Count;				
		}
		
		// Random.Range with int bounds excludes the upper bound, so this gives 0 to Count-1.
		int positionIndex = Random.Range(0, nPositionCount);
		m_SelecetedEffectPosition = (Transform)DamagedEffectPositionList[positionIndex]; 
		
		// Gives 0 or 1, because the int upper bound is exclusive.
		int nGroupIndex = Random.Range(0, MAX_EFFECT_GROUP_COUNT);
		switch (nGroupIndex)
		{
		case 0:
			SelectedDamagedEffectPartsList = DamagedEffectPartsList_1;
			break;
		case 1:
			SelectedDamagedEffectPartsList = DamagedEffectPartsList_2;
			break;
		}
		
		ContinueDamagedEffect();
	}
	
	public void StopDamagedEffect()
	{
		if(null != m_SelectedEffectPart)
		{
			Destroy(m_SelectedEffectPart.gameObject);
		}
		
		StopCoroutine("StopDamage");
		StopCoroutine("ConitnueDamage");
	}
	
	private IEnumerator ConitnueDamage( float fWaitTime)
	{
        yield return new WaitForSeconds(fWaitTime);
        ContinueDamagedEffect();
    }
	
	private void OnDisable() 
	{
		// Destroys any live copy and stops pending timers when the component is disabled.
		StopDamagedEffect();
	}

	private IEnumerator StopDamage()
	{
		yield return new WaitForSeconds(m_fDisplayTime);
		
		StopDamagedEffect();
	}
    
}
