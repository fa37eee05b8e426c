/*
 * Loads the definition of one enemy type from an XML document into public fields that every enemy
 * of that type reads. FromXML requires only the model name; every other value has a default.
 * Optional effects and sounds documents are loaded from fixed resource folders and parsed by
 * ParseEffects and ParseSounds. ParseBehaviour turns behaviour nodes into BaseBehaviour objects,
 * both for the four fixed slots and for the list of actions. The model and each effect model are
 * requested from ResourcePool during parsing, so loading an enemy also creates pooled instances.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Settings for one visual effect: the model to show, the locator it attaches to, and two flags;
/// ParseEffects groups these by effect type. Because Effect is a struct, each one added to a list
/// is stored by value.
/// </summary>
public struct	Effect
{
	private string		m_locator;
	private string		m_model;
	private bool		m_autoDestroy;
	private bool		m_timed;

	public string locator
	{
		get
		{
			return m_locator;
		}
		set
		{
			m_locator = value;
		}
	}


	public string model
	{
		get
		{
			return m_model;
		}
		set
		{
			m_model = value;
		}
	}

	public bool autoDestroy
	{
		get
		{
			return m_autoDestroy;
		}
		set
		{
			m_autoDestroy = value;
		}
	}

	public bool timed
	{
		get
		{
			return m_timed;
		}
		set
		{
			m_timed = value;
		}
	}

}

/// <summary>
/// Properties of single, unique enemy type. All enemies use these properties.
/// </summary>
public class EnemyProperties
{
	public		string			m_model;
	public		string			m_enemy_name;
	public		int				m_base_damage;
	public		float			m_base_hitpoints;
	public		float			m_base_defence;
	public		float			m_base_speed;
	public		float			m_base_attack_speed;
	public		float			m_base_rotate_speed;
	public		int				m_gold;
	public		bool			m_base_recieve_buff;
	public		bool			m_die_on_wall;
	public		string			m_tierId;

	/// <summary>
	/// Stays 1.0 unless enemy/spawn_effect_time parses to a number.
	/// </summary>
	public		float			m_spawnEffectTime = 1.0f;

	/// <summary>
	/// Keyed by effect type; remains null unless the enemy has an enemy/effects node, because only
	/// ParseEffects creates it.
	/// </summary>
	private		Dictionary<string, List<Effect>>	m_effects;

	public		string			m_effect_shield = string.Empty;
	public		string			m_effect_fire = string.Empty;
	public		string			m_effect_ice = string.Empty;

	/// <summary>
	/// Starts as one empty name so the array is never empty; visual/animation/die replaces it with
	/// its comma-separated names.
	/// </summary>
	public		string[]		m_animation_die = new string[] { string.Empty };

	/// <summary>
	/// These sound names stay null when the enemy has no enemy/sounds node; when it has one,
	/// ParseSounds sets each missing sound to "Undefined".
	/// </summary>
	public		string			m_sound_spawn;
	public		string			m_sound_die;
	public		string			m_sound_attack_fire;
	public		string			m_sound_attack_charge;
	public		string			m_sound_jump;
	public		string			m_sound_spawn_chatter;
	public		string			m_sound_death_chatter;
	public		string			m_sound_reach_wall_chatter;
	public		string			m_sound_jump_chatter;

	/// <summary>
	/// Has no initializer, so a missing or unparsable defence becomes 0.
	/// </summary>
	private		float		default_base_defence;
	private		float		default_base_hitpoints = 1.0f;
	private		float		default_base_speed = 10.0f;
	private		float		default_base_attack_speed = 1.0f;
	private		float		default_base_rotate_speed = 7.5f;
	private		int			default_base_score = 100;
	private		int			default_base_xp = 10;
	private		int			default_base_damage = 10;
	private		string		default_enemy_name = "Enemy";
	private		float		default_mana_value = 1.0f;
	private		bool		default_base_recieve_buff = true;

	public		List<BaseBehaviour>			m_behaviour;
	public		BaseBehaviour				m_behaviour_spawn;
	public		BaseBehaviour				m_behaviour_die;
	public		BaseBehaviour				m_behaviour_default;
	public		BaseBehaviour				m_behaviour_reach_wall;
	/// <summary>
	/// Fallback behaviours for the four fixed slots; FromXML stores Clone(null) of these, or of the
	/// parsed behaviour, rather than the object itself.
	/// </summary>
	private		BaseBehaviour				default_behaviour_spawn		= new BehaviourSpawn();
	private		BaseBehaviour				default_behaviour_die		= new BehaviourDie();
	private		BaseBehaviour				default_behaviour_default	= new BehaviourMove();
	private		BaseBehaviour				default_behaviour_reach_wall= new BehaviourReachWall();

	public		BaseBuffEmitter				m_buff_emitter;


	/// <summary>
	/// Footprint in grid cells; each axis falls back to 1 when it is missing or not an integer.
	/// </summary>
	public Grid2 m_size;

	public		bool						m_has_pickup;
	/// <summary>
	/// Maps a pickup name to its probability weight, and m_pickup_total_probability sums every
	/// parsed weight: items a=0.2 and b=0.3 give a total of 0.5. A repeated name keeps only its
	/// last weight in the map, yet each occurrence is added to the total.
	/// </summary>
	public		Dictionary<string, float>	m_pickup_probability;
	public		float						m_pickup_total_probability;

	public EnemyProperties()
	{

	}

	/// <summary>
	/// Returns false only when enemy/model is missing, leaving every later field untouched.
	/// Otherwise it returns true whatever else fails, logging and substituting defaults.
	/// </summary>
	public bool FromXML(XDocument xml)
	{
		XElement _node;

		_node = XMLHelper.GetElement("enemy/model", xml);
		if (_node != null)
		{
			m_model = _node.Value;
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find model node in enemy");
			return false;
		}

		// Registers the model with the pool before anything else is parsed, which instantiates one
		// inactive copy the first time this model name is seen.
		ResourcePool.AddToPool(m_model);

		_node = XMLHelper.GetElement("enemy/name", xml);
		if (_node != null)
		{
			m_enemy_name = _node.Value;
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find name node in enemy");
			m_enemy_name = default_enemy_name;
		}

		_node = XMLHelper.GetElement("enemy/buffenabled", xml);
		if (_node != null)
		{
			// Only the exact values "no" and "n" turn buffs off; "false", "No" or any other text
			// leaves them on.
			if (_node.Value == "no" || _node.Value == "n")
			{
				m_base_recieve_buff = false;
			}
			else
			{
				m_base_recieve_buff = true;
			}
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find buffenabled node in enemy");
			m_base_recieve_buff = default_base_recieve_buff;
		}

		_node = XMLHelper.GetElement("enemy/hitpoints", xml);
		if (_node != null)
		{
			// Float values here are parsed with the invariant culture, so "2.5" reads as 2.5
			// whatever the device locale.
			if (float.TryParse(_node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
				m_base_hitpoints = result;
			else
			{
				EventManager.RaiseOnDebugLog("Could not parse node hitpoints in enemy, using default");
				m_base_hitpoints = default_base_hitpoints;
			}
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find node hitpoints in enemy, using default");
			m_base_hitpoints = default_base_hitpoints;
		}

		_node = XMLHelper.GetElement("enemy/defence", xml);
		if (_node != null)
		{
			if (float.TryParse(_node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
				m_base_defence = result;
			else
			{
				EventManager.RaiseOnDebugLog("Could not parse node defence in enemy, using default");
				m_base_defence = default_base_defence;
			}
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find node defence in enemy, using default");
			m_base_defence = default_base_defence;
		}

		_node = XMLHelper.GetElement("enemy/attack_speed", xml);
		if (_node != null)
		{
			if (float.TryParse(_node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
				m_base_attack_speed = result;
			else
			{
				EventManager.RaiseOnDebugLog("Could not parse node attckspeed in enemy, using default");
				m_base_attack_speed = default_base_attack_speed;
			}
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find node attckspeed in enemy, using default");
			m_base_attack_speed = default_base_attack_speed;
		}

		_node = XMLHelper.GetElement("enemy/speed", xml);
		if (_node != null)
		{
			if (float.TryParse(_node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
				m_base_speed = result;
			else
			{
				if (GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog("Could not parse node speed in enemy, using default");
				m_base_speed = default_base_speed;
			}
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find node speed in enemy, using default");
			m_base_speed = default_base_speed;
		}

		_node = XMLHelper.GetElement("enemy/rotate", xml);
		if (_node != null)
		{
			if (float.TryParse(_node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
				m_base_rotate_speed = result;
			else
			{
				if (GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog("Could not parse node rotate in enemy, using default");
				m_base_rotate_speed = default_base_rotate_speed;
			}
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Could not find node rotate in enemy, using default");
			m_base_rotate_speed = default_base_rotate_speed;
		}

		_node = XMLHelper.GetElement("enemy/damage", xml);
		if (_node != null)
		{
			// Integers use int.TryParse with the current culture; a failed parse writes 0, which
			// is then replaced by the default of 10.
			if (!int.TryParse(_node.Value, out this.m_base_damage))
				m_base_damage = default_base_damage;
		}
		else
			m_base_damage = default_base_damage;

		_node = XMLHelper.GetElement("enemy/size/x", xml);
		if (_node != null)
		{
			if (!int.TryParse(_node.Value, out this.m_size.x))
				m_size.x = 1;
		}
		else
			m_size.x = 1;

		_node = XMLHelper.GetElement("enemy/size/y", xml);
		if (_node != null)
		{
			if (!int.TryParse(_node.Value, out this.m_size.y))
				m_size.y = 1;
		}
		else
			m_size.y = 1;

		_node = XMLHelper.GetElement("enemy/buff", xml);
		if (_node != null)
		{
			BaseBuffEmitter _emitter = new BaseBuffEmitter();
			if (_emitter.FromXML(_node))
				m_buff_emitter = _emitter;
		}

		_node = XMLHelper.GetElement("enemy/die_on_wall", xml);
		if (_node != null)
		{
			// Case-sensitive: only "true", "yes" and "y" set the flag, so "True" sets it to false.
			if (_node.Value.Equals("true")
				||_node.Value.Equals("yes")
				||_node.Value.Equals("y")) {
				m_die_on_wall = true;
			} else {
				m_die_on_wall = false;
			}
		}
			else m_die_on_wall = false;

		// The tier's id attribute selects the gold reward through GetXiaoBingJinBi, with "default"
		// passed as the fallback id.
		_node = XMLHelper.GetElement("enemy/tier", xml);
        m_tierId = XMLHelper.GetAttributeString(_node, "id", "default");
        m_gold = GlobalMethod.Instance.GetXiaoBingJinBi(m_tierId);

        // Each of the four fixed slots falls back to its default behaviour both when the node is
        // absent and when ParseBehaviour returns null for it.
        _node = XMLHelper.GetElement("enemy/behaviour/spawn", xml);
		if (_node != null)
		{
			BaseBehaviour _bh = ParseBehaviour(_node);
			if (_bh != null)
				m_behaviour_spawn = _bh.Clone(null);
			else
				m_behaviour_spawn = default_behaviour_spawn.Clone(null);
		}
		else
			m_behaviour_spawn = default_behaviour_spawn.Clone(null);

		_node = XMLHelper.GetElement("enemy/behaviour/die", xml);
		if (_node != null)
		{
			BaseBehaviour _bh = ParseBehaviour(_node);
			if (_bh != null)
				m_behaviour_die = _bh.Clone(null);
			else
				m_behaviour_die = default_behaviour_die.Clone(null);
		}
		else
			m_behaviour_die = default_behaviour_die.Clone(null);

		_node = XMLHelper.GetElement("enemy/behaviour/default", xml);
		if (_node != null)
		{
			BaseBehaviour _bh = ParseBehaviour(_node);
			if (_bh != null)
				m_behaviour_default = _bh.Clone(null);
			else
				m_behaviour_default = default_behaviour_default.Clone(null);
		}
		else
			m_behaviour_default = default_behaviour_default.Clone(null);

		_node = XMLHelper.GetElement("enemy/behaviour/reachwall", xml);
		if (_node != null)
		{
			BaseBehaviour _bh = ParseBehaviour(_node);
			if (_bh != null)
				m_behaviour_reach_wall = _bh.Clone(null);
			else
				m_behaviour_reach_wall = default_behaviour_reach_wall.Clone(null);
		}
		else
			m_behaviour_reach_wall = default_behaviour_reach_wall.Clone(null);

		XElement _pickup;
		// Rebuilt on every call. An item needs both name and probability attributes. An unparsable
		// probability counts as 0 but the name is still added, so m_has_pickup becomes true even
		// if every weight is 0.
		m_pickup_probability = new Dictionary<string, float>();
		_pickup = XMLHelper.GetElement("enemy/pickups", xml);
		if (_pickup != null)
		{
			var _items = XMLHelper.GetElements("item", _pickup);
			foreach (XElement _item in _items)
			{
				if (_item.Attribute("name") != null && _item.Attribute("probability") != null)
				{
					string name = _item.Attribute("name").Value;
					if (!float.TryParse(_item.Attribute("probability").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float probability))
						probability = 0;

					m_pickup_probability[name] = probability;
					m_pickup_total_probability += probability;
				}
			}

		}

		// Only ever set to true here; nothing in this method clears it.
		if (m_pickup_probability.Count > 0)
			m_has_pickup = true;

		// Action nodes become the behaviour list in document order. Ones that fail to parse are
		// logged and skipped, and unlike the fixed slots they are stored without Clone.
		var _actions = XMLHelper.GetElements("enemy/behaviour/action", xml);
		m_behaviour = new List<BaseBehaviour>();
		if (_actions != null && _actions.Cast<XElement>().Count() > 0)
		{
			BaseBehaviour bh;
			foreach (XElement action in _actions)
			{
				bh = ParseBehaviour(action);
				if (bh != null)
					m_behaviour.Add(bh);
				else
					EventManager.RaiseOnDebugLog("Could not parse action node");
			}
		}

		// Visual and sound assets (more detailed)
		_node = XMLHelper.GetElement("enemy/effects", xml);
		if (_node != null)
		{
			// The document path is the Effects folder followed directly by the node's text, so the
			// node names a file inside that folder.
			XDocument _effects = XMLHelper.LoadResource("GroupA/Enemies/Effects/" + _node.Value);
			ParseEffects(_effects);

		}
		_node = XMLHelper.GetElement("enemy/sounds", xml);
		if (_node != null)
		{
			XDocument _sounds = XMLHelper.LoadResource("GroupA/Enemies/Sounds/" + _node.Value);
			ParseSounds(_sounds);
		}

		_node = XMLHelper.GetElement("enemy/spawn_effect_time", xml);
		if (_node != null)
		{
			// A failed parse writes 0 through the out argument, so the value is reset to 1.0.
			if (!float.TryParse(_node.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_spawnEffectTime))
				m_spawnEffectTime = 1.0f;
		}

		return true;
	}

	/// <summary>
	/// Groups each visual/effects/effect entry by its type text into m_effects, with a missing type
	/// grouped under string.Empty. A missing locator is stored as null, and auto_destroy and timed
	/// are true only for the exact text "true".
	/// </summary>
	private void ParseEffects(XDocument xml)
	{
		m_effects = new Dictionary<string, List<Effect>>();

		XElement node;

		// Effect model
		var _effect_nodes = XMLHelper.GetElements("visual/effects/effect", xml);		// Fetch effects and attachemnt locators
		foreach (XElement _effect_node in _effect_nodes)
		{
			Effect _effect;

			string _type = string.Empty;

			_effect			= new Effect();

			node = XMLHelper.GetElement("type", _effect_node);
			if (node != null)
				_type = node.Value;

			_effect.model = XMLHelper.GetChildString(_effect_node, "model", string.Empty);

			node = XMLHelper.GetElement("locator", _effect_node);
			if (node != null)
				_effect.locator		= node.Value;
			else
				_effect.locator		= null;

			node = XMLHelper.GetElement("auto_destroy", _effect_node);
			if (node != null)
			{
				if (node.Value == "true")
					_effect.autoDestroy = true;
				else
					_effect.autoDestroy = false;
			}
			else
				_effect.autoDestroy = false;

			node = XMLHelper.GetElement("timed", _effect_node);
			if (node != null)
			{
				if (node.Value == "true")
					_effect.timed = true;
				else
					_effect.timed = false;
			}
			else
				_effect.timed = false;

			if (!m_effects.ContainsKey(_type))
				m_effects.Add(_type, new List<Effect>());

			// Asks the pool for an instance of the effect model and deactivates it, so an instance
			// of each effect model is created or reused and left inactive while parsing.
			ResourcePool.GetResource(_effect.model).SetInactive();

			m_effects[_type].Add(_effect);
		}

		node = XMLHelper.GetElement("visual/effects/shield", xml);
		if (node != null)
			m_effect_shield = node.Value;

		node = XMLHelper.GetElement("visual/effects/fire", xml);
		if (node != null)
			m_effect_fire = node.Value;

		node = XMLHelper.GetElement("visual/effects/ice", xml);
		if (node != null)
			m_effect_ice = node.Value;
			
		node = XMLHelper.GetElement("visual/animation/die", xml);
		// Names are split on commas without trimming: "die_a,die_b" gives two names, while "die_a,
		// die_b" keeps the leading space on the second.
		if (node != null)
			m_animation_die = node.Value.Split(',');
	}

	/// <summary>
	/// Assigns every sound field: a missing node yields the text "Undefined" rather than null.
	/// </summary>
	private void ParseSounds(XDocument xml)
	{
		XElement node;

		// Sounds
		node = XMLHelper.GetElement("sound/spawn", xml); 
		if (node != null)
		{
			m_sound_spawn = node.Value;
		}
		else
		{
			m_sound_spawn = "Undefined";
		}

		node = XMLHelper.GetElement("sound/die", xml); // needed for different enemy with different clip
		if (node != null)
		{
			m_sound_die = node.Value;
		}
		else
		{
			m_sound_die = "Undefined";
		}

		node = XMLHelper.GetElement("sound/attack_fire", xml);
		if (node != null)
		{
			m_sound_attack_fire = node.Value;
		}
		else
		{
			m_sound_attack_fire = "Undefined";
		}

		node = XMLHelper.GetElement("sound/attack_charge", xml);
		if (node != null)
		{
			m_sound_attack_charge = node.Value;
		}
		else
		{
			m_sound_attack_charge = "Undefined";
		}

		node = XMLHelper.GetElement("sound/jump", xml);
		if (node != null)
		{
			m_sound_jump = node.Value;
		}
		else
		{
			m_sound_jump = "Undefined";
		}
		// Chatters
		node = XMLHelper.GetElement("sound/spawn_chatter", xml);
		if (node != null)
		{
			m_sound_spawn_chatter = node.Value;
		}
		else
		{
			m_sound_spawn_chatter = "Undefined";
		}

		node = XMLHelper.GetElement("sound/death_chatter", xml);
		if (node != null)
		{
			m_sound_death_chatter = node.Value;
		}
		else
		{
			m_sound_death_chatter = "Undefined";
		}

		node = XMLHelper.GetElement("sound/reach_wall_chatter", xml);
		if (node != null)
		{
			m_sound_reach_wall_chatter = node.Value;
		}
		else
		{
			m_sound_reach_wall_chatter = "Undefined";
		}

		node = XMLHelper.GetElement("sound/jump_chatter", xml);
		if (node != null)
		{
			m_sound_jump_chatter = node.Value;
		}
		else
		{
			m_sound_jump_chatter = "Undefined";
		}
	}

	/// <summary>
	/// Maps the type attribute to a new behaviour object and lets that object read the rest of the
	/// node. "charge", "move" and "moveto" all create BehaviourMove, and "exit_wall" creates
	/// BehaviourReachWall. Returns null when the attribute is missing, when the type is unknown, or
	/// when the behaviour's own FromXML returns false.
	/// </summary>
	private BaseBehaviour ParseBehaviour(XElement node)
	{
		if (node.Attribute("type") != null)
		{
			BaseBehaviour action;
			switch (node.Attribute("type").Value)
			{
				case "spawn":
					action = new BehaviourSpawn();
					break;
				case "pickup_enter":
					action = new BehaviourPickupEnter();
					break;
				case "die":
					action = new BehaviourDie();
					break;
				case "explode":
					action = new BehaviourDieExplode();
					break;
				case "pickup_die":
					action = new BehaviourPickupDie();
					break;
				case "exit":
					action = new BehaviourPickupExit();
					break;
				case "exit_wall":
					action = new BehaviourReachWall();
					break;
				case "attack":
					action = new BehaviourAttack();
					break;
				case "attack_short":
					action = new BehaviourAttackShort();
					break;
				case "charge":
					action = new BehaviourMove();
					break;
				case "move":
					action = new BehaviourMove();
					break;
				case "moveto":
					action = new BehaviourMove();
					break;
				case "jump":
					action = new BehaviourJump();
					break;
				case "idle":
					action = new BehaviourIdle();
					break;
				default:
					if (GameManager.DEBUG_ENABLED)
						EventManager.RaiseOnDebugLog("Unknonw action type");
					return null;
			}

			if (action.FromXML(node))
				return action;
			else
			{
				if (GameManager.DEBUG_ENABLED)
					EventManager.RaiseOnDebugLog("Error parsing action node");
				return null;
			}
		}
		else
		{
			if (GameManager.DEBUG_ENABLED)
				EventManager.RaiseOnDebugLog("Action type not defined");
			return null;
		}
	}

	/// <summary>
	/// Null when the enemy had no effects document.
	/// </summary>
	public Dictionary<string, List<Effect>> effects
	{
		get
		{
			return m_effects;
		}
	}
}
