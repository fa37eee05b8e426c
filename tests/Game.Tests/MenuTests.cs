// The menus, played through the host as a player does: clicks on named buttons, keys, answers to the
// native dialogs. Billing always answers unpaid.
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.AddScripts;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts from Start or Play.Start, which gives GameHost a save folder and waits 7
/// seconds for the cover screen; the CollectionBehavior attribute in Play.cs stops these tests from
/// running in parallel, which matters because they all read and write the static PlayerData.
/// </summary>
public class MenuTests
{
	// A new game past the tutorial, with that gold and those trophies.
	private static string Start(int gold = 0, int trophies = 0)
	{
		// Play.Start with no folder makes a fresh temporary one, so the profile is new; the fields
		// set after it change only the running profile, and NewPlayerGiftAtTutorialState2 calls
		// PlayerData.Save itself when a value must survive a restart.
		string save = Play.Start();
		PlayerData.m_TutorialState = 5;
		PlayerData.m_currencyGold = gold;
		PlayerData.m_JiangBeiShu = trophies;
		return save;
	}

	/// <summary>
	/// The name the MenuManager reports for its current screen, compared below with the screen
	/// objects' names.
	/// </summary>
	private static string Shown()
	{
		return MenuManager.instance.GetCurrentScreen().name;
	}

	[Fact]
	public void ScreensStackAndGoBack()
	{
		Start();
		// Three clicks push three screens, so ScreenShangdian shows over ScreenJinengjiemian, and
		// each BtnReturn below pops one: the third lands back on ScreenFengmian.
		Play.Run("click Btnkaishi", "click BtnJineng", "click BtnAddCoin");
		Assert.Equal("ScreenShangdian", Shown());
		Assert.Equal("ScreenJinengjiemian", MenuManager.instance.GetPreviousScreenName());
		Play.Run("click BtnReturn");
		Assert.Equal("ScreenJinengjiemian", Shown());
		Play.Run("click BtnReturn");
		Assert.Equal("ScreenWujiangjiemian", Shown());
		Play.Run("click BtnReturn");
		Assert.Equal("ScreenFengmian", Shown());
		// Back with a reset keeps the screen it shows as the only one in the history, so the next screen hides it
		Play.Run("click Btnkaishi", "click BtnJineng");
		MenuManager.instance.Back(null, true);
		Assert.Equal("ScreenWujiangjiemian", Shown());
		Play.Run("click BtnJineng");
		// GameHost.Find returning null is what shows the reset history let the next screen hide
		// ScreenWujiangjiemian.
		Assert.Null(GameHost.Find("ScreenWujiangjiemian"));
	}

	[Fact]
	public void CoverScreenButtonsAndKeys()
	{
		string save = Start(gold: 500);
		Play.Run("click BtnGongneng", "wait 2");
		// Each pair is a cover button and the screen it must open; returning after each one makes
		// every pair start from ScreenFengmian.
		foreach (string[] go in new[] { new[] { "Btnkaishi", "ScreenWujiangjiemian" }, new[] { "BtnShangcheng", "ScreenShangdian" },
			new[] { "BtnJineng", "ScreenJinengjiemian" }, new[] { "BtnShezhi", "ScreenOptions" }, new[] { "BtnBangzhu", "ScreenBangzhu" } })
		{
			Play.Run("click " + go[0]);
			Assert.Equal(go[1], Shown());
			Play.Run("click BtnReturn");
			Assert.Equal("ScreenFengmian", Shown());
		}
		// Play.Output captures what the host prints while these commands run, and "screen" prints
		// the shown screen's labels, so Message=OK comes from what key V opened.
		Assert.Contains("Message=OK", Play.Output("key V", "screen"));
		Assert.Contains("[dialog] 是否退出游戏？", Play.Output("key Escape", "answer cancel"));
		Assert.Contains("[dialog] 是否退出游戏？", Play.Output("click BtnTuichu", "answer cancel"));
		// Both ways to the quit dialog were cancelled, so no quit may be pending; the OK answer is
		// tested in its own process below.
		Assert.False(PlayerLoop.QuitRequested);
		// Key C resets the profile: gold goes from 500 to 0 and the tutorial state back to 1, and
		// restarting from the same folder at the end shows the reset reached the save.
		Play.Run("key C");
		Assert.Equal(0, PlayerData.m_currencyGold);
		Assert.Equal(1f, PlayerData.m_TutorialState);
		// The reset profile has its heroes and skills again: both screens open
		Assert.Contains("LvLabel=LV.1", Play.Output("click Btnkaishi", "screen"));
		Assert.Contains("LvLabel01=1/5", Play.Output("click BtnReturn", "click BtnJineng", "screen"));
		Play.Start(save);
		Assert.Equal(0, PlayerData.m_currencyGold);
	}

