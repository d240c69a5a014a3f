/*
 * Acts as a static entry point to the player's status. Init stores this component as Instance,
 * finds the object tagged Player and gives its CharStatus a status built from the inspector
 * defaults. After that, every life, stamina, coin and debuff method forwards to that CharStatus.
 * Most of these methods report a missing player by returning false, -1 or nothing instead of
 * throwing. PlayerDebuffStop and PlayerDebuffStart share listDebuff: the first stores the current
 * debuffs and removes each one, and the second re-adds whatever was stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusManager : MonoBehaviour
{
    /// <summary>
    /// These five values feed CStatus.InitStatus when SetPlayer is called without a status. The
    /// inspector can override the defaults.
    /// </summary>
    [SerializeField]
    int playerMaxLife = 5;
    [SerializeField]
    int playerMaxStamina = 50;
    [SerializeField]
    int playerRunStaminaValue = 50;
    [SerializeField]
    int playerPlusCureStamina = 1;
    /// <summary>
    /// Defaults to -2 while the plus cure value is 1. Both are passed to InitStatus unchanged.
    /// </summary>
    [SerializeField]
    int playerMinusCureStamina = -2;

    /// <summary>
    /// Null until a SetPlayer call succeeds. The guarded methods below check it before forwarding.
    /// </summary>
    CharStatus playerCharStatusScript;
    [SerializeField]
    LifeManager playerLifeManager;
    [SerializeField]
    SteminaManager playerSteminaManager;
    [SerializeField]
    CoinManager playerCoinManager;
    [SerializeField]
    Transform playerDebuffUiParentTm;

    /// <summary>
    /// Filled by PlayerDebuffStop and replayed by PlayerDebuffStart. It is null before the first
    /// stop.
    /// </summary>
    List<Debuff.E_Debuff> listDebuff;

    static StatusManager instance_;

    /// <summary>
    /// This is the only place Instance is set, and it runs from Init, so Instance returns null
    /// until Init has run.
    /// </summary>
    static void Load(GameObject go)
    {
        instance_ = go.GetComponent<StatusManager>();
    }

    public static StatusManager Instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// Requires a player to be set, because GetPlayerDebuffEnumList uses playerCharStatusScript
    /// without a null check. It stores the returned list in listDebuff and then removes each entry
    /// through the overload that passes isCure true.
    /// </summary>
    public void PlayerDebuffStop()
    {
        listDebuff = GetPlayerDebuffEnumList();
        for (int i = 0; i < listDebuff.Count; i++)
        {
            SetPlayerRemoveDebuff(listDebuff[i]);
        }
    }
    /// <summary>
    /// Returns early if no stop has run yet or the stored list is empty. listDebuff is not cleared
    /// afterwards, so calling this twice passes the same entries to SetPlayerAddDebuff twice.
    /// </summary>
    public void PlayerDebuffStart()
    {
        if (listDebuff == null)
        {
            return;
        }

        if (listDebuff.Count == 0)
        {
            return;
        }

        for (int i = 0; i < listDebuff.Count; i++)
        {
            SetPlayerAddDebuff(listDebuff[i]);
        }
    }

    /// <summary>
    /// Clears the old player reference before searching. If no Player-tagged object exists, the
    /// guarded methods therefore return false or -1 rather than acting on a previous player.
    /// </summary>
    public void Init()
    {
        Load(gameObject);
        playerCharStatusScript = null;
        GameObject goPlayer = GameObject.FindGameObjectWithTag("Player");
        if (goPlayer != null)
        {
            SetPlayer(goPlayer);
        }
    }

    public Transform GetDebuffUiTransform()
    {
        return playerDebuffUiParentTm;
    }

    /// <summary>
    /// Uses the caller's status instead of the inspector defaults. goPlayer must carry a CharStatus
    /// component, because the GetComponent result is used without a check.
    /// </summary>
    public void SetPlayer(GameObject goPlayer, CStatus status)
    {
        // A null player is logged and ignored, and any earlier playerCharStatusScript is left in
        // place.
        if (goPlayer == null)
        {
            Utility.LogError("SetPlayer Error goPlayer == Empty");
            return;
        }

        playerCharStatusScript = goPlayer.GetComponent<CharStatus>();
        playerCharStatusScript.Init(status, true, playerLifeManager, playerSteminaManager, playerCoinManager);
    }
    public void SetPlayer(GameObject goPlayer)
    {
        if (goPlayer == null)
        {
            Utility.LogError("SetPlayer Error goPlayer == Empty");
            return;
        }

        playerCharStatusScript = goPlayer.GetComponent<CharStatus>();
        // Builds a new status from the inspector values. With the defaults this means max life 5,
        // max stamina 50, run value 50 and cure values 1 and -2.
        CStatus status = new CStatus();
        status.InitStatus(
              playerMaxLife
            , playerMaxStamina
            , playerRunStaminaValue
            , playerPlusCureStamina
            , playerMinusCureStamina
        );
        playerCharStatusScript.Init(status, true, playerLifeManager, playerSteminaManager, playerCoinManager);
    }
    /// <summary>
    /// Player의 Life를 설정
    /// </summary>
    /// <param name="addValue">추가Life수치</param>
    /// <returns></returns>
    public bool AddPlayerLife(int addValue)
    {
        // Returns false without effect when there is no player. A true result only means the call
        // was forwarded.
        if (playerCharStatusScript == null)
        {
            return false;
        }
        playerCharStatusScript.SetAddLife(addValue);
        return true;
    }
    public bool SetZeroPlayerLife()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        playerCharStatusScript.SetZeroLife();
        return true;
    }
    public bool SetFullPlayerLife()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        playerCharStatusScript.SetFullLife();
        return true;
    }


    /// <summary>
    /// 플레이어의 Stamina를 현재값에서 높임
    /// </summary>
    /// <returns></returns>
    public bool SetIncreasePlayerStamina()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }

        playerCharStatusScript.SetIncreaseStamina();
        return true;
    }

    /// <summary>
    /// 플레이어의 Stamina를 설정
    /// </summary>
    /// <param name="addValue">추가 Stamina수치</param>
    /// <returns></returns>
    public bool AddPlayerStamina(int addValue)
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        playerCharStatusScript.AddStamina(addValue);
        return true;
    }
    /// <summary>
    /// 플레이어의 Stamina를 현재값에서 낮춤
    /// </summary>
    /// <returns></returns>
    public bool SetDecreasePlayerStamina()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }

        playerCharStatusScript.SetDecreaseStamina();
        return true;
    }

    public bool SetFullPlayerStamina()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        playerCharStatusScript.SetFullStamina();
        return true;
    }
    public bool SetZeroPlayerStamina()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }

        playerCharStatusScript.SetZeroStamina();
        return true;
    }

    public bool SetPlayerRun()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }

        playerCharStatusScript.StartRun();
        return true;
    }

    public bool SetPlayerStaminaCure()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        playerCharStatusScript.StaminaCure();

        return true;
    }
    /// <summary>
    /// 플레이어의 현재 Life수치
    /// </summary>
    /// <returns></returns>
    public int GetPlayerCurLife()
    {
        // -1 marks a missing player and stays distinct from a real life value of 0.
        if (playerCharStatusScript == null)
        {
            return -1;
        }
        return playerCharStatusScript.GetCurLife();
    }
    /// <summary>
    /// 플레이어의 현재 Stamina수치
    /// </summary>
    /// <returns></returns>
    public int GetPlayerCurStamina()
    {
        if (playerCharStatusScript == null)
        {
            return -1;
        }
        return playerCharStatusScript.GetCurStamina();
    }
    /// <summary>
    /// 플레이어의 최대 Stamina수치
    /// </summary>
    /// <returns></returns>
    public int GetPlayerMaxStamina()
    {
        if (playerCharStatusScript == null)
        {
            return -1;
        }
        return playerCharStatusScript.GetMaxStamina();
    }

    /// <summary>
    /// 지금 달릴 수 있는 스테미나값 정보를 얻어옴
    /// </summary>
    /// <returns></returns>
    public int GetPlayerRunPossibleStamina()
    {
        if (playerCharStatusScript == null)
        {
            return -1;
        }
        return playerCharStatusScript.GetRunPossibleStamina();
    }
    #region 지금 달릴 수 있는지에 대한 판변
    public bool IsPlayerRunPossible()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }

        // The ApplicationManager flag skips the stamina check only after the null test, so with no
        // player the result is still false.
        if (ApplicationManager.forceUnlimitRun)
        {
            return true;
        }

        return playerCharStatusScript.IsRunPossible();
    }
    public bool IsPlayerEvadePossible()
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        // Same bypass as IsPlayerRunPossible: the flag makes evading possible regardless of
        // stamina once a player exists.
        if (ApplicationManager.forceUnlimitRun)
        {
            return true;
        }

        return playerCharStatusScript.IsEvadePossible();
    }

    #endregion 지금 달릴 수 있는지에 대한 판변

    public bool AddPlayerCoin(int addValue)
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        playerCharStatusScript.SetAddCoin(addValue);

        return true;
    }
    /// <summary>
    /// The price arrives as text and is passed to CharStatus.SetCoin as is. With no player the
    /// method returns silently.
    /// </summary>
    public void SetPlayerCoin(string priceText)
    {
        if (playerCharStatusScript == null)
        {
            return;
        }
        playerCharStatusScript.SetCoin(priceText);
    }
    /// <summary>
    /// 플레이어중독E정보 획득
    /// </summary>
    public List<Debuff.E_Debuff> GetPlayerDebuffEnumList()
    {
        // Has no null check, so SetPlayer must have succeeded first. SetPlayerDebuffEnumList has
        // the same requirement.
        DebuffStatus debuffManager = playerCharStatusScript.GetDebuffState();
        return debuffManager.GetDebuffEnumList();
    }
    /// <summary>
    /// 플레이어중독E정보 설정
    /// </summary>
    public void SetPlayerDebuffEnumList(List<Debuff.E_Debuff> eDebuffList)
    {
        // Clears the debuffs and then adds the given ones, so the list replaces the current
        // debuffs instead of merging with them. The HP debuff display is reset afterwards so it
        // matches the new set.
        DebuffStatus debuffManager = playerCharStatusScript.GetDebuffState();
        debuffManager.DebuffListClear();
        debuffManager.AddListDebuff(eDebuffList);

        playerCharStatusScript.ResetHpDebuffDisplay();
    }

    /// <summary>
    /// 플레이어의 디버프 추가
    /// </summary>
    public bool SetPlayerAddDebuff(Debuff.E_Debuff eDebuff)
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        return playerCharStatusScript.SetAddDebuff(eDebuff);
    }
    /// <summary>
    /// 플레이어의 디버프 삭제
    /// </summary>
    public bool SetPlayerRemoveDebuff(Debuff.E_Debuff eDebuff)
    {
        // Forwards with isCure set to true.
        return SetPlayerRemoveDebuff(eDebuff, true);
    }
    /// <summary>
    /// 플레이어의 디버프 삭제
    /// </summary>
    public bool SetPlayerRemoveDebuff(Debuff.E_Debuff eDebuff, bool isCure)
    {
        if (playerCharStatusScript == null)
        {
            return false;
        }
        return playerCharStatusScript.SetRemoveDebuff(eDebuff, isCure);
    }
    /// <summary>
    /// 플레이어의 Blighted추가 or 삭제 + Effect Active제어
    /// isActive: 디버프의 활성화 or 비활성화
    /// isActive가 false이면 isInActiveCure를 확인해서 디버프를 완전히 비활성화 시킬지 정한다
    /// </summary>
    public void SetPlayerBlighted(bool isActive, bool isInActiveCure)
    {
        if (playerCharStatusScript == null)
        {
            return;
        }
        playerCharStatusScript.SetBlightedShow(isActive, isInActiveCure);
    }
    /// <summary>
    /// 플레이어의 Bleeding추가 or 삭제 + Effect Active제어
    /// isActive: 디버프의 활성화 or 비활성화
    /// isActive가 false이면 isInActiveCure를 확인해서 디버프를 완전히 비활성화 시킬지 정한다
    /// </summary>
    public void SetPlayerBleed(bool isActive, bool isInActiveCure)
    {
        if (playerCharStatusScript == null)
        {
            return;
        }
        playerCharStatusScript.SetBleedingShow(isActive, isInActiveCure);
    }
}
