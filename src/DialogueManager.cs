/*
 * Runs three UI flows: row-driven dialogue events advanced by repeated EventProcess calls, single
 * or yes/no messages run by a coroutine that polls input, and cut scenes shown action by action
 * with fades. A typing animation also reveals a label's text one token at a time and reads inline
 * speed tags. Init must run first, because it sets the static Instance, creates the DialogueUi and
 * CutSceneUi prefabs under UIRoot and scales their labels. The eventStart flag is shared by the
 * message coroutine, EventProcess, the back-key cancel in Update and ForceHide. moveSceneFunc_ is
 * called when a cut scene finishes, is skipped or cannot start.
 */
using UnityEngine;
using System.Collections;

public class DialogueManager : MonoBehaviour
{
    [SerializeField]
    private ActiveWheel _activeWheel;
    /// <summary>
    /// Filled by Init from the created DialogueUi prefab, and read by most methods below, several
    /// of which log and return when it is null.
    /// </summary>
    public uiDialogue _uiDialogue;
    [SerializeField]
    private float defaultTextSpeed = 0.05f;

    /// <summary>
    /// CheckWaitShowTextAni reports true only in DOING, which ShowAniTextCoroutine sets while it
    /// types.
    /// </summary>
    private enum E_ShowTextAniState
    {
        READY,
        DOING,
        END
    }
    private E_ShowTextAniState eWaitShowTextAni;
    /// <summary>
    /// Set by SkipAutoType so the running typing coroutine writes the whole text at once;
    /// ShowAniTextProcess clears it.
    /// </summary>
    private bool controlAniText;

    /// <summary>
    /// Only its Length, 8, is used: the typing loop reads up to eight characters from a '[' as one
    /// color tag.
    /// </summary>
    private const string colorFormat = "[FFFFFF]";
    /// <summary>
    /// Its Length, 2, is skipped to reach the number inside a "[sN]" tag.
    /// </summary>
    private const string speedFormat = "[s";

    public ActiveWheel ActiveWheel
    {
        get
        {
            return _activeWheel;
        }
    }


    public bool CheckWaitShowTextAni()
    {
        if (eWaitShowTextAni == E_ShowTextAniState.DOING)
        {
            return true;
        }
        return false;
    }

    [SerializeField]
    private GameObject goDialogueUi;
    [SerializeField]
    private GameObject goCutSceneUi;
    [SerializeField]
    private GameObject uiRoot;

    /// <summary>
    /// Set through Load in Init, so Instance is null until Init has run.
    /// </summary>
    private static DialogueManager instance_;

    private static void Load(GameObject go)
    {
        instance_ = go.GetComponent<DialogueManager>();
    }

    public void Init()
    {
        Load(this.gameObject);

        // Falls back to the scene object named "UIRoot" when no root was assigned.
        if (uiRoot == null)
        {
            uiRoot = GameObject.Find("UIRoot");
        }
            
        goDialogueUi = Instantiate(Resources.Load<GameObject>("Prefab/UI/DialogueUi"));
        goCutSceneUi = Instantiate(Resources.Load<GameObject>("Prefab/UI/CutSceneUi"));

        if (goDialogueUi == null)
        {
            Utility.LogError("Prefab/UI/DialogueUi not Found");
            return;
        }

        if (goCutSceneUi == null)
        {
            Utility.LogError("Prefab/UI/CutSceneUi not Found");
            return;
        }
        
        goDialogueUi.name = "DialogueUi";
        goCutSceneUi.name = "CutSceneUi";
        // Parenting comes before localPosition, so the positions below are relative to the UI
        // root; the dialogue panel sits 328 units below its center.
        goDialogueUi.transform.parent = uiRoot.transform;
        goCutSceneUi.transform.parent = uiRoot.transform;
        goDialogueUi.transform.localPosition = new Vector3(0, -328, -30);
        goCutSceneUi.transform.localPosition = Vector3.zero;
        _uiDialogue = goDialogueUi.GetComponent<uiDialogue>();
        cutSceneScript = goCutSceneUi.GetComponent<uiCutSceneDialogue>();

        if (_uiDialogue == null)
        {
            Utility.LogError("Not Found uiDialogue");
            return;
        }
        // The dialogue UI starts hidden and is shown by EventStart or by _uiDialogue's message
        // methods.
        _uiDialogue.gameObject.SetActive(false);
        // SettingFontSize needs both UI scripts, so it runs only after both lookups.
        SettingFontSize();
    }

