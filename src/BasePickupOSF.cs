/*
 * Plays a timed pickup animation on the named UIAnimator children that the base class gathers.
 * Show stamps the start time, starts the enter tweens and sets ENTER. While the sequence is SHOW,
 * Update compares Time.time with fixed offsets from that stamp to move through ENTER_LATE, IDLE
 * and EXIT. ShowFinish then hides every part and clears both enums. Each step tweens only the
 * children it finds by name. Battle start and end, and the base menu handler, cut the animation
 * off through HideImmidiately.
 */
using UnityEngine;

/// <summary>
/// Base pickup OSF.
/// </summary>
public class BasePickupOSF : BaseOSF
{
	public enum PickupOSFSequence
	{
		NONE,
		SHOW,
		SIGNAL,
		HIDE
	}

	public enum PickupOSFState
	{
		NONE,
		ENTER,
		ENTER_LATE,
		IDLE,
		EXIT
	}
	
	//-- Show sequence --//
	//-- Ratios --//
	private const float SHOW_ENTER_TIME = 0.23f;
	/// <summary>
	/// These times are offsets from m_sequence_start_time, not per-state durations: ENTER ends at
	/// 0.23 s, IDLE at 1.5 s and EXIT at 2.5 s after Show.
	/// </summary>
	private const float SHOW_IDLE_TIME = 1.5f;
	private const float SHOW_EXIT_TIME = 2.5f;

	//-- Icon --//
	private const float ICON_SHOW_ALPHA_START = 0.0f;
	private const float ICON_SHOW_ALPHA_END = 1.0f;
	private const float ICON_SHOW_ALPHA_TIME = 0.20f;
	private const EasingType ICON_SHOW_ALPHA_EASING = EasingType.LINEAR;

	//-- All --//
	private const float ALL_SHOW_SCALE_TIME = 0.23f;
	private const EasingType ALL_SHOW_SCALE_EASING = EasingType.LINEAR;

	//-- Rays --//
	private const float RAYS_SHOW_ROTATE_START = 0.0f;
	private const float RAYS_SHOW_ROTATE_END = -90.0f;
	private const int RAYS_SHOW_ROTATE_LOOPS = 1;
	private const float RAYS_SHOW_ROTATE_TIME = 3.4f;
	private const EasingType RAYS_SHOW_ROTATE_EASING = EasingType.LINEAR;
	
	//-- Vignette --//
	private const float VIGNETTE_SHOW_ALPHA_DELAY = 0.1f;
	private const float VIGNETTE_SHOW_ALPHA_START = 0.0f;
	private const float VIGNETTE_SHOW_ALPA_END = 0.5f;
	private const float VIGNETTE_SHOW_ALPHA_TIME = 0.20f;
	private const EasingType VIGNETTE_SHOW_ALPHA_EASING = EasingType.LINEAR;

	private const float VIGNETTE_IDLE_SCALE = 1.1f;
	private const float VIGNETTE_IDLE_SCALE_TIME = 0.25f;
	private const int VIGNETTE_IDLE_LOOPS = 1;
	private const EasingType VIGNETTE_IDLE_EASING = EasingType.LINEAR;

	private const float ICON_HIDE_ALPHA_DELAY = 0.1f;

	private const float ALL_HIDE_ALPHA_TIME = 0.25f;
	private const EasingType ALL_HIDE_ALPHA_EASING = EasingType.LINEAR;

	/// <summary>
	/// Stamped by Show, Hide and Signal; every timing check in Update measures from it.
	/// </summary>
	protected float m_sequence_start_time = 0.0f;

	/// <summary>
	/// Update acts only while this is SHOW; any other value leaves m_state where it is.
	/// </summary>
	public PickupOSFSequence m_sequence = PickupOSFSequence.NONE;
	public PickupOSFState m_state = PickupOSFState.NONE;

	/// <summary>
	/// Overwrites the stamp and the state, so calling Show in the middle of a sequence restarts it
	/// from ENTER.
	/// </summary>
	public override void Show()
	{
		base.Show();

		m_sequence_start_time = Time.time;
		m_sequence = PickupOSFSequence.SHOW;
		ShowEnter();
	}

	/// <summary>
	/// Subscribed from Awake to OnDestroy rather than per enable, so these handlers also run while
	/// the component is disabled.
	/// </summary>
	public void Awake()
	{	
		EventManager.OnBattleStarted += OnBattleStarted;
		EventManager.OnBattleOver += OnBattleOver;
		EventManager.OnGamePaused += OnGamePaused;
	}

