using UnityEngine;

/// <summary>
/// Names the map area the player stands in: on the player, it takes the name of the last trigger
/// tagged MapArea that the player entered.
/// </summary>
public class MapCheckManager : MonoBehaviour
{
	const string mapAreaTag = "MapArea";

	public string currentMapName;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == mapAreaTag)
		{
			currentMapName = other.name;
		}
	}
}
