// The battle through the host: the map, taps on the field, the native dialogs and the results.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

public class BattleTests
{
	[Fact]
	public void BattleDataLoadsAndSetsUpTheArena()
	{
		Play.Start();
		BattleManager battle = Battle;
		Assert.Equal(new Grid2(7, 9), NavigationGrid.m_grid_size);
		Assert.Equal(new Vector3(0f, 0f, 40f), NavigationGrid.m_grid_locators[3, 4]);
		Assert.Equal(15f, NavigationGrid.m_plane_wall_z);
		Assert.Contains("Waves/soldiers", battle.m_spawner.m_bucket_waves[0]);
		Assert.Equal(new[] { "Waves/intro" }, battle.m_spawner.m_bucket_waves_mandatory[0]);
		Assert.Contains("Waves/brute", battle.m_spawner.m_bucket_waves_mandatory[4]);
		Assert.True(battle.m_spawner.IsEnemySpawnable("brute", 2));
		Assert.False(battle.m_spawner.IsEnemySpawnable("brute", 3));
		Assert.Equal(200f, PropertiesManager.GetEnemyProperties("brute").m_base_hitpoints);
		Assert.Equal(50, PropertiesManager.GetEnemyProperties("brute").m_gold);
		Assert.Equal(new[] { "刘备", "诸葛亮", "关羽", "赵云" }, PlayerManager.Instance.m_weapon_ballista.Select(b => b.m_WuJiang.m_WuJiangMingZi));
		Transform pool = GameObject.Find("PooledObjects").transform;
		foreach (string model in new[] { "Soldier", "Archer", "Shieldbearer", "Bomber", "Jumper", "Carrier", "Brute" })
			Assert.NotNull(pool.Find(model + "(Clone)"));
	}

	[Fact]
	public void BattleRunsFromTheMapToTheWinForGoldTrophiesAndTheNextStage()
	{
		Play.Start();
		PlayerData.m_TutorialState = 5;
		Play.Run("click Btnkaishi", "click BtnJixu", "wait 1", "click XiaoGuan1", "wait 1", "click AnNiu_ChuangGuan", "wait 1.5");
		Assert.Contains("screen: ScreenGame | BingzhongLabel=步兵", Play.Output("screen"));
		BattleManager battle = Battle;
		Assert.Equal(BattleManager.BattleState.IDLE, battle.State);
		Play.Run("click BtnJixuchuangguan", "wait 1");
		Assert.Equal(BattleManager.BattleState.IDLE_BEFORE_START, battle.State);
		Assert.Equal(1, battle.m_currentBattle);
		Play.Run("wait 1.6");
		Assert.Equal(BattleManager.BattleState.ACTIVE, battle.State);
		Assert.Equal(ScreenGame.State.IDLE, ScreenGame.Instance.m_state);

		// Battle 1 (the list's second entry): difficulty 0-2, speed 0-0.5, spawn rate 6-4 s, capacity 2-3 / 3-4, over 75 s
		PlayerManager.Instance.m_is_invincible = true;
		int gold = PlayerData.m_currencyGold, trophies = PlayerData.m_JiangBeiShu;
		Assert.Equal(3f, battle.m_spawner.m_enemies_count_range.max);
		Play.Run("wait 20");
		Assert.Equal(0, battle.m_difficulty);
		Assert.Equal(0.1f, battle.m_spawner.m_enemiesSpeed, 3);
		Play.Run("wait 20");
		Assert.Equal(1, battle.m_difficulty);
		Assert.Equal(5f, battle.m_spawner.m_wave_spawnrate);
		Assert.Equal(0.2f, battle.m_spawner.m_enemiesSpeed, 3);

		// At 75 s spawning stops; once the arena is empty the final wave comes; clearing it wins (from here each enemy is
		// shot down once it has left the spawn rows; the hero can't be hurt)
		List<BattleManager.BattleState> states = new List<BattleManager.BattleState>();
		string output = Play.Until(() =>
		{
			if (states.Count == 0 || states[states.Count - 1] != battle.State)
				states.Add(battle.State);
			foreach (EnemyEntity e in battle.m_spawner.m_enemies)
				if (e.m_is_alive && e.m_hitpoints > 0f && e.m_position.y > 2)
					e.TakeDamage(1000f, DamageType.SUPER);
			return battle.State == BattleManager.BattleState.IDLE;
		}, 90f);
		Play.Run("wait 1");
		Assert.Equal(new[] { BattleManager.BattleState.ACTIVE, BattleManager.BattleState.WAITING_FINAL_WAVE, BattleManager.BattleState.FINAL_WAVE_DELAY,
			BattleManager.BattleState.FINAL_WAVE, BattleManager.BattleState.IDLE_BEFORE_END_WIN, BattleManager.BattleState.IDLE }, states);
		Assert.DoesNotContain("Exception", output);
		Assert.False(battle.m_isLost);
		Assert.Equal(ScreenGame.State.GAMEOVER, ScreenGame.Instance.m_state);

		// Gold: what the kills paid, the best streak and 50 for a battle without damage; trophies (GuanKaShuoMing 1):
		// completed 2, unhurt 2, a streak of 6 kills 1
		int kills = battle.m_battleKillCount;
		Assert.True(kills > 5);
		Assert.Equal(gold + PlayerData.m_TongJiGold + battle.m_battleKillStreakMax + 50, PlayerData.m_currencyGold);
		bool combo = battle.m_killstreakMax >= 6;
		Assert.Equal(trophies + 4 + (combo ? 1 : 0), PlayerData.m_JiangBeiShu);
		Assert.True(PlayerData.m_JiangBeiHuoDeDic["1_Compelete"] && PlayerData.m_JiangBeiHuoDeDic["1_WuShang"]);
		Assert.Equal(combo, PlayerData.m_JiangBeiHuoDeDic["1_Combo"]);
		Assert.Equal(2, PlayerData.m_currentBattle);
		Assert.True(PlayerData.m_battlesHistory[0].unlocked);
		Play.Run("wait 3");
		Assert.Contains("LabelValue=" + kills + " | LabelValue=" + battle.m_battleKillStreakMax + " | LabelValue=100 | LabelValue=" + (PlayerData.m_TongJiGold + battle.m_battleKillStreakMax + 50), Play.Output("screen"));

		// The results panel: on to the next stage on the map, where stage 2 is open and selected
		Play.Run("click Btnxiayiguan", "wait 1");
		Assert.StartsWith("screen: ScreenMap", Play.Output("screen"));
		Assert.Equal(2, ScreenMap.Instance.XuanZeGuanKa);
		Assert.True(GameHost.Find("XiaoGuan2") != null);
		Play.Run("click XiaoGuan2", "wait 1", "click AnNiu_ChuangGuan", "wait 1.5");
		Assert.Contains("BingzhongLabel=弓兵", Play.Output("screen"));
	}

