/*
 * Plays a scripted list of UFOBehaviourNode steps. Initialize starts the first, each step runs for
 * its time, and Update then moves to the next until the list ends and the UFO deactivates. MOVE
 * steps interpolate between grid locators during that time, while the others set position,
 * crossfade an animation or play a one-shot sound. Battle won, game over and battle over all
 * deactivate it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UFOBehaviourNode
{
	public UFOBehaviourType type;
	public float time = 0.0f;
	public Grid2 position;
}

public class UFOEntity : GameEntity
{
	public float m_action_start = 0.0f;
	public float m_action_duration = 0.0f;

	private int m_action_index = 0;
	private bool m_start = false;
	public List<UFOBehaviourNode> m_behaviour = null;

	private bool m_is_moving = false;
	private float m_translate_start = 0.0f;
	private float m_translate_time = 0.0f;
	private Vector3 m_current_origin3d;
	private Vector3 m_current_target3d;

	public AudioSource m_audio_source_looping;
	public AudioSource m_audio_source_once;

	private void Update()
	{
		if (m_is_alive)
		{
			if (m_start)
			{
				if (m_is_moving)
				{
					// Progress is elapsed time over m_translate_time, capped at 1: with 2 s and 1
					// s elapsed the UFO is halfway, and since a MOVE step lasts its own time it
					// arrives as the step ends.
					float progress = (Time.time - m_translate_start) / m_translate_time;
					progress = (progress > 1.0f) ? 1.0f : progress;

					transform.position = Vector3.Lerp(m_current_origin3d, m_current_target3d, progress);
				}

				if (Time.time > m_action_start + m_action_duration)
				{
					NextAction();
				}
			}
		}
	}

	private void OnEnable()
	{
		EventManager.OnBattleWon += OnDayEnd;
		EventManager.OnLevelGameOver += OnDayEnd;
		EventManager.OnBattleOver += OnBattleOver;
	}

	private void OnDisable()
	{
		EventManager.OnBattleWon -= OnDayEnd;
		EventManager.OnLevelGameOver -= OnDayEnd;
		EventManager.OnBattleOver -= OnBattleOver;
	}
	
	private void Start()
	{
		m_audio_source_looping = UnityEx.FindChild(transform, "AudioSourceLooping", false).GetComponent<AudioSource>();
		m_audio_source_once = UnityEx.FindChild(transform, "AudioSourceOnce", false).GetComponent<AudioSource>();
	}

	public override void Initialize()
	{
		base.Initialize();

		m_action_index = 0;
		m_start = true;
		NextAction();
	}

	private void NextAction()
	{
		// Cleared for every step, so only a MOVE step keeps interpolating.
		m_is_moving = false;
		
		if (m_action_index < m_behaviour.Count)
		{
			m_action_start = Time.time;
			m_action_duration = m_behaviour[m_action_index].time;
			
			DoAction();

			// Incremented after DoAction because DoAction reads the node at the current index.
			m_action_index++;
		}
		else
		{
			SetInactive();
		}
	}

	private void DoAction()
	{
		switch (m_behaviour[m_action_index].type)
		{
			//////
			/// Update visual state and relevant variables!
			//////
			case UFOBehaviourType.ENTER:
				// ENTER places the UFO straight at the locator of its grid cell, treated as size 1
				// by 1.
				transform.position = NavigationGrid.GetLocator(m_behaviour[m_action_index].position, new Grid2(1, 1));
				m_animation.CrossFade("enter");

				// Play relevant sound effect!
				SoundManager.StopSound(m_audio_source_once);
				SoundManager.PlaySound(m_audio_source_once, "UFO_ENTER");
				break;
			case UFOBehaviourType.EXIT:
				m_animation.CrossFade("exit");

				// Play relevant sound effect!
				SoundManager.StopSound(m_audio_source_once);
				SoundManager.PlaySound(m_audio_source_once, "UFO_EXIT");
				break;
			case UFOBehaviourType.OPEN:
				m_animation.CrossFade("on");

				// Play relevant sound effect!
				SoundManager.StopSound(m_audio_source_once);
				SoundManager.PlaySound(m_audio_source_once, "UFO_BEAM_START");
				break;
			case UFOBehaviourType.CLOSE:
				// CLOSE only crossfades and plays no sound.
				m_animation.CrossFade("off");
				break;

			//////
			/// Get ready to move!
			//////
			case UFOBehaviourType.MOVE:
				m_is_moving = true;
				m_translate_start = Time.time;
				m_translate_time = m_behaviour[m_action_index].time;
				// The move starts from wherever the UFO is now, not from the previous node's
				// position.
				m_current_origin3d = transform.position;
				m_current_target3d = NavigationGrid.GetLocator(m_behaviour[m_action_index].position, new Grid2(1, 1));
				break;
		}
	}

	private void OnDayEnd(BattleManager level)
	{
		SetInactive();
	}

	private void OnBattleOver(BattleManager battle)
	{
		SetInactive();
	}
}
