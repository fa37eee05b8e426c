/*
 * Deactivates a live effect once its animation and audio both stop.
 */
using UnityEngine;

public class ExplosionVFX : VFXEntity 
{
	private void Update()
	{
		if(m_is_alive && !m_animation.isPlaying && !audio.isPlaying)
		{
			SetInactive();
		}
	}
}
