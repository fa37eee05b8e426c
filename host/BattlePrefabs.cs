// The battle's templates: enemies and their effects, the ballistas with their parts and arrows, the wall, the
// gestures, the coins and the end-of-battle banners, with the components and children the code reads.
using System;
using UnityEngine;

public static partial class Prefabs
{
	static partial void RegisterBattle()
	{
		// The project's layer settings: user layer 8 is the clickable field (Constants.physicsLayerClickableArea),
		// so "NGUI" takes a later one.
		LayerMask.NameToLayer("ClickableArea");

		// Enemies: sounds, the collider the ground powers touch, the health bar over the head, a model that flashes red
		foreach (string name in new[] { "Soldier", "Archer", "Shieldbearer", "Bomber", "Jumper", "Carrier", "Brute" })
		{
			GameObject enemy = Entity<EnemyEntity>("Enemies/" + name, typeof(AudioSource), typeof(BoxCollider));
			enemy.tag = "EnemyEntity";
			enemy.GetComponent<BoxCollider>().size = new Vector3(2f, 3f, 2f);
			EnemyEntity entity = enemy.GetComponent<EnemyEntity>();
			entity.m_chatterAudioSource = Scene.Add<AudioSource>("Chatter", enemy.transform);
			entity.m_mana_value = 5f;
			xuetiao bar = enemy.AddComponent<xuetiao>();
			bar.Head = Scene.Object("Head", enemy.transform).transform;
			bar.Head.localPosition = new Vector3(0f, 3f, 0f);
			bar.UI = Scene.Object("UI", enemy.transform).transform;
			bar.UI.localPosition = bar.Head.localPosition;
			Scene.Sprite("Front", bar.UI);
			Scene.Label("ShuZi", bar.UI);
			Scene.Add<MeshRenderer>("Model", enemy.transform).sharedMaterial = new Material { shader = Shader.Find("Mobile/Unlit (Supports Lightmap)") };
			if (name == "Archer")
				Scene.Object("loc_Projectile", enemy.transform).transform.localPosition = new Vector3(0f, 2f, 0.5f);
			if (name == "Brute")
			{
				// Its blow lands halfway through the 1 s attack clip, by the clip's event to AttackEvent
				AttackEvent blow = enemy.AddComponent<AttackEvent>();
				blow.m_Me = entity;
				blow.m_Animation = enemy.GetComponent<Animation>();
				AnimationClip attack = new AnimationClip { name = "attack", length = 1f };
				attack.AddEvent(new AnimationEvent { time = 0.5f, functionName = "Attack" });
				blow.m_Animation.AddClip(attack, "attack");
			}
		}
		Entity<EnemyProjectile>("Enemies/Projectiles/Arrow").GetComponent<EnemyProjectile>().m_speed = 70f;
		foreach (string name in new[] { "Dust", "Signal", "Hit", "BowFlash", "Die", "IceDeath", "FireDeath", "EarthDeath", "Pickup", "Explosion" })
			Entity<VFXEntity>("Enemies/Effects/" + name);
		// The buffs' effects stay on the enemy until the buff takes them off
		foreach (string name in new[] { "Shield", "Burning", "Frozen" })
			Entity<GameEntity>("Enemies/Effects/" + name);
		Entity<TimedGameEntity>("Enemies/Effects/Spawn");
		UFOEntity ufo = Entity<UFOEntity>("Props/UFO").GetComponent<UFOEntity>();
		ufo.m_audio_source_looping = Scene.Add<AudioSource>("AudioSourceLooping", ufo.transform);
		ufo.m_audio_source_once = Scene.Add<AudioSource>("AudioSourceOnce", ufo.transform);

		// The four heroes' ballistas: the weapon, the ground power and the hero; parts and arrow by hero level
		string[] heroes = { "刘备", "诸葛亮", "关羽", "赵云" };
		string[] skills = { "帝王之怒", "真龙之气", "帝王之威", "卧龙吟", "神机妙算", "智多星", "圣剑火焰", "军神", "天威", "地冰", "地刺", "天躯" };
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Scene.Prefab("Weapons/Ballista/WeaponBallista" + i, typeof(AudioSource), typeof(WeaponBallista), typeof(WeaponGround), typeof(WuJiang));
			WeaponBallista ballista = go.GetComponent<WeaponBallista>();
			WuJiang hero = go.GetComponent<WuJiang>();
			hero.m_WuJiangMingZi = heroes[i];
			hero.m_WuJiangSkillList.AddRange(new[] { skills[i * 3], skills[i * 3 + 1], skills[i * 3 + 2] });
			ballista.m_WuJiang = go.GetComponent<WeaponGround>().m_WuJiang = hero;
			Scene.Object("loc_Arrow", go.transform).transform.localPosition = new Vector3(0f, 1f, 1.5f);
			for (int level = 0; level < 10; level++)
			{
				ballista.m_ArcGroup[level] = "Weapons/Ballista/Arc/Arc" + i;
				ballista.m_BodyGroup[level] = "Weapons/Ballista/Body/Body" + i;
				ballista.m_StringGroup[level] = "Weapons/Ballista/String/String" + i;
				ballista.m_ArrowGroup[level] = "Weapons/Ballista/Arrow/Arrow1";
			}
			foreach (string part in new[] { "Arc", "Body", "String" })
				Entity<GameEntity>("Weapons/Ballista/" + part + "/" + part + i);
		}
		foreach (string name in new[] { "Arrow1", "ArrowCritical" })
			Scene.Prefab("Weapons/Ballista/Arrow/" + name, typeof(WeaponBallistaProjectile), typeof(AudioSource), typeof(TrailRenderer));
		Entity<VFXEntity>("Weapons/Ballista/Effects/Splash");
		Entity<VFXEntity>("Weapons/Ballista/Effects/SplashCritical");
		Entity<GameEntity>("Weapons/Ballista/Effects/Marker");
		foreach (Type type in new[] { typeof(WeaponGroundProjectileFire), typeof(WeaponGroundProjectileWater), typeof(WeaponGroundProjectileEarth) })
		{
			// A strip 2 wide and 2 long from its pivot, stretched along the line; its trigger rolls in from behind
			GameObject strip = Scene.Prefab("Weapons/Ground/" + type.Name, type, typeof(AudioSource), typeof(BoxCollider));
			BoxCollider box = strip.GetComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, 0f, 1f);
			box.size = new Vector3(2f, 2f, 2f);
			Mesh mesh = new Mesh { vertices = new[] { new Vector3(-1f, 0f, 0f), new Vector3(1f, 0f, 2f) } };
			Scene.Object("Strip", strip.transform, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().mesh = mesh;
		}
		foreach (string name in new[] { "Icicle1", "Icicle2", "Coal1", "Coal2" })
			Entity<VFXEntity>("VFX/" + name);
		BoxCollider rock = Entity<Boulder>("VFX/Boulder1", typeof(AudioSource), typeof(BoxCollider)).GetComponent<BoxCollider>();
		rock.isTrigger = true;
		rock.size = new Vector3(2f, 2f, 2f);

