using UnityEngine;

/// <summary>
/// A way point of a monster or an NPC: the walker goes to the x of Tile, or of the way point itself
/// when Tile is not set.
/// </summary>
public class MonWayPoint : MonoBehaviour
{
	public GameObject Tile;
}
