/*
 * Holds one character's life, stamina and coin values together with a list of debuff markers, one
 * slot per life point. The constructor and both InitStatus overloads end by rebuilding that list
 * with one None entry per current life point. The copy overload copies the current values first,
 * so the list length follows the copied life.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CStatus
{
	public int nMaxLife = 5;
	public int nMaxStamina = 100;

	public int nRunStaminaValue = 30;
	public int nEvadeStaminaValue = 50;

	public int nPlusCureStamina = 1;
	public int nMinusCureStamina = -2;

	public int nCurLife;
	public int nCurStamina;
	public int nCurCoin;

	/// <summary>
	/// Slot i belongs to life icon i. None marks a plain slot, and any other value marks a slot
	/// drawn with that debuff.
	/// </summary>
	public List<Debuff.E_Debuff> hpDebuffList;

	public CStatus()
	{
		Init();
	}

	private void Init()
	{
		nCurLife = nMaxLife;
		nCurStamina = nMaxStamina;

		InitHpDebuffList();
	}

	/// <summary>
	/// nEvadeStaminaValue keeps its value here, and Init refills current life and stamina to the
	/// new maxima.
	/// </summary>
	public void InitStatus( int _nMaxLife, int _nMaxStamina, int _nRunStaminaValue, int _nPlusCureStamina, int _nMinusCureStamina )
	{
		nMaxLife            = _nMaxLife;
		nMaxStamina         = _nMaxStamina;

		nRunStaminaValue    = _nRunStaminaValue;

		nPlusCureStamina    = _nPlusCureStamina;
		nMinusCureStamina   = _nMinusCureStamina;

		Init();
	}

	/// <summary>
	/// Reuses the existing list when there is one. For example, nCurLife 5 gives five None entries.
	/// </summary>
	private void InitHpDebuffList()
	{
		if( null == hpDebuffList)
		{
			hpDebuffList = new List<Debuff.E_Debuff>();
		}
		else
		{
			hpDebuffList.Clear();
		}

		for( int i = 0; i < nCurLife; ++i)
		{
			hpDebuffList.Add(Debuff.E_Debuff.None);
		}
	}

	public void InitStatus( CStatus _status)
	{
		if( null != _status)
		{
			nMaxLife                                = _status.nMaxLife;
			nMaxStamina                             = _status.nMaxStamina;		

			nRunStaminaValue                        = _status.nRunStaminaValue;		
			nEvadeStaminaValue                      = _status.nEvadeStaminaValue;

			nPlusCureStamina                        = _status.nPlusCureStamina;		
			nMinusCureStamina                       = _status.nMinusCureStamina;

			nCurLife                                = _status.nCurLife;
			nCurStamina                             = _status.nCurStamina;

			// Rebuilding sets every slot to None, so the source's debuff markers are not carried
			// over.
			InitHpDebuffList();
		}
		else
		{
			Utility.LogError("_status Null");
		}
	}
}