		// The wall and its level models
		Scene.Prefab("Wall/PlayerWall", typeof(PlayerWall));
		for (int i = 0; i < 3; i++)
			Entity<GameEntity>("Wall/WallLevel" + i);

		// The flash of a hit enemy, the touch plug-in, the lightning strike and the coins that fly from a killed enemy
		PlayerLoop.RegisterAsset("Materials/Red", new Material { name = "Red" });
		Scene.Prefab("Gestures/GestureInitializer", typeof(FingerGestures));
		Scene.Prefab("FX/JN-qp01/Prefab/JN-shandian");
		JinBiSprite coin = Scene.Prefab("Enemies/JinBiSprite", typeof(UISprite), typeof(JinBiSprite), typeof(TweenScale), typeof(TweenPosition), typeof(TweenAlpha)).GetComponent<JinBiSprite>();
		coin.m_TS_JinBi = coin.GetComponent<TweenScale>();
		coin.m_TP_JinBi = coin.GetComponent<TweenPosition>();
		coin.m_TA_JinBi = coin.GetComponent<TweenAlpha>();
		// The coin reaches the counter when its flight ends
		coin.m_TP_JinBi.eventReceiver = coin.gameObject;
		coin.m_TP_JinBi.callWhenFinished = "SetInactive";
		Entity<VFXEntity>("Enemies/YuanBao");

		// The wind power's whirlwind (back to the pool once shrunk), the gold mode's coins (gold by level) and the "+N"
		// over a collected coin
		FengMoFa wind = Entity<FengMoFa>("Enemies/FengMoFa", typeof(TweenScale)).GetComponent<FengMoFa>();
		wind.m_TS_BianXiao = wind.GetComponent<TweenScale>();
		wind.m_TS_BianXiao.eventReceiver = wind.gameObject;
		wind.m_TS_BianXiao.callWhenFinished = "SetInactive";
		int[] coinGold = { 5, 10, 20, 30, 50 };
		for (int i = 0; i < 5; i++)
			Entity<JinBiEntity>("Enemies/JinBi_LV" + (i + 1)).GetComponent<JinBiEntity>().m_GoldNum = coinGold[i];
		JiZhongTeXiao plus = Entity<JiZhongTeXiao>("Enemies/JiZhongTeXiao").GetComponent<JiZhongTeXiao>();
		plus.m_Label = Scene.Label("Label", plus.transform);
		plus.m_TP_Label = plus.m_Label.gameObject.AddComponent<TweenPosition>();

		// The banners shown at the end of a battle
		foreach (string name in new[] { "BattleEndVictoryOsf(new)", "BattleEndDefeatOsf(new)" })
			Scene.Sprite("Banner", Scene.Prefab("Menus/OSFS/" + name).transform);
	}

	// A pooled entity: the GameEntity and the Animation its code plays.
	private static GameObject Entity<T>(string path, params Type[] more) where T : GameEntity
	{
		GameObject go = Scene.Prefab(path, typeof(Animation), typeof(T));
		foreach (Type type in more)
			go.AddComponent(type);
		return go;
	}
}
