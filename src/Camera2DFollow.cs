using UnityEngine;

/// <summary>
/// Side-view camera that follows its target.
/// </summary>
public class Camera2DFollow : MonoBehaviour
{
	private Transform target;

	/// <summary>
	/// Runs at the start, before any scene: SceneManagerComa gives the camera the player as its target
	/// when a scene with the player loads.
	/// </summary>
	public void Init()
	{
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
