using UnityEngine;

/// <summary>
/// A hiding cabinet: InEvent is the object shown while the player hides inside. The cabinet's
/// markers are its children and turn InEvent off when the player comes out.
/// </summary>
public class CabinetManager : MonoBehaviour
{
	public GameObject InEvent;
}
