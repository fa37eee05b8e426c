/*
 * Reads one wave definition from an XDocument into public fields. Optional flags and numbers fall
 * back to defaults when missing, while the difficulty ranges and the enemy list are required, and
 * FromXML returns false without them. Each parsed enemy's properties are loaded through
 * PropertiesManager, which feeds the per-name counts and the luck flag. An optional UFO element
 * enables a behaviour list of timed actions. Finally, the enemies are ordered by spawn delay from
 * largest to smallest. Grid2 is a plain integer pair, used here as the size passed when converting
 * UFO positions.
 */
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

public struct Grid2
{
    public int x, y;

    public Grid2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
public class WaveProperties
{
	// wave identicator if set by XML
	public int m_waveId = -1;
	/// <summary>
	/// Each entry is a min/max range taken from the comma-separated difficulty text.
	/// </summary>
	public List<RangeInt> m_difficulty;
    public float m_probability;
    public bool m_exclusive;
	private float default_probability = 1.0f;
	private bool default_exclusive = false;
	public int m_enemy_cap;
	/// <summary>
	/// When enemycap is missing or not an integer, the cap is int.MaxValue.
	/// </summary>
	private int default_enemy_cap = int.MaxValue;
	public ON_WAVE_ENEMY_CAP m_on_enemy_cap;
	private ON_WAVE_ENEMY_CAP default_on_enemy_cap = ON_WAVE_ENEMY_CAP.SKIP;
	public int m_required_clear_rows;
	private int default_required_clear_rows = 0;
	public bool m_is_mandatory;
	private bool default_is_mandatory = false;
	public bool m_ignoreBattleCap = false;
    public bool m_is_persistent = false;
	private bool default_is_persistent = false;

	/// <summary>
	/// FromXML only ever sets this to true and never resets it, so a second parse on the same
	/// object keeps an earlier true.
	/// </summary>
	public bool m_affectedByLuck = false;
	
	public bool m_isOnce = false;

	public List<EnemyInstanceProperties> m_enemies;
	/// <summary>
	/// Counts enemy instances per enemy name; for example, two enemies sharing a name give a count
	/// of 2.
	/// </summary>
	public Dictionary<string, int> m_enemies_count;

	public bool m_ufo_enabled;
	public string m_ufo_model;
	private string default_ufo_model = "Props/UFO";
	public List<UFOBehaviourNode> m_ufo_behaviour;

