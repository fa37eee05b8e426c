/*
 * Base class for all tutorial animations. A TutorialMessage shows and hides the animations it
 * holds; LoadComponents finds the game screen whose widgets the animation moves, and each
 * subclass then looks up its own widgets below it (m_container).
 */
using UnityEngine;

public class TutorialAnimationBase : MonoBehaviour
{
	/// <summary>
	/// The screen holding the animation's widgets.
	/// </summary>
	protected MenuScreen m_screen;

	/// <summary>
	/// The object holding the animation's widgets, when it has one.
	/// </summary>
	protected GameObject m_container;

	virtual public void Awake()
	{
	}

	virtual public void Start()
	{
	}

	virtual public void OnDestroy()
	{
	}

	virtual public void OnEnable()
	{
	}

	virtual public void OnDisable()
	{
	}

	virtual public void Update()
	{
	}

	virtual public void Show()
	{
	}

	virtual public void Hide()
	{
	}

	virtual public void Reset()
	{
	}

	virtual public void LoadComponents()
	{
		m_screen = MenuManager.instance.GetScreen("ScreenGame");
	}

	virtual public void EnableVisuals(bool state)
	{
	}

	virtual public void UpdateVisuals()
	{
	}

	virtual public void UpdateMovement()
	{
	}
}