    /// <summary>
    /// Picks a title and a content scale for the forced language (Korean, Russian, or the English
    /// values for any other) and applies each as a uniform x/y scale with z kept at 1. It returns
    /// before scaling anything if either UI script is missing.
    /// </summary>
    private void SettingFontSize()
    {
        float titleSize = 1f;
        float contentSize = 1f;
        if (ApplicationManager.forceLanguege == ApplicationManager.E_Languege.Korean)
        {
            titleSize = SettingManager.FontSizeInstance.KorSizeTitleText;
            contentSize = SettingManager.FontSizeInstance.KorSizeContentText;

        }
        else if (ApplicationManager.forceLanguege == ApplicationManager.E_Languege.Russian)
        {
            titleSize = SettingManager.FontSizeInstance.RsnSizeTitleText;
            contentSize = SettingManager.FontSizeInstance.RsnSizeContentText;
        }
        else
        {
            titleSize = SettingManager.FontSizeInstance.EngSizeTitleText;
            contentSize = SettingManager.FontSizeInstance.EngSizeContentText;
        }
        //이름
        if (_uiDialogue == null)
        {
            Utility.LogError("Not Found uiDialogue");
            return;
        }
        if (cutSceneScript == null)
        {
            Utility.LogError("Not Found cutSceneScript");
            return;
        }
        _uiDialogue.nameLabel.transform.localScale = new Vector3(titleSize, titleSize, 1);
        _uiDialogue.text1Label.transform.localScale = new Vector3(contentSize, contentSize, 1);
        _uiDialogue.text2Label.transform.localScale = new Vector3(contentSize, contentSize, 1);
        cutSceneScript.nameLabel.transform.localScale = new Vector3(titleSize, titleSize, 1);
        cutSceneScript.textLabel.transform.localScale = new Vector3(contentSize, contentSize, 1);
    }

    /// <summary>
    /// Both select callbacks are null, so the coroutine runs in plain message mode.
    /// </summary>
    public void ShowMessage(string text, MoveChar.NavigatorFunc startFunc, MoveChar.NavigatorFunc endFunc, bool endNotUiOpenMode = false)
    {
        if (_uiDialogue == null)
        {
            Utility.LogError("Not Found uiDialogue");
            return;
        }
        ShowMessageData data = new ShowMessageData();
        data.text = text;
        data.startFunc = startFunc;
        data.endFunc = endFunc;
        data.selectFunc1 = null;
        data.selectFunc2 = null;
        data.endNotUiOpenMode = endNotUiOpenMode;
        // Started by name so HideMessage can stop it with StopCoroutine by the same name.
        StartCoroutine("ShowMessageCoroutine", data);
    }

    /// <summary>
    /// Select mode is used only when both select callbacks are non-null; if either is null, the
    /// coroutine shows a plain message.
    /// </summary>
    public void ShowYesNoMessage(string text, MoveChar.NavigatorFunc startFunc, MoveChar.NavigatorFunc endFunc, MoveChar.NavigatorFunc selectFunc1, MoveChar.NavigatorFunc selectFunc2, bool endNotUiOpenMode = false)
    {
        if (_uiDialogue == null)
        {
            Utility.LogError("Not Found uiDialogue");
            return;
        }
        ShowMessageData data = new ShowMessageData();
        data.text = text;
        data.startFunc = startFunc;
        data.endFunc = endFunc;
        data.selectFunc1 = selectFunc1;
        data.selectFunc2 = selectFunc2;
        data.endNotUiOpenMode = endNotUiOpenMode;
        StartCoroutine("ShowMessageCoroutine", data);
    }

