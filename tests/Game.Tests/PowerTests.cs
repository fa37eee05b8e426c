// The battle's powers, buffs, pickups, the hero's death, the lightning, the gold mode, the UFO and the in-battle
// purchases through the host: the game screen's buttons, taps on the field, the native
// dialogs. Billing answers unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PowerTests
{
	// A wave's enemies once all have come; the first ones held still at the points (x, z) given in turn.
	private static EnemyEntity[] Spawn(string wave, params float[] xz)
	{
		SpawnManager spawner = Battle.m_spawner;
		int before = spawner.m_enemies.Count;
		spawner.SpawnWaveByID(wave);
		Play.Until(() => spawner.m_enqueued_waves.Count == 0, 10f);
		EnemyEntity[] enemies = spawner.m_enemies.Skip(before).ToArray();
		for (int i = 0; i * 2 < xz.Length; i++)
			Put(enemies[i], xz[i * 2], xz[i * 2 + 1]);
		return enemies;
	}

	private static void Put(EnemyEntity e, float x, float z)
	{
		e.m_is_immobilized = true;
		e.transform.position = new Vector3(x, 0f, z);
	}

	private static T[] Active<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	[Fact]
	public void ElementalPowersSlowFreezeBurnCrushAndBlow()
	{
		// 赵云's ice (地冰) and earth (地刺); then 诸葛亮's wind (卧龙吟) and 关羽's fire (圣剑火焰)
		EmptyBattle(3);
		Hero.m_Mp = Hero.m_MaxMp;
		EnemyEntity[] e = Spawn("Waves/brute", 0f, 50f, 8f, 100f, -8f, 100f);
		EnemyEntity brute = e[0];
		float speed = brute.m_speed;

		// Ice: five strips rolled across the grid (z 20 to 60); the brute on one is slowed to 0.3 for 2 s after it
		string output = Play.Output("click IceElementalButton", "wait 0.3");
		WeaponGroundProjectileWater[] ice = Active<WeaponGroundProjectileWater>();
		Assert.Equal(new[] { 20f, 30f, 40f, 50f, 60f }, ice.Select(s => s.transform.position.z).OrderBy(z => z));
		Assert.All(ice, s => Assert.Equal(-15f, s.transform.position.x));
		Assert.Contains(Active<VFXEntity>(), v => v.name.StartsWith("Icicle"));
		Assert.Equal(Hero.m_MaxMp - 26, Hero.m_Mp);
		Assert.Equal(speed * 0.3f, brute.m_speed, 3);
		Assert.Equal(200f, brute.m_hitpoints);
		Put(brute, 0f, 100f);
		output += Play.Output("wait 2.2");
		Assert.Equal(speed, brute.m_speed, 3);

		// Earth: boulders along the strips within the grid (z 23 to 35); one the brute steps on explodes for 60
		output += Play.Output("click EarthElementalButton", "wait 0.3");
		Boulder boulder = Active<Boulder>().First();
		Assert.Equal(16, Active<Boulder>().Length);
		Put(brute, boulder.transform.position.x, boulder.transform.position.z);
		output += Play.Output("wait 0.1");
		Assert.Equal(140f, brute.m_hitpoints);
		Put(brute, 0f, 100f);

		// Ice again (the first strips gone) with a freeze chance of 100: frozen still at 1 hit point, so an arrow shatters it
		PlayerManager.Instance.m_weapon_ground[3].WaterProperties.effectFreeze[PlayerData.m_iceFreezeChanceLevel] = 100f;
		Hero.m_Mp = Hero.m_MaxMp;
		output += Play.Until(() => Active<WeaponGroundProjectileWater>().Length == 0, 10f) + Play.Output("click IceElementalButton");
		Put(brute, 0f, 40f);
		output += Play.Output("wait 0.2");
		Assert.True(brute.m_speed < 0.001f);
		Assert.Equal(1f, brute.m_hitpoints);
		output += Play.Output(Play.TapAt(brute.transform.position));
		output += Play.Until(() => !brute.m_is_alive, 3f);

		Assert.Contains("FireElementalButton can't be clicked: it lies off the screen", Play.Output("click FireElementalButton"));

		// Wind: the whirlwind at (0, 40) blows 30 (half of 卧龙吟's 60) every 0.5 s for 5 s, then goes back to the pool
		EmptyBattle(1);
		Hero.m_Mp = Hero.m_MaxMp;
		brute = Spawn("Waves/brute", 0f, 100f)[0];
		output += Play.Output("click WindElementalButton");
		Put(brute, 0f, 45f);
		output += Play.Output("wait 0.7");
		Assert.Equal(140f, brute.m_hitpoints);
		Put(brute, 0f, 100f);
		FengMoFa wind = Active<FengMoFa>().Single();
		output += Play.Output("wait 6");
		Assert.False(wind.gameObject.activeSelf);
		Hero.m_Mp = Hero.m_MaxMp;
		output += Play.Output("click WindElementalButton", "wait 0.1");
		Assert.Same(wind, Active<FengMoFa>().Single());

		// Fire: three strips along the field (x -8, 0, 8); the soldier on one burns 8 at once and every 0.35 s till it dies
		EmptyBattle(2);
		Hero.m_FireDamage = 8;
		e = Spawn("Waves/brute", 0f, 100f, 8f, 45f, -8f, 100f);
		output += Play.Output("click FireElementalButton", "wait 0.1");
		Assert.Equal(new[] { -8f, 0f, 8f }, Active<WeaponGroundProjectileFire>().Select(s => s.transform.position.x).OrderBy(x => x));
		Assert.Equal(22f, e[1].m_hitpoints);
		Assert.Contains(Active<VFXEntity>(), v => v.name.StartsWith("Coal"));
		output += Play.Output("wait 0.4");
		Assert.Equal(14f, e[1].m_hitpoints);
		output += Play.Until(() => e[1].m_hitpoints <= 0f, 3f);
		Assert.Equal(DamageType.ELEMENTAL_FIRE, e[1].m_last_damage_type);
		Assert.Equal(30f, e[2].m_hitpoints);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void PowersAreRefusedWithoutManaAndInCooldown()
	{
		// 诸葛亮's wind (卧龙吟, 32 mana at level 5)
		EmptyBattle(1);

		// Without the mana: nothing fired; the full mana offer instead, declined
		Hero.m_Mp = 20;
		string output = Play.Output("click WindElementalButton", "wait 0.5");
		Assert.Contains("[dialog] 2元购买1次补充法力（补满），是否确认购买？", output);
		Assert.Empty(Active<FengMoFa>());
		Assert.Equal(20, Hero.m_Mp);
		Play.Run("answer cancel");
		Assert.Equal(1f, Time.timeScale);

		// In its 2 s cooldown a power fires once, then again when it is over
		Hero.m_Mp = Hero.m_MaxMp;
		output = Play.Output("click WindElementalButton", "click WindElementalButton", "wait 1", "click WindElementalButton");
		Assert.Single(Active<FengMoFa>());
		Assert.Equal(Hero.m_MaxMp - 32, Hero.m_Mp);
		Play.Run("wait 1.1", "click WindElementalButton");
		Assert.Equal(2, Active<FengMoFa>().Length);
		Assert.DoesNotContain("[dialog]", output);
	}

	[Fact]
	public void ShieldBuffBlocksArrowsLightningWindAndBombsAroundItsBearer()
	{
		EmptyBattle();
		EnemyEntity[] e = Spawn("Waves/shield_escort", 0f, 50f, 5f, 50f, -12f, 30f);
		EnemyEntity bearer = e[0], near = e[1], far = e[2];
		Play.Run("wait 0.3");
		Assert.True(near.m_is_invincible);
		Assert.NotNull(near.transform.Find("Shield(Clone)"));
		Assert.False(far.m_is_invincible || bearer.m_is_invincible);

		// Within the bearer's radius: no arrow, critical arrow, lightning, wind or bomb gets through; fire, ice and ground do
		foreach (DamageType type in new[] { DamageType.ARROW, DamageType.ARROW_CRITICAL, DamageType.LIGHTNING, DamageType.ELEMENTAL_WIND, DamageType.BOMB_EXPLOSION })
		{
			near.TakeDamage(1f, type);
			far.TakeDamage(1f, type);
		}
		Assert.Equal(30f, near.m_hitpoints);
		Assert.Equal(25f, far.m_hitpoints);
		foreach (DamageType type in new[] { DamageType.ELEMENTAL_FIRE, DamageType.ELEMENTAL_ICE, DamageType.ELEMENTAL_GROUND })
			near.TakeDamage(1f, type);
		Assert.Equal(27f, near.m_hitpoints);

		// A tap's arrow leaves it whole; the lightning kills the bearer first, then its soldier once the shield lapses
		int hits = 0;
		EventManager.OnPlayerProjectileHit += (p, r, d, t) => hits++;
		string output = Play.Output(Play.TapAt(near.transform.position), "wait 1.5");
		Assert.Equal(1, hits);
		Assert.Equal(27f, near.m_hitpoints);
		PlayerData.m_DaZhaoGeShu = 1;
		List<EnemyEntity> killed = new List<EnemyEntity>();
		EventManager.OnEnemyTookDamage += x => { if (x.m_hitpoints <= 0f) killed.Add(x); };
		output += Play.Output("click BigLightningButton", "wait 1.6");
		Assert.Equal(3, killed.Count);
		Assert.True(killed.IndexOf(bearer) < killed.IndexOf(near));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void CarriersDropPickupsThatActAndShowTheirOsf()
	{
		BattleManager battle = EmptyBattle();
		WuJiang hero = Hero;
		Func<string, float> shown = osf => GameHost.Find(osf).transform.Find("Icon").GetComponent<UISprite>().alpha;
		string output = "";
		Action<string> drop = pickup =>
		{
			EnemyEntity carrier = Spawn("Waves/carrier").Single();
			carrier.m_pickup_probability = new Dictionary<string, float> { { pickup, 100f } };
			carrier.TakeDamage(1000f, DamageType.SUPER);
			output += Play.Until(() => !carrier.m_is_alive, 2f) + Play.Output("wait 0.3");
		};

		// Health: +200 (pickup_health level 0)
		hero.m_Hp = 100;
		drop("health");
		Assert.Equal(300, hero.m_Hp);
		Assert.Equal(1f, shown("PickupOSFHealth"));
		// Mana: half the power cost (50), and the 5 of the kill
		hero.m_Mp = 0;
		drop("mana");
		Assert.Equal(30, hero.m_Mp);
		Assert.Equal(1f, shown("PickupOSFMana"));
		// Gold: 50 (pickup_gold level 0) to the day's gain, 49 besides the tier's 35 to the battle's gold, with its "+" text
		int gold = PlayerData.m_TongJiGold;
		drop("gold");
		Assert.Equal(gold + 35 + 49, PlayerData.m_TongJiGold);
		Assert.Equal(50, battle.m_dayGoldGain);
		Assert.Equal(1f, shown("PickupOSFGold"));
		Assert.Contains("Label=+50", Play.Output("screen"));
		// Shield: no damage for 5 s, then its OSF goes
		drop("shield");
		Assert.True(PlayerManager.Instance.m_is_invincible);
		Assert.Equal(1f, shown("PickupOSFShield"));
		EventManager.RaiseOnPlayerTakeDamage(50);
		Assert.Equal(300, hero.m_Hp);
		Play.Run("wait 5");
		Assert.False(PlayerManager.Instance.m_is_invincible);
		Assert.Equal(0f, GameHost.Find("PickupOSFShield").transform.Find("Shield").GetComponent<UISprite>().alpha);
		EventManager.RaiseOnPlayerTakeDamage(50);
		Assert.True(hero.m_Hp < 300);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void EnemyHitsGoThroughDefence()
	{
		BattleManager battle = EmptyBattle();
		WuJiang hero = Hero;
		int hp = hero.m_Hp;

		// A soldier's attack (10) through 刘备's defence (2); the red overlay flashes, the lowest life is kept
		Spawn("Waves/intro");
		string output = Play.Until(() => hero.m_Hp < hp, 20f);
		Assert.Equal(2, hero.m_Defence);
		Assert.Equal(hp - 8, hero.m_Hp);
		Assert.True(GameHost.Find("Overlay") != null);
		Assert.Contains("LifeLabel=" + (hp - 8) + "/" + hp, Play.Output("wait 1", "screen"));
		Assert.Equal(98, battle.m_ZuiDiXueLiang);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void LightningSpendsAChargeAndStrikesEveryEnemy()
	{
		BattleManager battle = EmptyBattle();
		EnemyEntity[] e = Spawn("Waves/brute");
		PlayerData.m_DaZhaoGeShu = 1;
		int hp = Hero.m_Hp;

		// The strike, the camera shaking; 500 a hit to every enemy for 1.5 s, the hero unhurt meanwhile
		string output = Play.Output("click BigLightningButton", "screen");
		Assert.Contains("DaZhaoShu=0", output);
		Assert.NotNull(GameObject.Find("JN-shandian(Clone)"));
		Assert.True(GameObject.Find("CameraRig").GetComponent<TweenPosition>().enabled);
		EventManager.RaiseOnPlayerTakeDamage(50);
		Assert.Equal(hp, Hero.m_Hp);
		output += Play.Output("wait 1.6");
		Assert.All(e, x => Assert.Equal(DamageType.LIGHTNING, x.m_last_damage_type));
		Assert.All(e, x => Assert.True(x.m_hitpoints <= 0f));
		Assert.Equal(1, ScreenGame.Instance.m_BiShaCiShu);

		// Without a charge: no strike, the offer of one instead; unpaid, none given, the battle goes on
		output += Play.Output("wait 2");
		e = Spawn("Waves/intro");
		output += Play.Output("click BigLightningButton");
		Assert.Contains("[dialog] 2元购买1次必杀，是否确认购买？", output);
		Assert.Equal(0f, Time.timeScale);
		output += Play.Output("answer ok", "wait 0.5");
		Assert.Contains("[billing] 9,1,2 unpaid", output);
		Assert.Equal(0, PlayerData.m_DaZhaoGeShu);
		Assert.Equal(1f, Time.timeScale);
		Assert.All(e, x => Assert.Equal(30f, x.m_hitpoints));
		Assert.Equal(BattleManager.BattleState.ACTIVE, battle.State);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void GoldModeLaysCoinsForArrowsCountsDownAndPays()
	{
		Play.Start();
		PlayerData.m_TutorialState = 5;
		PlayerData.m_currencyGold = 1000;
		PlayerData.m_ZhangJieSuoDic["2"] = true;
		string output = Play.Output("click Btnkaishi", "click BtnJixu", "wait 1", "click YouJianTou", "click YouJianTou", "click ZuoJianTou", "click TeShuGuan1");
		output += Play.Until(() => ScreenGame.Instance.m_state == ScreenGame.State.IDLE_GOLDMODE, 5f);
		Assert.False(TeShuGuan1DaoJiShi.Instance.m_NengJinRu);
		Assert.Equal(BattleManager.BattleState.GOLDMODE_ACTIVE, Battle.State);

		// Stage 101: 9 x 9 coins of levels 1-3 over the field, laid out anew every 5 s; 30 s to collect them with arrows
		JinBiEntity[] coins = Active<JinBiEntity>();
		Assert.Equal(81, coins.Length);
		Assert.All(coins, c => Assert.Matches("JinBi_LV[123]", c.name));
		Assert.Equal(new[] { -8f, 8f, 20f, 60f }, new[] { coins.Min(c => c.transform.position.x), coins.Max(c => c.transform.position.x),
			coins.Min(c => c.transform.position.z), coins.Max(c => c.transform.position.z) });
		JinBiEntity[] target = coins.Where(c => MathEx.PointInEllipse(c.transform.position.x, c.transform.position.z, 0f, 40f, 3f, 6.6f)).ToArray();
		Assert.Contains("Countdown=29", Play.Output("wait 1.5", "screen"));
		output += Play.Output("tap 640 367", "wait 1");
		Assert.All(target, c => Assert.False(c.m_is_alive));
		int gold = target.Sum(c => c.m_GoldNum);
		Assert.Equal(gold, PlayerData.m_TongJiGold);
		output += Play.Output("wait 5");
		Assert.Equal(81, Active<JinBiEntity>().Length);

		// Time up: more time, then double gold are offered; unpaid, the results pay the coins once
		output += Play.Until(() => ScreenGame.Instance.m_state == ScreenGame.State.TIMEUP_GOLDMODE, 30f);
		output += Play.Output("wait 0.5", "answer ok", "wait 0.5", "answer cancel", "wait 0.5", "answer ok", "wait 0.5", "answer cancel", "wait 2");
		Assert.Contains("[billing] 8,1,2 unpaid", output);
		Assert.Contains("[billing] 10,1,2 unpaid", output);
		Assert.Equal(1000 + gold, PlayerData.m_currencyGold);
		Assert.Contains("HuoDeHuangJin=0 | DangQianHuangJin=" + (1000 + gold), Play.Output("wait 6", "screen"));
		Assert.Empty(Active<JinBiEntity>());
		Assert.DoesNotContain("Exception", output);

		// Back on the map, stage 102 lays out coins of levels 3-5
		Play.Run("click Btntingzhigundong", "wait 1", "click TeShuGuan2", "click TeShuGuan2");
		Play.Until(() => ScreenGame.Instance.m_state == ScreenGame.State.IDLE_GOLDMODE, 5f);
		coins = Active<JinBiEntity>();
		Assert.Equal(81, coins.Length);
		Assert.All(coins, c => Assert.Matches("JinBi_LV[345]", c.name));
	}

	[Fact]
	public void UfoFliesItsWaveActionsAndLeaves()
	{
		BattleManager battle = EmptyBattle();
		battle.m_spawner.SpawnWaveByID("Waves/ufo_drop");
		string output = Play.Output("wait 0.1");
		UFOEntity ufo = Active<UFOEntity>().Single();

		// Enters over cell (0, 1), opens, flies to the centre column in 2 s, idles 1 s, on to the right edge, closes, exits
		Assert.Equal(new Vector3(-15f, 0f, 55f), ufo.transform.position);
		Assert.Equal("UFO_ENTER", ufo.m_audio_source_once.clip.name.ToUpperInvariant());
		output += Play.Output("wait 1.6");
		Assert.InRange(ufo.transform.position.x, -15f, 0f);
		output += Play.Output("wait 2.3");
		Assert.Equal(new Vector3(0f, 0f, 55f), ufo.transform.position);
		output += Play.Output("wait 3");
		Assert.Equal(new Vector3(15f, 0f, 55f), ufo.transform.position);
		Assert.True(ufo.m_is_alive);
		output += Play.Output("wait 1.3");
		Assert.False(ufo.m_is_alive);
		Assert.Equal(3, battle.m_spawner.m_enemies.Count);
		Assert.DoesNotContain("Exception", output);
	}

	// The revive is offered at the hero's death (EnemyHits...), more time and double gold at the gold mode's end (GoldMode...),
	// the ultimate on the lightning button without a charge (Lightning...).
	[Fact]
	public void FullManaFullLifeAndComboDealAskBillingAndGiveNothingUnpaid()
	{
		BattleManager battle = EmptyBattle();
		Hero.m_Mp = 10;
		Hero.m_Hp = 100;

		// Full mana: its dialog stops the game; paying fails, nothing given, the battle goes on
		string output = Play.Output("click BtnAddMana");
		Assert.Contains("[dialog] 2元购买1次补充法力（补满），是否确认购买？", output);
		Assert.Equal(0f, Time.timeScale);
		output += Play.Output("answer ok", "wait 0.5", "click BtnAddLife", "wait 0.5");
		Assert.Contains("[billing] 6,1,2 unpaid", output);
		Assert.Contains("[billing] 5,1,2 unpaid", output);
		Assert.Equal(10, Hero.m_Mp);
		Assert.Equal(100, Hero.m_Hp);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(ScreenGame.State.IDLE, ScreenGame.Instance.m_state);

		// The combo deal in the pause screen: unpaid, nothing to apply on resuming, life and mana as they were
		output += Play.Output("click PauseButton", "click BtnLingqu", "wait 0.5", "click ButtonResume", "wait 0.5");
		Assert.Contains("[billing] 11,1,3 unpaid", output);
		Assert.Equal(0, GlobalMethod.Instance.m_GoldModeLiBaoShu);
		Assert.Equal(100, Hero.m_Hp);
		Assert.Equal(10, Hero.m_Mp);
		Assert.Equal(ScreenGame.State.IDLE, ScreenGame.Instance.m_state);
		Assert.Equal(BattleManager.BattleState.ACTIVE, battle.State);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Exception", output);
	}
}
