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
}
