using UnityEngine;

/// <summary>
/// Links an object to the event marker it belongs to: a door or stairs marker attaches itself to an
/// object that enters it, and lets go when the object leaves.
/// </summary>
public class ObjectEventNavi : MonoBehaviour
{
	EventNavigator eventNavi;

	public bool IsNullEventNavi()
	{
		return eventNavi == null;
	}

	public bool IsEventNavi(EventNavigator navi)
	{
		return eventNavi == navi;
	}

	public void SetEventNavi(EventNavigator navi)
	{
		eventNavi = navi;
	}
}
