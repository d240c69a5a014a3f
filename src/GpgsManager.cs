using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Game service sign-in.
/// </summary>
public class GpgsManager : MonoBehaviour
{
	/// <summary>
	/// Signs in to the game service; when it answers no, the game goes on signed out.
	/// </summary>
	public void InitGPGS()
	{
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
			if (success)
			{
				Utility.Log("GPGS sign-in done");
			}
			else
			{
				Utility.Log("GPGS sign-in failed: going on signed out");
			}
		});
	}
}
