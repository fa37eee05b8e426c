using Xunit;

public class StartTests
{
	[Fact]
	public void BootReachesTheCoverScreen()
	{
		Play.Start();
		Assert.StartsWith("screen: ScreenFengmian", Play.Output("screen"));
		Assert.Equal(1, GameSettings.m_startBattle);
	}

	[Fact]
	public void SavedProfileLoadsBackAtTheNextStart()
	{
		string save = Play.Start();
		PlayerData.m_currencyGold = 12345;
		PlayerData.m_TutorialState = 4;
		PlayerData.m_WuJiangLvDic["关羽"] = 7;
		PlayerData.Save();

		Play.Start(save);
		Assert.Equal(12345, PlayerData.m_currencyGold);
		Assert.Equal(4f, PlayerData.m_TutorialState);
		Assert.Equal(7, PlayerData.m_WuJiangLvDic["关羽"]);
	}
}

public class ProfileAndSessionTests
{
	[Fact]
	public void DamagedProfileIsReportedAsCorrupted()
	{
		string save = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(save);
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(save, "user.bin"), new byte[] { 6, 0, 0, 0, 1, 2 });
		Play.Start(save);
		Assert.Equal(ScreenSplash.State.CORRUPTED_PROFILE, ((ScreenSplash)UnityEngine.Object.FindObjectOfType(typeof(ScreenSplash))).m_state);
		Assert.StartsWith("screen: (none)", Play.Output("screen"));
		// Its native alert's Reset makes a new profile, saved, and the game goes on to the cover screen
		Assert.Equal("Save Game Corrupted: Unfortunately your save game is corrupted, reset is required to continue [Reset]", UnityEngine.AndroidActivity.PendingDialog);
		Assert.EndsWith("screen: ScreenFengmian", Play.Output("answer ok", "wait 8", "screen").Trim());
		Assert.Equal(1f, PlayerData.m_TutorialState);
		Assert.True(PlayerData.Load());
	}

	[Fact]
	public void StringsOfTheProfileLanguageLoad()
	{
		Play.Start();
		Assert.Equal("关卡", StringManager.Instance.GetString("BATTLE"));
		Assert.Equal("做得好！\n现在守住城门吧。", StringManager.Instance.GetString("TUTORIAL_DONE"));
	}

	[Fact]
	public void PauseSavesAndALongPauseEndsTheSession()
	{
		string save = Play.Start();
		Assert.Contains("all", PlayerData.m_playerSegment);
		Assert.DoesNotContain("payer", PlayerData.m_playerSegment);
		// The pause's own save, loaded back at the next start
		PlayerData.m_currencyGold = 777;
		UnityEngine.PlayerLoop.SendApplicationPause(true);
		Play.Start(save);
		Assert.Equal(777, PlayerData.m_currencyGold);

		// A resume within 5 minutes keeps the session; after 5 or more it ends it (count and average), saved
		UnityEngine.PlayerLoop.SendApplicationPause(true);
		UnityEngine.PlayerLoop.SendApplicationPause(false);
		Assert.Equal(0, PlayerData.m_currentSession);
		UnityEngine.PlayerLoop.SendApplicationPause(true);
		GameManager.instance.m_pauseTime = System.DateTime.Now.AddMinutes(-6);
		UnityEngine.PlayerLoop.SendApplicationPause(false);
		Assert.Equal(1, PlayerData.m_currentSession);
		Assert.True(PlayerData.m_averageSessionDuration > 0f);
		Play.Start(save);
		Assert.Equal(1, PlayerData.m_currentSession);
	}
}
