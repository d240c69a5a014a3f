using UnityEngine;

/// <summary>
/// Where a monster or an NPC appears. When the spawn point becomes active it makes a copy of
/// spawnPrefabs[NPCType] as its child 0, standing on Tile (raised by the monster offsets of the
/// object settings). An NPC (IsNPC) is not tagged Enemy, so it is not taken for a monster.
/// </summary>
public class MonSpawn : MonoBehaviour
{
	public enum E_NpcSpawnType
	{
		Monster,
		Npc
	}

	public GameObject Tile;
	public int NPCType;
	public bool IsNPC;

	[SerializeField]
	private GameObject[] spawnPrefabs;

	void OnEnable()
	{
		GameObject goSpawn = Instantiate(spawnPrefabs[NPCType]);
		goSpawn.name = spawnPrefabs[NPCType].name;
		goSpawn.transform.parent = this.transform;

		Vector3 spawnPos = Tile.transform.position;
		goSpawn.transform.position = new Vector3(spawnPos.x,
		                                         spawnPos.y + SettingManager.EtcObjectInstance().monsterPositionBaseY,
		                                         spawnPos.z + SettingManager.EtcObjectInstance().monsterPositionBaseZ);
		if(IsNPC)
		{
			goSpawn.tag = "Untagged";
		}
		Utility.Log("MonSpawn : " + goSpawn.name + " x : " + spawnPos.x);
	}
}
