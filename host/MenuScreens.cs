// The menu screens that the cover screen leads to, with the names, children, colliders and editor-set fields their
// code reads, and the dialogs they hold. Art is a blank placeholder.
using System.Collections.Generic;
using Assets.Scripts.AddScripts;
using UnityEngine;

public static partial class MenuScene
{
	static partial void BuildMenuScreens()
	{
		Wujiangjiemian();
		Jinengjiemian();
		Transform shop = Screen<ScreenShangchengCtrl>("ScreenShangdian").transform;
		Buttons(shop, "BtnXuanxiang1", "BtnXuanxiang2", "BtnXuanxiang3", "BtnXuanxiang4", "BtnXuanxiang5", "BtnXuanxiang6");
		Shiqi();
		ScreenOptions options = Screen<ScreenOptions>("ScreenOptions");
		Scene.Sprite("SpriteMusic", options.transform);
		Scene.Sprite("SpriteSound", options.transform);
		Buttons(options.transform, "ButtonMusic", "ButtonSound", "ButtonCredits", "ButtonAbout", "ButtonShop", "ButtonRestore")[1].AddComponent<UIButtonSound>();
		// Blank pages with a button back to the options (ScreenNew, the plain screen that goes back on ButtonBack)
		Scene.Button("ButtonBack", Screen<ScreenNew>("ScreenCredits").transform);
		Scene.Button("ButtonBack", Screen<ScreenNew>("ScreenAbout").transform);
		ScreenBangzhuCtrl help = Screen<ScreenBangzhuCtrl>("ScreenBangzhu");
		help.IconLabel = Scene.Label("IconLabel", help.transform);
		help.BangzhuLabel = Scene.Label("BangzhuLabel", help.transform, "点击战场发射弩箭，守住城墙。").gameObject;
		help.GuanyuLabel = Scene.Label("GuanyuLabel", help.transform, "版本 1.0").gameObject;
		Map();
	}

	// 暂停 and its confirmation (leave to the hero screen, restart, leave a special stage), built (so updated) before the
	// screen that opens each: the Escape that opens one doesn't also reach it in the same frame.
	private static void Pause()
	{
		ScreenQuitGame quit = Screen<ScreenQuitGame>("ScreenQuitGame");
		Scene.Label("Label1", quit.transform);
		Buttons(Scene.Object("RegularButtons", quit.transform).transform, "ButtonQuit", "ButtonResume");
		ScreenPause pause = Screen<ScreenPause>("ScreenPause");
		GameObject[] pauseButtons = Buttons(pause.transform, "ButtonResume", "ButtonOptions", "ButtonQuit", "BtnLingqu");
		pause.m_ButtonJiXu = pauseButtons[0];
		pause.m_ButtonWuJiang = pauseButtons[1];
		pause.m_ButtonRestart = pauseButtons[2];
	}

	private static GameObject[] Buttons(Transform parent, params string[] names)
	{
		return System.Array.ConvertAll(names, name => Scene.Button(name, parent));
	}

