using System.Xml.Linq;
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

	[Fact]
	public void BattleAttributesReadThroughXmlHelperWithDefaults()
	{
		BattleProperties battle = new BattleProperties(XElement.Parse(
			"<battle difficulties=\"1-3\" speed=\"1.5-2\" spawn_rate=\"3-1\" capacity_min=\"2-4\" capacity_max=\"4-8\" final_wave=\"Waves/final\"/>"));
		Assert.Equal(-1, battle.Id);
		Assert.Equal(4, battle.EndMinCapacity);
		Assert.Equal("Waves/final", battle.FinalWave);
	}
}