	[Fact]
	public void WavesSpawnByDifficultyTheMandatoryOnceWaveFirst()
	{
		// The data read on a machine whose decimal separator is a comma: the archer's speed stays 3.5, the fire's second
		// linger time 3.5, the first mana pickup 0.5, the killstreak time 2; the second soldier still comes 1.5 s in
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Play.Start();
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(3.5f, PropertiesManager.GetEnemyProperties("archer").m_base_speed);
		Assert.Equal(3.5f, ((GroundProjectileProperties)PropertiesManager.m_permanent.GetProperty("fire")).time[1]);
		Assert.Equal(0.5f, PropertiesManager.m_permanent.GetProperty("pickup_mana").GetModifier(0));
		Assert.Equal(2f, GameSettings.m_killstreak_time);
		List<string> waves = new List<string>();
		List<Grid2> cells = new List<Grid2>();
		EventManager.OnWaveStarted += id => waves.Add(id);
		EventManager.OnEnemySpawn += e => cells.Add(e.m_position);
		Enter(0, 5f);
		Assert.Equal("Waves/intro", waves[0]);
		Assert.Equal(new[] { new Grid2(2, 0), new Grid2(4, 0) }, cells.Take(2).OrderBy(c => c.x));
		Assert.True(PlayerData.AlreadySpawned(1));
		Play.Run("wait 30");
		Assert.True(waves.Count >= 3);
		Assert.All(waves.Skip(1), id => Assert.Equal("Waves/soldiers", id));

		// The once-only wave does not come again in the next battle (the won stage again, without its intro)
		EventManager.RaiseOnDebugForceEndDay();
		Play.Run("wait 4");
		waves.Clear();
		Play.Run("click BtnChongxintiaozhan", "wait 6");
		Assert.NotEmpty(waves);
		Assert.DoesNotContain("Waves/intro", waves);
	}

