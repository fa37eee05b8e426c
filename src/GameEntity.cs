/*
 * Base for pooled scene objects. ResolveReferences caches the first Animation found on the object
 * or its children. SetActive and SetInactive switch the whole hierarchy and the alive flag, while
 * Hide only switches the hierarchy off.
 */
using UnityEngine;

public class GameEntity : MonoBehaviour
{

	public bool m_is_alive;
	public float m_die_time;
	public bool m_attachToParent = true;
	public bool  m_dontDelete = false;
	
	public Animation m_animation;
	
	// Methods
	public virtual void Initialize ()
	{
	}
	
	public void ResolveReferences ()
	{
		this.m_animation = GetComponentInChildren<Animation>();
	}
	
	public virtual void SetActive ()
	{
		this.m_is_alive = true;
		transform.gameObject.SetActiveRecursively(true);
	}
	
	public virtual void SetInactive ()
	{
		this.m_is_alive = false;
		this.m_die_time = Time.time;
		
		// move this off screen so the camera doesnt try to draw this thing
		transform.position = new Vector3(-999f,-999f,-999f);
		
		transform.gameObject.SetActiveRecursively(false);
		if (this.m_attachToParent)
		{
			ResourcePool.AttachToPoolParent (this);
		}
		else if (GameManager.DEBUG_ENABLED)
		{
			Debug.Log ("GameEntity :: Not attached to parent :: " + this);
		}
	}
	
	public virtual void Hide ()
	{
		transform.gameObject.SetActiveRecursively(false);
	}

}
