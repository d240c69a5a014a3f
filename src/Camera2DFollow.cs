using UnityEngine;

/// <summary>
/// Side-view camera that follows its target.
/// </summary>
public class Camera2DFollow : MonoBehaviour
{
	private Transform target;

	/// <summary>
	/// Follows the player when one is already in the scene; SetTarget gives it another target later.
	/// </summary>
	public void Init()
	{
		GameObject goPlayer = GameObject.FindGameObjectWithTag("Player");
		SetTarget(goPlayer != null ? goPlayer.transform : null);
	}

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	/// <summary>
	/// After the target's Update: the camera takes its x and y and keeps its own depth.
	/// </summary>
	void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 targetPosition = target.position;
		transform.position = new Vector3(targetPosition.x, targetPosition.y, transform.position.z);
	}
}
