/// <summary>
/// A quest of the game, kept in the save data: its ID (Data/Quest.csv) and whether it is cleared.
/// </summary>
[System.Serializable]
public class Quest
{
	public string id;
	public bool clear;
}
