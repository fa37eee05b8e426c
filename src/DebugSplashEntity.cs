/*
 * Deactivates itself once m_linger_time seconds have passed since Initialize recorded the spawn
 * time.
 */
using UnityEngine;

public class DebugSplashEntity : GameEntity
{
	public float m_linger_time;
	public float m_spawn_time;

	public override void Initialize ()
	{
		base.Initialize();
		m_spawn_time = Time.time;
	}

	void Update () 
	{
		if(Time.time > m_spawn_time + m_linger_time)
		{
			SetInactive();		
		}	
	}
}
