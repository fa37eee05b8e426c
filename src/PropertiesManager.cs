/*
 * Keeps process-wide caches of enemy and wave properties, keyed by the file name they came from,
 * plus one permanent-upgrades object. Each Load method parses a file only the first time its name
 * is seen. ClearProperties empties both caches but not the upgrades. The static constructor
 * subscribes to stat upgrades, so after first use a luck upgrade reapplies luck to every loaded
 * wave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PropertiesManager
{
	private static Dictionary<string, EnemyProperties> enemy = new Dictionary<string, EnemyProperties>();
	private static Dictionary<string, WaveProperties> wave = new Dictionary<string, WaveProperties>();
	public static readonly PermanentUpgradesProperties m_permanent = new PermanentUpgradesProperties();

	static PropertiesManager()
	{
		EventManager.OnPlayerStatUpgradeSuccess += OnPlayerStatUpgradeSuccess;
	}

	/// <summary>
	/// Throws KeyNotFoundException for an ID that was never loaded, so every enemy a loaded wave
	/// lists must be loaded before ApplyLuckToWaves runs.
	/// </summary>
	public static EnemyProperties GetEnemyProperties(string enemyID)
	{
		return enemy[enemyID];
	}

	public static WaveProperties GetWaveProperties(string waveID)
	{
		try
		{
			return wave[waveID];
		}
		catch (Exception e)
		{
			if (GameManager.DEBUG_ENABLED)
				Debug.Log(e);
		}
			
		return null;
	}

	public static void LoadEnemyProperties(string filename)
	{
		if (!enemy.TryGetValue(filename, out EnemyProperties _))
		{
			// The entry is stored before parsing and FromXML's result is ignored, so a file that
			// fails to parse stays cached.
			enemy[filename] = new EnemyProperties();
			enemy[filename].FromXML(XMLHelper.LoadResource("GroupA/Enemies/" + filename));
		}
	}

	public static void LoadWaveProperties(string filename)
	{
		if (!wave.TryGetValue(filename, out WaveProperties _))
		{
			wave[filename] = new WaveProperties();
			wave[filename].FromXML(XMLHelper.LoadResource("GroupA/" + filename));
		}
	}

    public static void ApplyLuckToWaves()
    {
        foreach(var w in wave)
        {
            foreach(var i in w.Value.m_enemies)
            {
                if (GetEnemyProperties(i.m_enemyID).m_has_pickup)
                {
                    // Removes the previous level's luck modifier and adds the current one: with
                    // probability 0.30 and modifiers of 0.05 at level 1 and 0.10 at level 2, level
                    // 2 gives 0.35. This runs once for each pickup-carrying enemy entry in the
                    // wave.
                    float prob = w.Value.m_probability;                    

                    int level = PlayerData.m_luckLevel;
                    prob-=PropertiesManager.m_permanent.GetProperty("luck").GetModifier(level-1);
                    w.Value.m_probability = prob + PropertiesManager.m_permanent.GetProperty("luck").GetModifier(PlayerData.m_luckLevel);
                }
            }
        }
    }

    public static void LoadPermanentUpgradesProperties(string fileName)
	{
		m_permanent.FromXml(XMLHelper.LoadResource("GroupA/" + fileName).Root);
	}

	public static void LoadScoresProperties(string fileName)
	{
		Debug.Log("LoadScoresProperties:    " + fileName);
		var xml = XMLHelper.LoadResource("GroupA/" + fileName);
	}

	public static void ClearProperties()
	{
		enemy.Clear();
		wave.Clear();
	}

	private static void OnPlayerStatUpgradeSuccess(UpgradeStat type)
	{
		if (type == UpgradeStat.LUCK)
        {
            ApplyLuckToWaves();
		}
	}
}
