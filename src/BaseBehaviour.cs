/*
 * Base for enemy behaviour states that belong to an EnemyEntity: a caller runs OnStateEnter, then
 * OnStateUpdate each frame, and OnStateExit either re-enters the state for another repeat or marks
 * it complete. FromXML reads the repeat count, and Clone makes a copy bound to a given entity. On
 * each entry, InitEffects builds the effect instances named in m_vfxNames from the owner's effect
 * table, and subclasses switch them with ActivateEffects and DeactivateEffects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;

public class BaseBehaviour
{
	// Parent 
	public EnemyEntity me;
	
	// Base members
	public float m_state_start_time;
	public bool m_state_complete;

	/// <summary>
	/// Effect instances keyed by effect name. The dictionary is rebuilt on every OnStateEnter, so
	/// instances from an earlier run are replaced, not merged.
	/// </summary>
	protected Dictionary< String, List<GameEntity> > m_vfx;
	protected List<string> m_vfxNames;

	public BaseBehaviour()
	{
		m_repeat_count = 0;
		m_repeat_count_iterator = 0;
		m_vfx = new Dictionary<String, List<GameEntity>>();
		m_vfxNames = new List<String>();
	}

	public virtual void OnStateEnter()
	{
		m_state_start_time = Time.time;
		m_state_complete = false;
		InitEffects();
	}
	
	public virtual void OnStateUpdate() {}
	
	public virtual void OnStateExit()
	{
		// A negative repeat count repeats forever. OnStateEnter is virtual, so re-entry runs the
		// subclass's full entry logic again.
		if(m_repeat_count_iterator < m_repeat_count || m_repeat_count < 0)
		{
			m_repeat_count_iterator++;
			OnStateEnter();
		}
		else
		{
			m_state_complete = true;
		}
	}
	
	public virtual void OnStateDestroy() {}

	public virtual BaseBehaviour Clone(EnemyEntity instance)
	{
		BaseBehaviour seq = new BaseBehaviour();

		// Only m_repeat_count is copied; the clone's iterator starts at zero from the constructor.
		seq.CopyBaseMembers(this);

		seq.vfx = new Dictionary<string, List<GameEntity>>();
		foreach(KeyValuePair<string, List<GameEntity>> kvp in this.vfx)
		{
			seq.vfx.Add(kvp.Key, kvp.Value);
		}
		seq.vfxNames = new List<string>();
		foreach(string vfxName in this.m_vfxNames)
		{
			seq.vfxNames.Add(vfxName);
		}

		seq.me = instance;

		return seq;
	}

	public void CopyBaseMembers(BaseBehaviour other)
	{
		this.m_repeat_count = other.m_repeat_count;
	}

	protected virtual void InitEffects()
	{ 
		m_vfx = new Dictionary<string, List<GameEntity>>();

		foreach(string vfxName in m_vfxNames)
		{
			// A name with no entry in the owner's effect table is skipped, so m_vfx gets no key
			// for it.
			if(me.effects.ContainsKey(vfxName))
			{ 	
				foreach(Effect effect in me.effects[vfxName])
				{
					// Initialize
					GameEntity vfx_e = ResourcePool.GetResource(effect.model);
					vfx_e.Initialize();

					// Parent effect to locator
					Transform locator = null;
					if(effect.locator != null)
					{						
						Debug.Log ("me.transform :" + me.transform.name);
						Debug.Log ("e.locator :" + effect.locator);
						locator = UnityEx.FindChild(me.transform, effect.locator, false).transform;
					}

					// Dont forget! The model has to be rotated
					if(locator != null)
					{
						// With a locator, the effect sits at the locator's origin with its
						// rotation. Without one, it is placed at the owner's position and then
						// parented, keeping that world position.
						vfx_e.transform.parent = locator;
						vfx_e.transform.position = Vector3.zero;
						vfx_e.transform.localPosition = Vector3.zero;
						vfx_e.transform.localRotation = Quaternion.identity;
					}
					else
					{
						vfx_e.transform.position = me.transform.position;
						vfx_e.transform.parent = me.transform;
					}
					
					// activate / hide
					if(effect.autoDestroy)
					{
						(vfx_e as VFXEntity).autoDestroy = true;
					}
					else
					{
						(vfx_e as VFXEntity).autoDestroy = false;
					}

					// Timed effects run at once; all others stay hidden until ActivateEffects is
					// called with their name.
					if(effect.timed)
					{
						(vfx_e as TimedGameEntity).Initialize();
						(vfx_e as TimedGameEntity).SetActive();
					}
					else
					{
						vfx_e.Hide();
					}

					// save for later
					if(!m_vfx.ContainsKey(vfxName))
					{
						m_vfx.Add( vfxName, new List<GameEntity>() );
					}
					m_vfx[vfxName].Add(vfx_e);
				}
			}
		}
	}

	protected void ActivateEffects(string vfxName)
	{
		foreach(KeyValuePair< string, List<GameEntity> > kvp in m_vfx)
		{
			if(vfxName == kvp.Key)
			{
				foreach(GameEntity entity in kvp.Value)
				{
					entity.SetActive();
					entity.m_animation.Play();
				}
			}
		}
	}
	
	protected void DeactivateEffects(string vfxName)
	{
		foreach(KeyValuePair< string, List<GameEntity> > kvp in m_vfx)
		{
			if(vfxName == kvp.Key)
			{
				foreach(GameEntity entity in kvp.Value)
				{
					entity.SetInactive();
					entity.m_animation.Stop();
				}
			}
		}
	}

	public virtual bool FromXML(XElement node)
	{	
		// A missing repeat attribute keeps the constructor's zero, so the state runs once; an
		// unparsable value makes loading fail.
		if(node.Attribute("repeat") == null ) return true;
		
		int temp;
		if( !Int32.TryParse(node.Attribute("repeat").Value, out temp) )
			return false;
		
		// Since we trigger immediately, we want to go down to 0 for logic to work
		if(temp != 0)
		{
			// Example: repeat="3" stores 2, and OnStateExit re-enters while the iterator is 0 and
			// 1, so the state runs three times. "1" and "0" both give one run, and "-1" becomes
			// -2, which repeats forever.
			temp--;
		}
			
		m_repeat_count = temp;

		return true;
	}

	// Properties
	public Dictionary<string, List<GameEntity>> vfx
	{
		set { this.m_vfx = value; }
		get { return this.m_vfx; }
	}

	public List<string> vfxNames
	{
		set { this.m_vfxNames = value; }
		get { return this.m_vfxNames; }
	}

	public int m_repeat_count;
	public int m_repeat_count_iterator;
};
