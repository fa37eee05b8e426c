/*
 * Describes one enemy entry of a wave, read from child elements of its XML node: which enemy type
 * to spawn, a delay, x and y spawn ranges, a spawn probability and what to do when the spawn spot
 * is taken. FromXML fills the public fields in place and reports through its return value whether
 * the required parts were present.
 */
using System.Globalization;
using System.Xml.Linq;

/// <summary>
/// This is data structure for a group of same kind enemies
/// Used to spawn multiple enemies next to each other with a delay
/// </summary>
public class EnemyInstanceProperties
{
	public string m_enemyID;
	public float m_spawn_delay;
	public RangeInt m_spawn_positing_x;
	public RangeInt m_spawn_position_y;
	public float m_spawn_probability;
	public ON_INSTANCE_SPAWN_OCCUPIED m_on_spawn_occupied;

	private float default_spawn_probability = 1.0f;
	private float default_spawn_delay;
	private ON_INSTANCE_SPAWN_OCCUPIED default_on_spawn_occupied;

	public EnemyInstanceProperties()
	{

	}

	/// <summary>
	/// Returns false when type, position/x or position/y is missing, or when a position range fails
	/// RangeInt.FromString; fields set before that point keep their new values. delay, probability
	/// and blocked are optional and fall back to 0, 1.0 and the enum's default value.
	/// </summary>
	public bool FromXML(XElement xml)
	{
		XElement _node;

		_node = XMLHelper.GetElement("type", xml);
		if (_node != null)
		{
			m_enemyID = _node.Value;
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find attribute type of " + xml.Name);
			return false;
		}

		_node = XMLHelper.GetElement("delay", xml);
		if (_node != null)
		{
			if (float.TryParse(_node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float t))
				m_spawn_delay = t;
			else
				m_spawn_delay = default_spawn_delay;
		}
		else
			m_spawn_delay = default_spawn_delay;

		_node = XMLHelper.GetElement("position/x", xml);
		if (_node != null)
		{
			if (!m_spawn_positing_x.FromString(_node.Value))
				return false;
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find attribute position/x of " + xml.Name);
			return false;
		}

		_node = XMLHelper.GetElement("position/y", xml);
		if (_node != null)
		{
			if (!m_spawn_position_y.FromString(_node.Value))
				return false;
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find attribute position/y of " + xml.Name);
			return false;
		}

		_node = XMLHelper.GetElement("probability", xml);
		if (_node != null)
		{
			if (!float.TryParse(_node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_spawn_probability))
				m_spawn_probability = default_spawn_probability;
		}
		else
			m_spawn_probability = default_spawn_probability;

		_node = XMLHelper.GetElement("blocked", xml);
		if (_node != null)
		{
			// Matching is exact and case-sensitive: "wait" gives WAIT, but "Wait" or any other
			// text falls to the default.
			switch (_node.Value)
			{
				case "nearest":
					m_on_spawn_occupied = ON_INSTANCE_SPAWN_OCCUPIED.NEAREST;
					break;
				case "wait":
					m_on_spawn_occupied = ON_INSTANCE_SPAWN_OCCUPIED.WAIT;
					break;
				case "skip":
					m_on_spawn_occupied = ON_INSTANCE_SPAWN_OCCUPIED.SKIP;
					break;
				default:
					m_on_spawn_occupied = default_on_spawn_occupied;
					break;
			}
		}
		else
			m_on_spawn_occupied = default_on_spawn_occupied;

		return true;
	}
}
