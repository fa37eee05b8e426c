// The tutorial through the host: the stepped hints of a new profile, states 1 → 5, and the event-driven
// tutorial messages of battle 3.
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	private static readonly StringBuilder Printed = new StringBuilder();

	// Runs the commands; what the game printed (all of it is kept to check that no exception was printed).
	private static string Run(params string[] commands)
	{
		string output = Play.Output(commands);
		Printed.Append(output);
		return output;
	}

	private static bool Active(string name)
	{
		return GameHost.Find(name) != null;
	}

	// Taps the enemies at the points `screen` lists, once a second, until the battle is over; then its results show.
	private static void Fight()
	{
		BattleManager battle = Play.Battle;
		for (int i = 0; i < 300 && battle.State != BattleManager.BattleState.IDLE; i++)
		{
			foreach (Match point in Regex.Matches(GameHost.DescribeScreen(), @"at (\d+) (\d+)"))
				Run("tap " + point.Groups[1].Value + " " + point.Groups[2].Value);
			Run("wait 1");
		}
		Run("wait 3");
	}

	// A new player's first three battles by typed commands: the stepped hints (states 1 → 5) in battles 1 and 2, then
	// battle 3's messages, each closed by the player and then gone from the screen; no click is refused.
	[Fact]
	public void NewPlayerGoesThroughBothTutorialsInTheFirstThreeBattles()
	{
		Printed.Clear();
		string save = Play.Start();
		Assert.Equal(1f, PlayerData.m_TutorialState);
		Assert.True(Active("KaiChang(Clone)"));
		Run("click BtnSkip", "wait 1.5");
		Assert.False(Active("KaiChang(Clone)"));
		Assert.Equal(ScreenSplash.State.LOADING, GameHost.Find("Loading(Clone)").GetComponent<ScreenSplash>().m_state);

		// Battle 1, with 赵云: the hint 4.5 s in pauses the game until the first tap; the battle won, state 2
		Assert.DoesNotContain("TiShiText", Run("wait 3", "click BtnJixuchuangguan", "wait 5", "screen"));
		Assert.Equal("赵云", Play.Hero.m_WuJiangMingZi);
		Assert.Contains("TiShiText=点击敌人，向它射出弓箭。", Run("wait 1", "screen"));
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("TiShiText", Run("tap 640 367", "screen"));
		Assert.Equal(1f, Time.timeScale);
		Fight();
		Assert.Equal(2f, PlayerData.m_TutorialState);

		// Refusing the hero offer leads to the cover screen: the gift, state 3
		Run("click Btnxiayiguan", "answer cancel");
		Assert.Equal(3f, PlayerData.m_TutorialState);

		// Stage 2's morale screen: the hint holds AnNiu_ChuangGuan until it has shown the buffs; entering, state 4
		Run("click BtnXinshoulibao", "click BtnJixu", "wait 1", "click XiaoGuan2", "click XiaoGuan2", "wait 1");
		Assert.True(Active("TutorialScreen_3"));
		Assert.Contains("can't be clicked", Run("click AnNiu_ChuangGuan"));
		Run("wait 6", "click AnNiu_ChuangGuan");
		Assert.Equal(4f, PlayerData.m_TutorialState);

		// Battle 2: the hint 3.5 s in pauses the game until the lightning button; state 5
		Assert.Contains("TiShiText=点击必杀按钮，攻击全部敌人。", Run("wait 1.5", "click BtnJixuchuangguan", "wait 5", "screen"));
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("TiShiText", Run("click BigLightningButton", "screen"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(5f, PlayerData.m_TutorialState);
		Fight();

		// Battle 3, with 刘备: 4 s in, the first message's frame text and tapping hand, the game paused; the tap hides it
		Run("click Btnxiayiguan", "wait 1", "click XiaoGuan3", "click XiaoGuan3", "wait 1", "click AnNiu_ChuangGuan", "wait 1.5", "click BtnJixuchuangguan", "wait 4");
		BattleManager battle = Play.Battle;
		UISprite hand = GameHost.Find("HandTapSolid").GetComponent<UISprite>();
		Assert.False(battle.m_tutorial);
		Assert.Contains("TutorialText=点击敌人，向它射出弓箭。", Run("wait 1", "screen"));
		Assert.True(battle.m_tutorial && hand.enabled);
		Assert.Equal(0f, Time.timeScale);
		Run("tap 640 367");
		Assert.False(battle.m_tutorial || hand.enabled);
		Assert.Equal(1f, Time.timeScale);

		// Each next one shows 1 s after the one before has hidden, and its OK button closes it; the lightning bar's fills
		// a charge, and the lightning button closes the lightning's
		foreach (string text in new[] { "法力会随时间恢复。", "点击技能按钮，向战场施放法术。", "每位武将的技能都不同。", "必杀会在战斗中充能。" })
		{
			Assert.Contains("TutorialText=" + text, Run("wait 2", "screen"));
			Assert.True(battle.m_tutorial);
			Run("click TutorialButton");
			Assert.False(battle.m_tutorial);
		}
		Assert.Equal(3, PlayerData.m_DaZhaoGeShu);
		Assert.Contains("TutorialText=点击必杀按钮，攻击全部敌人。", Run("wait 2", "screen", "click BigLightningButton"));
		Assert.False(battle.m_tutorial);
		Assert.Contains("TutorialText=做得好！\\n现在守住城门吧。", Run("wait 2", "screen", "click TutorialButton"));
		Assert.False(battle.m_tutorial);
		Assert.DoesNotContain("TutorialText", Run("wait 2", "screen"));
		Fight();
		Assert.Equal(4, PlayerData.m_currentBattle);

		// The state is kept in the profile
		PlayerLoop.SendApplicationPause(true);
		Play.Start(save);
		Assert.Equal(5f, PlayerData.m_TutorialState);
		Assert.DoesNotContain("Exception", Printed.ToString());
		Assert.DoesNotContain("no active object", Printed.ToString());
		Assert.Single(Regex.Matches(Printed.ToString(), "can't be clicked"));
	}
}
