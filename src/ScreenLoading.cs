/*
 * Menu screen that, while enabled, waits for a level to finish loading and then switches to
 * ScreenPrepare, passing that level's name.
 */
using UnityEngine;

public class ScreenLoading : MenuScreen 
{
	public override void OnEnable()
	{
		base.OnEnable();
        EventManager.OnLevelLoaded += HandleLevelLoaded;
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
        EventManager.OnLevelLoaded -= HandleLevelLoaded;
	}
	
	private void HandleLevelLoaded(BattleManager level)
	{
		m_menuManager.SetScreen("ScreenPrepare", level.name, true);
	}
}