	[Fact]
	public void QuitDialogOkQuitsAndSaves()
	{
		string save = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		// The quit runs through Play.Host in a separate process because every quit ends that
		// process; the input waits 7 seconds for the cover screen as Play.Start does.
		string output = Play.Host(save, "wait 7\nclick BtnTuichu\nanswer ok\nscreen\n");
		Assert.Contains("[dialog] 是否退出游戏？", output);
		// No "screen:" line means the command after "answer ok" never ran, since the process had
		// already ended.
		Assert.DoesNotContain("screen:", output);
		Play.Start(save);
		// Loading the same folder again shows the quit saved the profile, with its session count
		// at 1.
		Assert.Equal(1, PlayerData.m_currentSession);
	}

	[Fact]
	public void NewPlayerGiftAtTutorialState2()
	{
		string save = Play.Start();
		PlayerData.m_TutorialState = 2;
		PlayerData.m_currencyGold = 100;
		// Saving before the restart makes the profile load with tutorial state 2, which is when
		// the gift is given: 100 + 15000 = 15100 gold, 2 of m_DaZhaoGeShu, and the state moved on
		// to 3.
		PlayerData.Save();
		Play.Start(save);
		Assert.Equal(15100, PlayerData.m_currencyGold);
		Assert.Equal(2, PlayerData.m_DaZhaoGeShu);
		Assert.Equal(3f, PlayerData.m_TutorialState);
		Play.Run("click BtnXinshoulibao");
		Assert.Contains("screen: ScreenWujiangjiemian", Play.Output("screen"));
		Assert.Contains("CoinLabel=15100", Play.Output("screen"));
	}

	// The offer shows by itself after 300 s of wall-clock time (DateTime.Now), which the host's frames don't advance;
	// the morale screen's gift button (AnNiu_a) shows the same offer.
	[Fact]
	public void LuckyGiftIsUnpaidAndCloses()
	{
		Start(gold: 1000);
		GameObject offer = XingyunLibaoCtrl.Instance.LibaoGO;
		// Ten seconds of frames must not show the offer, since its timer reads the wall clock.
		Play.Run("wait 10");
		Assert.False(offer.activeSelf);
		Play.Run("click Btnkaishi", "click BtnJixu", "wait 1", "click XiaoGuan1", "wait 1.5", "click AnNiu_a");
		Assert.True(offer.activeSelf);
		string output = Play.Output("click BtnLingqu", "wait 0.2");
		Assert.Contains("[billing] 3,1,6 unpaid", output);
		Assert.DoesNotContain("Exception", output);
		// Gold stays at the 1000 it started with because billing answered unpaid.
		Assert.Equal(1000, PlayerData.m_currencyGold);
		Assert.Equal(2, PlayerData.m_BuffCao);
		Play.Run("click BtnClose");
		Assert.False(offer.activeSelf);
		// Closing the offer stores a time in PlayerPrefs whose text starts with the current year
		// and month, comma-separated.
		Assert.StartsWith(DateTime.Now.Year + "," + DateTime.Now.Month + ",", PlayerPrefs.GetString("jilushijian"));
	}