	// 武将界面: the four heroes, the six stats of the selected one (lights out of ten), unlock and upgrade
	private static void Wujiangjiemian()
	{
		ScreenWujiangjiemianCtrl screen = Screen<ScreenWujiangjiemianCtrl>("ScreenWujiangjiemian");
		Transform t = screen.transform;
		GameObject[] heroes = Buttons(t, "BtnWujiang1", "BtnWujiang2", "BtnWujiang3", "BtnWujiang4");
		screen.XingmingGOSprites = System.Array.ConvertAll(heroes, hero => hero.GetComponentInChildren<UISprite>());
		screen.PlayerPicture = Scene.Sprite("PlayerPicture", t);
		screen.LvLabel = Scene.Label("LvLabel", t);
		screen.QianghuaTran = Scene.Object("Qianghua", t).transform;
		Scene.Sprite("Bg", screen.QianghuaTran);
		GameObject[] buttons = Buttons(t, "BtnQianghua", "BtnJiesuo", "BtnJineng", "BtnJixu", "BtnToLeft", "BtnToRight");
		screen.ColliderBtnQianghua = Chui(buttons[0]);
		Scene.Label("suoLabel", buttons[1].transform);
		Scene.Sprite("Backguang", buttons[2].transform);
		// shown when unlocked: 0, 1, 4, 5; when locked: 2, 3, 6
		screen.JiesuoGOs = new[] { buttons[0], screen.LvLabel.gameObject, buttons[1], Scene.Sprite("Suo", t).gameObject, buttons[2], buttons[3], Scene.Sprite("SuoBg", t).gameObject };
		screen.FangxiangBtnGO = new[] { buttons[4], buttons[5] };
		Scene.Sprite("Backguang", buttons[4].transform);
		Scene.Sprite("Backguang", buttons[5].transform);
		screen.LightGOs = new[] { PlayerLoop.NewPrefab("Light"), PlayerLoop.NewPrefab("LightNext") };
		screen.LightGOs[0].AddComponent<UISprite>();
		screen.LightGOs[1].AddComponent<UISprite>();
		string[] stats = { "生命", "法力", "攻击", "防御", "暴击", "恢复" };
		screen.ShuxingParents = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			Transform stat = screen.ShuxingParents[i] = Scene.Object("Shuxing" + (i + 1), t).transform;
			Scene.Label("Label1", stat, stats[i]);
			Scene.Label("Label2", stat);
			Scene.Label("Label3", stat);
			Scene.Object("Lights", stat);
		}
	}

	// An upgrade button's hammer and glow, that ShanshuoCtrl swings; its collider is on while an upgrade is possible.
	private static Collider Chui(GameObject button)
	{
		Scene.Object("chui", button.transform);
		Scene.Sprite("BackGuang", button.transform);
		return button.GetComponent<Collider>();
	}

	// 技能界面: twelve skills, three a hero, named Btnjineng<hero><1-3>; the selected one's text and unlock/upgrade button
	private static void Jinengjiemian()
	{
		ScreenJinengjiemianCtrl screen = Screen<ScreenJinengjiemianCtrl>("ScreenJinengjiemian");
		Transform t = screen.transform;
		screen.QianghuaTran = Scene.Object("Qianghua", t).transform;
		Scene.Sprite("Bg", screen.QianghuaTran);
		// 0: the hero is locked, 1: can unlock, 2: can upgrade
		screen.JiesuozhuangtaiGO = Buttons(t, "BtnWujiangJiesuo", "BtnJiesuo", "BtnQianghua");
		Chui(screen.JiesuozhuangtaiGO[2]);
		screen.JinengIcon = Scene.Sprite("JinengIcon", t);
		screen.JinengmiaoshuLabels = new[] { Scene.Label("JinengName", t), Scene.Label("JinengDetail", t) };
		screen.ShuxingLabel = Scene.Label("ShuxingLabel", t);
		Transform skills = Scene.Object("Jinengs", t).transform;
		screen.JinengLvLabels = new UILabel[12];
		for (int i = 0; i < 12; i++)
		{
			Transform skill = Scene.Button("Btnjineng" + (i / 3) + (i % 3 + 1), skills).transform;
			Scene.Sprite("SelectBg", skill).gameObject.SetActive(false);
			Scene.Label("jinengMaxLabel", skill, "MAX").gameObject.SetActive(false);
			screen.JinengLvLabels[i] = Scene.Label("LvLabel" + (i / 3) + (i % 3 + 1), skill);
		}
	}

	// 士气界面: four morale buffs bought with gold into the open slots, the stage's three trophy tasks, then into battle
	private static void Shiqi()
	{
		ScreenShiqiCtrl screen = Screen<ScreenShiqiCtrl>("ScreenShiqi");
		Transform t = screen.transform;
		GameObject[] buffs = Buttons(t, "AnNiu_Zhangu", "AnNiu_Kuangzhan", "AnNiu_Yuxue", "AnNiu_Tongshuai");
		screen.ShiqiSelectedGOs = new GameObject[4];
		screen.m_ShouGroup = new UISprite[4];
		screen.ShiqiXianshiTrans = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			screen.ShiqiSelectedGOs[i] = Scene.Sprite("Selected", buffs[i].transform).gameObject;
			screen.m_ShouGroup[i] = Scene.Sprite("Shou", buffs[i].transform);
			Transform slot = screen.ShiqiXianshiTrans[i] = Scene.Object("Shiqicao" + (i + 1), t, typeof(BoxCollider)).transform;
			Scene.Sprite("Background", slot);
			Scene.Sprite("suo", slot);
		}
		screen.ShuomingLabels = new UILabel[3];
		screen.StateSprites = new UISprite[3];
		screen.JiangbeiSprites = new UISprite[3];
		screen.JiangbeiShuLabels = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			Transform task = Scene.Object("Renwu" + (i + 1), t).transform;
			screen.ShuomingLabels[i] = Scene.Label("Shuoming" + (i + 1), task);
			screen.StateSprites[i] = Scene.Sprite("State", task);
			screen.JiangbeiSprites[i] = Scene.Sprite("Jiangbei", task);
			screen.JiangbeiShuLabels[i] = Scene.Label("JiangbeiShu" + (i + 1), task);
		}
		Buttons(t, "AnNiu_ChuangGuan", "AnNiu_a", "AnNiu_WenHao");
		screen.ShiqilanGO = Scene.Object("ShiqiShuoming", t);
		Scene.Button("AnNiu_FanHui", screen.ShiqilanGO.transform);
	}

	// 地图: seven chapters (tabs) of five stages each, the second holding the special stages 101 and 102; built last,
	// after the screens that look it up from their Start (it hides itself in its own Start).
	private static void Map()
	{
		ScreenMap map = Screen<ScreenMap>("ScreenMap");
		Transform t = map.transform;
		Scene.Sprite("Overlay", t);
		// The stages fill the middle; the buttons lie beside them: continue at the bottom right, the arrows left and right
		GameObject[] buttons = Buttons(t, "JiXuButton", "ZuoJianTou", "YouJianTou");
		buttons[0].transform.localPosition = new Vector3(500f, -300f, 0f);
		buttons[1].transform.localPosition = new Vector3(-600f, 0f, 0f);
		buttons[2].transform.localPosition = new Vector3(600f, 0f, 0f);
		Scene.Sprite("AnSpirte", buttons[0].transform);
		map.m_JixuButtonCollider = buttons[0].GetComponent<Collider>();
		map.m_ZuoJianTou = buttons[1];
		map.m_YouJianTou = buttons[2];
		Scene.Sprite("Spriteguang", buttons[1].transform);
		Scene.Sprite("Spriteguang", buttons[2].transform);
		map.m_GXuanZhongWaiKuang = Scene.Sprite("XuanZhongWaiKuang", t).gameObject;
		map.m_JiangBeiDangBan = Board("JiangBeiDangBan", t);
		Scene.Button("YinCangAnNiu", map.m_JiangBeiDangBan.transform);
		map.m_TiShiLabel = Scene.Label("TiShiLabel", map.m_JiangBeiDangBan.transform).gameObject;
		map.m_JiangBeiIcon = Scene.Sprite("JiangBeiIcon", map.m_JiangBeiDangBan.transform).gameObject;
		map.m_JiangBeiBuZuTiShi = Dialog("JiangBeiBuZuTiShi", t, "奖杯不足，无法解锁", "ButtonCancel", "ButtonBuy");
		map.m_JiangBeiBuZuTiShi.transform.localPosition = new Vector3(0f, 0f, -2f);
		map.m_BuNengJinRuDangBan = Board("BuNengJinRuDangBan", t);
		map.m_BuNengJinRuTiShi = Dialog("BuNengJinRuTiShi", map.m_BuNengJinRuDangBan.transform, "冷却中，暂时不能进入", "ButtonQueRen");
		map.m_BuNengJinRuTiShi.m_GenJieDian = map.m_BuNengJinRuDangBan;
		map.m_Tab = new List<GameObject>();
		for (int i = 0; i < 7; i++)
		{
			Transform tab = Scene.Object("Tab" + (i + 1), t).transform;
			map.m_Tab.Add(tab.gameObject);
			if (i == 1)
			{
				Scene.Object("TeShuGuan1", tab, typeof(BoxCollider), typeof(TeShuGuan)).GetComponent<TeShuGuan>().m_BattleNum = 101;
				Scene.Object("TeShuGuan2", tab, typeof(BoxCollider), typeof(TeShuGuan)).GetComponent<TeShuGuan>().m_BattleNum = 102;
				continue;
			}
			int first = i == 0 ? 1 : i * 5 - 4;
			for (int n = first; n < first + 5; n++)
			{
				XiaoGuan stage = Scene.Object("XiaoGuan" + n, tab, typeof(BoxCollider), typeof(XiaoGuan)).GetComponent<XiaoGuan>();
				stage.m_BattleNum = n;
				stage.m_JiangBeiShu = Scene.Label("JiangBei" + n, stage.transform);
			}
		}
		// The special stages' cooldowns count on while the map is hidden.
		Scene.Object("TeShuGuanDaoJiShi", Root, typeof(TeShuGuan1DaoJiShi), typeof(TeShuGuan2DaoJiShi));
	}

	// 挡板: a board laid over the stages, nearer the camera, whose collider takes the clicks meant for what it covers
	private static GameObject Board(string name, Transform parent)
	{
		GameObject board = Scene.Object(name, parent, typeof(BoxCollider));
		board.transform.localPosition = new Vector3(0f, 0f, -1f);
		board.GetComponent<BoxCollider>().size = new Vector3(1000f, 500f, 1f);
		return board;
	}

	// 弹出框: a dialog of the map with its message, whose buttons report to the screen; once its hide tween has played,
	// its root node goes
	private static TanChuKuang Dialog(string name, Transform parent, string message, params string[] buttons)
	{
		TanChuKuang dialog = Scene.Add<TanChuKuang>(name, parent);
		dialog.m_TS_Show = dialog.gameObject.AddComponent<TweenScale>();
		dialog.m_TS_Hide = dialog.gameObject.AddComponent<TweenScale>();
		dialog.m_TS_Hide.enabled = false;
		dialog.m_TS_Hide.eventReceiver = dialog.gameObject;
		dialog.m_TS_Hide.callWhenFinished = "HideGameObject";
		dialog.m_GenJieDian = dialog.gameObject;
		Scene.Label("Label", dialog.transform, message);
		Buttons(dialog.transform, buttons);
		return dialog;
	}
}