	public void OnDestroy()
	{
		EventManager.OnBattleStarted -= OnBattleStarted;
		EventManager.OnBattleOver -= OnBattleOver;
		EventManager.OnGamePaused -= OnGamePaused;
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	/// <summary>
	/// Only restamps the time and switches the sequence. Update has no HIDE branch, so the running
	/// tweens are left as they are and the state stops advancing.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		m_sequence_start_time = Time.time;
		m_sequence = PickupOSFSequence.HIDE;
	}
	
	/// <summary>
	/// Like Hide, this only records the time and switches the sequence away from SHOW, which
	/// freezes the timeline in Update.
	/// </summary>
	public override void Signal()
	{
		base.Signal();

		m_sequence_start_time = Time.time;
		m_sequence = PickupOSFSequence.SIGNAL;
	}

	public override void Update()
	{
		if ( m_sequence == PickupOSFSequence.SHOW )
		{
			switch ( m_state )
			{
			case PickupOSFState.ENTER:
				// With a stamp at 10.00 s, this fires on the first frame after 10.23 s, when the
				// Icon enter scale has finished.
				if ( Time.time > m_sequence_start_time + SHOW_ENTER_TIME )
				{
					if ( m_osf_components.ContainsKey( "Icon" ) )
					{
						// Settles the Icon from 1.1x to 0.9x of its start scale over 0.1 s.
						// ENTER_LATE therefore waits 0.1 s longer before idling.
						m_osf_components[ "Icon" ].Scale( m_osf_components[ "Icon" ].m_start_scale * VIGNETTE_IDLE_SCALE, m_osf_components[ "Icon" ].m_start_scale * 0.9f, 0.1f, 0.0f, EasingType.LINEAR, 1, false, false );
					}
					m_state = PickupOSFState.ENTER_LATE;
				}
				break;

			case PickupOSFState.ENTER_LATE:
				// Fires after 0.33 s, once the settle tween has ended.
				if ( Time.time > m_sequence_start_time + SHOW_ENTER_TIME + 0.1f )
				{
					ShowIdle();
				}
				break;
		
			case PickupOSFState.IDLE:
				// Measured from the Show stamp, not from the moment IDLE began, so IDLE runs from
				// about 0.33 s to 1.5 s.
				if ( Time.time > m_sequence_start_time + SHOW_IDLE_TIME )
				{
					ShowExit();
				}
				break;
			case PickupOSFState.EXIT:
				// At 2.5 s, the exit tweens have ended: the fades by 1.85 s and the 0.5 s shrinks
				// by about 2.0 s.
				if ( Time.time > m_sequence_start_time + SHOW_EXIT_TIME )
				{
					ShowFinish();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Every part is optional: children missing from the dictionary are skipped. The Icon and
	/// Backdrop grow from zero over SHOW_ENTER_TIME, so their growth ends when Update leaves ENTER.
	/// </summary>
	protected virtual void ShowEnter()
	{
		// Icon
		if ( m_osf_components.ContainsKey( "Icon" ) )
		{
			m_osf_components[ "Icon" ].Scale( Vector3.zero, m_osf_components[ "Icon" ].m_start_scale * VIGNETTE_IDLE_SCALE, SHOW_ENTER_TIME, 0.0f, EasingType.LINEAR, 1, false, false );
			m_osf_components[ "Icon" ].Fade( ICON_SHOW_ALPHA_START, ICON_SHOW_ALPHA_END, ICON_SHOW_ALPHA_TIME, 0.0f, ICON_SHOW_ALPHA_EASING, 1, false, false );
		}
		
		// Backdrop
		if ( m_osf_components.ContainsKey( "Backdrop" ) )
		{
			// The Backdrop ends at 0.8x of its start scale, which ShowExit later uses as its
			// starting size.
			m_osf_components[ "Backdrop" ].Scale( Vector3.zero, m_osf_components[ "Backdrop" ].m_start_scale * 0.8f, SHOW_ENTER_TIME, 0.0f, EasingType.LINEAR, 1, false, false );
			m_osf_components[ "Backdrop" ].Fade( ICON_SHOW_ALPHA_START, ICON_SHOW_ALPHA_END, ICON_SHOW_ALPHA_TIME, 0.0f, ICON_SHOW_ALPHA_EASING, 1, false, false );
		}

		// Rays
		if ( m_osf_components.ContainsKey( "Rays" ) )
		{
			// Rays grow from 0.6x to 1.2x over 2 s, fade to half alpha and rotate from 0 to -90
			// degrees over 3.4 s.
			m_osf_components[ "Rays" ].Scale( m_osf_components[ "Rays" ].m_start_scale * 0.6f, m_osf_components[ "Rays" ].m_start_scale * 1.2f, 2.0f, 0.0f, EasingType.LINEAR, 1, false, false );
			m_osf_components[ "Rays" ].Fade( 0.0f, 0.5f, ICON_SHOW_ALPHA_TIME, 0.0f, ICON_SHOW_ALPHA_EASING, 1, false, false );
			m_osf_components[ "Rays" ].Rotate( RAYS_SHOW_ROTATE_START, RAYS_SHOW_ROTATE_END, RAYS_SHOW_ROTATE_TIME, 0.0f, RAYS_SHOW_ROTATE_EASING, RAYS_SHOW_ROTATE_LOOPS, false, false );
		}

		// Rays
		if ( m_osf_components.ContainsKey( "Rays2" ) )
		{
			m_osf_components[ "Rays2" ].Scale( m_osf_components[ "Rays2" ].m_start_scale * 0.6f, m_osf_components[ "Rays2" ].m_start_scale * 1.2f, 2.0f, 0.0f, EasingType.LINEAR, 1, false, false );
			m_osf_components[ "Rays2" ].Fade( 0.0f, 0.5f, ICON_SHOW_ALPHA_TIME, 0.0f, ICON_SHOW_ALPHA_EASING, 1, false, false );
			// Same as Rays, but the turn to -90 degrees takes 6 s, so the two ray layers rotate at
			// different speeds.
			m_osf_components[ "Rays2" ].Rotate( RAYS_SHOW_ROTATE_START, RAYS_SHOW_ROTATE_END, 6.0f, 0.0f, RAYS_SHOW_ROTATE_EASING, RAYS_SHOW_ROTATE_LOOPS, false, false );
		}
		
		// Vignette
		if ( m_osf_components.ContainsKey( "Vignette" ) )
		{
			// Delayed by 0.1 s, the Vignette reaches 0.5 alpha at about 0.3 s, just before
			// ShowIdle fades it back out.
			m_osf_components[ "Vignette" ].Fade( VIGNETTE_SHOW_ALPHA_START, VIGNETTE_SHOW_ALPA_END, VIGNETTE_SHOW_ALPHA_TIME, VIGNETTE_SHOW_ALPHA_DELAY, VIGNETTE_SHOW_ALPHA_EASING, 1, false, false );
		}

		// Set after the tweens start, so the next Update measures ENTER from the stamp written in
		// Show.
		m_state = PickupOSFState.ENTER;
	}

	protected virtual void ShowIdle()
	{
		// Reads Vignette without a ContainsKey check, so the OSF must have a Vignette child once
		// it reaches this step. The fade from 0.5 to 0 takes 0.4 s.
		m_osf_components[ "Vignette" ].Fade( VIGNETTE_SHOW_ALPA_END, 0.0f, 0.4f, 0.0f, EasingType.LINEAR, 1, false, false );
		m_state = PickupOSFState.IDLE;
	}
	
	protected virtual void ShowExit()
	{
		// Icon
		if ( m_osf_components.ContainsKey( "Icon" ) )
		{
			// The 0.1 s delay plus the 0.25 s fade means the Icon is fully transparent about 0.35
			// s after EXIT begins.
			m_osf_components[ "Icon" ].Fade( 1.0f, 0.0f, ALL_HIDE_ALPHA_TIME, ICON_HIDE_ALPHA_DELAY, EasingType.LINEAR, 1, false, false );
			// Starts from 0.9x, the scale the ENTER settle left it at, and halves toward 0.5x over
			// 0.5 s.
			m_osf_components[ "Icon" ].Scale( m_osf_components[ "Icon" ].m_start_scale * 0.9f, m_osf_components[ "Icon" ].m_start_scale * 0.5f, 0.5f, 0.0f, EasingType.LINEAR, 1, false, false );
		}

		// Backdrop
		if ( m_osf_components.ContainsKey( "Backdrop" ) )
		{
			m_osf_components[ "Backdrop" ].Fade( 1.0f, 0.0f, ALL_HIDE_ALPHA_TIME, 0.0f, EasingType.LINEAR, 1, false, false );
			// Starts from the current localScale rather than m_start_scale, which is the 0.8x
			// reached in ShowEnter if that tween finished.
			m_osf_components[ "Backdrop" ].Scale( m_osf_components[ "Backdrop" ].transform.localScale, m_osf_components[ "Backdrop" ].transform.localScale * 0.5f, 0.5f, 0.0f, EasingType.LINEAR, 1, false, false );
		}

		if ( m_osf_components.ContainsKey( "Rays" ) )
		{
			// Rays fade from the 0.5 alpha they were given in ShowEnter.
			m_osf_components[ "Rays" ].Fade( 0.5f, 0.0f, ALL_HIDE_ALPHA_TIME, 0.0f, EasingType.LINEAR, 1, false, false );
		}

		if ( m_osf_components.ContainsKey( "Rays2" ) )
		{
			m_osf_components[ "Rays2" ].Fade( 0.5f, 0.0f, ALL_HIDE_ALPHA_TIME, 0.0f, EasingType.LINEAR, 1, false, false );
		}

		// Update now waits for the 2.5 s mark before calling ShowFinish.
		m_state = PickupOSFState.EXIT;
	}
	
	/// <summary>
	/// The normal end of a SHOW sequence: every known part is hidden.
	/// </summary>
	protected virtual void ShowFinish()
	{
		// Icon
		if ( m_osf_components.ContainsKey( "Icon" ) )
		{
			m_osf_components[ "Icon" ].Hide();
		}

		// Backdrop
		if ( m_osf_components.ContainsKey( "Backdrop" ) )
		{
			m_osf_components[ "Backdrop" ].Hide();
		}

		// Rays
		if ( m_osf_components.ContainsKey( "Rays" ) )
		{
			m_osf_components[ "Rays" ].Hide();
		}
		
		if ( m_osf_components.ContainsKey( "Rays2" ) )
		{
			m_osf_components[ "Rays2" ].Hide();
		}

		// Vignette
		if ( m_osf_components.ContainsKey( "Vignette" ) )
		{
			m_osf_components[ "Vignette" ].Hide();
		}

		// Clearing both enums leaves Update idle until the next Show.
		m_state = PickupOSFState.NONE;
		m_sequence = PickupOSFSequence.NONE;
	}

	/// <summary>
	/// Same hides and reset as ShowFinish, but callable at any point of a sequence, with no exit
	/// tweens.
	/// </summary>
	public override void HideImmidiately()
	{
		base.HideImmidiately();
		
		// Icon
		if ( m_osf_components.ContainsKey( "Icon" ) )
		{
			m_osf_components[ "Icon" ].Hide();
		}

		// Backdrop
		if ( m_osf_components.ContainsKey( "Backdrop" ) )
		{
			m_osf_components[ "Backdrop" ].Hide();
		}

		// Rays
		if ( m_osf_components.ContainsKey( "Rays" ) )
		{
			m_osf_components[ "Rays" ].Hide();

		}
		
		if ( m_osf_components.ContainsKey( "Rays2" ) )
		{
			m_osf_components[ "Rays2" ].Hide();
			
		}

		// Vignette
		if ( m_osf_components.ContainsKey( "Vignette" ) )
		{
			m_osf_components[ "Vignette" ].Hide();
		}
		
		// Resetting the sequence stops Update from calling ShowIdle, ShowExit or ShowFinish on
		// parts that are already hidden.
		m_state = PickupOSFState.NONE;
		m_sequence = PickupOSFSequence.NONE;

	}

	/// <summary>
	/// Switches the GameObject active flag of each known child that exists, leaving the sequence
	/// and state untouched.
	/// </summary>
	private void EnableVisuals( bool enable )
	{
		// Icon
		if ( m_osf_components.ContainsKey( "Icon" ) )
		{
			m_osf_components[ "Icon" ].gameObject.SetActive( enable );
		}
		
		// Backdrop
		if ( m_osf_components.ContainsKey( "Backdrop" ) )
		{
			m_osf_components[ "Backdrop" ].gameObject.SetActive( enable );
		}
		
		// Rays
		if ( m_osf_components.ContainsKey( "Rays" ) )
		{
			m_osf_components[ "Rays" ].gameObject.SetActive( enable );
		}
		
		if ( m_osf_components.ContainsKey( "Rays2" ) )
		{
			m_osf_components[ "Rays2" ].gameObject.SetActive( enable );
		}
		
		// Vignette
		if ( m_osf_components.ContainsKey( "Vignette" ) )
		{
			m_osf_components[ "Vignette" ].gameObject.SetActive( enable );
		}
	}
	
	/// <summary>
	/// The start and the end of a battle both remove the OSF at once.
	/// </summary>
	private void OnBattleStarted(BattleManager b)
	{
		HideImmidiately();
	}
	
	private void OnBattleOver(BattleManager b)
	{
		HideImmidiately();
	}
	
	private void OnGamePaused(bool pause)
	{
	}	
}
