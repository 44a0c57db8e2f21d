using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part and starts the game: loads the main menu, then runs frames and feeds
/// the input read from standard input, one command a line:
///   press KEY     a KeyCode held for one frame, then let go for one
///   wait SECONDS  frames of 1/60 s, then one line of the HUD
///   click NAME    clicks the active button named NAME
///   walk NAME     puts the player onto the object named NAME, with the trigger messages physics sends
///   quit
/// The save file is kept in example/save/.
/// </summary>
public static class Program
{
	const float Step = 1f / 60f;

	public static void Main()
	{
		Host.Reset();
		Application.dataPath = SaveFolder();
		Directory.CreateDirectory(Application.dataPath);
		Scenes.Register();
		Host.LoadScene("MainMenu_Level_1");
		Host.Frame(Step); // the menu's first frame comes before any input
		int errors = 0;
		bool going = true;
		string line;
		while (going && !Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				going = words.Length == 0 || Command(words[0], words.Length > 1 ? words[1].Trim() : "");
			}
			catch (Exception e)
			{
				Debug.LogException(e); // as the engine logs a fault in a click handler and goes on
			}
			for (; errors < Debug.errors.Count; errors++)
				Console.Error.WriteLine("error: " + Debug.errors[errors]);
		}
	}

	static bool Command(string verb, string name)
	{
		switch (verb)
		{
			case "press":
				if (!Enum.TryParse(name, true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key))
				{
					Console.WriteLine("unknown key: " + name);
					return true;
				}
				Host.Press(key);
				Host.Frame(Step);
				Host.Frame(Step);
				return true;
			case "wait":
				if (!float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
				{
					Console.WriteLine("not a number of seconds: " + name);
					return true;
				}
				Host.Run(seconds, Step);
				Console.WriteLine(Status());
				return true;
			case "click":
				GameObject found = GameObject.Find(name);
				Button button = found ? found.GetComponent<Button>() : null;
				if (!button)
				{
					Console.WriteLine("no button named " + name);
					return true;
				}
				button.OnPointerClick(null);
				Host.Frame(Step);
				return true;
			case "walk":
				GameObject player = GameObject.FindGameObjectWithTag("Player"), target = GameObject.Find(name);
				if (!player || !target || target.transform.IsChildOf(player.transform))
				{
					Console.WriteLine(player ? "no object named " + name : "no player in this scene");
					return true;
				}
				Walk(player, target);
				Host.Frame(Step);
				return true;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + verb);
				return true;
		}
	}

	/// <summary>The player is put onto the target; each pair of colliders that now meet gets the messages physics sends.</summary>
	static void Walk(GameObject player, GameObject target)
	{
		player.transform.position = target.transform.position;
		Collider body = player.GetComponent<Collider>();
		foreach (Collider other in target.GetComponentsInChildren<Collider>())
		{
			if (!other.enabled)
				continue;
			if (other.isTrigger || body.isTrigger)
			{
				Host.Trigger(other.gameObject, body);
				Host.Trigger(player, other);
			}
			else
			{
				Host.Collide(other.gameObject, body);
				Host.Collide(player, other);
			}
		}
	}

	static string Status()
	{
		string line = "scene " + Application.loadedLevelName;
		GameplayUI ui = UnityEngine.Object.FindObjectOfType<GameplayUI>();
		vp_FPPlayerDamageHandler player = UnityEngine.Object.FindObjectOfType<vp_FPPlayerDamageHandler>();
		if (!ui || !player)
			return line;
		return line + string.Format(CultureInfo.InvariantCulture, " | kills {0} | health {1:0}/{2:0} | exp {3:0.00} | points {4} | paused {5}",
			ui.killCount, player.m_CurrentHealth, player.MaxHealth, ui.expBar.fillAmount, ui.levelUpMenu.levelPoints, ui.gameIsPaused ? "yes" : "no");
	}

	/// <summary>example/save/, next to the project file (found up from the build output), or save/ here.</summary>
	static string SaveFolder()
	{
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (File.Exists(Path.Combine(dir.FullName, "Example.csproj")))
				return Path.Combine(dir.FullName, "save");
		return Path.GetFullPath("save");
	}
}
