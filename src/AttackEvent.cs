/*
 * Sends the linked enemy's m_damage to the player-damage event each time Attack runs.
 */
using UnityEngine;

public class AttackEvent : MonoBehaviour
{
	public EnemyEntity m_Me;
	public Animation m_Animation;

	// Use this for initialization
	void Start ()
	{
	
	}

	public void Attack()
	{
		EventManager.RaiseOnPlayerTakeDamage (m_Me.m_damage);
	}
}
