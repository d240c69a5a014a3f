/*
 * Drives one cut scene panel that steps through rows of the cut scene text table. Init stores the
 * starting row ID and puts up the fade cover. A caller then runs CheckNextAction, which loads the
 * row and tests its quest conditions; shows picture, sound, text and arrow with ShowTexture,
 * ShowText and ShowArrow; and calls CompleteAction, which records the row's quest and achievement
 * and moves the ID on to the next row. The Show methods rely on the row loaded by the last
 * CheckNextAction, and Hide clears the row and ID so further checks return false.
 */
using UnityEngine;
using Google2u;

public class uiCutSceneDialogue : MonoBehaviour {

    public UITexture cutSceneTexture;
    public MeshRenderer meshRenderFadeInOut;
    Material maFadeInOut;

    public UITexture bgText;
    public UILabel nameLabel;
    public UILabel textLabel;
    public GameObject nextTextArrow;
	
	[SerializeField]
	GameObject goSkipBtn;

    CutsceneTextRow currentCutSceneRow;
    string currentCutSceneId = string.Empty;
	/// <summary>
	/// True once the game has been cleared at least once; only then is the skip button shown and
	/// the skip key read.
	/// </summary>
	bool isViewGameEnding = false;

    public void ShowInit()
    {
        nameLabel.text = string.Empty;
        textLabel.text = string.Empty;
        bgText.gameObject.SetActive(false);
        nextTextArrow.SetActive(false);

		isViewGameEnding = ApplicationManager.gameClearCount > 0;
		goSkipBtn.SetActive(isViewGameEnding);
    }
	
	public bool InputSkipBtn()
	{
		if(isViewGameEnding == false)
			return false;
		
		return SettingManager.PlayerInstance().OnSkipKey(true);
	}

    public void Init(string cutSceneID)
    {
        ShowInit();

        currentCutSceneId = cutSceneID;

        // The material is fetched only once and then reused by FadeInOutAlpha.
        if (maFadeInOut == null && meshRenderFadeInOut != null)
        {
            meshRenderFadeInOut.gameObject.SetActive(true);
            maFadeInOut = meshRenderFadeInOut.material;
        }

        maFadeInOut.color = new Color(0, 0, 0, 255);
    }

    public void FadeInOutAlpha(int alpha)
    {
        if (maFadeInOut == null)
        {
            Utility.LogError("Not Found maFadeInOut");
            return;
        }

        // Maps 0 to 255 onto Unity's 0 to 1 color range: 255 gives fully opaque black, and 128
        // gives about 0.5.
        float alphaValue = (1.0f / 255.0f) * alpha;

        maFadeInOut.color = new Color(0, 0, 0, alphaValue);
    }


    public void ShowTexture()
    {
        string textureName = currentCutSceneRow.BGTexture;

        string loadPath = string.Format("Coma/Texture/CutScene/{0}", textureName);
        Texture2D loadTex = (Texture2D)Resources.Load(loadPath, typeof(Texture2D));

        if (loadTex != null)
        {
            Utility.Log("loadPath : " + loadPath + " Load : Success");
        }
        else
        {
            Utility.LogError("loadPath : " + loadPath + " Load : Fail");
        }

        cutSceneTexture.mainTexture = loadTex;

		string bgmFilePath = currentCutSceneRow.BGM;
		string soundFilePath = currentCutSceneRow.SoundEffect;
		
		// An empty BGM or sound field leaves the current audio as it is.
		if(string.IsNullOrEmpty(bgmFilePath) == false)
			AudioManager.Instance.Play2dBGM(bgmFilePath);
		
		if(string.IsNullOrEmpty(soundFilePath) == false)
			AudioManager.Instance.Play2dEffect(soundFilePath);


        this.gameObject.SetActive(true);
    }

    public void ShowText()
    {
        bgText.gameObject.SetActive(true);
        nameLabel.text = DBRoader.Instance.GetCharName(currentCutSceneRow.Name_ID);
        textLabel.text = DBRoader.Instance.GetText(currentCutSceneRow.Text_ID);
    }

    public void ShowArrow()
    {
        nextTextArrow.SetActive(true);
    }

    public void Hide()
    {
        EndAction();
        this.gameObject.SetActive(false);
    }

    void EndAction()
    {
        currentCutSceneRow = null;
        currentCutSceneId = string.Empty;
        AudioManager.Instance.StopEffect();
    }

    public bool CheckNextAction()
    {
        if (DBRoader.Instance == null)
        {
            Utility.LogError("Not Found DBRoader");
            return false;
        }

        if (string.IsNullOrEmpty(currentCutSceneId))
        {
            return false;
        }

        CutsceneText cutSceneTextDB = DBRoader.Instance.GetCutSceneTextDB();

        if (cutSceneTextDB == null)
        {
            Utility.LogError("Not Found cutSceneText");
            return false;
        }

        currentCutSceneRow = cutSceneTextDB.GetRow(currentCutSceneId);

        if (currentCutSceneRow == null)
        {
            Utility.LogError("Not Found CutSceneId: " + currentCutSceneId);
            return false;
        }

        string endCondQuest = currentCutSceneRow.EndConditionQuest;
        string startCondQuest = currentCutSceneRow.StartConditionQuest;

        if (QuestManager.Instance == null)
        {
            Utility.LogError("Not Found QuestManager");
            return false;
        }

        // A row is playable only while its end quest is uncleared and its start quest is empty or
        // cleared; otherwise the sequence stops here.
        if (QuestManager.Instance.IsClearQuest(endCondQuest) == true)
        {
            return false;
        }

        if (string.IsNullOrEmpty(startCondQuest) == false && QuestManager.Instance.IsClearQuest(startCondQuest) == false)
        {
            return false;
        }

        return true;
    }

    public void CompleteAction()
    {
        QuestManager.Instance.ClearQuest(currentCutSceneRow.ClearQuest);

        CAchievementManager.Instance.AddClear(currentCutSceneRow.Achievement_ID);

        // The next CheckNextAction loads this ID; an empty ID makes it return false and ends the
        // sequence.
        currentCutSceneId = currentCutSceneRow.NextEventSelect_ID;
    }
}
