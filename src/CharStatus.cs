/*
 * Owns a character's CStatus and applies life, stamina, coin and debuff changes to it. For the
 * player it also pushes those changes to the life, stamina and coin displays, sounds and UI. Init
 * must run first: it builds a fresh CStatus and finds or adds the DebuffStatus component, and the
 * five-argument overload also binds the displays. Life changes keep hpDebuffList in step with
 * nCurLife and check for game over. Stamina drains or refills through one of two coroutines
 * started by name and tracked by flags and playingCoroutine. Crossing a stamina threshold toggles
 * running and evading, the heartbeat and heavy-breathing sounds, and the CanX debuff.
 */
using System.Collections;
using UnityEngine;

public class CharStatus : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// Replaced with a new instance on every Init call.
	/// </summary>
	[SerializeField] private CStatus _status;
	public float fBaseSpeed;

	private DebuffStatus debuffStatus;

	private LifeManager lifeDisplayManager;
	private SteminaManager steminaDisplayManager;
	private CoinManager coinDisplayManager;

	private bool isPlayer;

    private const int BlightedAddValue = -1;
	
	/// <summary>
	/// Set through SetNotMinusStaminaState. While true, AddStamina ignores negative values and
	/// StartRun starts no drain.
	/// </summary>
	private bool isStaminaNotDecrease;
	/// <summary>
	/// While true, GetCurLife and GetCurMaxLife report one less (BlightedAddValue) than the stored
	/// value, and CheckGameOver uses the reduced life.
	/// </summary>
	private bool isMaxLifeMinusState;
	/// <summary>
	/// While true, IsRunPossible returns false whatever the stamina.
	/// </summary>
	private bool isNotRunMode;

	/// <summary>
	/// While true, SetAddLife ignores damage; healing still applies.
	/// </summary>
	[SerializeField] private bool isUnbeatableMode;
	
	/// <summary>
	/// Seconds between stamina steps in both coroutines. With 0.1 and the default nMinusCureStamina
	/// of -2, running drains 20 per second.
	/// </summary>
	[SerializeField] private float staminaAddSecond = 0.1f;	
	/// <summary>
	/// These guards stop StartRun and StaminaCure from starting a second copy of the same
	/// coroutine.
	/// </summary>
	private bool isStaminaDecreaseCoroutine;
	private bool isStaminaCureCoroutine;

	/// <summary>
	/// These flags record whether each looping sound was started, so it is added only once and
	/// removed only while playing.
	/// </summary>
	private bool isHeartBeatSound;
	private bool isHeavyBreathingSound;

	/// <summary>
	/// Name of the running stamina coroutine. OnEnable restarts it by name because deactivating the
	/// GameObject stops its coroutines.
	/// </summary>
	private string playingCoroutine = null;
	
	private bool isRunPossible = true;
	private bool isEvadePossible = true;

	#endregion
	[SerializeField] private float playerDeadSoundDelay = 0.8f;
	[SerializeField] private float playerGameOverUiDelay = 0.4f;
	/// <summary>
	/// These negative amounts go to AddStamina. reduceHoldStamina replaces nMinusCureStamina for
	/// each drain step taken while holding.
	/// </summary>
	[SerializeField] private int reduceStairStamina = -30;
	[SerializeField] private int reduceEvadeStamina = -50;
	[SerializeField] private int reduceHoldStamina = -1;

	/// <summary>
	/// Resets the state flags but leaves isPlayer, the display managers, the coroutine flags and
	/// playingCoroutine as they were.
	/// </summary>
	public void Init()
	{
		_status = new CStatus();

		SetDebuffComponent();

		isHeartBeatSound = false;
		isHeavyBreathingSound = false;

		isRunPossible = true;
		isEvadePossible = true;

		isStaminaNotDecrease = false;
		isMaxLifeMinusState = false;
		isNotRunMode = false;
		isUnbeatableMode = false;
	}

	public bool GetUnbeatableMode()
	{
		return isUnbeatableMode;
	}

	/// <summary>
	/// A null status keeps the defaults of a new CStatus, which are 5 life and 100 stamina.
	/// </summary>
	public void Init(CStatus status)
	{
		Init();

		if( null != status)
		{
			_status.InitStatus( status);
		}
	}

	/// <summary>
	/// The displays are seeded from the passed status, so status must not be null when isPlayer is
	/// true.
	/// </summary>
	public void Init( CStatus status, bool isPlayer, LifeManager lifeManager, SteminaManager steminaManager, CoinManager coinManager)
	{
		Init(status);

		this.isPlayer = isPlayer;
		if( isPlayer)
		{
			lifeDisplayManager = lifeManager;
			lifeDisplayManager.SetLife( status.nCurLife);

			steminaDisplayManager = steminaManager;
			steminaDisplayManager.Init( status.nCurStamina,
				status.nMaxStamina,
				0f,
				status.nRunStaminaValue);

			coinDisplayManager = coinManager;
			coinDisplayManager.Init();

			ResetHpDebuffDisplay();
		}
	}

	/// <summary>
	/// Recomputes both flags from current stamina. Below the run threshold it starts heavy
	/// breathing when CanX is active and the heartbeat otherwise, each only once.
	/// </summary>
	public void ResetStaminaState()
	{
		isRunPossible = CheckRunPossibleStamina();
		isEvadePossible = CheckEvadePossibleStamina();

		if( _status.nCurStamina < _status.nRunStaminaValue || _status.nCurStamina < _status.nRunStaminaValue)
		{
			if( debuffStatus.GetDebuff(Debuff.E_Debuff.CanX) && false == isHeavyBreathingSound)
			{
				isHeavyBreathingSound = true;
				AudioManager.Instance.AddEffectBgmAndPlay( AudioManager.E_FxSound.HEAVY_BREATHING,
				                                          AudioManager.E_SoundType.FX);
			}
			else if( false == debuffStatus.GetDebuff(Debuff.E_Debuff.CanX) && false == isHeartBeatSound)
			{
				isHeartBeatSound = true;
				AudioManager.Instance.AddEffectBgmAndPlay( AudioManager.E_FxSound.HEARTBEAT,
				                                          AudioManager.E_SoundType.FX);
			}
		}
	}

	public CStatus GetStatus()
	{
		return _status;
	}

	private void SetDebuffComponent()
	{
		// An existing DebuffStatus is reused without calling its Init; only a newly added one is
		// initialised with the debuff UI transform and this owner.
		debuffStatus = gameObject.GetComponent<DebuffStatus>();
		if( null == debuffStatus)
		{
			debuffStatus = gameObject.AddComponent<DebuffStatus>();
			debuffStatus.Init( StatusManager.Instance.GetDebuffUiTransform(), this);
		}
	}

	public bool IsRunPossible()
	{
		if( IsNotRunMode() )
		{
			return false;
		}

		return isRunPossible;
	}

	public bool IsEvadePossible()
	{
		return isEvadePossible;
	}

	/// <summary>
	/// Places a marker without changing the list length. A free slot 0 is overwritten; otherwise
	/// the first None is removed and the marker is inserted at 0, or at 1 when slot 0 holds
	/// Blighted. For example, adding Blighted to [Bleeding, None, None] gives [Blighted, Bleeding,
	/// None]. If no None is left, the list grows by one.
	/// </summary>
	private void SetAddHpDebuffList( Debuff.E_Debuff eDebuff)
	{
		if( null == _status.hpDebuffList)
		{
			return;
		}

		if( 0 == _status.hpDebuffList.Count)
		{
			return;
		}

		//이미 추가된 디버프가 있을 시 추가하지 않음.
		if( true == _status.hpDebuffList.Contains(eDebuff))
		{
			return;
		}

		int nEmptyIndex = 0;
		if( Debuff.E_Debuff.None == _status.hpDebuffList[nEmptyIndex])
		{
			_status.hpDebuffList[nEmptyIndex] = eDebuff;
		}
		else
		{
			if( _status.hpDebuffList.Count > 0)
			{
				for( int i = 0; i < _status.hpDebuffList.Count; ++ i)
				{
					if( Debuff.E_Debuff.None == _status.hpDebuffList[i])
					{
						_status.hpDebuffList.RemoveAt(i);
						break;
					}
				}
			}

			if( Debuff.E_Debuff.Blighted == _status.hpDebuffList[nEmptyIndex])
			{
				_status.hpDebuffList.Insert(nEmptyIndex + 1, eDebuff);
			}
			else
			{
				_status.hpDebuffList.Insert(0, eDebuff);
			}
		}
	}
	
	/// <summary>
	/// Removes the marker and appends None at the end, keeping the length. For example, removing
	/// Blighted from [Blighted, Bleeding, None] gives [Bleeding, None, None].
	/// </summary>
	private void SetRemoveHpDebuffList( Debuff.E_Debuff eDebuff, bool isHpRemove)
	{
		if( null == _status.hpDebuffList)
		{
			return;
		}

		if( 0 == _status.hpDebuffList.Count)
		{
			return;
		}

		if( false == _status.hpDebuffList.Contains(eDebuff))
		{
			return;
		}

		try
		{
			int nRemoveItemIndex = _status.hpDebuffList.IndexOf(eDebuff);
			if ((_status.hpDebuffList.Count > nRemoveItemIndex) && (nRemoveItemIndex >= 0))
			{
				_status.hpDebuffList.RemoveAt( nRemoveItemIndex);
				_status.hpDebuffList.Add(Debuff.E_Debuff.None);
			}
		}
		catch (UnityException e)
		{
			Utility.LogError(e.ToString());
		}
	}

	public DebuffStatus GetDebuffState()
	{
		return debuffStatus;
	}
	
	/// <summary>
	/// Repaints every life icon by index and logs the list. This needs lifeDisplayManager, which
	/// only the player Init overload sets.
	/// </summary>
	public void ResetHpDebuffDisplay()
	{
		if( null == _status.hpDebuffList)
		{
			return;
		}

		string _result = "hpDebuffListCount : " + _status.hpDebuffList.Count;
		for( int i = 0;i < _status.hpDebuffList.Count; ++i)
		{
			switch( _status.hpDebuffList[i])
			{
				case Debuff.E_Debuff.Bleeding:
					lifeDisplayManager.SetLifeBleed(i);
					break;

				case Debuff.E_Debuff.Blighted:
					lifeDisplayManager.SetLifeBlighted(i);
					break;
				case Debuff.E_Debuff.None:
				default:						
					lifeDisplayManager.SetLifeOriginal(i);
					break;
			}
			
			_result += string.Format( " [{0} / {1}]", i.ToString(), _status.hpDebuffList[i].ToString());
		}

		Utility.Log(_result);
	}

	//True Return : Add
	public bool SetAddDebuff( Debuff.E_Debuff eDebuff)
	{
		if( null == debuffStatus)		{	return false;		}

		bool isChangeValue = debuffStatus.AddDebuff(eDebuff);

		if( isChangeValue && isPlayer)
		{
			CheckGameOver();	
		}

		return isChangeValue;
	}
	
	//True Return : Remove
	public bool SetRemoveDebuff( Debuff.E_Debuff eDebuff, bool isCure)
	{
		if( null == debuffStatus)		{	return false;		}

		return debuffStatus.RemoveDebuff(eDebuff, isCure);
	}

	/// <summary>
	/// Updates the marker list, then repaints all life icons.
	/// </summary>
	public void SetBlightedShow( bool active, bool isInActiveCure)
	{
		if( true == active)
		{
			SetAddHpDebuffList( Debuff.E_Debuff.Blighted);
		}
		else
		{
			SetRemoveHpDebuffList( Debuff.E_Debuff.Blighted, !isInActiveCure);
		}

		ResetHpDebuffDisplay(); 
	}

	public void SetBleedingShow( bool active, bool isInActiveCure)
	{
		if( true == active)
		{
			SetAddHpDebuffList( Debuff.E_Debuff.Bleeding);
		}
		else
		{
			SetRemoveHpDebuffList( Debuff.E_Debuff.Bleeding, !isInActiveCure);
		}

		ResetHpDebuffDisplay(); 
	}
	
	private bool IsNotRunMode()
	{
		return this.isNotRunMode;
	}

	public void SetNotRunMode( bool isActive)
	{
		this.isNotRunMode = isActive;
	}

	public void SetMaxLifeMinusState( bool isValue)
	{
		this.isMaxLifeMinusState = isValue;
	}

	private bool IsLifeMinusState()
	{
		return isMaxLifeMinusState;
	}

	public void SetNotMinusStaminaState( bool isValue)
	{
		this.isStaminaNotDecrease = isValue;
	}

	private bool IsNotMinusStaminaState()
	{
		return isStaminaNotDecrease;
	}

	/// <summary>
	/// For example, stored life 3 with the max-life-minus state on reports 2.
	/// </summary>
	public int GetCurLife()
	{
		if( IsLifeMinusState())
		{
			return (_status.nCurLife + BlightedAddValue);
		}

		return _status.nCurLife;
	}

	public int GetCurMaxLife()
	{
		if( IsLifeMinusState())
		{
			return (_status.nMaxLife + BlightedAddValue);
		}

		return _status.nMaxLife;
	}	

	public void SetUnbeatableMode( bool isUnbeatableMode)
	{
		this.isUnbeatableMode = isUnbeatableMode;
	}
	
	#region Life
	/// <summary>
	/// Clamps the change to the range 0 to nMaxLife and adds or removes trailing list entries, one
	/// per life point. For example, life 4 of 5 with +3 clamps to +1, so repeatCount is 1.
	/// </summary>
	public void SetAddLife(int addValue)
	{
		if(addValue == 0)
		{
			Utility.LogError("Not Use AddValue 0");
			return;
		}

		bool isPlus = addValue > 0;

		int repeatCount = 0;
		int beforeValue = _status.nCurLife;

		if (isPlus)
		{
			if (beforeValue >= _status.nMaxLife)
			{					
				return;
			}
			
			repeatCount = addValue;
			if( (beforeValue + addValue) > _status.nMaxLife)
			{					
				repeatCount = _status.nMaxLife - beforeValue;
				addValue = repeatCount;
			}
			
			for (int i = 0; i < repeatCount; ++i)
			{
				if( _status.hpDebuffList.Count > 0)
				{
					_status.hpDebuffList.Add(Debuff.E_Debuff.None);
				}
			}
		}
		else
		{
			if (isUnbeatableMode)
			{
				return;
			}
			
			if (beforeValue <= 0)
			{
				return;
			}
			
			repeatCount = -addValue;
			// For example, life 2 with -5 clamps to repeatCount 2 and addValue -2.
			if( 0 > (beforeValue + addValue) )
			{
				repeatCount = beforeValue;  
				addValue = -repeatCount;
			}
			
			for (int i = 0; i < repeatCount; ++i)
			{				
				if( _status.hpDebuffList.Count > 0)
				{
					_status.hpDebuffList.RemoveAt(_status.hpDebuffList.Count - 1);
				}
			}
		}
		
		_status.nCurLife += addValue;

		if( isPlayer)
		{
			// On damage the save UI is hidden. Once quest Q_15 is cleared, the vision icon and any
			// dialogue are hidden as well.
			if( false == isPlus && null != UiManager.Instance)
			{
				UiManager.Instance.SaveUiHide();

				if (QuestManager.Instance.IsClearQuest("Q_15"))
				{
					MoveChar moveChar = GetComponent<MoveChar>();
					if (moveChar != null)
					{
						moveChar.SetVisionIconActive(false);
					}
					DialogueManager.Instance.ForceHide();
				}
			}

			CheckGameOver();
		}

		if( isPlayer && null != lifeDisplayManager)
		{
			// The icon update is skipped when life was already 0 before the change.
			if( beforeValue > 0)
			{
				StartCoroutine( LifeShowCoroutine( isPlus, repeatCount));
			}
		}
	}

	/// <summary>
	/// With the max-life-minus state on, 1 stored life counts as 0 here. Nothing happens under
	/// isNotDeadMode, without a CharControl, or when the controller already reports death, which
	/// keeps OnDead and the coroutine from running twice.
	/// </summary>
	private void CheckGameOver()
	{
		if( GetCurLife() <= 0 && ApplicationManager.isNotDeadMode == false)
		{
			Utility.Log("Game Over!!!!!!");
			CharControl controller = gameObject.GetComponent<CharControl>();
			if( null != controller)
			{
				if( controller.IsCheckDead())
				{
					return;
				}

				UiManager.Instance.SetUiNotOpenMode(true);
				UiManager.Instance.SetUIActive( false);
				UiManager.Instance.CurrentUiHide();
				UiManager.Instance.PlayerUIShowMode( true);
				
				controller.OnDead();
				StartCoroutine( GameOverCoroutine());
			}
		}
	}

	/// <summary>
	/// With the default delays, the sound plays after 0.8 s and the game over UI opens at 1.2 s.
	/// </summary>
	private IEnumerator GameOverCoroutine()
	{
		yield return new WaitForSeconds(playerDeadSoundDelay);

		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.GAME_OVER);

		yield return new WaitForSeconds(playerGameOverUiDelay);
		
		UiManager.Instance.GameOverOn();
	}

	/// <summary>
	/// Changes only nCurLife: hpDebuffList is not touched and game over is not checked.
	/// </summary>
	public void SetFullLife()
	{
		int addLifeCount = _status.nMaxLife - _status.nCurLife;
		_status.nCurLife = _status.nMaxLife;
		if( isPlayer && null != lifeDisplayManager)
		{
			StartCoroutine( LifeShowCoroutine( true, addLifeCount));
		}
	}

	public void SetZeroLife()
	{
		int repeatCount = _status.nCurLife;
		_status.nCurLife = 0;
		if( isPlayer && null != lifeDisplayManager)
		{
			StartCoroutine( LifeShowCoroutine( false, repeatCount));
		}
	}

	/// <summary>
	/// Everything before the final yield runs inside the StartCoroutine call itself, so the icons
	/// update at once.
	/// </summary>
	private IEnumerator LifeShowCoroutine( bool isPlus, int loopCount)
	{
		for( int i = 0; i < loopCount; ++i)
		{
			if( isPlus)
			{				
				lifeDisplayManager.AddLife();
			}
			else
			{
				lifeDisplayManager.RemoveLife();
			}
		}

		ResetHpDebuffDisplay();

		yield return 0;
	}
	#endregion Life

	#region Stamina
	/// <summary>
	/// Returns at once if a drain is already running. Otherwise it stops any refill and, unless the
	/// no-decrease state is on, starts the drain by name so that StopCoroutine with a string can
	/// end it.
	/// </summary>
	public void StartRun()
	{
		if( isStaminaDecreaseCoroutine)
		{
			return;
		}

		isStaminaCureCoroutine = false;
		
		StopCoroutine("StaminaIncreaseCoroutine");
		if( false == IsNotMinusStaminaState())
		{
			isStaminaDecreaseCoroutine = true;
			StartCoroutine( "StaminaDecreaseCoroutine");
			playingCoroutine = "StaminaDecreaseCoroutine";
		}
	}
	
	public void StopStaminaCoroutine()
	{
		StopCoroutine("StaminaIncreaseCoroutine");
		StopCoroutine("StaminaDecreaseCoroutine");
		isStaminaDecreaseCoroutine = false;		
		isStaminaCureCoroutine = false;

		playingCoroutine = null;
	}

	private IEnumerator StaminaDecreaseCoroutine()
	{
		bool isExit = false;

		// Ends at once if running is already locked out, so stamina does not drain while
		// exhausted.
		if( false == isRunPossible)
		{
			isExit = true;
		}

		while( false == isExit)
		{
			// Each step waits first, so the first drain lands staminaAddSecond after StartRun.
			yield return new WaitForSeconds( staminaAddSecond);

			SetDecreaseStamina();
			
			// Reaching 0 ends the drain and locks running and evading until the refill passes
			// their thresholds.
			isExit = _status.nCurStamina <= 0;
			if( isExit)
			{
				isRunPossible = false;
				isEvadePossible = false;
			}
		}

		isStaminaDecreaseCoroutine = false;
		// The value is an empty string rather than null, but both make OnEnable skip the restart.
		playingCoroutine = string.Empty;
		yield return 0;
	}


	private bool IsNotCureState()
	{
		return false;
	}
	
	/// <summary>
	/// Skips when a refill is already running or stamina is full; otherwise it swaps the drain for
	/// the refill.
	/// </summary>
	public void StaminaCure()
	{
		if( isStaminaCureCoroutine) 
		{ 
			return; 
		}

		if( _status.nCurStamina >= _status.nMaxStamina) 
		{ 
			return; 
		}

		if( IsNotCureState())
		{
			return;
		}		

		isStaminaDecreaseCoroutine = false;
		isStaminaCureCoroutine = true;

		StopCoroutine("StaminaDecreaseCoroutine");
		StartCoroutine( "StaminaIncreaseCoroutine");
		playingCoroutine = "StaminaIncreaseCoroutine";
	}
	
	void OnEnable()
	{
		if( false == string.IsNullOrEmpty(playingCoroutine))
		{
			Utility.Log("RestartCoroutin : " + playingCoroutine);
			StartCoroutine( playingCoroutine);
		}
	}

	/// <summary>
	/// With default values, refilling from 0 at +1 every 0.1 s re-enables running at 30 after 3 s
	/// and evading at 50 after 5 s.
	/// </summary>
	private IEnumerator StaminaIncreaseCoroutine()
	{
		bool isExit = false;

		while( false == isExit)
		{
			yield return new WaitForSeconds( staminaAddSecond);

			SetIncreaseStamina();
			
			isExit = _status.nCurStamina >= _status.nMaxStamina;

			if( false == isRunPossible && true == CheckRunPossibleStamina())
			{
				isRunPossible = true;
			}

			if( false == isEvadePossible && true == CheckEvadePossibleStamina())
			{
				isEvadePossible = true;
			}
		}

		isStaminaCureCoroutine = false;
		playingCoroutine = string.Empty;
		yield return 0;
	}

	private bool CheckRunPossibleStamina()
	{
		if( null == _status)
		{			
			return false;
		}

		return _status.nCurStamina >= _status.nRunStaminaValue;
	}

	private bool CheckEvadePossibleStamina()
	{
		if( null == _status)
		{			
			return false;
		}

		return _status.nCurStamina >= _status.nEvadeStaminaValue;
	}

	/// <summary>
	/// Clamps only in the direction of the change and fires the matching event; an equal value
	/// fires nothing.
	/// </summary>
	public void SetStamina( int staminaValue)
	{
		int curValue = _status.nCurStamina;

		_status.nCurStamina = staminaValue;

		if (curValue < staminaValue)
		{
			if (_status.nCurStamina > _status.nMaxStamina)
			{
				_status.nCurStamina = _status.nMaxStamina;
			}
			
			PlusStaminaEvent();
		}
		else if( curValue > staminaValue)
		{
			if (_status.nCurStamina < 0)
			{
				_status.nCurStamina = 0;
			}
			
			MinusStaminaEvent();
		}
	}

	public void OnReduceStairStamina()
	{
		AddStamina(reduceStairStamina);
	}

	/// <summary>
	/// With the default -50, stamina 40 drops to 0, which locks running and evading.
	/// </summary>
	public void OnReduceEvadeStamina()
	{
		AddStamina(reduceEvadeStamina);

		bool isMinusStamina = _status.nCurStamina <= 0;
		if( isMinusStamina)
		{
			isRunPossible = false;
			isEvadePossible = false;
		}
	}

	/// <summary>
	/// Clamps the result to the range 0 to nMaxStamina. The event follows the sign of the requested
	/// change, so +5 at full stamina still runs PlusStaminaEvent.
	/// </summary>
	public void AddStamina(int addValue)
	{
		if( addValue < 0 && IsNotMinusStaminaState()) { return; }

		_status.nCurStamina += addValue;
		
		if (_status.nCurStamina > _status.nMaxStamina)
		{
			_status.nCurStamina = _status.nMaxStamina;
		}
		
		if (_status.nCurStamina < 0)
		{
			_status.nCurStamina = 0;
		}

		if( addValue > 0)
		{
			PlusStaminaEvent();
		}
		else if (addValue < 0)
        {
            MinusStaminaEvent();
        }
	}
	
	public void SetIncreaseStamina()
	{
		AddStamina( _status.nPlusCureStamina);
	}
	
	/// <summary>
	/// Uses reduceHoldStamina while CharControl reports holding, and nMinusCureStamina otherwise.
	/// </summary>
	public void SetDecreaseStamina()
	{
		CharControl controller = gameObject.GetComponent<CharControl>();
		if( null == controller) { return; }

		int nDecreaseValue = _status.nMinusCureStamina;
		if( controller.CheckHoldState())
		{
			nDecreaseValue = reduceHoldStamina;
		}		
		else if (controller.CheckEvadeState())
		{
		}
		
		AddStamina( nDecreaseValue);
	}
	
	private void MinusStaminaEvent()
	{
		if( !isPlayer) { return; }
		
		steminaDisplayManager.UpdateValue(_status.nCurStamina);

		SteminaEffectSoundOn();
	}

	/// <summary>
	/// Below nRunStaminaValue it starts the heartbeat once and switches the bar. At 0 it swaps the
	/// heartbeat for heavy breathing, turns the stamina UI off, adds CanX through StatusManager and
	/// turns the bar red.
	/// </summary>
	private void SteminaEffectSoundOn()
	{
		if( _status.nCurStamina < _status.nRunStaminaValue)
		{
			if(false == isHeartBeatSound)
			{					
				isHeartBeatSound = true;
				AudioManager.Instance.AddEffectBgmAndPlay( AudioManager.E_FxSound.HEARTBEAT,
				                                          AudioManager.E_SoundType.FX);
			}

			if( _status.nCurStamina <= 0)
			{
				if( false == isHeavyBreathingSound)
				{
					isHeavyBreathingSound = true;
					AudioManager.Instance.AddEffectBgmAndPlay( AudioManager.E_FxSound.HEAVY_BREATHING,
					                                          AudioManager.E_SoundType.FX);

					UiManager.Instance.SetStaminaState(false);
					StatusManager.Instance.SetPlayerAddDebuff( Debuff.E_Debuff.CanX);
					
					HeartBeatSoundOff();					
				}

				steminaDisplayManager.SetBarRed();
			}
			else
			{			
				steminaDisplayManager.SetBarSwitching();
			}
		}
	}

	private void HeartBeatSoundOff()
	{
		if( true == isHeartBeatSound)
		{
			isHeartBeatSound = false;	
			AudioManager.Instance.RemoveEffectBgmAndStop(AudioManager.E_FxSound.HEARTBEAT);
		}
	}
	
	/// <summary>
	/// Exhaustion is undone only at or above nRunStaminaValue: the heartbeat stops, heavy breathing
	/// stops with CanX removed, the stamina UI comes back on and the bar returns to normal.
	/// </summary>
	private void PlusStaminaEvent()
	{
		if( !isPlayer) { return; }
		
		steminaDisplayManager.UpdateValue(_status.nCurStamina);

		if( _status.nCurStamina >= _status.nRunStaminaValue)
		{
			HeartBeatSoundOff();

			if( true == isHeavyBreathingSound)
			{
				isHeavyBreathingSound = false;
				AudioManager.Instance.RemoveEffectBgmAndStop(AudioManager.E_FxSound.HEAVY_BREATHING);
				UiManager.Instance.SetStaminaState(true);				
				StatusManager.Instance.SetPlayerRemoveDebuff( Debuff.E_Debuff.CanX);
			}
			steminaDisplayManager.SetBarNormal();
		}
	}
	
	/// <summary>
	/// Calls steminaDisplayManager directly, so it needs the player Init. SetZeroStamina, by
	/// contrast, updates no display or sound.
	/// </summary>
	public void SetFullStamina()
	{
		_status.nCurStamina = _status.nMaxStamina;
		steminaDisplayManager.UpdateValue(_status.nCurStamina);
		steminaDisplayManager.SetBarNormal();
	}

	public void SetZeroStamina()
	{
		_status.nCurStamina = 0;
	}

	public int GetCurStamina()
	{
		return _status.nCurStamina;
	}

	public int GetMaxStamina()
	{
		return _status.nMaxStamina;
	}

	public int GetRunPossibleStamina()
	{
		return _status.nRunStaminaValue;
	}
	#endregion Stamina

	#region Coin
	/// <summary>
	/// Coins go only to coinDisplayManager; nCurCoin is not changed here.
	/// </summary>
	public void SetAddCoin(int addValue)
	{		
		coinDisplayManager.AddCoin( addValue);
	}

	public void SetCoin( string priceText)
	{
		coinDisplayManager.SetCoin( priceText);	
	}
	#endregion Coin
}
