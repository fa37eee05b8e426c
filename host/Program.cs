// The program's start: plays Unity's part for the game in src/ (see README). Reads one command a line on
// standard input and runs frames between them; at the end of the input the player quits as Unity does.
public static class Program
{
	public static void Main(string[] args)
	{
		GameHost.Start(System.Array.IndexOf(args, "--debug") >= 0, System.Array.IndexOf(args, "--simulate") >= 0);
		string line;
		while (!UnityEngine.PlayerLoop.QuitRequested && (line = System.Console.ReadLine()) != null)
		{
			GameHost.Execute(line);
		}
		GameHost.Quit();
	}
}
