// What a debug run's "Game" scene holds besides the level: the AI simulation that BattleManager looks for
// (switched on, after its Awake, when the host was started with --simulate) and the splash marker that the
// console's Splash toggle shows where an arrow lands.
using UnityEngine;

public static class DebugScene
{
	public static void Build()
	{
		if (!GameManager.DEBUG_ENABLED)
		{
			return;
		}
		GameObject simulation = Scene.Object("AISimulation", null, typeof(AISimulation));
		if (GameHost.Simulate)
		{
			simulation.AddComponent<SimulationSwitch>();
		}
		Scene.Prefab("Debug/SplashArea", typeof(DebugSplashEntity)).GetComponent<DebugSplashEntity>().m_linger_time = 1f;
	}

	/// <summary>Sets the simulation going once the scene has woken (its Awake resets it).</summary>
	private class SimulationSwitch : MonoBehaviour
	{
		private void Start()
		{
			GetComponent<AISimulation>().simulating = true;
		}
	}
}
