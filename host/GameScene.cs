// The "Game" scene: the level with its BattleManager, the arena, the locators and the pooled objects.
using System;
using UnityEngine;

public static class GameScene
{
	public static void Build()
	{
	}
}
