/*
 * Holds one battle's tuning read from XML attributes: an id, difficulty and speed ranges, start
 * and end values for spawn rate and for minimum and maximum capacity, and a final wave name. The
 * constructor parses at once through FromXML, which can be called again to overwrite every field;
 * only the two max-capacity properties can be changed afterwards.
 */
using System;
using System.Xml.Linq;

public class BattleProperties
{
	private int m_id = 0;
	private int m_minDifficulty;
	private int m_maxDifficulty;
	private float m_minSpeed;
	private float m_maxSpeed;

	private float m_startSpawnRate;
	private float m_endSpawnRate;

	private int m_startMinCapacity;
	private int m_endMinCapacity;
	private int m_startMaxCapacity;
	private int m_endMaxCapacity;

	private string m_finalWave;

	public BattleProperties(XElement node)
	{
		FromXML(node);
	}

	/// <summary>
	/// Each range attribute holds two numbers joined by a hyphen, so difficulties="3-7" gives
	/// MinDifficulty 3 and MaxDifficulty 7, while a missing id gives -1. A missing range attribute
	/// yields an empty string, so parsing range[0] throws FormatException. Text with no hyphen
	/// throws IndexOutOfRangeException at range[1]. A negative number cannot be written, because
	/// its minus sign is taken as the separator.
	/// </summary>
	public void FromXML(XElement node)
	{
		m_id = XMLHelper.GetAttributeInt(node, "id", -1);
		string[] range = XMLHelper.GetAttributeString(node, "difficulties", string.Empty).Split('-');
		m_minDifficulty = int.Parse(range[0]);
		m_maxDifficulty = int.Parse(range[1]);

		range = XMLHelper.GetAttributeString(node, "speed", string.Empty).Split('-');
		m_minSpeed = float.Parse(range[0]);
		m_maxSpeed = float.Parse(range[1]);

		range = XMLHelper.GetAttributeString(node, "spawn_rate", string.Empty).Split('-');
		m_startSpawnRate = float.Parse(range[0]);
		m_endSpawnRate = float.Parse(range[1]);

		range = XMLHelper.GetAttributeString(node, "capacity_min", string.Empty).Split('-');
		m_startMinCapacity = int.Parse(range[0]);
		m_endMinCapacity = int.Parse(range[1]);

		range = XMLHelper.GetAttributeString(node, "capacity_max", string.Empty).Split('-');
		m_startMaxCapacity = int.Parse(range[0]);
		m_endMaxCapacity = int.Parse(range[1]);

		m_finalWave = XMLHelper.GetAttributeString(node, "final_wave", string.Empty);
    }

	public int EndMinCapacity
	{
		get
		{
			return m_endMinCapacity;
		}
	}

	public float EndSpawnRate
	{
		get
		{
			return m_endSpawnRate;
		}
	}

	public int Id
	{
		get
		{
			return m_id;
		}
	}

	public int MaxDifficulty
	{
		get
		{
			return m_maxDifficulty;
		}
	}

	public float MaxSpeed
	{
		get
		{
			return m_maxSpeed;
		}
	}

	public int MinDifficulty
	{
		get
		{
			return m_minDifficulty;
		}
	}

	public float MinSpeed
	{
		get
		{
			return m_minSpeed;
		}
	}

	public int StartMinCapacity
	{
		get
		{
			return m_startMinCapacity;
		}
	}

	public float StartSpawnRate
	{
		get
		{
			return m_startSpawnRate;
		}
	}

	public string FinalWave
	{
		get
		{
			return m_finalWave;
		}
	}
	/// <summary>
	/// Gets or sets max capacity at the end of the game
	/// </summary>
	public int EndMaxCapacity
	{
		get
		{
			return m_endMaxCapacity;
		}
		set
		{
			m_endMaxCapacity = value;
		}
	}
	/// <summary>
	/// Get or sets max capacity at the beginning of the game
	/// </summary>
	public int StartMaxCapacity
	{
		get
		{
			return m_startMaxCapacity;
		}
		set
		{
			m_startMaxCapacity = value;
		}
	}
}
