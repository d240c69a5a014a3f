using UnityEngine;

/// <summary>
/// Starts the game and holds the flags that last for the whole run.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
	public enum E_Languege
	{
		English,
		Korean,
		Russian,
		French,
		Thai,
		Chinese,
		Japanese,
		Turkish,
		Spanish
	}

	public static int gameClearCount;
	public static E_Languege forceLanguege;
	public static bool forceUnlimitRun;
	public static bool isFirstViewSiPage;
	public static bool isNotDeadMode;

	/// <summary>
	/// The title shows it as "Ver " + versionString.
	/// </summary>
	public string versionString = "1.0.0";

	/// <summary>
	/// The start: the managers come from Prefab/Manager and last, like this object, for the whole run.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// CheatManager.Init sets the cheat flags; DialogueManager.Init reads the language before
		// LocalizationManager.Init sets it from the options, so it starts as on a first run.
		isFirstViewSiPage = true;
		forceLanguege = E_Languege.English;

		GameObject goManager = Instantiate(Resources.Load<GameObject>("Prefab/Manager"));
		goManager.name = "Manager";
		DontDestroyOnLoad(goManager);

		// The tables are read before any manager's Init looks them up.
		goManager.GetComponentInChildren<DBRoader>().Init();
		goManager.GetComponent<ScriptManager>().Init();

		gameClearCount = DataManager.Instance.GetLoadOutGameData().clearGameCount;

		SceneManagerComa.Instance.MoveScene(SceneManagerComa.E_SCENE_LEVEL.MAIN, null, SceneManagerComa.E_TARGET_POSITION.NONE, 1.0f);
	}
}