	public bool FromXML(XDocument xml)
	{
		// probability
		XElement node = XMLHelper.GetElement("wave/probability", xml);
		if (node != null) {
			// The invariant culture makes "0.5" parse the same on any locale; text such as "abc"
			// falls back to 1.0.
			if (!float.TryParse(node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_probability)) {
				if (GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog("Could not parse wave probability, using default");
				m_probability = default_probability;
			}
		}
		else {
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find wave probability node, using default");
			m_probability = default_probability;
		}

		// exclusive
		node = XMLHelper.GetElement("wave/exclusive", xml);
		if (node != null) {
			// The match is case-sensitive: only exact "y" or "yes" gives true, so "Yes" or "true"
			// give false.
			if (node.Value == "y" || node.Value == "yes") {
				m_exclusive = true;
			} else {
				m_exclusive = false;
			}
		}
		else {
			m_exclusive = default_exclusive;
		}

		// enemy cap
		node = XMLHelper.GetElement("wave/enemycap", xml);
		if (node != null) {
			// A non-integer value is logged in debug builds and replaced by int.MaxValue.
			if (!int.TryParse(node.Value, out m_enemy_cap)) {
				if (GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog("Could not parse enemy cap value for wave");
				m_enemy_cap = default_enemy_cap;
			}
		}
		else {
			m_enemy_cap = default_enemy_cap;
		}

		// action on enemy cap
		node = XMLHelper.GetElement("wave/onenemycap", xml);
		if (node != null) {
			// The text must match one of the four lowercase words; anything else is logged and
			// becomes SKIP, the default.
			switch(node.Value) {
			case "spawn": m_on_enemy_cap = ON_WAVE_ENEMY_CAP.SPAWN; break;
			case "wait": m_on_enemy_cap = ON_WAVE_ENEMY_CAP.WAIT; break;
			case "partial": m_on_enemy_cap = ON_WAVE_ENEMY_CAP.PARTIAL; break;
			case "skip": m_on_enemy_cap = ON_WAVE_ENEMY_CAP.SKIP; break;
			default: 
				if (GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog(" Could not parse on enemy cap action, using default.");
				m_on_enemy_cap = default_on_enemy_cap;
				break;
			}
		}
		else {
			m_on_enemy_cap = default_on_enemy_cap;
		}

		// rows clear
		node = XMLHelper.GetElement("wave/rowsclear", xml);
		if (node != null) {
			// A bad rowsclear value falls back to 0 silently, unlike the logged fallbacks above.
			if (!int.TryParse(node.Value, out m_required_clear_rows)) {
				m_required_clear_rows = default_required_clear_rows;
			}
		}
		else {
			m_required_clear_rows = default_required_clear_rows;
		}

		// is mandatory
		node = XMLHelper.GetElement("wave/mandatory", xml);
		if (node != null) {
			if (node.Value == "yes" || node.Value == "y") {
				m_is_mandatory = true;
			}
			else {
				m_is_mandatory = false;
			}
		}
		else {
			m_is_mandatory = default_is_mandatory;
		}

		// ignores battle cap
		node = XMLHelper.GetElement("wave/ignore_battle_cap", xml);
		if (node != null) {
			if (node.Value == "yes" || node.Value == "y") {
				m_ignoreBattleCap = true;
			}
			else {
				m_ignoreBattleCap = false;
			}
		}
		else {
			m_ignoreBattleCap = false;
		}

		// is once
		node = XMLHelper.GetElement("wave/once", xml);
		if (node != null) {
			if (node.Value == "yes" || node.Value == "y") {
				m_isOnce = true;
			}
			else {
				m_isOnce = false;
			}
		}
		else {
			m_isOnce = false;
		}
		
		// wave id
		node = XMLHelper.GetElement("wave/id", xml);
		if (node != null) {
			// The id stays -1 both when the node is missing and when its text is not an integer.
			if (!int.TryParse(node.Value, out m_waveId)) {
				m_waveId = -1;
			}
		}
		else {
			m_waveId = -1;
		}

		// is persistent
		node = XMLHelper.GetElement("wave/persistent", xml);
		if (node != null) {
			if (node.Value == "yes" || node.Value == "y") {
				m_is_persistent = true;
			}
			else {
				m_is_persistent = false;
			}
		}
		else {
			m_is_persistent = default_is_persistent;
		}

		// difficulty
		m_difficulty = new List<RangeInt>();
		node = XMLHelper.GetElement("wave/difficulty", xml);
		if (node != null) {
			// For example, "1:3,5,x:4" yields (1,3) and (5,5); "x:4" is dropped because its
			// minimum fails to parse.
			string[] values = node.Value.Split(',');
			foreach (var value in values) {
				var valid = true;
				string[] minMax = value.Split(':');

				int min;
				if (!int.TryParse(minMax[0], out min)) {
					if (GameManager.DEBUG_ENABLED)
						EventManager.RaiseOnDebugLog("Could not parse minimum value in difficulty range");
					valid = false;
				}

				int max;
				if (minMax.Length > 1) {
					if (!int.TryParse(minMax[1], out max)) {
						if (GameManager.DEBUG_ENABLED)
							EventManager.RaiseOnDebugLog("Could not parse maximum value in difficulty range");
						valid = false;
					}
				}
				else {
					// A single number makes a one-value range, so "5" becomes (5,5).
					max = min;
				}

				if (valid) {
					RangeInt diff = new RangeInt(min, max);
					m_difficulty.Add(diff);
				}
			}
		}
		else {
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find difficulty range definition for wave");
			// Returning here skips the enemies, the UFO and the sort, so those fields keep
			// whatever values they already had.
			return false;
		}

		// enemies
		IEnumerable<XElement> enemyNodes = XMLHelper.GetElements("wave/enemies/enemy", xml);
		// Only a null result ends parsing here; an empty sequence leaves an empty enemy list and
		// parsing continues.
		if (enemyNodes != null) {
			m_enemies = new List<EnemyInstanceProperties>();
			m_enemies_count = new Dictionary<string, int>();
			foreach (XElement enemyNode in enemyNodes) {
				EnemyInstanceProperties enemy = new EnemyInstanceProperties();
				if (enemy.FromXML(enemyNode)) {
					m_enemies.Add(enemy);

					// The enemy properties must be loaded before the two GetEnemyProperties
					// lookups below can use them.
					PropertiesManager.LoadEnemyProperties(enemy.m_enemyID);

					// set flag if enemy has pickup to add bonus based on luck if it's enabled bonus
					if (PropertiesManager.GetEnemyProperties(enemy.m_enemyID).m_has_pickup)
						m_affectedByLuck = true;

					string enemyName = PropertiesManager.GetEnemyProperties(enemy.m_enemyID).m_enemy_name;
					// Enemies whose properties have no name are kept in m_enemies but left out of
					// the counts.
					if (enemyName != null) {
						if (m_enemies_count.ContainsKey(enemyName)) {
							m_enemies_count[enemyName]++;
						}
						else {
							m_enemies_count.Add(enemyName, 1);
						}
					}
                    else if(GameManager.DEBUG_ENABLED) Debug.Log("Error in enemy name:" + enemy.m_enemyID);
                }
                else if (GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog("Could not load enemy instance properties for " + enemyNode.Name);
			}
		}
		else {
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Enemy list in wave is empty");
			return false;
		}

		// UFO
		node = XMLHelper.GetElement("wave/ufo", xml);
		if (node != null) {
			// The UFO is enabled as soon as the element exists, even when it has no valid actions.
			m_ufo_enabled = true;
			if (node.Attribute("model") == null) {
				if (GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog("UFO model not defined, using default");
				m_ufo_model = default_ufo_model;
			}
			else {
				m_ufo_model = node.Attribute("model").Value;
			}

			(ResourcePool.GetResource(m_ufo_model) as UFOEntity).SetInactive();

			m_ufo_behaviour = new List<UFOBehaviourNode>();
			IEnumerable<XElement> actions = XMLHelper.GetElements("action", node);
			foreach (var action in actions) {
				var valid = true;
				UFOBehaviourNode actionNode = new UFOBehaviourNode();

				// A missing type attribute invalidates the action, but an unrecognised type value
				// leaves the default enum value and the action can still be accepted.
				if (action.Attribute("type") != null) {
					switch(action.Attribute("type").Value) {
						case "move":
							actionNode.type = UFOBehaviourType.MOVE;
							break;
						case "idle":
							actionNode.type = UFOBehaviourType.IDLE;
							break;
						case "enter":
							actionNode.type = UFOBehaviourType.ENTER;
							break;
						case "exit":
							actionNode.type = UFOBehaviourType.EXIT;
							break;
						case "open":
							actionNode.type = UFOBehaviourType.OPEN;
							break;
						case "close":
							actionNode.type = UFOBehaviourType.CLOSE;
							break;
						default:
							break;
					}
				}
				else {
					valid = false;
				}

				// Absent x or y attributes leave that coordinate at 0; only text that fails to
				// parse invalidates the action.
				if (action.Attribute("x") != null) {
					if (!int.TryParse(action.Attribute("x").Value, out actionNode.position.x)) {
						valid = false;
					}
				}
				if (action.Attribute("y") != null) {
					if (!int.TryParse(action.Attribute("y").Value, out actionNode.position.y)) {
						valid = false;
					}
				}

				// The coordinates are changed in place by NavigationGrid.RelativeToCenter before
				// they are stored, so saved positions differ from the raw XML values. This step
				// runs even for actions already marked invalid.
				NavigationGrid.RelativeToCenter(ref actionNode.position.x, ref actionNode.position.y, new Grid2(1,1));

				// A time attribute is required; without one, or with one that does not parse, the
				// action is dropped.
				if (action.Attribute("time") != null) {
					if (!float.TryParse(action.Attribute("time").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out actionNode.time)) {
						valid = false;
					}
				}
				else {
					valid = false;
				}

				if (valid) {
					m_ufo_behaviour.Add(actionNode);
				}
			}
		}
		else {
			m_ufo_enabled = false;
		}

		// This point is reached only after m_enemies has been created, so the sort never sees a
		// null list.
		SortEnemyList();

		return true;
	}

	/// <summary>
	/// The list is sorted ascending and then reversed, so delays of 0, 2 and 1 end up as 2, 1 and
	/// 0. List.Sort is not stable, so enemies with equal delays may end in any order.
	/// </summary>
	void SortEnemyList()
	{
		// Sort enemy list by their spawn delay
		m_enemies.Sort(delegate (EnemyInstanceProperties e1, EnemyInstanceProperties e2) {
			return e1.m_spawn_delay.CompareTo(e2.m_spawn_delay);
		});

		// reverse into descending order
		m_enemies.Reverse();
	}
}