	[Fact]
	public void WavesKeepCapsLimitsAndOccupiedCellRules()
	{
		BattleManager battle = EmptyBattle();
		SpawnManager spawner = battle.m_spawner;

		// Over the battle's capacity a "wait" wave waits (a "skip" wave would end), then spawns
		spawner.m_enemies_count_range.max = 0;
		spawner.SpawnWaveByID("Waves/soldier_line");
		Play.Run("wait 2");
		Assert.Equal(WAVE_STATE.ENQUEUED, spawner.m_enqueued_waves[0].m_state);
		spawner.m_enemies_count_range.max = 10;
		Play.Run("wait 3");
		Assert.Equal(3, spawner.m_enemies.Count);
		Assert.Equal(3, spawner.m_current_enemies_count["soldier"]);
		foreach (EnemyEntity e in spawner.m_enemies.ToArray())
			e.TakeDamage(1000f, DamageType.SUPER);
		Play.Run("wait 1");

		// Occupied spawn cells: "skip" drops the enemy, "nearest" moves it, "wait" holds the wave
		for (int x = 0; x < 7; x++)
			NavigationGrid.OccupyGrid(new Grid2(x, 0), new Grid2(1, 1));
		spawner.SpawnWaveByID("Waves/archers");
		Play.Run("wait 2");
		Assert.Empty(spawner.m_enemies);
		spawner.SpawnWaveByID("Waves/intro");
		Play.Run("wait 2");
		Assert.Equal(2, spawner.m_enemies.Count);
		Assert.All(spawner.m_enemies, e => Assert.NotEqual(0, e.m_position.y));
		foreach (EnemyEntity e in spawner.m_enemies.ToArray())
			e.TakeDamage(1000f, DamageType.SUPER);
		Play.Run("wait 1");
		spawner.SpawnWaveByID("Waves/brute");
		Play.Run("wait 3");
		Assert.DoesNotContain(spawner.m_enemies, e => e.m_name == "brute");
		for (int x = 0; x < 7; x++)
			NavigationGrid.FreeGrid(new Grid2(x, 0), new Grid2(1, 1));
		Play.Run("wait 0.5");
		Assert.Contains(spawner.m_enemies, e => e.m_name == "brute");

		// The per-name limit (brute: 2) holds a third brute back
		spawner.m_current_enemies_count["brute"] = 2;
		spawner.SpawnWaveByID("Waves/brute");
		Play.Run("wait 3");
		Assert.Single(spawner.m_enemies, e => e.m_name == "brute");
	}

	[Fact]
	public void EnemiesRunTheirBehavioursOverTheGrid()
	{
		BattleManager battle = EmptyBattle();
		PlayerManager.Instance.m_is_invincible = true;
		List<string> log = new List<string>();
		EventManager.OnPlayerTakeDamage += d => log.Add("damage " + d);
		EventManager.OnEnemyReachWall += e => log.Add("wall " + e.m_name);
		EventManager.OnEnemyExit += e => log.Add("exit " + e.m_name);
		EventManager.OnPlayerProjectileHit += (p, r, d, t) => log.Add("blast " + t);
		HashSet<string> seen = new HashSet<string>();
		Action<string> run = wave =>
		{
			log.Clear();
			battle.m_spawner.SpawnWaveByID(wave);
			Play.Run("wait 0.1");
			Play.Until(() =>
			{
				foreach (EnemyEntity e in battle.m_spawner.m_enemies)
				{
					seen.Add(e.m_name + (e.m_is_airborne ? " airborne" : "") + (e.m_is_invincible ? " shielded" : ""));
					if (e.GetComponentInChildren<EnemyProjectile>() != null)
						seen.Add(e.m_name + " arrow");
				}
				return battle.m_spawner.m_enemies.Count == 0 && battle.m_spawner.m_enqueued_waves.Count == 0;
			}, 60f);
			Play.Run("wait 1");
		};

		// Soldiers: spawn, move forward, idle, attack twice from range 2 (10 damage each), then reach the wall
		run("Waves/soldier_line");
		Assert.Equal(9, log.Count(l => l == "damage 10"));
		Assert.Equal(3, log.Count(l => l == "wall soldier"));
		// Archers: arrows that fly to the wall (8 damage each)
		run("Waves/archers");
		Assert.Contains("archer arrow", seen);
		Assert.Contains("damage 8", log);
		// Bombers: walk diagonally, reach the wall and explode there (30 to the hero, a blast around them)
		run("Waves/bombers");
		Assert.Equal(2, log.Count(l => l == "damage 30"));
		Assert.Equal(2, log.Count(l => l == "blast BOMB_EXPLOSION"));
		// Jumpers: airborne while they jump; rows 3-5 taken, each forward jump lands on the nearest free cell
		NavigationGrid.OccupyGrid(new Grid2(0, 3), new Grid2(7, 3));
		run("Waves/jumpers");
		Assert.Contains("jumper airborne", seen);
		Assert.Equal(2, log.Count(l => l == "wall jumper"));
		NavigationGrid.FreeGrid(new Grid2(0, 3), new Grid2(7, 3));
		// The carrier enters, walks sideways, idles and leaves without reaching the wall
		run("Waves/carrier");
		Assert.Equal(new[] { "exit carrier" }, log);
		Assert.True(battle.m_spawner.m_spawn_pickups);
		// The shield bearer shields the soldiers beside it and itself leaves through the wall (exit_wall)
		run("Waves/shield_escort");
		Assert.Contains("soldier shielded", seen);
		Assert.Contains("wall shieldbearer", log);
		Assert.Contains("damage 15", log);
		// The brute comes within range 2 and strikes the wall with each swing of its attack clip (25 damage)
		log.Clear();
		battle.m_spawner.SpawnWaveByID("Waves/brute");
		Play.Until(() => log.Count(l => l == "damage 25") == 2, 30f);
	}

