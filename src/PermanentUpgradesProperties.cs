/*
 * Holds permanent upgrade data keyed by tag. The base class carries the tag, a modifier array and
 * a level count, and it returns 0 from GetModifier. Six player upgrade subclasses turn the element
 * text, a comma list of floats, into that array and set the level count to its length.
 * PermanentUpgradesProperties registers nine entries in a static dictionary when it is
 * constructed. Its FromXml then loads the player resource and hands each entry its own element, so
 * the class must be constructed and FromXml called before any lookup returns parsed data.
 */
using System.Globalization;
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FromXml and GetModifier do nothing useful here and are meant to be overridden; LevelsNum stays 0
/// unless a subclass sets it.
/// </summary>
public class BasePermanentUpgradeProperties
{
	protected float[] m_modifiers;
	protected string m_tag;
	protected int m_levelsNum;

	public BasePermanentUpgradeProperties() { }

	public virtual void FromXml(XElement xml)
	{
	}

	/// <summary>
	/// The base result is 0 for every place.
	/// </summary>
	public virtual float GetModifier(int place)
	{ return 0.0f; }

	public string tag { get { return m_tag; } }
	public float[] upgradeModifiers { get { return m_modifiers; } }
	public int LevelsNum { get { return m_levelsNum; } }
}

public class PlayerPermanentUpgradeLuckProperties : BasePermanentUpgradeProperties
{
    public PlayerPermanentUpgradeLuckProperties() : base() { m_tag = "luck"; }
	private float[] m_upgradeModifiers;
	public override void FromXml(XElement xml)
	{
		// A null element leaves the arrays null and LevelsNum at 0, so GetModifier then returns 0
		// for any non-negative place.
		if (xml != null) {
			// For example, "0.1,0.25,0.5" gives [0.1, 0.25, 0.5] and LevelsNum 3; an empty text
			// splits into one empty entry, which float.Parse rejects with an exception.
			string[] arr = xml.Value.Split(',');
			m_upgradeModifiers = new float[arr.Length];
			for (int i = 0; i < arr.Length; i++) {
				m_upgradeModifiers[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			m_levelsNum = m_upgradeModifiers.Length;
			// upgradeModifiers and GetModifier read this same array, so they always agree.
			m_modifiers = m_upgradeModifiers;
		}
	}
	public override float GetModifier(int place)
	{
		// With LevelsNum 3, place 2 returns the third value and place 3 or higher returns 0; only
		// the upper bound is checked.
		if (place < m_levelsNum)
			return m_upgradeModifiers[place];

		return 0.0f;
	}
}

/// <summary>
/// Parses and looks up exactly like the luck upgrade; only the tag differs.
/// </summary>
public class PlayerPermanentUpgradePickupGoldProperties : BasePermanentUpgradeProperties
{
    public PlayerPermanentUpgradePickupGoldProperties() : base() { m_tag = "pickup_gold"; }
	private float[] m_upgradeModifiers;
	public override void FromXml(XElement xml)
	{
		if (xml != null) {
			string[] arr = xml.Value.Split(',');
			m_upgradeModifiers = new float[arr.Length];
			for (int i = 0; i < arr.Length; i++) {
				m_upgradeModifiers[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			m_levelsNum = m_upgradeModifiers.Length;
			m_modifiers = m_upgradeModifiers;
		}
	}
	public override float GetModifier(int place)
	{
		if (place < m_levelsNum)
			return m_upgradeModifiers[place];

		return 0.0f;
	}
}

/// <summary>
/// Same comma-list parse and bounded lookup as luck, under the pickup_health tag.
/// </summary>
public class PlayerPermanentUpgradePickupHealthProperties : BasePermanentUpgradeProperties
{
    public PlayerPermanentUpgradePickupHealthProperties() : base() { m_tag = "pickup_health"; }
	private float[] m_upgradeModifiers;
	public override void FromXml(XElement xml)
	{
		if (xml != null) {
			string[] arr = xml.Value.Split(',');
			m_upgradeModifiers = new float[arr.Length];
			for (int i = 0; i < arr.Length; i++) {
				m_upgradeModifiers[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			m_levelsNum = m_upgradeModifiers.Length;
			m_modifiers = m_upgradeModifiers;
		}
	}
	public override float GetModifier(int place)
	{
		if (place < m_levelsNum)
			return m_upgradeModifiers[place];

		return 0.0f;
	}
}

/// <summary>
/// Same comma-list parse and bounded lookup as luck, under the pickup_mana tag.
/// </summary>
public class PlayerPermanentUpgradePickupManaProperties : BasePermanentUpgradeProperties
{
    public PlayerPermanentUpgradePickupManaProperties() : base() { m_tag = "pickup_mana"; }
	private float[] m_upgradeModifiers;
	public override void FromXml(XElement xml)
	{
		if (xml != null) {
			string[] arr = xml.Value.Split(',');
			m_upgradeModifiers = new float[arr.Length];
			for (int i = 0; i < arr.Length; i++) {
				m_upgradeModifiers[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			m_levelsNum = m_upgradeModifiers.Length;
			m_modifiers = m_upgradeModifiers;
		}
	}
	public override float GetModifier(int place)
	{
		if (place < m_levelsNum)
			return m_upgradeModifiers[place];

		return 0.0f;
	}
}

/// <summary>
/// Same comma-list parse and bounded lookup as luck, under the pickup_shield tag.
/// </summary>
public class PlayerPermanentUpgradePickupShieldProperties : BasePermanentUpgradeProperties
{
    public PlayerPermanentUpgradePickupShieldProperties() : base() { m_tag = "pickup_shield"; }
	private float[] m_upgradeModifiers;
	public override void FromXml(XElement xml)
	{
		if (xml != null) {
			string[] arr = xml.Value.Split(',');
			m_upgradeModifiers = new float[arr.Length];
			for (int i = 0; i < arr.Length; i++) {
				m_upgradeModifiers[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			m_levelsNum = m_upgradeModifiers.Length;
			m_modifiers = m_upgradeModifiers;
		}
	}
	public override float GetModifier(int place)
	{
		if (place < m_levelsNum)
			return m_upgradeModifiers[place];

		return 0.0f;
	}
}

/// <summary>
/// Same comma-list parse and bounded lookup as luck, under the scavenge tag.
/// </summary>
public class PlayerPermanentUpgradeScavengeProperties : BasePermanentUpgradeProperties
{
    public PlayerPermanentUpgradeScavengeProperties() : base() { m_tag = "scavenge"; }
	private float[] m_upgradeModifiers;
	public override void FromXml(XElement xml)
	{
		if (xml != null) {
			string[] arr = xml.Value.Split(',');
			m_upgradeModifiers = new float[arr.Length];
			for (int i = 0; i < arr.Length; i++) {
				m_upgradeModifiers[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
			}
			m_levelsNum = m_upgradeModifiers.Length;
			m_modifiers = m_upgradeModifiers;
		}
	}
	public override float GetModifier(int place)
	{
		if (place < m_levelsNum)
			return m_upgradeModifiers[place];

		return 0.0f;
	}
}


public class PermanentUpgradesProperties
{
    public const string FIRE_TAG = "fire";
    public const string WATER_TAG = "water";
    public const string EARTH_TAG = "earth";
    public const string LUCK_TAG = "luck";
    public const string SCAVENGE_TAG = "scavenge";
    public const string PICKUP_HEALTH_TAG = "pickup_health";
    public const string PICKUP_SHIELD_TAG = "pickup_shield";
    public const string PICKUP_GOLD_TAG = "pickup_gold";
    public const string PICKUP_MANA_TAG = "pickup_mana";

	/// <summary>
	/// This field is static, so every new instance's constructor replaces the dictionary that all
	/// instances share.
	/// </summary>
	private static Dictionary<string, BasePermanentUpgradeProperties> m_properties;
	private static Dictionary<string, int> m_num_of_upgrades;
	
	/// <summary>
	/// The dictionary keys are the same strings as each entry's tag, and FromXml relies on that to
	/// build each element path.
	/// </summary>
	public PermanentUpgradesProperties()
	{
        m_properties = new Dictionary<string, BasePermanentUpgradeProperties>();
        m_properties.Add(FIRE_TAG, new GroundProjectileFireProperties());
        m_properties.Add(WATER_TAG, new GroundProjectileWaterProperties());
        m_properties.Add(EARTH_TAG, new GroundProjectileEarthProperties());
        m_properties.Add(LUCK_TAG, new PlayerPermanentUpgradeLuckProperties());
        m_properties.Add(SCAVENGE_TAG, new PlayerPermanentUpgradeScavengeProperties());
        m_properties.Add(PICKUP_HEALTH_TAG, new PlayerPermanentUpgradePickupHealthProperties());
        m_properties.Add(PICKUP_SHIELD_TAG, new PlayerPermanentUpgradePickupShieldProperties());
        m_properties.Add(PICKUP_GOLD_TAG, new PlayerPermanentUpgradePickupGoldProperties());
        m_properties.Add(PICKUP_MANA_TAG, new PlayerPermanentUpgradePickupManaProperties());
	}

	public void FromXml(XElement xml)
	{
		// Every registered entry is parsed in turn; the order of dictionary enumeration does not
		// matter because the entries are independent.
		foreach (KeyValuePair<string, BasePermanentUpgradeProperties> upgrade_pair in m_properties)
		{
			string prefix_search_path = string.Empty;
			// Fire, water and earth live under player/ground/, and the six player upgrades under
			// player/permanent_upgrades/; a tag outside both groups would get an empty prefix.
			switch (upgrade_pair.Value.tag) {
            case FIRE_TAG:
            case WATER_TAG:
            case EARTH_TAG:
				prefix_search_path = "player/ground/";
				break;
            case LUCK_TAG:
            case SCAVENGE_TAG:
            case PICKUP_HEALTH_TAG:
            case PICKUP_SHIELD_TAG:
            case PICKUP_MANA_TAG:
            case PICKUP_GOLD_TAG:
				prefix_search_path = "player/permanent_upgrades/";
				break;
			}

			// load all the xmls from the player file
			XDocument load_path = XMLHelper.LoadResource("GroupA/Player/Player");
			// The path is the prefix plus the key, for example "player/ground/fire". The player
			// resource is loaded again on every pass of the loop.
			XElement level_xml = XMLHelper.GetElement(string.Format("{0}{1}", prefix_search_path, upgrade_pair.Key), load_path);
			// If the element is missing, a null is passed on; the six player upgrade classes skip
			// parsing on null.
			upgrade_pair.Value.FromXml(level_xml);
		}
	}

	public int GetNumOfUpgrades(string tag)
	{
		// An unknown tag throws KeyNotFoundException from the dictionary indexer. Only the six
		// player upgrade classes set LevelsNum, so the three ground entries report 0.
		return m_properties[tag].LevelsNum;
	}

	public BasePermanentUpgradeProperties GetProperty(string tag)
	{
		return m_properties[tag];
	}

	public bool CheckIfMaxLevel(string tag, int level)
	{
		// The top level is LevelsNum - 1; for example, with 5 modifiers only level 4 returns true.
		if (level == m_properties[tag].LevelsNum-1)
		{
			return true;
		}

		return false;
	}
}
