using System;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The host: starts the game, then plays the commands read from standard input until it ends or the
/// game quits. Time moves only with the commands.
/// </summary>
public static class Program
{
	const string help = "commands: press <key> | hold <key> | release <key> | wait <seconds> | click <object name> | gui <button text> | screen | quit";

	public static int Main(string[] args)
	{
		Scenes.Register();
		Scenes.Start();
		Engine.Frame();

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;

			string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
			try
			{
				if (!Run(words[0], argument))
					break;
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
			{
				Console.WriteLine("? " + e.Message);
			}
		}
		return 0;
	}

	/// <summary>
	/// False for quit.
	/// </summary>
	static bool Run(string command, string argument)
	{
		switch (command)
		{
			case "press":
				Engine.Tap(Key(argument));
				break;
			case "hold":
				Engine.Press(Key(argument));
				Engine.Frame();
				break;
			case "release":
				Engine.Release(Key(argument));
				Engine.Frame();
				break;
			case "wait":
				Engine.Seconds(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "click":
				Engine.Click(argument);
				Engine.Frame(2);
				break;
			case "gui":
				Engine.ClickGui(argument);
				Engine.Frame();
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine(help);
				break;
		}
		return true;
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	/// <summary>
	/// First where the player, each monster and each NPC stands (x in the world, which the camera
	/// follows); then every active label, sprite and texture that can be seen (not fully transparent,
	/// not scaled to nothing), in tree order: its path, then its text, sprite name or texture name.
	/// </summary>
	public static string Screen()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject root in Engine.Roots())
		{
			Position(root.transform, text);
		}
		foreach (GameObject root in Engine.Roots())
		{
			Print(root.transform, root.name, text);
		}
		return text.ToString();
	}

	static void Position(Transform t, StringBuilder text)
	{
		if (!t.gameObject.activeInHierarchy)
			return;

		if (t.gameObject.tag == "Player" || t.GetComponent<MonControl>() != null)
			text.AppendLine(t.name + ": x " + t.position.x.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture));
		foreach (Transform child in t)
		{
			Position(child, text);
		}
	}

	static void Print(Transform t, string path, StringBuilder text)
	{
		if (!t.gameObject.activeInHierarchy)
			return;

		Vector3 scale = t.lossyScale;
		foreach (UIWidget widget in t.gameObject.GetComponents<UIWidget>())
		{
			if (widget.alpha <= 0f || scale.x == 0f || scale.y == 0f)
				continue;
			if (widget is UILabel label)
				text.AppendLine(path + ": \"" + label.text + "\"");
			else if (widget is UISprite sprite)
				text.AppendLine(path + ": sprite " + sprite.spriteName);
			else if (widget is UITexture texture)
				text.AppendLine(path + ": texture " + (texture.mainTexture != null ? texture.mainTexture.name : "none"));
		}
		foreach (Transform child in t)
		{
			Print(child, path + "/" + child.name, text);
		}
	}
}
