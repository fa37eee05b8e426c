/*
 * Parses ground projectile settings from XML. The base class reads the shared values: minimum
 * level, model, speed, icicle density and offset, and the per-entry linger times. It also
 * registers the model and a fixed set of VFX ids with ResourcePool. The fire and water subclasses
 * call base.FromXml first and then read their own effect values, while earth keeps the base values
 * but zeroes icicle density. Comma lists are parsed entry by entry into arrays whose length
 * matches the number of entries, so five values give five slots.
 */
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

public class GroundProjectileEarthProperties : GroundProjectileProperties
{
	public GroundProjectileEarthProperties() : base() { m_tag = "earth"; }

	public override void FromXml(XElement xml)
	{
		base.FromXml(xml);
		// This runs after the base parse, so it overrides any icicles_density from XML;
		// base_icicles_density is still read by the base.
		m_iciclesDensity = 0;
	}
}

public class GroundProjectileFireProperties : GroundProjectileProperties
{
	private const float DEFAULT_PULSE = 0.35f;
	private const int DEFAULT_DAMAGE = 2;

	private float m_effectPulse;
	private float m_effectDamage;

	private float[] m_effectTime;

    public GroundProjectileFireProperties() : base() { m_tag = "fire"; }
	
	public override void FromXml(XElement xml)
	{
		base.FromXml(xml);
		
		// time
		string[] arr = XMLHelper.GetChildString(xml, "timeeffect", "2.0,3.0,4.0,5.0,6.0").Split(',');
		// timeeffect is a comma list parsed with the invariant culture, so decimals use '.'; the
		// default gives five entries, 2.0 through 6.0. An empty entry, as from a trailing comma,
		// makes float.Parse throw.
		m_effectTime = new float[arr.Length];
		for (int i = 0; i < m_effectTime.Length; i++) {
			m_effectTime[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		// pulse
		m_effectPulse = XMLHelper.GetChildFloat(xml, "pulse", DEFAULT_PULSE);

		// damage
		m_effectDamage = XMLHelper.GetChildInt(xml, "damage", DEFAULT_DAMAGE);
	}

	/// <summary>
	/// Damage is read from XML as an integer but is stored and exposed as a float.
	/// </summary>
	public float effectDamage { get { return m_effectDamage; } }
	public float effectPulse { get { return m_effectPulse; } }
	public float[] effectTime { get { return m_effectTime; } }
}

/// <summary>
/// This is the shared base for the element projectiles. FromXml fills every field and has no
/// per-field null checks of its own, so missing children get the defaults that XMLHelper is given.
/// </summary>
public class GroundProjectileProperties : BasePermanentUpgradeProperties
{
	public const float DEFAULT_SPEED = 0.15f;
	public const int DEFAULT_ICICLES_DENSITY = 10;
	public const float DEFAULT_ICICLE_OFFSET = 2.0f;
	public const string DEFAULT_LINGER_TIME_STR = "0.5,0.5,0.5,0.5,0.5";

	private int m_minLevel;

	private float[] m_time;

    protected string m_model;
    protected float m_speed;

    // Icicle members
    protected int m_iciclesDensity;
    /// <summary>
    /// One value per entry of base_icicles_density, kept separately from the single icicles_density
    /// value.
    /// </summary>
    protected int[] m_baseIciclesDensity;
    protected float m_iciclesOffset;
    /// <summary>
    /// These resource ids are added to ResourcePool at the end of every FromXml call, whatever the
    /// subclass.
    /// </summary>
    protected string[] m_iceIciclesIds = new string[] { "VFX/Icicle1", "VFX/Icicle2", "VFX/Coal1", "VFX/Coal2", "VFX/Boulder1" };

    public GroundProjectileProperties() : base() { }

	public override void FromXml(XElement xml)
	{
		m_minLevel = XMLHelper.GetAttributeInt(xml, "min_level", 0);

		// model
		m_model = XMLHelper.GetChildString(xml, "model", string.Empty);

		// The model path is registered with ResourcePool as soon as it is read, before the other
		// settings are parsed.
		ResourcePool.AddToPool(m_model);

		// speed
		m_speed = XMLHelper.GetChildFloat(xml, "speed", DEFAULT_SPEED);

        // Icicles

        // density
        m_iciclesDensity = XMLHelper.GetChildInt(xml, "icicles_density", DEFAULT_ICICLES_DENSITY);
        // This is a comma list of integers whose default is five zeros; System.Convert.ToInt32
        // throws on an entry that is not a whole number, such as "1.5".
        string[] l_new_density = XMLHelper.GetChildString(xml, "base_icicles_density", "0,0,0,0,0").Split(',');

        m_baseIciclesDensity = new int[l_new_density.Length];
        for (int i = 0; i < m_baseIciclesDensity.Length; i++)
        {
			m_baseIciclesDensity[i] = System.Convert.ToInt32(l_new_density[i]);
        }

        // offset
        m_iciclesOffset = XMLHelper.GetChildFloat(xml, "icicles_offset", DEFAULT_ICICLE_OFFSET);

        // Time
        string[] arr = XMLHelper.GetChildString(xml, "time", DEFAULT_LINGER_TIME_STR).Split(',');
        // The time default gives five entries of 0.5; for example, "0.5,1,2" yields a three-slot
        // array.
        m_time = new float[arr.Length];
        for (int i = 0; i < m_time.Length; i++)
        {
            m_time[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
        }

		// Preloading icicle models
		foreach (string iceIcicleId in this.m_iceIciclesIds)
			ResourcePool.AddToPool(iceIcicleId);
	}

	/// <summary>
	/// The array properties return the stored arrays themselves, so a caller that writes into one
	/// changes the values every other reader sees.
	/// </summary>
	public int iciclesDensity { get { return m_iciclesDensity; } }
	public float iciclesOffset { get { return m_iciclesOffset; } }
	public string model { get { return m_model; } }
	public float speed { get { return m_speed; } }
	public float[] time { get { return m_time; } }

    public int[] baseIciclesDensity { get { return m_baseIciclesDensity; } }
	public int minLevel { get { return m_minLevel; } }
}

public class GroundProjectileWaterProperties : GroundProjectileProperties
{
	private const float DEFAULT_SLOW = 0.3f;
	private const float DEFAULT_SHATTER = 0.0f;

	private float[] m_effectTime;
	private float m_effectSlow;
	private float[] m_effectFreeze;
	private float m_effectShatter;

    public GroundProjectileWaterProperties(): base() { m_tag = "water"; }

	public override void FromXml(XElement xml)
	{
		base.FromXml(xml);

		// Effect time
		string[] arr = XMLHelper.GetChildString(xml, "timeeffect", "2,4,6,8,10").Split(',');
		// The water effect times default to 2, 4, 6, 8 and 10, one per entry.
		m_effectTime = new float[arr.Length];
		for (int i = 0; i < m_effectTime.Length; i++) {
			m_effectTime[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		// Slow
		m_effectSlow = XMLHelper.GetChildFloat(xml, "slow", DEFAULT_SLOW);

		// freeze is another comma list with five default entries, parsed the same way as the
		// effect times.
		arr = XMLHelper.GetChildString(xml, "freeze", "0.0,5.0,10.0,15.0,25.0").Split(',');
		m_effectFreeze = new float[arr.Length];
		for (int i = 0; i < m_effectFreeze.Length; i++) {
			m_effectFreeze[i] = float.Parse(arr[i], NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		// shatter is a single float that defaults to 0 when the child is absent.
		m_effectShatter = XMLHelper.GetChildFloat(xml, "shatter", DEFAULT_SHATTER);
	}

	public float[] effectFreeze { get { return m_effectFreeze; } }
	public float effectShatter { get { return m_effectShatter; } }
	public float effectSlow { get { return m_effectSlow; } }
	public float[] effectTime { get { return m_effectTime; } }
}

public class GroundProjectileWindProperties : GroundProjectileProperties
{
	public float[] m_effect_time;
	public float[] m_effect_kill;
	public float[] m_effect_rotate_speed;

	private float[] default_effect_time = { 3.0f, 4.0f, 5.0f, 6.0f };
	private float[] default_effect_kill = { 10.0f, 30.0f, 50.0f, 80.0f };
	private float[] default_effect_rotate_speed = { 45.0f, 45.0f, 45.0f, 45.0f };

    public GroundProjectileWindProperties() : base() { }

    public bool  FromXML(XElement xml)
    {
        return true;
    }
}
