/*
 * Holds game-wide settings in plain nested classes. Each class is reached through a static
 * accessor that creates a single instance on first use and returns that same object afterwards.
 * SetObject and MapSetting carry placement values, FontSize holds per-language text sizes, and
 * StringDefine and QuestDefine hold fixed string identifiers. PlayerSetting turns each named input
 * query into a call to InputManager.Instance.isAction with a pressed or released state. The fields
 * are public and mutable, so a change made through one accessor is seen by every later caller for
 * the rest of the run.
 */
using UnityEngine;
public class SettingManager : MonoBehaviour
{
    /// <summary>
    /// Most placement values are written as a base number times 10, so -0.6f * 10.0f gives a floor
    /// Y of roughly -6 and 3.6f * 10.0f gives a ceiling Y of roughly 36.
    /// </summary>
    public class SetObject
    {
        //배경의 Z축 설정값
        public float backPositionZ = -10.0f;
        //최전방의 Z축 설정값
        public float frontPositionZ = -6.0f * 10.0f;
        //바닥의 Y축 설정값
        public float bottomPositionY = -0.6f * 10.0f;
        //중간층의 Y축 설정값
        public float centerPositionY = 1.5f * 10.0f;
        //천장의 Y축 설정값
        public float upperPositionY = 3.6f * 10.0f;
        /// <summary>
        /// Unlike the position values around it, this scale is not multiplied by 10.
        /// </summary>
        public float objectBaseScaleXY = 0.1f;
        //타일 loading bottom Tag를 뒤로 보내기 위한 값
        public float bottomTagPositionZ = -15 * 10.0f;
        //내비게이션의 로컬 포지션
        public float NaviLocalPositionZ = -15f * 10.0f;
        //카메라 OffSetZ
        public float CameraOffSetZ = -13.0f * 10.0f;
        //몬스터 프리팹 소환 위치. 바닥은 Y에 다 적용되므로 Z만 적용된다
        public float monsterPositionBaseZ = -5.3f * 10.0f;
        //몬스터 프리팹 소환 위치의 Y축 설정값
        public float monsterPositionBaseY = -0.9f * 10.0f;
    }

    /// <summary>
    /// Every public OnXKey(isDown) method asks InputManager.Instance about one action, passing
    /// PRESSED when isDown is true and RELEASED when it is false. InputManager.Instance must be
    /// non-null when any of them is called.
    /// </summary>
    public class PlayerSetting
    {
        //(맵 사용) Player 초기화 시에 Z축 설정값
        public float basePositionZforMap = -5.0f * 10.0f;
        //(맵 사용) Player 초기화 시에 바닥에서 Y축 설정값
        public float basePositionYforMap = -0.7f * 10.0f;

        /// <summary>
        /// Reads a raw KeyCode from Unity's Input. With isDown true, the result is true only on the
        /// frame the key goes down; otherwise it is true on every frame the key is held.
        /// </summary>
        private bool OnKey(bool isDown, KeyCode key1)
        {
            if (isDown)
            {
                return Input.GetKeyDown(key1);
            }
            else
            {
                return Input.GetKey(key1);
            }
        }
        /// <summary>
        /// Two-key form of the same test. It is true if either key passes, so with isDown false it
        /// stays true while key1 or key2 is held.
        /// </summary>
        private bool OnKey(bool isDown, KeyCode key1, KeyCode key2)
        {
            if (isDown)
            {
                return Input.GetKeyDown(key1) || Input.GetKeyDown(key2);
            }
            else
            {
                return Input.GetKey(key1) || Input.GetKey(key2);
            }
        }

