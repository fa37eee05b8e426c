/*
 * Deals one earth hit to the first enemy collider that enters the trigger after activation, then
 * plays the explosion sound and animation and ignores any further contact until it is activated
 * again.
 */
using UnityEngine;

public class Boulder : GameEntity
{
    private enum State
    {
        IDLE,
        ANIMATING,
        DONE,
    };
    /// <summary>
    /// Moves from IDLE to ANIMATING on the first hit and to DONE once the explosion animation
    /// stops; only IDLE accepts hits.
    /// </summary>
    private Boulder.State m_state;

    private const string SOUND_ID = "BOULDER_EXPLODE_SOUND";
    
    public Boulder()
    {
    }
    
    public override void SetActive()
    {
        // Resetting to IDLE here lets a reused boulder deal damage again.
        m_state = State.IDLE;
        base.SetActive();
    }
    
    public void OnTriggerEnter(Collider other)
    {
        if (m_state == State.IDLE)
        {
            if (other.tag == "EnemyEntity")
            {
                EnemyEntity entity = other.GetComponent<EnemyEntity>();
                entity.TakeDamage(PlayerManager.Instance.m_weapon_ballista[PlayerManager.Instance.m_SelectWuJiangNum].m_WuJiang.m_EarthDamage, DamageType.ELEMENTAL_GROUND);

                SoundManager.PlaySound(audio, SOUND_ID);
                m_animation.Play("explosion");

                m_state = State.ANIMATING;
            }
        }
    }
    
    public void Update()
    {
        if (m_state == State.ANIMATING)
        {
            if (!m_animation.isPlaying)
            {
                m_state = State.DONE;
            }
        }
    }
}
