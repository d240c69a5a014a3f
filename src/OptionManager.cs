/// <summary>
/// The screen resolutions and window modes of the options.
/// </summary>
public class OptionManager
{
	public enum Resolution
	{
		Wide720,
		Wide900,
		Wide1080,
		WideMax
	}

	public enum Windowed
	{
		full,
		windowed
	}
}
