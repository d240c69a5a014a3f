using UnityEngine;

/// <summary>
/// Logging helper: every game message goes through here to the engine's log.
/// </summary>
public static class Utility
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
