/*
 * Turns FingerGestures touch callbacks into game input events by raycasting screen points against
 * the clickable physics layer. Start reads swipe limits and layer settings from an XML resource.
 * When a MenuManager exists, it installs a global filter that drops touches landing on active NGUI
 * colliders. A finger pressed on a clickable area raises a one-vector event if it hits the field
 * and becomes a swipe candidate, and moves test candidates against timeout, speed, distance and
 * direction. A long press makes the finger the tetriary finger, whose moves raise three-vector
 * events until it lifts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;

public class InputManager : MonoBehaviour 
{
	/// <summary>
	/// Finger ids that went down on a clickable area and may still become a swipe.
	/// </summary>
	private List<int>	m_tracked_swipe;
	/// <summary>
	/// Finger ids that already passed the swipe test; HandleFingerMove skips them until
	/// HandleFingerUp removes them.
	/// </summary>
	private List<int>	m_processed_swipe;
	
	// swiping
	private float 		m_swipe_timeout;		// in seconds
	private float 		m_swipe_velocity;		// in pixels/second
	private float 		m_swipe_distance;		// in pixels
	private float 		m_swipe_angle;			// in degrees
	private float		m_swipe_clamp_near;
	private float		m_swipe_clamp_far;

	private GameEntity 	m_layer_all;
	private GameEntity 	m_layer_field;

	private GameEntity 	m_bounds_left;
	private GameEntity 	m_bounds_right;
	private GameEntity 	m_bounds_far;

	/// <summary>
	/// The layer scale vectors are built from the XML x and z values, with y fixed at 1.
	/// </summary>
	private Vector3			m_all_scale;
	private float			m_all_offset;

	private Vector3			m_field_scale;
	private float			m_field_offset;
	private Vector3			m_ground_scale;
	private float			m_ground_offset;
	private bool			m_display_debug;

	public	Camera			m_guiCamera;
	public	int				m_guiLayer;	// Assigned at runtime

	/// <summary>
	/// Reads each setting by path and converts it with float.Parse, which uses the current
	/// culture's number format. Only the debug element is null-checked, and only the text true, on
	/// or yes turns debug display on; any other text leaves it false.
	/// </summary>
	private void Load(XDocument xml)
	{
		// load swipe definitions
		XElement el	= XMLHelper.GetElement("input/params/swipe/distance", xml);
		m_swipe_distance 		= float.Parse(el.Value);
		el				= XMLHelper.GetElement("input/params/swipe/timeout", xml);
		m_swipe_timeout			= float.Parse(el.Value);
		el				= XMLHelper.GetElement("input/params/swipe/velocity", xml);
		m_swipe_velocity			= float.Parse(el.Value);
		el				= XMLHelper.GetElement("input/params/swipe/maxangle", xml);
		m_swipe_angle			= float.Parse(el.Value);
		el				= XMLHelper.GetElement("input/params/swipe/clamp/near", xml);
		m_swipe_clamp_near			= float.Parse(el.Value);
		el				= XMLHelper.GetElement("input/params/swipe/clamp/far", xml);
		m_swipe_clamp_far			= float.Parse(el.Value);

		// load input layer constraints 
		el				= XMLHelper.GetElement("input/layers/input/x", xml);
		float x				= float.Parse(el.Value);
		el				= XMLHelper.GetElement("input/layers/input/z", xml);
		float z				= float.Parse(el.Value);
		m_all_scale			= new Vector3(x, 1.0f, z);
		el				= XMLHelper.GetElement("input/layers/input/offset", xml);
		m_all_offset			= float.Parse(el.Value);
		
		// load field layer constraints
		el				= XMLHelper.GetElement("input/layers/field/x", xml);
		x				= float.Parse(el.Value);
		el				= XMLHelper.GetElement("input/layers/field/z", xml);
		z				= float.Parse(el.Value);
		m_field_scale			= new Vector3(x, 1.0f, z);
		el				= XMLHelper.GetElement("input/layers/field/offset", xml);
		m_field_offset			= float.Parse(el.Value);

		// load ground layer constraints
		el				= XMLHelper.GetElement("input/layers/ground/x", xml);
		x				= float.Parse(el.Value);
		el				= XMLHelper.GetElement("input/layers/ground/z", xml);
		z				= float.Parse(el.Value);
		m_ground_scale			= new Vector3(x, 1.0f, z);
		el				= XMLHelper.GetElement("input/layers/ground/offset", xml);
		m_ground_offset			= float.Parse(el.Value);

		el				= XMLHelper.GetElement("input/debug", xml);
		if (el != null)
		{
			if (el.Value == "true" || el.Value == "on" || el.Value == "yes")
				m_display_debug		= true;
		}
	}

	void Start()
	{
		// keep track of swipes in progress
		m_tracked_swipe				= new List<int>();
		m_processed_swipe			= new List<int>();

		var input_xml = XMLHelper.LoadResource("GroupA/Game/input");

		Load(input_xml);

		// The GUI camera and layer are looked up only when a MenuManager is in the scene, and the
		// global filter that reads them is installed in the same branch.
		if (FindObjectOfType(typeof(MenuManager)) != null)
		{
			m_guiLayer											= LayerMask.NameToLayer("NGUI");
			m_guiCamera											= UICamera.FindCameraForLayer(m_guiLayer).camera;
			FingerGestures.GlobalTouchFilter = FingerGesturesGlobalFilter;
		}
	}


	void OnEnable()
	{
        FingerGestures.OnFingerTap              += HandlePrimary;
        FingerGestures.OnFingerDown             += HandleFingerDown;
        FingerGestures.OnFingerUp				+= HandleFingerUp;
        FingerGestures.OnFingerMove				+= HandleFingerMove;
        FingerGestures.OnFingerLongPress        += HandleTetriary;
	}

	void OnDisable()
	{
        FingerGestures.OnFingerTap              -= HandlePrimary;
        FingerGestures.OnFingerDown             -= HandleFingerDown;
        FingerGestures.OnFingerUp               -= HandleFingerUp;
        FingerGestures.OnFingerMove             -= HandleFingerMove;
        FingerGestures.OnFingerLongPress        -= HandleTetriary;
	}
	
	public void HandlePrimary(int fingerId, Vector2 position)
	{
		if (Camera.main != null)
		{
			Ray 		ray 	= Camera.main.ScreenPointToRay(position);
			RaycastHit	info;
			if (Physics.Raycast(ray, out info, Mathf.Infinity, Constants.physicsLayerClickableArea))
			{
			}
		}
	}

	/// <summary>
	/// Id of the finger in long-press mode, or -1 when there is none; only one finger holds it at a
	/// time.
	/// </summary>
	private int m_tetriary_finger_index = -1;

	public void HandleFingerDown(int fingerID, Vector2 position)
	{
		if (Camera.main != null)
		{
			Ray 		ray 	= Camera.main.ScreenPointToRay(position);
			RaycastHit	info;
			if (Physics.Raycast(ray, out info, Mathf.Infinity, Constants.physicsLayerClickableArea))
			{
				// A hit on the field tag raises the point at once; any clickable hit, field or
				// not, starts swipe tracking for this finger.
				if (info.collider.CompareTag(Constants.tagClickableField))
					EventManager.RaiseOnInputOneVector(info.point);

				m_tracked_swipe.Add(fingerID);
			}
		}
	}

	public void HandleFingerUp(int fingerID, Vector2 position, float time)
	{
		// Lifting the long-press finger clears the mode and raises a void event. The finger is
		// also dropped from both swipe lists so its id can be reused.
		if (m_tetriary_finger_index == fingerID)
		{
			m_tetriary_finger_index = -1;
			EventManager.RaiseOnInputVoid();
		}

		if (m_tracked_swipe.Contains(fingerID))
			m_tracked_swipe.Remove(fingerID);

		if (m_processed_swipe.Contains(fingerID))
			m_processed_swipe.Remove(fingerID);
	}

	private void HandleFingerMove(int fingerID, Vector2 position)
    {
		if (Camera.main != null)
		{
			FingerGestures.Finger finger = FingerGestures.GetFinger(fingerID);
			
			// check for tetriary
			if (m_tetriary_finger_index == fingerID)
			{
				// Uses the finger's current position from FingerGestures; a miss or a non-field
				// hit raises the void event instead of a point.
				Ray 		ray 	= Camera.main.ScreenPointToRay(finger.Position);
				RaycastHit	info;
				if (Physics.Raycast(ray, out info, Mathf.Infinity, Constants.physicsLayerClickableArea))
				{
					if (info.collider.CompareTag(Constants.tagClickableField))
						EventManager.RaiseOnInputThreeVector(info.point);
					else
						EventManager.RaiseOnInputVoid();
				}
				else
					EventManager.RaiseOnInputVoid();
			}

			// check for swipe
			if (!m_processed_swipe.Contains(fingerID) && m_tracked_swipe.Contains(fingerID))
			{
				// Seconds since this finger went down; once past the timeout the finger stays
				// tracked but is no longer tested.
				float			finger_interval	= Time.time - finger.StarTime;
				
				// stop processing if we're past the timeout, incorrect input
				if (finger_interval > m_swipe_timeout)
					return;

				// Average speed and total distance must both exceed their limits. Example: 300
				// pixels in 0.2 seconds is 1500 pixels per second, which passes a 1000 limit with
				// a 100 pixel minimum distance.
				if (finger.DistanceFromStart / finger_interval > m_swipe_velocity && 
				    finger.DistanceFromStart > m_swipe_distance)
				{
					Ray 		ray_0 	= Camera.main.ScreenPointToRay(finger.StartPosition);
					RaycastHit	start;
					Ray 		ray_1	= Camera.main.ScreenPointToRay(finger.Position);
					RaycastHit	end;
					if (Physics.Raycast(ray_0, out start, Mathf.Infinity, Constants.physicsLayerClickableArea) && 
					    Physics.Raycast(ray_1, out end, Mathf.Infinity, Constants.physicsLayerClickableArea))
					{
						Vector3		normal		= (end.point - start.point).normalized;
						
						// Both ends must hit the clickable layer, and the world direction passes
						// unless it points almost straight along negative z. A swipe exactly along
						// -z gives z = -1 and is rejected, staying tracked for later moves.
						if (normal.z > -0.97f)
						{
							// Moving the id to the processed list makes a swipe count once per
							// touch.
							m_processed_swipe.Add(fingerID);
							m_tracked_swipe.Remove(fingerID);
						}
					}
				}
			}
		}
	}

	private void HandleTetriary(int fingerId, Vector2 position)
	{
		if (Camera.main != null)
		{
			// A long press ends swipe tracking for that finger and claims long-press mode,
			// replacing any earlier finger.
			if (m_tracked_swipe.Contains(fingerId))
				m_tracked_swipe.Remove (fingerId);

			m_tetriary_finger_index = fingerId;

			Ray 		ray 	= Camera.main.ScreenPointToRay(position);
			RaycastHit	info;
			if (Physics.Raycast(ray, out info, Mathf.Infinity, Constants.physicsLayerClickableArea) && 
			    info.collider.CompareTag(Constants.tagClickableField))
			{
				EventManager.RaiseOnInputThreeVector(info.point);
			}
		}
	}

	public bool FingerGesturesGlobalFilter(int fingerIndex, Vector2 position)
	{
		// return false to indicate that you want to ignore the 'fingerIndex' + 'position' input
		// return true if you want FingerGestures to process the finger data as usual

		Ray ray = m_guiCamera.ScreenPointToRay(position);			
		
		// The touch is dropped when the GUI camera's ray hits, within 100 units, any enabled
		// collider on the GUI layer whose object is active.
		RaycastHit[] hits = Physics.RaycastAll(ray, 100.0f, 1 << m_guiLayer);
		
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider.enabled && hit.collider.gameObject.active)
				return false;
		}

		return true;
	}

	public void Reset()
	{
		// Null checks let this run before Start has created the lists.
		if (m_tracked_swipe != null)
			m_tracked_swipe.Clear();
		
		if (m_processed_swipe != null)
			m_processed_swipe.Clear();
	}
}
