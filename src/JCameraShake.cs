using UnityEngine;

/// <summary>
/// Shakes the game camera; it may be added to any object.
/// </summary>
public class JCameraShake : MonoBehaviour
{
	public enum ShakeState
	{
		eNone,
		eDownShake
	}

	const float shakeTime = 0.3f;
	const float shakeAmount = 5f;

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
		if (this.state == ShakeState.eNone)
		{
			cameraTm = FindObjectOfType<Camera2DFollow>().transform;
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
		if (state == ShakeState.eNone)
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
