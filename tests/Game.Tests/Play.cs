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

	public static BattleManager Battle { get { return (BattleManager)UnityEngine.Object.FindObjectOfType(typeof(BattleManager)); } }

	/// <summary>The selected ballista's hero.</summary>
	public static WuJiang Hero { get { return PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang; } }

	/// <summary>From the cover screen (a profile past the tutorial): that hero, the map, stage 1 through its morale screen, its
	/// enemy intro closed; `wait` seconds later (3: the battle is ACTIVE).</summary>
	public static BattleManager Enter(int hero = 0, float wait = 3f)
	{
		PlayerData.m_TutorialState = 5;
		Run("click Btnkaishi", "click BtnWujiang" + (hero + 1), "click BtnJixu", "wait 1", "click XiaoGuan1", "wait 1", "click AnNiu_ChuangGuan", "wait 1.5",
			"click BtnJixuchuangguan", string.Format(System.Globalization.CultureInfo.InvariantCulture, "wait {0}", wait));
		return Battle;
	}

	/// <summary>A new game's battle 1 with that hero (unlocked, the powers' skills at level 5), once ACTIVE: no enemies, no
	/// spawning, no mana regeneration.</summary>
	public static BattleManager EmptyBattle(int hero = 0)
	{
		Start();
		WuJiang chosen = PlayerManager.Instance.m_weapon_ballista[hero].m_WuJiang;
		PlayerData.m_WuJiangJieSuoDic[chosen.m_WuJiangMingZi] = true;
		foreach (string power in new[] { "地冰", "地刺", "圣剑火焰", "卧龙吟" })
			PlayerData.m_JiNengLvDic[power] = 5;
		BattleManager battle = Enter(hero);
		GameSettings.m_finalWaveTime = 10000f;
		battle.m_spawner.DisableSpawning();
		foreach (EnemyEntity e in battle.m_spawner.m_enemies.ToArray())
			e.TakeDamage(1000f, DamageType.SUPER);
		Run("wait 1");
		Assert.Empty(battle.m_spawner.m_enemies);
		Hero.m_RecoverEnable = false;
		return battle;
	}

	/// <summary>The program run as a player starts it, in its own process with that save folder and typed input, until it
	/// quits (every quit ends the process); what it printed.</summary>
	public static string Host(string save, string input)
	{
		System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("dotnet", "exec Host.dll")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		start.Environment["GAME_SAVE"] = save;
		using (System.Diagnostics.Process host = System.Diagnostics.Process.Start(start))
		{
			host.StandardInput.Write(input);
			host.StandardInput.Close();
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return output;
		}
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
