using UnityEngine;

/// <summary>
/// Shakes the camera it is added to.
/// </summary>
public class JCameraShake : MonoBehaviour
{
	public enum ShakeState
	{
		eNone,
		eDownShake
	}

	[SerializeField]
	private float shakeTime = 0.3f;
	[SerializeField]
	private float shakeAmount = 5f;

	private ShakeState state = ShakeState.eNone;
	private float elapsed;
	private Transform cameraTm;
	// The offset last added to the camera and the position that left it, to take the offset off again.
	private Vector3 offset;
	private Vector3 shakenPosition;

	/// <summary>
	/// Shakes the game camera up and down for shakeTime, smaller each frame, then puts it back.
	/// </summary>
	public void SetShake(ShakeState state)
	{
		Camera2DFollow camera2dFollow = FindObjectOfType<Camera2DFollow>();
		if (camera2dFollow == null)
			return;

		if (this.state == ShakeState.eNone)
		{
			cameraTm = camera2dFollow.transform;
			offset = Vector3.zero;
			shakenPosition = cameraTm.position;
		}
		this.state = state;
		elapsed = 0f;
	}

	/// <summary>
	/// Runs after the camera's own LateUpdate, which may have moved it to its target this frame.
	/// </summary>
	void LateUpdate()
	{
		if (state == ShakeState.eNone || cameraTm == null)
			return;

		// Unmoved since the last shake step, the camera still carries that step's offset.
		Vector3 rest = cameraTm.position == shakenPosition ? cameraTm.position - offset : cameraTm.position;

		elapsed += Time.deltaTime;
		if (elapsed >= shakeTime)
		{
			state = ShakeState.eNone;
			offset = Vector3.zero;
		}
		else
		{
			float amount = shakeAmount * (1f - elapsed / shakeTime);
			// Down on one frame, half as far up on the next.
			offset = new Vector3(0f, Time.frameCount % 2 == 0 ? -amount : amount * 0.5f, 0f);
		}

		cameraTm.position = rest + offset;
		shakenPosition = cameraTm.position;
	}
}
