/*
 * Fades in a defeat overlay and its result label. Show resets both alphas to zero through INITIAL.
 * On the next frame, Update moves to FADE_IN and ramps both alphas from 0 to 1 over 0.5 s, then
 * SHOWING pins them at 1. Hide moves to DONE, which leaves the alphas as they are.
 */
using UnityEngine;

public class BattleEndDefeatOsf : Osf
{
	private enum State
	{
		INITIAL,
		FADE_IN,
		SHOWING,
		DONE
	}
	
	/// <summary>
	/// Indexed by (int)State, so the entries must stay in the same order as the enum.
	/// </summary>
	private static readonly float[] STATE_DURATION = new float[] {
		0f, 	// Initial
		0.5f,	// Fade In
		0f,		// Showing
		0f,		// Done
	};

	private State m_state;
	private float m_timer;
	private UISprite m_textLabel;
	private UISprite m_overlay;
	
	public void Awake()
	{
		// Get references
		m_textLabel = UnityEx.FindChild( transform, "ResultLabel", false ).GetComponent<UISprite>();
		m_overlay = UnityEx.FindChild( transform, "Vignette", false ).GetComponent<UISprite>();
	}
	
	public void Update()
	{
		// Advanced before the switch; SetState zeroes it, so each state measures only its own
		// time.
		m_timer += Time.deltaTime;
		
		switch ( m_state )
		{
		// INITIAL is also the field default, so the fade starts on the first Update even if Show
		// was never called.
		case State.INITIAL:
			SetState( State.FADE_IN );
			break;
		case State.FADE_IN:
			m_overlay.alpha = Easing.Apply( 0f, 1f, m_timer, STATE_DURATION[ (int) m_state ], EasingType.LINEAR );
			m_textLabel.alpha = Easing.Apply( 0f, 1f, m_timer, STATE_DURATION[ (int) m_state ], EasingType.LINEAR );
			if ( m_timer >= STATE_DURATION[ (int) m_state ] )
				SetState( State.SHOWING );
			break;
		case State.SHOWING:
			break;
		case State.DONE:
			break;
		}
	}

	private void SetState( State state )
	{
		m_state = state;
		m_timer = 0;
		
		switch ( m_state )
		{
		case State.INITIAL:
			m_overlay.alpha = 0;
			m_textLabel.alpha = 0;
			break;
		case State.FADE_IN:
			break;
		case State.SHOWING:
			m_overlay.alpha = 1;
			m_textLabel.alpha = 1;
			break;
		case State.DONE:
			break;
		}
	}

	public override void Show(){
		base.Show();
		SetState( State.INITIAL );
	}

	public override void Hide(){
		base.Hide();
		SetState( State.DONE );
	}
}
