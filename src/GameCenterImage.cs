using UnityEngine;

public class GameCenterImage : MonoBehaviour {

    /// <summary>
    /// Assign this in the Inspector, because Start sets its spriteName when the object starts.
    /// </summary>
    [SerializeField] private UISprite sprite;

    void Start () {

        // Only Android takes the first sprite; every other platform, including the editor, takes
        // the second.
        if (Application.platform == RuntimePlatform.Android)
        {
            sprite.spriteName = "icon_g";
        }
        else
        {
            sprite.spriteName = "icon_a";
        }

    }
	
	
}