        /// <summary>
        /// 위로 감
        /// </summary>
        /// <param name="isDown"></param>
        /// <returns></returns>
        public bool OnUpKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.UP);
        }
        public bool OnRightKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.RIGHT);
        }
        public bool OnLeftKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.LEFT);
        }
        /// <summary>
        /// 아래로 감
        /// </summary>
        /// <param name="isDown"></param>
        /// <returns></returns>
        public bool OnDownKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.DOWN);
        }
        public bool OnTabKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.TAB);
        }
        public bool OnRunKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.RUN);
        }
        /// <summary>
        /// Has no parameter and always queries RUN in the RELEASED state, giving the same query as
        /// OnRunKey(false).
        /// </summary>
        public bool OnRunCancelKey()
        {
            return InputManager.Instance.isAction(InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.RUN);
        }
        public bool OnFlashKey(bool isDown)
        {
            return InputManager.Instance.isAction(InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.FLASH);
        }
        public bool OnInteractionKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.INTERACTION);
        }
        public bool OnBagRemoveKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.BAG_REMOVE);
        }
        public bool OnEventRKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.EVENTR);
        }

        //이벤트 스킵 입력
        public bool OnSkipKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.SKIP);
        }
        //visionkey
        public bool OnVisionKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.VISION);
        }
        public bool OnBagKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.BAG);
        }
        public bool OnMapKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.MAP);
        }
        public bool OnNoteKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.NOTE);
        }
        public bool OnTutorialKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.TUTORIAL);
        }
        public bool OnCancelKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.CANCEL);
        }
        public bool OnEventBackKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.EVENT_BACK);
        }
        public bool OnPauseKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.PAUSE);
        }
        public bool OnEvadeKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.EVADE);
        }
        public bool OnHoldKey(bool isDown)
        {
            return InputManager.Instance.isAction(isDown ? InputManager.T_PRESS_TYPE.PRESSED : InputManager.T_PRESS_TYPE.RELEASED, InputManager.T_ACTION.HOLD);
        }
    }

    /// <summary>
    /// OutPositionZ and baseMapGroundType start at 0 and the enum's zero value, and stay there
    /// until a caller assigns them through MapSettingInstance.
    /// </summary>
    public class MapSetting
    {
        //내부맵으로 나갈 경우 나갔을 때
        public float OutPositionZ;
        /// <summary>
        /// Fixed at -400 and not scaled by 10 like the SetObject values.
        /// </summary>
        public float InPositionZ = -400;
        //기본으로 깔리는 Ground의 타입 설정
        public MapManager.E_MapGroundType baseMapGroundType;
    }

    /// <summary>
    /// Sizes are grouped by the prefixes Kor, Rsn and Eng, each with a title and a content size.
    /// The Rsn pair equals the Kor pair (28 and 25), while Eng uses 35 and 28.
    /// </summary>
    public class FontSize
    {
        /// <summary>
        /// 타이틀 제목 폰트 사이즈
        /// </summary>
        public float KorSizeTitleText = 28f;
        /// <summary>
        /// 타이틀 컨텐츠 폰트 사이즈
        /// </summary>
        public float KorSizeContentText = 25f;
        public float RsnSizeTitleText = 28f;
        public float RsnSizeContentText = 25f;

        public float EngSizeTitleText = 35f;
        public float EngSizeContentText = 28f;
    }

    /// <summary>
    /// Fixed string identifiers for item, note and pocket messages. Nothing in the shown code
    /// changes them.
    /// </summary>
    public class StringDefine
    {
        /// <summary>
        /// 아이템 획득
        /// </summary>
        public string ItemGetText = "S_S_2";
        /// <summary>
        /// 노트 획득
        /// </summary>
        public string ItemGetNoteText = "S_S_3";
        /// <summary>
        /// 아이템 획득 시 이미 획득한 거면
        /// </summary>
        public string ItemNotGetText = "S_S_4";
        /// <summary>
        /// itemInventory full
        /// </summary>
        public string FullItemInven = "S_S_8";
        /// <summary>
        /// 해금
        /// </summary>
        public string UnlockText = "S_S_5";
        /// <summary>
        /// 안주머니
        /// </summary>
        public string InnerPocketText = "S_S_13";
        /// <summary>
        /// 바깥주머니
        /// </summary>
        public string OuterPocketText = "S_S_14";
        /// <summary>
        /// 비어있는 노트
        /// </summary>
        public string EmptyNoteString = "S_S_19";
    }

    /// <summary>
    /// GetHold and GetEvade hold the same identifier, so it appears twice in the list that
    /// getUiQuestList returns.
    /// </summary>
    public class QuestDefine
    {
        public string GetNoteNFlash = "Q_10";
        public string GetBag = "Q_4";
        public string GetMap = "Q_15";
        public string GetHold = "Q_98";
        public string GetEvade = "Q_98";
        public string GetTutorial = "Q_74";

        /// <summary>
        /// Builds a new six-entry list on every call, in field order and with the duplicate kept.
        /// Callers can modify the result without touching the fields, while later changes to the
        /// fields show up in later lists.
        /// </summary>
        public System.Collections.Generic.List<string> getUiQuestList()
        {
            return new System.Collections.Generic.List<string>(new string[] { GetNoteNFlash, GetBag, GetMap, GetHold, GetEvade, GetTutorial });
        }
    }

    /// <summary>
    /// Stays null until the first call to EtcObjectInstance, and stays static, so the same
    /// SetObject outlives scene changes.
    /// </summary>
    static SetObject etcObject;

    /// <summary>
    /// The first call allocates the SetObject and every later call returns that same object, so
    /// field edits made by one caller are seen by all others.
    /// </summary>
    public static SetObject EtcObjectInstance()
    {
        if (etcObject == null)
        {
            etcObject = new SetObject();
        }
        return etcObject;
    }

    static PlayerSetting player;

    /// <summary>
    /// Uses the same lazy pattern as EtcObjectInstance: one shared PlayerSetting is created on
    /// first call.
    /// </summary>
    public static PlayerSetting PlayerInstance()
    {
        if (player == null)
        {
            player = new PlayerSetting();
        }
        return player;
    }

    static MapSetting _mapSetting;

    /// <summary>
    /// The remaining accessors use the same lazy single-instance pattern as properties, each with
    /// its own static backing field.
    /// </summary>
    public static MapSetting MapSettingInstance
    {
        get
        {
            if (_mapSetting == null)
            {
                _mapSetting = new MapSetting();
            }

            return _mapSetting;
        }
    }

    static FontSize _fontSize;

    public static FontSize FontSizeInstance
    {
        get
        {
            if (_fontSize == null)
            {
                _fontSize = new FontSize();
            }
            return _fontSize;
        }
    }

    static StringDefine _stringDefine;

    public static StringDefine StringDefineInstance
    {
        get
        {
            if (_stringDefine == null)
            {
                _stringDefine = new StringDefine();
            }
            return _stringDefine;
        }
    }

    static QuestDefine _questDefine;

    public static QuestDefine QuestDefineInstance
    {
        get
        {
            if (_questDefine == null)
            {
                _questDefine = new QuestDefine();
            }
            return _questDefine;
        }
    }
}