    /// <summary>
    /// Stopping the coroutine skips its endFunc and EventSelect. The UI-not-open mode is then
    /// turned off, whatever endNotUiOpenMode was.
    /// </summary>
    public void HideMessage()
    {
        StopCoroutine("ShowMessageCoroutine");
        Hide();
        eventStart = false;
        UiManager.Instance.SetUiNotOpenMode(false);
    }

    private IEnumerator ShowMessageCoroutine(ShowMessageData showMessageData)
    {
        string text = showMessageData.text;
        MoveChar.NavigatorFunc startFunc = showMessageData.startFunc;
        MoveChar.NavigatorFunc endFunc = showMessageData.endFunc;

        // With eventStart set, Update's back-key cancel also applies to this message.
        eventStart = true;
        UiManager.Instance.SetUiNotOpenMode(true);

        bool isExit = false;
        bool isSelectMode = showMessageData.selectFunc1 != null && showMessageData.selectFunc2 != null;

        if (startFunc != null)
        {
            startFunc();
        }

        if (isSelectMode)
        {
            _uiDialogue.ShowSelectYesNoMessage(text, showMessageData.selectFunc1, showMessageData.selectFunc2);
        }
        else
        {
            _uiDialogue.ShowMessage(text);
        }


        while (!isExit)
        {
            // No key is read while _uiDialogue reports it is waiting for input time; polling
            // repeats every 0.01 s.
            if (!_uiDialogue.IsWaitInputTime())
            {
                if (SettingManager.PlayerInstance().OnInteractionKey(true) || Input.GetMouseButtonDown(0))
                {
					InputManager.Instance.ReleaseButton (InputManager.T_ACTION.INTERACTION);
					Debug.Log ("Down!");
                    isExit = true;
                }

                // Arrow keys move the yes/no cursor only in select mode; they are checked even on
                // the frame that confirms.
                if (isSelectMode)
                {
                    if (SettingManager.PlayerInstance().OnUpKey(true))
                    {
                        _uiDialogue.ArrowUp();
                    }
                    if (SettingManager.PlayerInstance().OnDownKey(true))
                    {
                        _uiDialogue.ArrowDown();
                    }
                }
            }
            yield return new WaitForSeconds(0.01f);
        }

        if(isSelectMode)
        {
            // The choice under the cursor when the player confirmed is the one applied.
            _uiDialogue.EventSelect();
        }

        if (endFunc != null)
        {
            endFunc();
        }

        eventStart = false;
        _uiDialogue.Hide();
        // When endNotUiOpenMode is true, the UI-not-open mode stays on after the message closes.
        UiManager.Instance.SetUiNotOpenMode(showMessageData.endNotUiOpenMode);
    }

    public void ShowAniTextInit()
    {
        eWaitShowTextAni = E_ShowTextAniState.READY;
    }

    /// <summary>
    /// Stops any running typing first so only one coroutine writes to a label, and clears a pending
    /// skip.
    /// </summary>
    public void ShowAniTextProcess(UILabel uLabel)
    {
        controlAniText = false;
        StopCoroutine("ShowAniTextCoroutine");
        StartCoroutine("ShowAniTextCoroutine", uLabel);
    }