	[Fact]
	public void PathFindingGoesAroundBlockedCells()
	{
		Play.Start();
		Grid2 one = new Grid2(1, 1);
		for (int x = 1; x <= 5; x++)
			NavigationGrid.OccupyGrid(new Grid2(x, 4), one);
		Queue<Grid2> path;
		Assert.True(NavigationGrid.GetPath(new Grid2(3, 2), new Grid2(3, 6), out path, one));
		Grid2[] steps = path.ToArray();
		Assert.Equal(new Grid2(3, 6), steps[steps.Length - 1]);
		Assert.DoesNotContain(steps, s => s.y == 4 && s.x >= 1 && s.x <= 5);
		for (int i = 1; i < steps.Length; i++)
			Assert.True(Math.Abs(steps[i].x - steps[i - 1].x) <= 1 && Math.Abs(steps[i].y - steps[i - 1].y) <= 1);

		// A one-cell unit walled in at (1,1): a second nearest-free search finds (0,0) as the first did
		NavigationGrid.OccupyGrid(new Grid2(0, 1), new Grid2(3, 1));
		NavigationGrid.OccupyGrid(new Grid2(1, 0), new Grid2(1, 3));
		for (int i = 0; i < 2; i++)
		{
			Grid2 cell = new Grid2(1, 1);
			Assert.True(NavigationGrid.GetNearestFree(ref cell, one));
			Assert.Equal(new Grid2(0, 0), cell);
		}
	}

