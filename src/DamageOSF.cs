/*
 * Flashes a damage vignette when the player takes damage, at most once per 0.7 s cooldown. The
 * handler ignores hits while m_TakingDamage is set, and Update counts m_Timer down and clears the
 * flag once it reaches zero.
 */
using UnityEngine;

public class DamageOSF : BaseOSF 
{
	//----------------------------------------------------------------------------------------------------------------
	#region Constants

	public const float ALPHA_START	= 1.0f;
	public const float ALPHA_END    = 0.0f;
	public const float ALPHA_TIME	= 0.3f;
	public const EasingType ALPHA_EASING = EasingType.LINEAR;

	#endregion

	#region Members

	private bool m_TakingDamage;
	private float m_Timer = 1.0f;

	#endregion

	#region Methods

	public DamageOSF()
	{
		m_osf_id = "damage_osf";
	}

	public override void OnEnable()
	{
		base.OnEnable();
		EventManager.OnPlayerTookDamage += HandlePlayerTookDamage;

	}

	public override void OnDisable()
	{
		base.OnDisable ();
		EventManager.OnPlayerTookDamage -= HandlePlayerTookDamage;
	}

	public override void Update()
	{
		base.Update();

		if (m_TakingDamage)
		{
			if (m_Timer > 0)
			{
				m_Timer -= Time.deltaTime;
			}
			else
			{
				m_TakingDamage = false;
			}
		}
	}

	public void HandlePlayerTookDamage(PlayerWall wall)
	{
		if (!m_TakingDamage)
		{
			m_Timer = 0.7f;
			m_TakingDamage = true;
		
			Show();
				
		}

	}

	public override void Show()
	{	
		base.Show();
		
		if( m_osf_components != null && this.m_osf_components.ContainsKey("Vignette") )
		{
			// Fades the Vignette component from alpha 1 to 0 over 0.3 s with no delay. Without
			// that component, Show only runs the base behaviour.
			m_osf_components["Vignette"].Fade( ALPHA_START, ALPHA_END, ALPHA_TIME, 0, ALPHA_EASING );
		}
	}
	#endregion
	
}
