/*
 * On start, adds one to the persistent clear count and copies it to
 * ApplicationManager.gameClearCount. It then picks the highest cleared ending achievement, and the
 * first time that ending is reached it sets its flag and makes it the main-page background.
 * Finally it saves the out-game record and returns to the main scene after waitTime seconds.
 */
using UnityEngine;

public class EndingUiManager : MonoBehaviour
{
    [SerializeField]
    private float waitTime = 4.0f;
    
	void Start ()
	{
        DataManager.OutGameSaveData loadedOutGameData = DataManager.Instance.GetLoadOutGameData();
        loadedOutGameData.clearGameCount += 1;
        ApplicationManager.gameClearCount = loadedOutGameData.clearGameCount;

        // Only the first cleared achievement in A_24, A_23, A_22, A_21 order is used; if its flag
        // is already set, lower endings are not tried.
        if (CAchievementManager.Instance.CheckClear("A_24"))
        {
            if(DataManager.Instance.GetClearBgEnding(4) == 0)
            {
                DataManager.Instance.SetClearBgEnding(4);
                DataManager.Instance.SetMainPageBgName("24");
            }
        }
        else if (CAchievementManager.Instance.CheckClear("A_23"))
        {
            if(DataManager.Instance.GetClearBgEnding(3) == 0)
            {
                DataManager.Instance.SetClearBgEnding(3);
                DataManager.Instance.SetMainPageBgName("23");
            }
        }
        else if (CAchievementManager.Instance.CheckClear("A_22"))
        {
            if(DataManager.Instance.GetClearBgEnding(2) == 0)
            {
                DataManager.Instance.SetClearBgEnding(2);
                DataManager.Instance.SetMainPageBgName("22");
            }
        }
        else if (CAchievementManager.Instance.CheckClear("A_21") && DataManager.Instance.GetClearBgEnding(1) == 0)
        {
            DataManager.Instance.SetClearBgEnding(1);
            DataManager.Instance.SetMainPageBgName("21");
        }


        // This save stores the raised clear count; the background name and flags are already in
        // PlayerPrefs.
        DataManager.Instance.SaveOutGameData(loadedOutGameData);

        // Called by name, so renaming GoStartMainScene stops the return without any compile error.
        Invoke("GoStartMainScene", waitTime);
    }

    void GoStartMainScene()
    {
        SceneManagerComa.Instance.MoveScene(SceneManagerComa.E_SCENE_LEVEL.MAIN, null, SceneManagerComa.E_TARGET_POSITION.POS_0, 1.0f);
    }
}
