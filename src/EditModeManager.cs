/*
 * Draws a button with OnGUI in the screen's bottom-right eighth that toggles the player's
 * ViewFlash child. Awake fills any unset references from the first object tagged "Player".
 */
using UnityEngine;

public class EditModeManager : MonoBehaviour
{
    public GameObject viewFlash;
    public GameObject viewFlashX;

    private bool viewOn = false;
    // Use this for initialization
    void Awake()
    {
        // With no Player-tagged object, both references stay as assigned in the inspector.
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Player");
        if (objects.Length == 0)
        {
            return;
        }
        GameObject go = objects[0];
        if(viewFlash == null)
        {
            viewFlash = go.transform.Find("ViewGroup/ViewFlash").gameObject;
        }
        if(viewFlashX == null)
        {
            viewFlashX = go.transform.Find("ViewGroup/ViewFlash_X").gameObject;
        }
    }

    void OnGUI()
    {
        Rect buttonPos = new Rect();
        // Integer division comes before the float conversion: 1920x1080 gives a 240x135 button.
        float width = Screen.width / 8;
        float height = Screen.height / 8;
        buttonPos.x = Screen.width - width;
        buttonPos.y = Screen.height - height;
        buttonPos.width = width;
        buttonPos.height = height;

        string buttonText = "ViewTiltOn";
        if(viewFlash == null)
        {
            return;
        }
        // The label shows "ViewTiltOff" if either flash object is active. A press turns ViewFlash
        // off in that case and on otherwise, and always turns ViewFlash_X off.
        if (viewFlash.activeSelf || viewFlashX.activeSelf)
        {
            buttonText = "ViewTiltOff";
            viewOn = true;
        }else
        {
            viewOn = false;
        }
        

        if (GUI.Button(buttonPos, buttonText))
        {
            if(viewOn)
            {
                viewFlash.SetActive(false);
            }else
            {
                viewFlash.SetActive(true);
            }
            viewFlashX.SetActive(false);
        }
    }
}
