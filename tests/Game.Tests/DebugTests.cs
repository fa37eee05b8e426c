// The debug console and the AI simulation, driven as a player at the screen would: the Logs
// button or the backquote key shows the console, typed text goes to its field, Enter or Return runs it; the Tools
// button opens the toolbox.
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class DebugTests
{
	[Fact]
	public void ConsoleCommandsAndToolboxChangeTheGame()
	{
		string save = Play.Start(null, debug: true);
		Play.Run("click Logs", "type add 500 gold", "click Enter", "type remove 200 g", "key Return");
		Assert.Equal(300, PlayerData.m_currencyGold);
		Play.Run("type timescale 2", "click Enter");
		Assert.Equal(2f, Time.timeScale);
		Play.Run("type clear", "click Enter", "type skdqd", "click Enter");
		Assert.EndsWith("Feel the power!\n", Console.instance.ToString());
		Assert.True(PlayerManager.Instance.m_is_invincible);
		Play.Run("key BackQuote");
		Assert.Equal(1f, Time.timeScale);

		// The toolbox (the console hidden, the text field with it)
		Play.Run("click Tools", "click ADD GOLD", "click ADD JIANGBEI", "click UNL 1B");
		Assert.Equal(500300, PlayerData.m_currencyGold);
		Assert.Equal(100, PlayerData.m_JiangBeiShu);
		Assert.Equal(2, PlayerData.m_currentBattle);
		Play.Run("click SAVE", "key BackQuote", "type add 1 g", "key Return", "key BackQuote");
		Assert.Equal(500301, PlayerData.m_currencyGold);
		Play.Run("click LOAD");
		Assert.Equal(500300, PlayerData.m_currencyGold);
		Play.Run("click UNL ALLB");
		Assert.Equal(100, PlayerData.m_currentBattle);
		Play.Run("click || Pause");
		Assert.Equal(0f, Time.timeScale);
		Play.Run("click |> Resume", "click tScale+");
		Assert.Equal(1.25f, Time.timeScale);
		Play.Run("click tScale-");
		Assert.Equal(1f, Time.timeScale);
		Play.Run("click END SESSION");
		Assert.Equal(1, PlayerData.m_currentSession);

		// In a battle: spawning off, a wave by its path, the player hurt and healed, god mode, the day ended
		BattleManager battle = Enter(0, 3f);
		Assert.Equal(BattleManager.BattleState.ACTIVE, battle.State);
		Play.Run("key BackQuote", "type spawn off", "key Return", "type spawn Waves/carrier", "key Return", "key BackQuote", "wait 2");
		Assert.Contains(battle.m_spawner.m_enemies, e => e.name.StartsWith("Carrier"));
		int hp = Hero.m_Hp;
		Play.Run("click Damage player");
		Assert.Equal(hp, Hero.m_Hp);
		Play.Run("click God is OFF", "click Damage player");
		Assert.False(PlayerManager.Instance.m_is_invincible);
		Assert.True(Hero.m_Hp < hp);
		Play.Run("key Q");
		Assert.Equal(Hero.m_MaxHp, Hero.m_Hp);
		Play.Run("click End B", "wait 3");
		Assert.Equal(BattleManager.BattleState.IDLE, battle.State);
		Assert.Equal(100, PlayerData.m_currentBattle);

		// RESET saves a default profile, which the next start loads
		Play.Run("click RESET");
		Play.Start(save, debug: true);
		Assert.Equal(1, PlayerData.m_currentBattle);
		Assert.Equal(0, PlayerData.m_currencyGold);
	}

	[Fact]
	public void GridQueriesAnswerInTheConsole()
	{
		Play.Start(null, debug: true);
		Play.Run("click Logs", "type clear", "click Enter");
		foreach (string command in new[] { "is_empty 2,3", "set 2,3", "is_empty 2,3", "nearest 2,3", "free 2,3", "nearest 2,3", "set 6,8", "is_empty 5,7", "free 6,8", "nearest 6,8", "grid on" })
		{
			Play.Run("type " + command, "click Enter");
		}
		Assert.Matches(@"^\[[0-9.]+\] True\n\[[0-9.]+\] False\n\[[0-9.]+\] Nearest: 3,3\n\[[0-9.]+\] Nearest: 2,3\n\[[0-9.]+\] False\n\[[0-9.]+\] Nearest: 5,7\n$", Console.instance.ToString());
		Assert.True(NavigationGrid.m_debug_locator_renderers[6, 8].enabled);
		Play.Run("type grid off", "click Enter", "click Logs");
		Assert.False(NavigationGrid.m_debug_locator_renderers[6, 8].enabled);

		// The toolbox's Grid shows the cells, red where an enemy stands
		BattleManager battle = Enter(0, 3f);
		Play.Run("click Tools", "click Grid ON", "wait 0.1");
		EnemyEntity enemy = battle.m_spawner.m_enemies[0];
		Assert.Equal(0f, NavigationGrid.m_debug_locator_renderers[enemy.m_position.x, enemy.m_position.y].material.color.g);
		Assert.Equal(1f, NavigationGrid.m_debug_locator_renderers[0, 8].material.color.g);
	}

	[Fact]
	public void SimulationPlaysABattleAndWritesItsStatistics()
	{
		string save = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		GameHost.Start(true, true, save);
		GameHost.Wait(7);
		BattleManager battle = Enter(0, 4f);
		Assert.Equal(20f, Time.timeScale);
		Play.Run("wait 10");
		Assert.Equal(BattleManager.BattleState.IDLE, battle.State);
		Assert.Equal(2, PlayerData.m_currentBattle);
		string[] lines = File.ReadAllLines(Path.Combine(save, "Simulation.csv"));
		Assert.StartsWith("Day #,Iterations,Gold (avg),Score (avg),Kills (avg),Max. Killstreak (avg),Enemies,Gold:", lines[0]);
		string[] day = lines[1].Split(',');
		Assert.Equal(new[] { "1", "1" }, new[] { day[0], day[1] });
		Assert.Equal(battle.m_battleKillCount.ToString(), day[4]);
		Assert.True(battle.m_battleKillCount > 5);
		Assert.Contains("Soldier (", day[6]);
	}
}