	[Fact]
	public void WrongRedeemCodeIsRefused()
	{
		Start(gold: 100);
		string output = Play.Output("click BtnDuihuan", "answer WRONG-CODE", "screen");
		Assert.Contains("[dialog] 奖品兑换", output);
		// The message text holds a literal backslash and n, hence the escaped "\\n" in this C#
		// string.
		Assert.Contains("Message=兑换码错误，\\n请重新输入。", output);
		Assert.Equal(100, PlayerData.m_currencyGold);
		Assert.Equal(0, PlayerData.m_DaZhaoGeShu);
	}

	[Fact]
	public void HeroScreenSelectsAndUnlocksWithGold()
	{
		Start(gold: 40000);
		Play.Run("click Btnkaishi", "click BtnWujiang2");
		Assert.Contains("suoLabel=3万两黄金解锁 | Label1=生命 | Label2=400/ | Label3=760", Play.Output("screen"));
		Play.Run("click BtnJiesuo", "wait 1");
		Assert.True(PlayerData.m_WuJiangJieSuoDic["诸葛亮"]);
		Assert.Contains("LvLabel=LV.1", Play.Output("screen"));
		// The unlock takes 30000 of the 40000 gold, leaving the 10000 the coin label shows.
		Assert.Contains("CoinLabel=10000", Play.Output("screen"));
		Play.Run("click BtnReturn", "click Btnkaishi");
		// Leaving and reopening the screen keeps hero index 1 (BtnWujiang2) selected, with its
		// picture on PlayerPicture.
		Assert.Equal(1, PlayerData.m_SelectWuJiangNum);
		Assert.Equal("UI_sanguo_wujiangzhuge", GameHost.Find("PlayerPicture").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void HeroUnlockWithoutGoldAndPaidUnlockAndUpgradeAreRefused()
	{
		Start(gold: 40000);
		Play.Run("click Btnkaishi", "click BtnWujiang3", "click BtnJiesuo");
		Assert.Contains("Message=黄金不足", Play.Output("screen"));
		Play.Run("click BtnQuxiao", "click BtnWujiang4");
		// One captured run holds both paid attempts, a hero unlock and an upgrade of hero 1, so
		// both billing lines are checked against the same output.
		string output = Play.Output("click BtnJiesuo", "answer ok", "wait 0.2", "click BtnWujiang1", "click BtnQianghua", "answer ok", "wait 0.2");
		Assert.Contains("[dialog] 10元购买赵云", output);
		Assert.Contains("[billing] 2,3,10 unpaid", output);
		Assert.Contains("[billing] 4,0,2 unpaid", output);
		Assert.DoesNotContain("Exception", output);
		Assert.False(PlayerData.m_WuJiangJieSuoDic["关羽"] || PlayerData.m_WuJiangJieSuoDic["赵云"]);
		Assert.Equal(1, PlayerData.m_WuJiangLvDic["刘备"]);
		// Neither refusal may cost gold, so all 40000 remain.
		Assert.Equal(40000, PlayerData.m_currencyGold);
	}

	[Fact]
	public void SkillUpgradesWithGoldUpToTheCap()
	{
		Start(gold: 100000);
		PlayerData.m_WuJiangJieSuoDic["诸葛亮"] = true;
		// Range(1, 4) yields levels 1 to 4, the costs of taking 帝王之怒 from 1 to 5, and the level-0
		// cost of 卧龙吟 is what its unlock takes.
		int cost = Enumerable.Range(1, 4).Sum(lv => GlobalMethod.Instance.GetWuJiangSkill("帝王之怒", lv).m_UpgradeCost)
			+ GlobalMethod.Instance.GetWuJiangSkill("卧龙吟", 0).m_UpgradeCost;
		Play.Run("click BtnJineng", "click Btnjineng11", "click BtnJiesuo", "click Btnjineng01");
		Play.Run(Enumerable.Repeat("click BtnQianghua", 4).ToArray());
		Assert.Equal(1, PlayerData.m_JiNengLvDic["卧龙吟"]);
		Assert.Equal(5, PlayerData.m_JiNengLvDic["帝王之怒"]);
		Assert.Equal(100000 - cost, PlayerData.m_currencyGold);
		// A fifth upgrade is refused by the host because the button can no longer be clicked at
		// level 5, and the level stays put.
		Assert.Contains("BtnQianghua can't be clicked", Play.Output("click BtnQianghua"));
		Assert.Equal(5, PlayerData.m_JiNengLvDic["帝王之怒"]);
	}

	[Fact]
	public void SkillUpgradeWithoutGoldIsRefused()
	{
		Start(gold: 100);
		string output = Play.Output("click BtnJineng", "click BtnQianghua", "screen");
		// With 100 gold the refusal shows both as printed text and as the dialog's message, and
		// the level and gold stay as they were.
		Assert.Contains("金币不足，无法强化！", output);
		Assert.Contains("Message=黄金不足", output);
		Assert.Equal(1, PlayerData.m_JiNengLvDic["帝王之怒"]);
		Assert.Equal(100, PlayerData.m_currencyGold);
	}

	[Fact]
	public void ShopPacksAreUnpaid()
	{
		Start(gold: 10, trophies: 3);
		Play.Run("click BtnShangcheng");
		// The six pack buttons are clicked in one captured run; Contains below checks each billing
		// line but not their order.
		string output = Play.Output(Enumerable.Range(1, 6).Select(i => "click BtnXuanxiang" + i).Concat(new[] { "wait 0.2", "screen" }).ToArray());
		foreach (string pack in new[] { "0,5,1", "1,5000,1", "1,11000,2", "1,30000,5", "1,65000,10", "1,240000,30" })
		{
			Assert.Contains("[billing] " + pack + " unpaid", output);
		}
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("CoinLabel=10 | JiangbeiLabel=3", output);
		Assert.Equal(10, PlayerData.m_currencyGold);
		Assert.Equal(3, PlayerData.m_JiangBeiShu);
	}

	[Fact]
	public void MapSelectsEntersAndUnlocksAChapter()
	{
		Start(trophies: 5);
		// Battle 2 as the current one makes XiaoGuan2 reachable; without it the next test finds no
		// active XiaoGuan2.
		PlayerData.m_currentBattle = 2;
		Play.Run("click Btnkaishi", "click BtnJixu", "wait 1", "click XiaoGuan2");
		Assert.Equal(2, ScreenMap.Instance.XuanZeGuanKa);
		Assert.Equal("ScreenMap", Shown());
		// Unlocking chapter 2 costs one trophy, taking the 5 down to 4.
		Play.Run("click YouJianTou", "click YinCangAnNiu");
		Assert.True(PlayerData.m_ZhangJieSuoDic["2"]);
		Assert.Equal(4, PlayerData.m_JiangBeiShu);
		// The first click on XiaoGuan2 selects it (as it did above) and the second enters it.
		Play.Run("click ZuoJianTou", "click XiaoGuan2", "click XiaoGuan2", "wait 1.5");
		Assert.Equal("ScreenShiqi", Shown());
	}

	[Fact]
	public void LockedStagesChaptersAndSpecialStageCooldownRefuse()
	{
		Start(gold: 100);
		Play.Run("click Btnkaishi", "click BtnJixu", "wait 1");
		Assert.Contains("no active object named XiaoGuan2", Play.Output("click XiaoGuan2"));
		Assert.Contains("TeShuGuan1 can't be clicked: it lies under JiangBeiDangBan", Play.Output("click YouJianTou", "click TeShuGuan1"));
		PlayerData.m_ZhangJieSuoDic["2"] = true;
		Play.Run("click YouJianTou");
		// Moving right onto the unlocked chapter selects stage 101, and JiXuButton stays
		// unclickable there.
		Assert.Equal(101, ScreenMap.Instance.XuanZeGuanKa);
		Assert.Contains("JiXuButton can't be clicked", Play.Output("click JiXuButton"));
		Assert.Contains("Label=奖杯不足", Play.Output("click YinCangAnNiu", "screen"));
		Assert.False(PlayerData.m_ZhangJieSuoDic["3"]);

		Play.Run("click ZuoJianTou", "click TeShuGuan1", "wait 1.5");
		Assert.Equal("ScreenGame", Shown());
		// The first ButtonQuit asks to confirm and the second confirms, back to the map with time
		// scale restored to 1.
		Play.Run("wait 1", "click PauseButton", "click ButtonQuit", "click ButtonQuit");
		Assert.Equal("ScreenMap", Shown());
		Assert.Equal(1f, Time.timeScale);
		// Right after leaving, the special stage shows its cooldown label and the map stays shown.
		Assert.Contains("Label=冷却中", Play.Output("click TeShuGuan1", "wait 1.5", "screen"));
		Assert.Equal("ScreenMap", Shown());
		// Ten seconds of frames are enough for the cooldown to end, so the stage enters again.
		Play.Run("click ButtonQueRen", "wait 10", "click TeShuGuan1", "wait 1.5");
		Assert.Equal("ScreenGame", Shown());
	}

	[Fact]
	public void MoraleBuffsUpToTheSlotsThenBattle()
	{
		Start(gold: 10000);
		Play.Run("click Btnkaishi", "click BtnJixu", "wait 1", "click XiaoGuan1", "wait 1.5");
		// AnNiu_Zhangu costs 2000 and AnNiu_Kuangzhan 3000, taking 10000 to 8000 then 5000 as the
		// analytics lines show; the third click charges nothing, and the gift offer is showing
		// instead.
		Play.Run("click AnNiu_Zhangu", "click AnNiu_Kuangzhan", "click AnNiu_Yuxue");
		Assert.True(XingyunLibaoCtrl.Instance.LibaoGO.activeSelf);
		string output = Play.Output("click BtnClose", "click AnNiu_ChuangGuan");
		Assert.Contains("[analytics] VirtualCurrencyBuy 战鼓,游戏物品,2000,黄金,8000\n[analytics] VirtualCurrencyBuy 狂战神,游戏物品,3000,黄金,5000", output);
		Assert.Equal(5000, PlayerData.m_currencyGold);
		Assert.Equal("ScreenGame", Shown());
	}

	[Fact]
	public void MoraleBuffWithoutGoldIsRefused()
	{
		Start(gold: 1500);
		// 1500 gold is short of the 2000 the first buff costs, so nothing joins the buff list and
		// gold is untouched.
		Play.Run("click Btnkaishi", "click BtnJixu", "wait 1", "click XiaoGuan1", "wait 1.5", "click AnNiu_Zhangu");
		Assert.Contains("Message=黄金不足", Play.Output("screen"));
		Play.Run("click BtnQuxiao", "click AnNiu_ChuangGuan");
		Assert.Empty(GlobalMethod.Instance.m_BuffList);
		Assert.Equal(1500, PlayerData.m_currencyGold);
	}

	[Fact]
	public void OptionsToggleMusicAndSoundRestoreAndHelpPages()
	{
		string save = Start();
		Play.Run("click BtnGongneng", "wait 2", "click BtnShezhi");
		Assert.Contains("[audio] stop menu_music", Play.Output("click ButtonMusic"));
		Assert.False(PlayerData.music);
		Play.Run("click ButtonSound");
		Assert.False(PlayerData.sound);
		// Turning sound off also sets NGUI's sound volume to 0.
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Contains("StoreManager: restore purchases", Play.Output("click ButtonRestore"));
		Play.Run("click ButtonAbout");
		Assert.Equal("ScreenAbout", Shown());
		Play.Run("click ButtonBack", "away 0");
		Assert.Equal("ScreenOptions", Shown());
		// Restarting from the same folder shows both switches were saved and the menu music
		// doesn't start.
		Play.Start(save);
		Assert.False(PlayerData.music || PlayerData.sound);
		Assert.False(GameManager.instance.m_music.GetComponent<AudioSource>().isPlaying);
		Play.Run("click BtnGongneng", "wait 2", "click BtnBangzhu");
		Assert.Contains("IconLabel=帮  助 | BangzhuLabel=", Play.Output("screen"));
		Play.Run("click BtnReturn", "click BtnGuanyu");
		Assert.Contains("IconLabel=关  于 | GuanyuLabel=", Play.Output("screen"));
		Play.Run("click BtnReturn", "click BtnShezhi");
		// Turning music back on starts the menu track again, looping.
		Assert.Contains("[audio] play menu_music (loop)", Play.Output("click ButtonMusic", "click ButtonSound"));
		Assert.True(PlayerData.music && PlayerData.sound);
	}

	[Fact]
	public void PauseResumeRestartLeaveAndAbort()
	{
		Start();
		// One second after the enemy intro closes is enough for these checks, which need only the
		// game screen, not an ACTIVE battle.
		Play.Enter(0, 1f);
		Play.Run("key Escape");
		Assert.Equal("ScreenPause", Shown());
		Assert.Equal(0f, Time.timeScale);
		Play.Run("click ButtonResume");
		Assert.Equal("ScreenGame", Shown());
		Assert.Equal(1f, Time.timeScale);
		Play.Run("click PauseButton", "click ButtonQuit");
		// ButtonQuit on the pause screen first asks whether to restart.
		Assert.Contains("Label1=是否重新开始", Play.Output("screen"));
		Play.Run("click ButtonResume", "click ButtonQuit", "click ButtonQuit", "wait 1");
		Assert.Equal("ScreenGame", Shown());
		Play.Run("click BtnJixuchuangguan", "wait 1", "click PauseButton", "click ButtonOptions", "click ButtonQuit");
		Assert.Equal("ScreenWujiangjiemian", Shown());
		// Leaving through ButtonOptions ends on the hero screen with the time scale back at 1, not
		// the 0 of the pause.
		Assert.Equal(1f, Time.timeScale);
		// Back on the map, each stage (locked too) holds its enemy's model once, none left over from before the battle
		Play.Run("click BtnJixu", "wait 1");
		// Single with a predicate requires exactly one Archer(Clone) under XiaoGuan2, inactive
		// children included by the true argument.
		Assert.Single(ScreenMap.Instance.m_Tab[0].transform.Find("XiaoGuan2").GetComponentsInChildren<Transform>(true), t => t.name == "Archer(Clone)");
		Play.Run("click XiaoGuan1", "wait 1.5", "click AnNiu_ChuangGuan", "wait 1", "click BtnJixuchuangguan", "wait 1");
		Play.Run("click PauseButton", "key Escape");
		// Escape over the pause screen opens the quit screen, and a second Escape goes back to the
		// cover with time running again.
		Assert.Equal("ScreenQuitGame", Shown());
		Play.Run("key Escape");
		Assert.Equal("ScreenFengmian", Shown());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EachScreenPlaysItsTrackUnlessMusicIsOff()
	{
		Start();
		AudioSource music = GameManager.instance.m_music.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("menu_music", music.clip.name);
		Play.Run("click Btnkaishi");
		// Each screen switches the music's clip: Btnkaishi's screen plays store_music and the shop
		// plays menu_music.
		Assert.Equal("store_music", music.clip.name);
		Play.Run("click BtnAddCoin");
		Assert.Equal("menu_music", music.clip.name);
		Play.Run("click BtnReturn", "click BtnReturn", "click BtnGongneng", "wait 2", "click BtnShezhi", "click ButtonMusic", "click BtnReturn", "click Btnkaishi");
		// With music off, opening the hero screen neither plays nor swaps the clip, which stays
		// menu_music.
		Assert.False(music.isPlaying);
		Assert.Equal("menu_music", music.clip.name);
	}
}
