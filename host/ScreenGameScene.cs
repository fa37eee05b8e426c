// The battle's screen "ScreenGame": its HUD, buttons, panels and on-screen feedback; ScreenGameCtrl (the HUD's
// numbers and the results panels), the enemy intro (DibingshuomingCtrl) and the gold mode's coins (DaJinBi).
using System;
using Assets.Scripts.AddScripts;
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildGameScreen()
	{
		GameObject go = Scene.Object("ScreenGame", Root, typeof(UIPanel));
		// ScreenGameCtrl first: its Start (which sets Instance) runs before the screen's Start hides them both
		ScreenGameCtrl ctrl = go.AddComponent<ScreenGameCtrl>();
		ScreenGame screen = go.AddComponent<ScreenGame>();
		Transform t = go.transform;
		screen.m_GUICamera = Root.Find("Camera").GetComponent<Camera>();

		// What its Awake finds by name
		Scene.Sprite("Overlay", t);
		screen.m_ProgressBar = ctrl.Jindutiao = Scene.Object("DayProgress", t);
		Scene.Sprite("DayProgressFront", screen.m_ProgressBar.transform);
		Scene.Object("DayProgressStart", screen.m_ProgressBar.transform).transform.localPosition = new Vector3(-100f, 0f, 0f);
		Scene.Object("DayProgressEnd", screen.m_ProgressBar.transform).transform.localPosition = new Vector3(100f, 0f, 0f);
		Scene.Object("StatsArea", t);
		Transform streak = Scene.Object("KillStreak", t).transform;
		Scene.Object("KillStreakLabels", streak);
		Scene.Label("LabelStreakCountFront", streak);
		// The powers' buttons, anchored at the top right corner: the game slides those of the hero's powers in below it
		// and parks the others off the screen
		Transform corner = Scene.Object("AnchorTopRight", t).transform;
		corner.localPosition = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f);
		string[] powers = { "Ice", "Fire", "Earth", "Wind" };
		string[] powerSkills = { "地冰", "圣剑火焰", "地刺", "卧龙吟" };
		for (int i = 0; i < 4; i++)
		{
			Transform area = Scene.Object(powers[i] + "ElementalArea", corner).transform;
			Scene.Object("Frontground", area, typeof(UISprite), typeof(ZhuanQuan)).GetComponent<ZhuanQuan>().m_SkillName = powerSkills[i];
			Scene.Button(powers[i] + "ElementalButton", area);
		}
		foreach (string name in new[] { "ElementalButtonOnLocator", "ElementalButtonOffLocator", "TopLeftArea", "TopRightArea" })
			Scene.Object(name, t);
		GameObject battleStart = GameOsf<BattleStartOsf>("BattleStartOsf", "BattleIndexFrontLabel");
		Scene.Sprite("BattleStartFrontLabel", battleStart.transform);
		// The pickups' feedback, in the always active UI: icon, backdrop, rays and vignette (the shield's also its shield)
		foreach (Type type in new[] { typeof(PickupOSFHealth), typeof(PickupOSFShield), typeof(PickupOSFMana), typeof(PickupOSFGold) })
		{
			Transform osf = Scene.Object(type.Name, Root, type).transform;
			foreach (string part in new[] { "Icon", "Backdrop", "Rays", "Vignette", "Shield" })
				if (part != "Shield" || type == typeof(PickupOSFShield))
					Scene.Object(part, osf, typeof(UISprite), typeof(UIAnimator));
		}
		screen.m_osfPrefabs = new UnityEngine.Object[] { battleStart, GameOsf<FinalWaveOsf>("FinalWaveOsf", "FrontLabel", "BackLabel"),
			GameOsf<CriticalHitOsf>("CriticalHitOsf", "Label"), GameOsf<PickUpGoldTextOsf>("PickUpGoldTextOsf", "Label") };

		// The top bar: hero, life, mana, gold, the three skills and the buttons
		Transform top = ctrl.TopTran = Scene.Object("Top", t).transform;
		ctrl.LiftTopTran = Scene.Object("LiftTop", t).transform;
		ctrl.RightTopTran = Scene.Object("RightTop", t).transform;
		ctrl.HeadPhoto = Scene.Sprite("HeadPhoto", top);
		ctrl.LifeLabel = Scene.Label("LifeLabel", top);
		ctrl.LifeArticle1 = Scene.Sprite("LifeArticle1", top);
		ctrl.LifeArticle2 = Scene.Sprite("LifeArticle2", top);
		ctrl.ManaLabel = Scene.Label("ManaLabel", top);
		ctrl.ManaArticle1 = Scene.Sprite("ManaArticle1", top);
		ctrl.ManaArticle2 = Scene.Sprite("ManaArticle2", top);
		ctrl.CoinLabel = Scene.Label("CoinLabel", top, "0");
		ctrl.JinengSprite = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			Transform slot = Scene.Object("Jineng" + i, top).transform;
			Scene.Sprite("Background", slot);
			ctrl.JinengSprite[i] = Scene.Sprite("Icon", slot);
		}
		screen.m_BtnJiaXue = Scene.Button("BtnAddLife", top);
		screen.m_BtnJiaLan = Scene.Button("BtnAddMana", top);
		Scene.Button("PauseButton", top);
		screen.m_Countdown = Scene.Label("Countdown", t);
		screen.m_TS_ShuZiDongHua = Scene.Add<TweenScale>("ShuZiDongHua", t);
		screen.m_TS_ShuZiDongHua2 = Scene.Add<TweenScale>("ShuZiDongHua2", t);
		ctrl.TishikuangGO = Scene.Object("Tishikuang", t);
		Scene.Label("TishiLabel", ctrl.TishikuangGO.transform);

		// The lightning (必杀) button with its charges and glow, and the powers' flashes
		ctrl.DazhaoGO = Scene.Object("Dazhao", t);
		Transform dazhao = ctrl.DazhaoGO.transform;
		ctrl.DazhaoShanshuoBg = Scene.Sprite("DazhaoShanshuoBg", dazhao);
		GameObject lightning = Scene.Button("BigLightningButton", dazhao);
		screen.m_BigLightningButtonSprite = lightning.transform.Find("Background").GetComponent<UISprite>();
		screen.m_TS_BigLightningButton = lightning.AddComponent<TweenScale>();
		screen.m_DaZhaoShuLabel = Scene.Label("DaZhaoShu", dazhao);
		screen.m_TA_DaZhaoFaGuang = Scene.Add<TweenAlpha>("DaZhaoFaGuang", dazhao);
		GameObject charge = Scene.Object("ChongNeng", dazhao, typeof(UISprite), typeof(TweenScale), typeof(TweenAlpha));
		screen.m_TS_ChongNeng = charge.GetComponent<TweenScale>();
		screen.m_TA_ChongNeng = charge.GetComponent<TweenAlpha>();
		screen.m_BingTeXiao = GameFlash("BingTeXiao", t);
		screen.m_HuoTeXiao = GameFlash("HuoTeXiao", t);
		screen.m_TuTeXiao = GameFlash("TuTeXiao", t);
		screen.m_FengTeXiao = GameFlash("FengTeXiao", t);

		// Panels: revive, the gold mode's time-up and results, the hero offer, win and lose banners
		screen.m_RevivePanel = GamePanel("RevivePanel", t, "ButtonRevive", "ButtonClose");
		screen.m_TimeUpPanel = GamePanel("TimeUpPanel", t, "ButtonQueRen", "ButtonQuXiao");
		screen.m_GouMaiZhaoYunPanel = GamePanel("GouMaiZhaoYunPanel", t, "ButtonYes", "ButtonNo");
		screen.m_YouXiShengLi = Scene.Object("YouXiShengLi", t);
		screen.m_YouXiShiBai = Scene.Object("YouXiShiBai", t);
		screen.m_TeShuMoShiShengLi = GamePanel("TeShuMoShiShengLi", t, "Btntingzhigundong");
		Transform gold = screen.m_TeShuMoShiShengLi.transform;
		screen.m_HuoDeHuangJinLabel = Scene.Label("HuoDeHuangJin", gold, "0");
		screen.m_DangQianHuangJinLabel = Scene.Label("DangQianHuangJin", gold, "0");
		screen.m_ZongjijinbiLabel = Scene.Label("LabelValue", Scene.Object("Zongjijinbi", gold).transform, "0");
		screen.m_ShuangbeiLableGO = Scene.Label("Shuangbei", gold).gameObject;

		// The results of a normal battle: kills, best streak, life left and gold; or the defeat's icons
		ctrl.PutongShengliGO = GamePanel("PutongShengli", t, "BtnChongxintiaozhan", "Btnfanhuiditu", "Btnxiayiguan");
		foreach (string name in new[] { "shadishu", "MaxLianjishu", "Shengyushengming", "huodejinbi" })
			Scene.Label("LabelValue", Scene.Object(name, ctrl.PutongShengliGO.transform).transform, "0");
		ctrl.PutongShibaiGO = GamePanel("PutongShibai", t, "BtnChongxintiaozhan", "Btnfanhuiditu");
		Transform icons = Scene.Object("Icon", ctrl.PutongShibaiGO.transform).transform;
		Scene.Object("Icon0", icons, typeof(UISprite), typeof(TweenPosition), typeof(TweenColor));
		Scene.Object("Icon1", icons, typeof(UISprite), typeof(TweenPosition), typeof(TweenColor));

		// The new enemy's introduction before a stage not yet won
		DibingshuomingCtrl intro = Scene.Add<DibingshuomingCtrl>("Dibingshuoming", t);
		intro.DibingMiaoshuGO = Scene.Object("DibingMiaoshu", intro.transform);
		Transform page = intro.DibingMiaoshuGO.transform;
		intro.Partent3D = Scene.Object("Partent3D", page).transform;
		intro.PhotoGO = Scene.Object("Photo", page, typeof(UISprite));
		intro.BingzhongLabel = Scene.Label("BingzhongLabel", page);
		intro.BingzhongLabel2 = Scene.Label("BingzhongLabel2", page);
		intro.GongjiLabel = Scene.Label("GongjiLabel", page);
		intro.SuduLabel = Scene.Label("SuduLabel", page);
		intro.FangyuLabel = Scene.Label("FangyuLabel", page);
		Scene.Button("BtnJixuchuangguan", page);

		Scene.Object("DaJinBi", Root, typeof(DaJinBi));

		// The critical-hit text that UiCtrl adds to each enemy's health bar
		GameObject baoji = Root.GetComponentInChildren<UiCtrl>().BaojiGO;
		Scene.Object("ShuZi", baoji.transform, typeof(UILabel), typeof(TweenAlpha));
		Scene.Sprite("baojiBg", baoji.transform);
	}

	// An on-screen feedback template (ScreenGame instantiates it) with its labels.
	private static GameObject GameOsf<T>(string name, params string[] labels) where T : Osf
	{
		GameObject go = PlayerLoop.NewPrefab(name);
		go.AddComponent<T>();
		foreach (string label in labels)
			Scene.Label(label, go.transform);
		return go;
	}

	private static GameObject GamePanel(string name, Transform parent, params string[] buttons)
	{
		GameObject go = Scene.Object(name, parent);
		foreach (string button in buttons)
			Scene.Button(button, go.transform);
		return go;
	}

	private static DuangTeXiao GameFlash(string name, Transform parent)
	{
		DuangTeXiao flash = Scene.Object(name, parent, typeof(UISprite), typeof(TweenScale), typeof(TweenAlpha)).AddComponent<DuangTeXiao>();
		flash.m_TS_Duang = flash.GetComponent<TweenScale>();
		flash.m_TA_Duang = flash.GetComponent<TweenAlpha>();
		return flash;
	}
}
