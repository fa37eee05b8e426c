// The tutorial (jobs 34-35) through the host: the stepped hints of a new profile, states 1 → 5, and the event-driven
// tutorial messages of battle 3.
using System.Text;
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

	[Fact]
	public void NewProfileStepsThroughStatesOneToFive()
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
		Run("wait 130");
		Assert.Equal(2f, PlayerData.m_TutorialState);

		// Refusing the hero offer leads to the cover screen: the gift, state 3
		Run("click Btnxiayiguan", "answer cancel");
		Assert.Equal(3f, PlayerData.m_TutorialState);
		Assert.Equal(2, PlayerData.m_DaZhaoGeShu);

		// Stage 2's morale screen: the hint holds AnNiu_ChuangGuan until it has shown the buffs; entering, state 4
		Run("click BtnXinshoulibao", "click BtnJixu", "wait 1", "click XiaoGuan2", "click XiaoGuan2", "wait 1");
		Assert.True(Active("TutorialScreen_3"));
		Assert.Contains("can't be clicked", Run("click AnNiu_ChuangGuan"));
		Run("wait 5.5", "click AnNiu_ChuangGuan");
		Assert.Equal(4f, PlayerData.m_TutorialState);

		// Battle 2: the hint 3.5 s in pauses the game until the lightning button; state 5, kept in the profile
		Assert.Contains("TiShiText=点击必杀按钮，攻击全部敌人。", Run("wait 1.5", "click BtnJixuchuangguan", "wait 5", "screen"));
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("TiShiText", Run("click BigLightningButton", "screen"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(5f, PlayerData.m_TutorialState);
		PlayerLoop.SendApplicationPause(true);
		Play.Start(save);
		Assert.Equal(5f, PlayerData.m_TutorialState);
		Assert.DoesNotContain("Exception", Printed.ToString());
	}

	[Fact]
	public void MessageShowsOnItsTriggerAndHidesOnItsOwn()
	{
		Printed.Clear();
		Play.Start();
		PlayerData.m_TutorialState = 5;
		PlayerData.m_currentBattle = 3;
		Run("click Btnkaishi", "click BtnJixu", "wait 1", "click XiaoGuan3", "click XiaoGuan3", "wait 1", "click AnNiu_ChuangGuan", "wait 1.5", "click BtnJixuchuangguan", "wait 4");
		BattleManager battle = (BattleManager)Object.FindObjectOfType(typeof(BattleManager));
		UISprite hand = GameHost.Find("HandTapSolid").GetComponent<UISprite>();
		Assert.False(battle.m_tutorial);

		// 4 s into battle 3: its frame's text, the tapping hand, the game paused; the tap hides it
		Assert.Contains("TutorialText=点击敌人，向它射出[C8FF44]弓箭[-]。", Run("wait 1", "screen"));
		Assert.True(battle.m_tutorial && hand.enabled);
		Assert.Equal(0f, Time.timeScale);
		Run("tap 640 367");
		Assert.False(battle.m_tutorial || hand.enabled);
		Assert.Equal(1f, Time.timeScale);

		// The next one shows 1 s later, and its OK button closes it
		Assert.Contains("TutorialText=[C8FF44]法力[-]会随时间恢复。", Run("wait 2", "screen", "click TutorialButton"));
		Assert.False(battle.m_tutorial);
		Assert.DoesNotContain("Exception", Printed.ToString());
	}
}
