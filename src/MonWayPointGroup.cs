using UnityEngine;

/// <summary>
/// The way points of a monster or an NPC: the MonWayPoint objects under it, walked in order.
/// MoveTotalCount is how many way points are walked in all (round again from the first).
/// </summary>
public class MonWayPointGroup : MonoBehaviour
{
	public int MoveTotalCount;
}
