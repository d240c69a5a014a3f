using UnityEngine;

/// <summary>
/// Development shortcuts, off unless switched on in the Inspector.
/// </summary>
public class CheatManager : MonoBehaviour
{
	/// <summary>
	/// The player does not die.
	/// </summary>
	[SerializeField]
	private bool isNotDeadMode = false;

	/// <summary>
	/// Running costs no stamina.
	/// </summary>
	[SerializeField]
	private bool forceUnlimitRun = false;

	public void Init()
	{
		ApplicationManager.isNotDeadMode = isNotDeadMode;
		ApplicationManager.forceUnlimitRun = forceUnlimitRun;
	}
}
