using UnityEngine;

/// <summary>
/// An on-screen button that holds its action down while it is pressed, as the action's key does.
/// </summary>
public class MobileActionButton : MonoBehaviour
{
	public InputManager.T_ACTION action;

	void OnPress(bool isPressed)
	{
		if (isPressed)
			InputManager.Instance.TouchButton(action);
		else
			InputManager.Instance.ReleaseButton(action);
	}
}