	[Fact]
	public void TapFiresAnArrowThatKillsAnEnemyForGoldManaAndStreak()
	{
		BattleManager battle = EmptyBattle();
		WeaponBallista ballista = PlayerManager.Instance.m_weapon_ballista[0];
		Hero.m_Mp = 0;
		int gold = PlayerData.m_TongJiGold, kills = battle.m_battleKillCount;
		battle.m_spawner.SpawnWaveByID("Waves/intro");
		Play.Run("wait 0.2");
		EnemyEntity soldier = battle.m_spawner.m_enemies[0];
		Quaternion aim = ballista.transform.rotation;

		// A tap where the screen shows the soldier reaches InputManager through FingerGestures and the field's raycast; the
		// ballista turns and fires
		List<Vector3> targets = new List<Vector3>();
		EventManager.OnInputOneVector += p => targets.Add(p);
		int crits = 0;
		EventManager.OnEnemyTookCriticalDamage += e => crits++;
		string output = Play.Output("tap " + Regex.Match(Play.Output("screen"), "field: soldier HP 30/30 at (\\d+ \\d+)").Groups[1].Value, "wait 0.3");
		Assert.InRange(targets[0].z - soldier.transform.position.z, -3f, 3f);
		Assert.NotEqual(aim, ballista.transform.rotation);
		Assert.Equal(WeaponBallista.WEAPON_STATE.RELOADING, ballista.m_state);
		output += Play.Until(() => soldier.m_hitpoints < 30f, 3f);
		float damage = 30f - soldier.m_hitpoints;
		Assert.InRange(damage, 16f, 30f);
		Assert.Equal(soldier.m_hitpoints / 30f, soldier.GetComponent<xuetiao>().UI.Find("Front").GetComponent<UISprite>().fillAmount, 3);
		output += Play.Until(() =>
		{
			if (soldier.m_is_alive && soldier.m_hitpoints > 0f && ballista.canShoot)
				output += Play.Output(Play.TapAt(soldier.transform.position));
			return !soldier.m_is_alive;
		}, 10f);
		Assert.DoesNotContain("Exception", output);

		// Tier 1 pays 5 gold; the kill counts, gives 5 mana (as does a critical hit), starts a streak and sends a coin
		Assert.Equal(gold + 5, PlayerData.m_TongJiGold);
		Assert.Equal(kills + 1, battle.m_battleKillCount);
		Assert.Equal(5 + 5 * crits, Hero.m_Mp);
		Assert.Equal(0, battle.m_spawner.m_current_enemies_count["soldier"] - battle.m_spawner.m_enemies.Count(e => e.m_name == "soldier"));
		Assert.NotNull(ScreenGame.Instance.m_StatsArea.GetComponentInChildren<JinBiSprite>());
		Assert.Equal(1, battle.m_killstreak);
		Play.Run("wait 2.5");
		Assert.Equal(0, battle.m_killstreak);
		Assert.Equal(1, battle.m_battleKillStreakMax);

		// A critical arrow (on a brute: defence 5): Attack x1.5 (x0.7-1.3), the critical text over the enemy and on screen
		Hero.m_Critical = 1000000;
		battle.m_spawner.SpawnWaveByID("Waves/brute");
		Play.Run("wait 0.1");
		EnemyEntity target = battle.m_spawner.m_enemies.Single(e => e.m_name == "brute");
		List<string> critical = new List<string>();
		EventManager.OnEnemyTookCriticalDamage += e => critical.Add(e.GetComponent<xuetiao>().UI.Find("Baoji").Find("ShuZi").GetComponent<UILabel>().text
			+ " " + ScreenGame.Instance.transform.Find("CriticalHitOsf(Clone)").gameObject.activeSelf);
		Play.Until(() =>
		{
			if (ballista.canShoot && target.m_is_alive && target.m_hitpoints > 0f)
				Play.Run(Play.TapAt(target.transform.position));
			return critical.Count > 0 || !target.m_is_alive;
		}, 20f);
		string[] shown = critical[0].Split(' ');
		Assert.InRange(-float.Parse(shown[0], CultureInfo.InvariantCulture), 20f, 40f);
		Assert.Equal("True", shown[1]);
	}

	// A long press fires again each reload at the held point; once lifted, only the shot already queued goes
	[Fact]
	public void LongPressFiresUntilTheFingerIsLifted()
	{
		EmptyBattle();
		int shots = 0;
		EventManager.OnPlayerProjectileFired += n => shots++;
		Play.Run("hold 640 367 3", "wait 2");
		int held = shots;
		Play.Run("wait 2");
		Assert.True(held >= 3, held + " shots");
		Assert.Equal(held, shots);
	}

	[Fact]
	public void ArrowsHitWithinTheirSplashEllipseThroughDefence()
	{
		BattleManager battle = EmptyBattle();
		battle.m_spawner.m_current_enemies_count["brute"] = 0;
		battle.m_spawner.SpawnWaveByID("Waves/brute");
		Play.Run("wait 0.1");
		EnemyEntity brute = battle.m_spawner.m_enemies.Single(e => e.m_name == "brute");
		Vector3 at = brute.transform.position;

		// The splash is an ellipse: the radius across, 2.2 times the radius along the field
		EventManager.RaiseOnPlayerProjectileHit(at + new Vector3(3.1f, 0f, 0f), 3f, 20f, DamageType.ARROW);
		EventManager.RaiseOnPlayerProjectileHit(at + new Vector3(0f, 0f, 6.7f), 3f, 20f, DamageType.ARROW);
		Assert.Equal(200f, brute.m_hitpoints);
		EventManager.RaiseOnPlayerProjectileHit(at + new Vector3(0f, 0f, 6.5f), 3f, 20f, DamageType.ARROW);
		Assert.Equal(185f, brute.m_hitpoints);
		MeshRenderer model = brute.transform.Find("Model").GetComponent<MeshRenderer>();
		Assert.Equal("Red", model.sharedMaterial.name);
		Play.Run("wait 0.2");
		Assert.NotEqual("Red", model.sharedMaterial.name);

		// Defence (5) takes from arrows and criticals, at least 1 gets through; other damage ignores it
		brute.TakeDamage(20f, DamageType.ARROW_CRITICAL);
		Assert.Equal(170f, brute.m_hitpoints);
		brute.TakeDamage(3f, DamageType.ARROW);
		Assert.Equal(169f, brute.m_hitpoints);
		brute.TakeDamage(20f, DamageType.ELEMENTAL_FIRE);
		Assert.Equal(149f, brute.m_hitpoints);
	}

