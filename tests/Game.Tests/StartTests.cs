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

		// A profile of format 2 (gold 321) loads, and the pause saves it in the current format
		save = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(save);
		using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(System.IO.File.Create(System.IO.Path.Combine(save, "user.bin"))))
		{
			w.Write(2); w.Write(0); w.Write(0); w.Write(321); w.Write(true); w.Write(true); w.Write(false);
			for (int i = 0; i < 23; i++) w.Write(i == 21 ? 1 : 0); // show-once waves, upgrades, current and total battles
			w.Write("id");
			for (int i = 0; i < 11; i++) w.Write(i == 1 ? 1 : 0); // xp, level, session, promotions, segments, notifications, tables
			w.Write(0m); w.Write(5m);
			foreach (string text in new[] { "2014-1-1", "1.0", "0", "2014-1-1 10:00" }) w.Write(text);
			w.Write(0); w.Write(0m); w.Write(false); w.Write("");
		}
		Play.Start(save);
		Assert.Equal(321, PlayerData.m_currencyGold);
		UnityEngine.PlayerLoop.SendApplicationPause(true);
		Play.Start(save);
		Assert.Equal(321, PlayerData.m_currencyGold);
		Assert.StartsWith("screen: ScreenFengmian", Play.Output("screen"));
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
		// Loading the language again keeps every string
		GameManager.instance.LoadLanguages();
		Assert.Equal("关卡", StringManager.Instance.GetString("BATTLE"));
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
