using UnityEngine;

/// <summary>
/// One map area of a mini-map, named as the area the player's MapCheckManager reports.
/// </summary>
public class MiniMapObject : MonoBehaviour
{
	string mapName = string.Empty;

	public void Init()
	{
		mapName = gameObject.name;
	}

	public string GetMapName()
	{
		return mapName;
	}

	/// <summary>
	/// Where the player marker goes on this area.
	/// </summary>
	public Vector3 GetMiniMapPosition()
	{
		return transform.position;
	}
}