	[Fact]
	public void DefeatComesWhenTheUnpaidReviveIsGivenUp()
	{
		Play.Start();
		BattleManager battle = Enter();
		int gold = PlayerData.m_currencyGold;
		Hero.m_Hp = 1;
		string output = Play.Until(() => battle.State == BattleManager.BattleState.REVIVE, 60f);
		Assert.Contains("[dialog] 真可惜就差那么点了", output);
		Play.Run("wait 1");
		Assert.Equal(0f, Time.timeScale);

		// Paying for the revive: billing answers unpaid, so the offer comes back
		output = Play.Output("answer ok", "wait 0.5");
		Assert.Contains("[billing] 7,1,4 unpaid", output);
		Assert.Contains("[dialog] 真可惜就差那么点了", output);
		Assert.Equal(BattleManager.BattleState.REVIVE, battle.State);

		// Giving up: the defeat, then its panel; no gold, the stage stays the last one open
		output = Play.Output("answer cancel", "wait 3", "screen");
		Assert.DoesNotContain("Exception", output);
		Assert.True(battle.m_isLost);
		Assert.Equal(BattleManager.BattleState.IDLE, battle.State);
		Assert.True(GameHost.Find("PutongShibai") != null && GameHost.Find("PutongShengli") == null);
		Assert.Equal(gold, PlayerData.m_currencyGold);
		Assert.Equal(1, PlayerData.m_currentBattle);
		Assert.Equal(0, battle.m_spawner.m_current_enemies_count.Values.Sum());

		// Try again: back through the morale screen into the same stage
		Play.Run("click BtnChongxintiaozhan", "wait 1.5");
		Assert.Contains("screen: ScreenGame", Play.Output("screen"));
		Play.Run("click BtnJixuchuangguan", "wait 3");
		Assert.Equal(BattleManager.BattleState.ACTIVE, battle.State);
		Assert.Equal(Hero.m_MaxHp, Hero.m_Hp);
	}

	[Fact]
	public void HeroStatsComeFromLevelsSkillsAndMorale()
	{
		Play.Start();
		PlayerData.m_TutorialState = 5;
		PlayerData.m_currencyGold = 10000;
		PlayerData.m_WuJiangLvDic["刘备"] = 3;
		PlayerData.m_JiNengLvDic["帝王之怒"] = 2;
		PlayerData.m_JiNengLvDic["真龙之气"] = 3;
		PlayerData.m_JiNengLvDic["帝王之威"] = 1;
		Play.Run("click Btnkaishi", "click BtnJixu", "wait 1", "click XiaoGuan1", "wait 1");
		Play.Run("click AnNiu_Yuxue", "click AnNiu_Zhangu", "click AnNiu_ChuangGuan", "wait 1.5");

		// 刘备 level 3: life 600, mana 120, attack 28, defence 2, critical 36, recover 72; skills +6 attack, +150 life,
		// +1 defence; morale: life and attack +10%
		Assert.Equal(825, Hero.m_MaxHp);
		Assert.Equal(825, Hero.m_Hp);
		Assert.Equal(120, Hero.m_MaxMp);
		Assert.Equal(37, Hero.m_Attack);
		Assert.Equal(3, Hero.m_Defence);
		Assert.Equal(36, Hero.m_Critical);
		Assert.Equal(72, Hero.m_Recover);
		Assert.Empty(GlobalMethod.Instance.m_BuffList);

		// Mana comes back at recover/60 per second
		Play.Run("click BtnJixuchuangguan", "wait 3");
		Hero.m_Mp = 0;
		Play.Run("wait 10");
		Assert.InRange(Hero.m_Mp, 11, 13);
	}
}
