/*
 * Starts the application's subsystems in a fixed sequence. Init begins an asynchronous Firebase
 * dependency check, which logs a login analytics event if the dependencies are available and an
 * error if not. It then calls each inspector-assigned manager's initializer in turn. Every
 * referenced component must be assigned in the inspector, because a missing one throws at its Init
 * call and the managers after it never initialise.
 */
using Firebase.Analytics;
using UnityEngine;
#region FirebaseModule

using Firebase;

#endregion
public class ScriptManager : MonoBehaviour
{
    #region Inspector Serialized
    [SerializeField]
    private GpgsManager gpgsManager;
    [SerializeField]
    private DialogueManager dialogueManager;
    [SerializeField]
    private QuestManager questManager;
    [SerializeField]
    private ItemManager itemManager;
    [SerializeField]
    private CAchievementManager achievementManager;
    [SerializeField]
    private SceneManagerComa sceneManager;
    [SerializeField]
    private CheatManager cheatManager;
    [SerializeField]
    private AudioManager audioManager;
    [SerializeField]
    private StatusManager statusManager;
    [SerializeField]
    private UiManager uiManager;
    [SerializeField]
    private DataManager dataManager;
    [SerializeField]
    private LocalizationManager LocalizationManager;
    [SerializeField]
    private Camera2DFollow camera2dFollow;
    [SerializeField]
    private InputManager inputManager;
    [SerializeField]
    private QuickSlotInventory quickSlotInventory;
#endregion Inspector Serialized
    //애플리케이션 시동시 수행되는 Init 로직을 실행시킨다
    public void Init()
    {
        #region Firebase
        // The continuation is not awaited, so the manager initializers below run while the check
        // is still pending, and the analytics event or error may be logged after all of them.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
            }
            else
            {
                Debug.LogError(System.String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
        #endregion
        // StatusManager.Instance is only assigned inside statusManager.Init, so any initializer
        // earlier in this list that reads it gets null.
        quickSlotInventory.Init();
        gpgsManager.InitGPGS();
        dialogueManager.Init();
        questManager.Init();
        itemManager.Init();
        achievementManager.Init();
        uiManager.Init();
        sceneManager.Init();
        audioManager.Init();
        statusManager.Init();
        camera2dFollow.Init();
        dataManager.Init();
        cheatManager.Init();
        LocalizationManager.Init();
        inputManager.Init();
    }
}
