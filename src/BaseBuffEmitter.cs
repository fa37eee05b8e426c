/*
 * Periodically broadcasts a buff to enemies within a radius of an origin entity. The radius,
 * frequency and buff type are read from XML.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Xml.Linq;
//----------------------
public class BaseBuffEmitter {
//----------------------
	private const float DEFAULT_FREQUENCY = 0.1f;
	public BaseBuff m_buff;

	public GameEntity m_emissionOrigin;
	public float m_radius;
	public float m_frequency;
	private float m_lastEmissionTime;

	//----------------------
	public BaseBuffEmitter()
	{
	}
	//----------------------
	public void Update()
	{
		// m_lastEmissionTime starts at 0, so with the default 0.1 frequency the first emission
		// happens once Time.time passes 0.1 s, and then about every 0.1 s after that.
		if ( Time.time > m_lastEmissionTime + m_frequency )
		{
			EventManager.RaiseOnEnemyBuff(m_emissionOrigin.transform.position, m_radius, m_buff);
			m_lastEmissionTime = Time.time;
		}
	}
	//----------------------
	public bool FromXML(XElement node)
	{
		if ( node.Attribute("radius") != null )
		{
			if ( !float.TryParse(node.Attribute("radius").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_radius) )
			{
				return false;
			}
		}
		else
		{
			return false;
		}

		// Frequency is optional: a missing or unparseable value falls back to DEFAULT_FREQUENCY,
		// whereas a missing or bad radius fails the load.
		if (node.Attribute( "frequency") != null) 
		{
			if ( !float.TryParse(node.Attribute( "frequency").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_frequency) )
			{
				m_frequency = DEFAULT_FREQUENCY;
			}
		}
		else // Revert to default
		{
			m_frequency = DEFAULT_FREQUENCY;
		}

		if ( node.Attribute("type") != null )
		{
			switch(node.Attribute("type").Value)
			{
				case "shield":
					m_buff = new BuffShield();
					break;
				default:
					return false;
			}
		}
		else
		{
			return false;
		}
		return true;
	}
}
