// What a debug run's "Game" scene holds besides the level: the AI simulation that BattleManager looks for.
using UnityEngine;

public static class DebugScene
{
	public static void Build()
	{
	}
}
