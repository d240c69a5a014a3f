using UnityEngine;

/// <summary>
/// A map area of a scene: areaSize (x by y, times the object's scale) around the object. While the
/// area is banned, a monster (tagged Enemy) may not enter it: one that steps in is put back at the
/// nearer edge.
/// </summary>
public class MapManager : MonoBehaviour
{
	public enum E_MapGroundType
	{
		Normal
	}

	[SerializeField]
	private Vector2 areaSize = new Vector2(100f, 50f);
	private bool isMonsterBan = false;

	public void SetMonsterBanArea(bool isBan)
	{
		Utility.Log("SetMonsterBanArea " + this.gameObject.name + " : " + isBan);
		isMonsterBan = isBan;
	}

	/// <summary>
	/// Runs after every Update, so a monster that walked in this frame is back outside before the
	/// frame ends.
	/// </summary>
	void LateUpdate()
	{
		if(isMonsterBan == false)
		{
			return;
		}

		Vector3 center = this.transform.position;
		Vector3 scale = this.transform.lossyScale;
		float halfX = Mathf.Abs(areaSize.x * scale.x) * 0.5f;
		float halfY = Mathf.Abs(areaSize.y * scale.y) * 0.5f;

		foreach(GameObject goEnemy in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			Vector3 pos = goEnemy.transform.position;
			if(pos.x <= center.x - halfX || pos.x >= center.x + halfX || pos.y < center.y - halfY || pos.y > center.y + halfY)
			{
				continue;
			}

			float edgeX = (pos.x < center.x) ? center.x - halfX : center.x + halfX;
			goEnemy.transform.position = new Vector3(edgeX, pos.y, pos.z);
		}
	}
}