    /// <summary>
    /// Returns false if typing was in progress and flags it to finish at once; returns true when
    /// nothing was typing.
    /// </summary>
    public bool SkipAutoType()
    {
        if (CheckWaitShowTextAni())
        {
            controlAniText = true;
            eWaitShowTextAni = E_ShowTextAniState.READY;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears the label, then adds one token per step and waits tempTextSpeed after each step.
    /// Example "[s0.1]Hi": at i=0 the ']' is found at j=5, so textSpeedIndex=5, the number is
    /// Substring(2, 3)="0.1", the delay becomes 0.1 and i jumps to 5. The tag adds nothing but
    /// still costs one wait. "[s-]" gives textSpeedIndex=3 and restores the default.
    /// </summary>
    IEnumerator ShowAniTextCoroutine(UILabel showLabel)
    {
        float tempTextSpeed = defaultTextSpeed;

        string strText = showLabel.text;
        textTemp = strText;
        showLabel.text = string.Empty;
        eWaitShowTextAni = E_ShowTextAniState.DOING;

        string strAdd = string.Empty;
        bool isAddMode;
        for (int i = 0; i < textTemp.Length; i++)
        {
            strAdd = textTemp[i].ToString();
            isAddMode = false;
            if (strAdd.Equals("["))
            {
                if (i + 1 < textTemp.Length)
                {
                    if (textTemp[i + 1].Equals('s'))
                    {
                        int textSpeedIndex = 0;
                        for (int j = i + 1; j < textTemp.Length; j++)
                        {
                            if (textTemp[j].Equals(']'))
                            {
                                textSpeedIndex = j - i;
                                break;
                            }
                        }
                        if (textSpeedIndex != 0)
                        {
                            string textSpeedString = textTemp.Substring(i, textSpeedIndex + 1);
                            if (textSpeedString.Contains("[s-]"))
                            {
                                tempTextSpeed = defaultTextSpeed;
                                Utility.Log("textSpeedChane defaultTextSpeed : " + defaultTextSpeed);
                                i = i + 3;
                            }
                            else
                            {
                                string subTextSpeed = textTemp.Substring(i + speedFormat.Length, textSpeedIndex - speedFormat.Length);
                                float result = 0;
                                if (float.TryParse(subTextSpeed, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
                                {
                                    tempTextSpeed = result;
                                    Utility.Log("textSpeedChane TextSpeed : " + result);
                                    i = i + textSpeedIndex;
                                }
                                
                            }
                            strAdd = string.Empty;
                            isAddMode = true;                            
                        }                            
                    }
                }

                if (isAddMode == false)
                {
                    // Example "[FF0000]ab" at i=0: colorindex=7 and colorString is "[FF0000]",
                    // which is added whole, and i moves on by 7. A "[-]" is matched by "-]" and
                    // skips 2. If no ']' falls within the eight characters, only "[" is added.
                    int colorindex = Mathf.Min(i + colorFormat.Length, textTemp.Length) - 1;
                    string colorString = string.Empty;
                    if (colorindex < textTemp.Length)
                    {
                        colorString = textTemp.Substring(i, colorindex - i + 1);
                        if (colorString.Contains("-]"))
                        {
                            strAdd = "[-]";
                            i = i + 2;
                        }
                        else if (colorString.Contains("]"))
                        {
                            strAdd = colorString;
                            i = i + (colorFormat.Length - 1);
                        }
                    }
                }
            }
            // After a skip, the full text is restored and the coroutine stops at its next yield.
            // The final READY assignment is not reached, but SkipAutoType has already set READY.
            if(controlAniText)
            {
                showLabel.text = string.Empty;
                showLabel.text = strText;
                StopCoroutine("ShowAniTextCoroutine");
            }
            else
            {
                showLabel.text += strAdd;
            }
            yield return new WaitForSeconds(tempTextSpeed);
        }

        eWaitShowTextAni = E_ShowTextAniState.READY;
    }

    public static DialogueManager Instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// Called repeatedly; it returns true while the dialogue continues. The first call starts the
    /// event. While rows remain, ShowDialogue's result decides whether more follow. On the call
    /// where ShowDialogue returns false the method still returns true, and the next call ends the
    /// event and returns false. A call after that would start the event again.
    /// </summary>
    public bool EventProcess(string[] rowIds_, bool isFadeEvent)
    {
        if (rowIds_ == null)
        {
            Utility.LogError("rowIds NUll");
            return false;
        }
        if (_uiDialogue == null)
        {
            return false;
        }

        if (eventStart == false)
        {
            EventStart(rowIds_);
        }
        if (_uiDialogue.IsWaitInputTime())
        {
            return true;
        }

        _uiDialogue.InputEvent(isFadeEvent);

        if (eventDoing)
        {
            eventDoing = _uiDialogue.ShowDialogue();
            return true;
        }
        else if (eventStart && !eventDoing)
        {
            EventEnd();
        }
        return false;
    }

    /// <summary>
    /// Holds the full text of the label being typed.
    /// </summary>
    private string textTemp;

    /// <summary>
    /// True while a dialogue event or a message is active.
    /// </summary>
    private bool eventStart;
    /// <summary>
    /// True while EventProcess still has rows to show.
    /// </summary>
    private bool eventDoing;

    /// <summary>
    /// Blocks quick-slot use for the length of the event.
    /// </summary>
    private void EventStart(string[] rowIds)
    {
        if (eventStart == false)
        {
            eventStart = true;
            eventDoing = true;
            QuickSlotInventory.Instance.IsNotAllowUse = true;
            _uiDialogue.Show();
            _uiDialogue.SetInit(rowIds);
        }
    }

    /// <summary>
    /// Re-enables quick-slot use even when no event is active, then hides only an active one.
    /// </summary>
    public void EventEnd()
    {
        QuickSlotInventory.Instance.IsNotAllowUse = false;
        if (eventStart == false)
        {
            return;
        }
        Hide();
        eventStart = false;
    }

    /// <summary>
    /// Also re-enables quick slots, so HideMessage restores them too.
    /// </summary>
    void Hide()
    {
        QuickSlotInventory.Instance.IsNotAllowUse = false;
        Utility.Log("Hide Dialogue!!");
        _uiDialogue.Hide();
    }

    /// <summary>
    /// Ends an active event and puts the player back into the MOVE state, the same as the back key
    /// in Update.
    /// </summary>
    public void ForceHide()
    {
        if (eventStart)
        {
            if (_uiDialogue == null)
            {
                return;
            }
            EventEnd();
            MoveChar MC = MoveChar.FindPlayer();
            if (MC != null)
            {
                MC.SetStateMode(MoveChar.ESTATE_MODE.MOVE);

            }
        }
    }

    void Update()
    {
        if (eventStart)
        {
            if (_uiDialogue == null)
            {
                return;
            }

            if (UiManager.Instance.isOpenVendingMachine())
            {
                //자판기 안에서 동작중이면 아무것도 안한다.
                return;
            }

            if (!_uiDialogue.CheckCancelPossible())
            {
                //타이핑 중일땐 강제종료하지 못한다.
                return;
            }

            // The back key ends the event and restores player movement.
            if (SettingManager.PlayerInstance().OnEventBackKey(true))
            {
                EventEnd();
                MoveChar MC = MoveChar.FindPlayer();
                if (MC != null)
                {
                    MC.SetStateMode(MoveChar.ESTATE_MODE.MOVE);

                }
            }
        }
    }

    /// <summary>
    /// Moves the selection cursor of _uiDialogue from outside the message coroutine.
    /// </summary>
    public void DiaLogueSelectUp()
    {
        _uiDialogue.ArrowUp();
    }

    public void DiaLogueSelectDown()
    {
        _uiDialogue.ArrowDown();
    }


    /// <summary>
    /// Carries all arguments as one object, because StartCoroutine by name takes a single
    /// parameter.
    /// </summary>
    private class ShowMessageData
    {
        public string text;
        public KeyCode keyCode;
        public MoveChar.NavigatorFunc startFunc;
        public MoveChar.NavigatorFunc endFunc;
        public MoveChar.NavigatorFunc selectFunc1;
        public MoveChar.NavigatorFunc selectFunc2;
        public bool endNotUiOpenMode;
    }

    #region CutScene

    [SerializeField]
    private float defaultCutSceneFadeOutTime = 0.01f;

    public delegate void CutSceneMoveLevelFunc();
    /// <summary>
    /// Kept in a field so SkipCutSceneEvent can still call it after stopping the coroutine.
    /// </summary>
    private CutSceneMoveLevelFunc moveSceneFunc_;

    public uiCutSceneDialogue cutSceneScript;

    public void CutScene(string cutSceneId, CutSceneMoveLevelFunc moveSceneFunc)
    {

        moveSceneFunc_ = moveSceneFunc;
        // Without a cut-scene script the callback runs at once, so the caller's level change still
        // happens.
        if (cutSceneScript == null)
        {
            Utility.LogError("Not Found cutSceneScript");
            if (moveSceneFunc_ != null)
            {
                moveSceneFunc_();
            }
            return;
        }
        StartCoroutine("CutSceneCourtine", cutSceneId);
    }

    /// <summary>
    /// For each action it shows the texture and fades alpha from 100 to 0 in 26 steps of 4, 0.01 s
    /// apart. At the sixth step (alpha 80) the text appears and CompleteAction runs once. It then
    /// waits for a tap or the interaction key and fades back up from 0 to 96. The skip button
    /// completes every remaining action and leaves the loop.
    /// </summary>
    private IEnumerator CutSceneCourtine(string cutSceneId)
    {
        cutSceneScript.Init(cutSceneId);
        AudioManager.Instance.StopAllEffectBgm();
        bool isExit = false;
        // The UI camera mode is switched on only if there is an action at the start.
        bool cutSceneCameraOn = cutSceneScript.CheckNextAction();
        SceneManagerComa.Instance.UiCameraModeOn(cutSceneCameraOn);
        cutSceneScript.FadeInOutAlpha(255);
        MoveChar MC = MoveChar.FindPlayer();
        if (MC != null)
        {
            // The player's audio listener stays off for the cut scene and is turned back on at the
            // end.
            MC.SetAudioListenerEnable(false);
        }
        while (!isExit)
        {
            if (cutSceneScript.CheckNextAction())
            {
                cutSceneScript.ShowInit();
                cutSceneScript.ShowTexture();
                bool textActive = false;
                for (int i = 100; i >= 0; i -= 4)
                {
                    cutSceneScript.FadeInOutAlpha(i);
                    yield return new WaitForSeconds(0.01f);
                    if (i <= 80 && textActive == false)
                    {
                        textActive = true;
                        cutSceneScript.ShowText();
                        cutSceneScript.CompleteAction();
                    }
                }
                cutSceneScript.ShowArrow();
            }
            else
            {
                isExit = true;
            }

            bool nextEvent = false;

            if (!isExit)
            {
                while (!nextEvent)
                {
                    yield return new WaitForSeconds(0.01f);
                    if (Input.GetMouseButtonDown(0) || SettingManager.PlayerInstance().OnInteractionKey(true))
                    {
                        nextEvent = true;
						InputManager.Instance.ReleaseButton (InputManager.T_ACTION.INTERACTION);
                        if (AudioManager.Instance != null)
                        {
                            AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);
                        }
                        for (int i = 0; i <= 100; i += 8)
                        {
                            cutSceneScript.FadeInOutAlpha(i);
                            yield return new WaitForSeconds(defaultCutSceneFadeOutTime);
                        }
                    }
                    // The skip button is polled only while waiting for a tap, not during the
                    // fades.
                    if (cutSceneScript.InputSkipBtn())
                    {
                        isExit = true;
                        while (cutSceneScript.CheckNextAction())
                        {
                            cutSceneScript.CompleteAction();
                        }
                        nextEvent = true;
                    }
                }
            }
        }
        // SkipCutSceneEvent repeats this same cleanup.
        cutSceneScript.Hide();
        SceneManagerComa.Instance.UiCameraModeOn(false);
        AudioManager.Instance.PlayAllEffectBgm();
        if (MC != null)
        {
            MC.SetAudioListenerEnable(true);
        }
        if (moveSceneFunc_ != null)
        {
            moveSceneFunc_();
        }
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Stopping the coroutine skips its own cleanup, so that cleanup is repeated here.
    /// </summary>
    public void SkipCutSceneEvent()
    {
        if (cutSceneScript == null)
        {
            return;
        }
        StopCoroutine("CutSceneCourtine");
        // Only the current action is completed here, unlike the skip-button path in the coroutine.
        cutSceneScript.CompleteAction();
        cutSceneScript.Hide();
        SceneManagerComa.Instance.UiCameraModeOn(false);
        AudioManager.Instance.PlayAllEffectBgm();
        MoveChar MC = MoveChar.FindPlayer();
        if (MC != null)
        {
            MC.SetAudioListenerEnable(true);
        }
        if (moveSceneFunc_ != null)
        {
            moveSceneFunc_();
        }
    }
    #endregion
}
