// Starts the game the way the program does, in a fresh save folder, and drives it with the host's commands.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>Starts the game and waits until the cover screen is shown.</summary>
	public static string Start(string save = null, bool debug = false)
	{
		save = save ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		GameHost.Start(debug, false, save);
		GameHost.Wait(7);
		return save;
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			GameHost.Execute(command);
		}
	}

	/// <summary>What the game printed while the commands ran.</summary>
	public static string Output(params string[] commands)
	{
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			Run(commands);
		}
		finally
		{
			System.Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>A tap on the screen point over a world point, as the player's finger gives it.</summary>
	public static string TapAt(UnityEngine.Vector3 world)
	{
		UnityEngine.Vector3 p = UnityEngine.Camera.main.WorldToScreenPoint(world);
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0:0} {1:0}", p.x, p.y);
	}

	/// <summary>Runs frames until the condition holds (at most `seconds`); what the game printed meanwhile.</summary>
	public static string Until(Func<bool> done, float seconds = 30f)
	{
		string output = "";
		for (int i = 0; i < seconds * 30 && !done(); i++)
		{
			output += Output("wait 0.03");
		}
		Assert.True(done());
		return output;
	}
}
