// Does Unity's part for the game: sets the folders, loads the scenes the code asks for, runs the frames
// and delivers the typed input. Tests start the game through the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GameHost
{
	/// <summary>The scene builders, by the name the code loads.</summary>
	public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
	{
		{ "Menu", MenuScene.Build },
		{ "Game", () => { GameScene.Build(); DebugScene.Build(); } },
	};

	public static void Start(bool debug = false, bool simulate = false, string savePath = null)
	{
		StaticState.Reset();
		PlayerLoop.Reset();
		FingerGestures.HostReset();
		AndroidActivity.HostReset();
		PlayerLoop.ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		PlayerLoop.PersistentDataPath = savePath ?? Environment.GetEnvironmentVariable("GAME_SAVE") ?? System.IO.Path.GetFullPath("save");
		System.IO.Directory.CreateDirectory(PlayerLoop.PersistentDataPath);
		GameManager.DEBUG_ENABLED = debug;
		Simulate = simulate;
		PlayerLoop.SceneLoader = name => Scenes[name]();
		Prefabs.Register();
		PlayerLoop.BeginScene();
		MenuScene.Art(Scene.Add<ScreenSplash>("Splash"));
		PlayerLoop.EndScene();
		PlayerLoop.RunFrame();
	}

	/// <summary>Whether the debug run's AI simulation plays by itself.</summary>
	public static bool Simulate;

	/// <summary>Runs one typed command.</summary>
	public static void Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				Wait(Number(rest, 0));
				break;
			case "click":
				Click(rest);
				break;
			case "key":
				PlayerLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				PlayerLoop.RunFrame();
				break;
			case "tap":
			{
				string[] xy = rest.Split(' ');
				FingerGestures.HostTap(new Vector2(Number(xy[0], 0), Number(xy[1], 0)));
				PlayerLoop.RunFrame();
				break;
			}
			case "hold":
			{
				string[] xys = rest.Split(' ');
				FingerGestures.HostPress(new Vector2(Number(xys[0], 0), Number(xys[1], 0)));
				Wait(Number(xys[2], 1));
				FingerGestures.HostRelease();
				PlayerLoop.RunFrame();
				break;
			}
			case "answer":
				UnityEngine.AndroidActivity.Answer(rest);
				PlayerLoop.RunFrame();
				break;
			case "type":
				PlayerLoop.TypeGuiText(rest);
				PlayerLoop.RunFrame();
				break;
			case "screen":
				System.Console.WriteLine(DescribeScreen());
				break;
			case "away":
				// The app in the background for S seconds of the wall clock, then back
				PlayerLoop.SendApplicationPause(true);
				System.Threading.Thread.Sleep((int)(Number(rest, 0) * 1000f));
				PlayerLoop.SendApplicationPause(false);
				PlayerLoop.RunFrame();
				break;
			default:
				System.Console.WriteLine("unknown command: " + words[0] + " (wait S, click NAME, key NAME, tap X Y, hold X Y S, answer ok|cancel|TEXT, type TEXT, screen, away S)");
				break;
		}
	}

	public static void Wait(float seconds)
	{
		PlayerLoop.RunSeconds(seconds);
	}

	/// <summary>An NGUI click on the active object of that name (not if a finger can't reach it, as NGUI's ray misses it): first in the current screen, else anywhere; in a debug run, a console button of that label.</summary>
	public static bool Click(string name)
	{
		GameObject target = Find(name);
		if (target == null)
		{
			if (GameManager.DEBUG_ENABLED)
			{
				PlayerLoop.ClickGuiButton(name);
				PlayerLoop.RunFrame();
				if (!PlayerLoop.GuiClickMissed)
				{
					return true;
				}
			}
			System.Console.WriteLine("no active object" + (GameManager.DEBUG_ENABLED ? " or console button" : "") + " named " + name);
			return false;
		}
		string why = Unreachable(target);
		if (why != null)
		{
			System.Console.WriteLine(name + " can't be clicked: " + why);
			return false;
		}
		target.SendMessage("OnClick");
		PlayerLoop.RunFrame();
		return true;
	}

	// What keeps a finger from the button, where NGUI's ray from the UI camera would miss it (the UI root lies at the
	// origin, a unit a pixel): its collider is off, it lies off the screen, it is scaled to nothing, or an active board of
	// its screen (a collider nearer the camera than the screen's buttons) covers it. Null when it can be pressed.
	private static string Unreachable(GameObject target)
	{
		Collider collider = target.GetComponent<Collider>();
		if (collider != null && !collider.enabled)
		{
			return "its collider is off";
		}
		Vector3 p = target.transform.position;
		if (OffScreen(target.transform))
		{
			return "it lies off the screen";
		}
		if (Math.Abs(target.transform.lossyScale.x) < 1e-4f || Math.Abs(target.transform.lossyScale.y) < 1e-4f)
		{
			return "it is scaled to nothing";
		}
		Transform screen = target.transform;
		while (screen != null && screen.GetComponent<MenuScreen>() == null)
		{
			screen = screen.parent;
		}
		foreach (BoxCollider board in screen != null ? screen.GetComponentsInChildren<BoxCollider>() : new BoxCollider[0])
		{
			Bounds b = board.bounds;
			if (board.enabled && b.max.z < p.z && b.min.x <= p.x && p.x <= b.max.x && b.min.y <= p.y && p.y <= b.max.y
				&& !board.GetComponentsInChildren<Transform>().Contains(target.transform))
			{
				return "it lies under " + board.name;
			}
		}
		return null;
	}

	private static bool OffScreen(Transform t)
	{
		return Math.Abs(t.position.x) > Screen.width / 2f || Math.Abs(t.position.y) > Screen.height / 2f;
	}

	public static GameObject Find(string name)
	{
		MenuScreen screen = MenuManager.instance != null ? MenuManager.instance.GetCurrentScreen() : null;
		Transform found = null;
		if (screen != null)
		{
			found = screen.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name);
		}
		if (found == null)
		{
			found = PlayerLoop.AllObjects().Where(o => o.activeInHierarchy && o.name == name).Select(o => o.transform).LastOrDefault();
		}
		return found != null ? found.gameObject : null;
	}

	/// <summary>The current screen's name and the texts of its active labels on the screen, as NGUI draws them (in battle, what the field shows); while the debug console is shown, its log lines.</summary>
	public static string DescribeScreen()
	{
		if (GameManager.DEBUG_ENABLED && Console.instance != null && Console.instance.m_display_console)
		{
			return DescribeMenuScreen() + "\nconsole:\n" + Console.instance.ToString().TrimEnd('\n');
		}
		return DescribeMenuScreen();
	}

	// The battle's field as the main camera shows it: each live enemy (its HP, and what a carrier carries), the gold
	// mode's coins and the UFO, each at the screen point where a tap hits it.
	private static string DescribeField()
	{
		List<string> things = new List<string>();
		foreach (EnemyEntity e in UnityEngine.Object.FindObjectsOfType(typeof(EnemyEntity)))
		{
			if (e.m_hitpoints > 0f)
			{
				things.Add(string.Format(CultureInfo.InvariantCulture, "{0} HP {1:0}/{2:0}{3}{4}", e.m_name, e.m_hitpoints, e.m_base_hitpoints,
					e.m_has_pickup ? " carrying " + string.Join("/", e.m_pickup_probability.Keys) : "", At(e)));
			}
		}
		foreach (JinBiEntity coin in UnityEngine.Object.FindObjectsOfType(typeof(JinBiEntity)))
		{
			things.Add("coin +" + coin.m_GoldNum + At(coin));
		}
		foreach (UFOEntity ufo in UnityEngine.Object.FindObjectsOfType(typeof(UFOEntity)))
		{
			things.Add("UFO" + At(ufo));
		}
		return things.Count > 0 ? "\nfield: " + string.Join(" | ", things) : "";
	}

	private static string At(Component thing)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(thing.transform.position);
		return string.Format(CultureInfo.InvariantCulture, " at {0:0} {1:0}", p.x, p.y);
	}

	private static string DescribeMenuScreen()
	{
		MenuScreen screen = MenuManager.instance != null ? MenuManager.instance.GetCurrentScreen() : null;
		if (screen == null)
		{
			return "screen: (none)";
		}
		IEnumerable<string> labels = screen.GetComponentsInChildren<UILabel>()
			.Where(l => !string.IsNullOrEmpty(l.text) && !OffScreen(l.transform))
			.Select(l => l.name + "=" + Regex.Replace(l.text, @"\[([0-9A-Fa-f]{6}|-)\]", "").Replace("\n", "\\n"));
		return "screen: " + screen.name + (labels.Any() ? " | " + string.Join(" | ", labels) : "") + (screen is ScreenGame ? DescribeField() : "");
	}

	/// <summary>The player quits as Unity does at the end of the input.</summary>
	public static void Quit()
	{
		if (!PlayerLoop.QuitRequested)
		{
			Application.Quit();
		}
	}

	private static float Number(string text, float defaultValue)
	{
		float value;
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}
}
