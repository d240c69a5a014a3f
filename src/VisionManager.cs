/*
 * Shows a sequence of vision messages, one for each vision table row whose start quest is cleared
 * and whose end quest is not. Show checks its dependencies, collects the matching row indexes,
 * turns on the player's vision icon and shows the first message; each message's callback moves to
 * the next one after 0.1 seconds, or closes the screen after the last. A separate coroutine closes
 * the screen at any time on the vision or back key, and Hide turns off the icon and restores the
 * UI mode.
 */
using System.Collections;
using System.Collections.Generic;
using Google2u;
using UnityEngine;

public class VisionManager : UiBase
{
    private VisionList visionList = null;
    private MoveChar playerMoveCharScript;

    /// <summary>
    /// Row indexes into visionList.Rows, in table order; visionPos indexes this list.
    /// </summary>
    List<int> viewVisionNumList = new List<int>();
    int visionPos = 0;

    public override void Show()
    {
        bool isValid = true;

        if (DialogueManager.Instance == null)
            isValid = false;

        playerMoveCharScript = MoveChar.FindPlayer();
        visionList = DBRoader.Instance.GetVisionListDB();
        if (visionList == null || playerMoveCharScript == null)
            isValid = false;

        if (isValid == false)
        {
            UiManager.Instance.CurrentUiHide();
            return;
        }

        viewVisionNumList.Clear();

        bool endQuestIsClear = false;
        bool startQuestIsClear = false;

        for(int i = 0; i < visionList.Rows.Count; ++i)
        {
            endQuestIsClear = QuestManager.Instance.IsClearQuest(visionList.Rows[i].EndQuestID);
           
            startQuestIsClear = QuestManager.Instance.IsClearQuest(visionList.Rows[i].StartQuestID);

            // A row is listed while its quest span is open: for rows 0 to 4 with only rows 1 and 3
            // open, the list is [1, 3].
            if (endQuestIsClear == false && startQuestIsClear == true)
            {
                viewVisionNumList.Add(i);
            }
        }

        // With nothing to show the screen closes at once, so NextVision never sees an empty list.
        if(viewVisionNumList.Count == 0)
        {
            UiManager.Instance.CurrentUiHide();
            return;
        }

        visionPos = 0;
        playerMoveCharScript.SetVisionIconActive(true);
        UiManager.Instance.PlayerUIShowMode(true);

        NextVision();
        StartCoroutine("EndMessageCoroutine");
    }

    public override void Hide()
    {
        if (playerMoveCharScript != null)
            playerMoveCharScript.SetVisionIconActive(false);
        UiManager.Instance.PlayerUIShowMode(false);

        viewVisionNumList.Clear();

        if (DialogueManager.Instance != null)
            DialogueManager.Instance.HideMessage();

        StopCoroutine("EndMessageCoroutine");
        Destroy(this.gameObject);
    }


    IEnumerator EndMessageCoroutine()
    {
        bool isExit = false;
        while(isExit == false)
        {
            yield return new WaitForSeconds(0.01f);
            if (SettingManager.PlayerInstance().OnVisionKey(true) || SettingManager.PlayerInstance().OnEventBackKey(true))
            {
                isExit = true;
            }
        }

        UiManager.Instance.CurrentUiHide();
    }

    private void NextVision()
    {
        int visionNumber = viewVisionNumList[visionPos];

        VisionListRow visionListRow = visionList.Rows[visionNumber];

        string message = DBRoader.Instance.GetText(visionListRow.TextID);

        DialogueManager.Instance.ShowMessage(message,
            delegate
            {
                //do nothing -- after 0.1f call next message
            },
            delegate
            {
                ++visionPos;
                // With the list [1, 3], after row 3 visionPos becomes 2, which equals the count,
                // and the screen closes.
                if (visionPos >= viewVisionNumList.Count)
                {
                    UiManager.Instance.CurrentUiHide();
                }
                else
                {
                    // Stopping first leaves at most one delayed call pending.
                    StopCoroutine("NextVisionCoroutine");
                    StartCoroutine("NextVisionCoroutine", 0.1f);
                }
                
            },false);
    }


    IEnumerator NextVisionCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        NextVision();
    }
}
