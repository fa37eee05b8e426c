/*
 * Shared base for the on-screen OSF overlays. Start collects every UIAnimator child into a
 * dictionary keyed by name and hides each one. While the component is enabled, it listens for
 * EventManager show, hide and signal broadcasts and forwards only those whose id equals m_osf_id
 * to the virtual Show, Hide and Signal. It also hides at once when the ScreenFengmian menu is
 * shown. The base hooks do nothing; subclasses override them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base on-screen FTUE.
/// </summary>
public class BaseOSF : MonoBehaviour
{
	protected Dictionary< string, UIAnimator > m_osf_components;	// Collection of UIAnimators identified by each component's name
	protected string m_osf_id = "base_pickup";					// Unique identifier for this OSF

	public virtual void Start()
	{
		m_osf_components = new Dictionary< string, UIAnimator >();
		UIAnimator[] arr_comp = GetComponentsInChildren< UIAnimator >();
		
		foreach ( UIAnimator comp in arr_comp )
		{
			// Keyed by GameObject name, so two UIAnimator children with the same name make Add
			// throw, and the remaining children are then not hidden.
			m_osf_components.Add( comp.name, comp );
			m_osf_components[ comp.name ].Hide();
		}
	}

	public virtual void OnEnable()
	{
		// Unity calls OnEnable before Start, so these handlers are live before m_osf_components
		// has been built.
		EventManager.OnGUIShowOSF += HandleGUIShowOSF;
		EventManager.OnGUIHideOSF += HandleGUIHideOSF;
		EventManager.OnGUISignalOSF += HandleGUISignalOSF;
		EventManager.OnUIMenuShown += OnUIMenuShown;
	}

	public virtual void OnDisable()
	{
		EventManager.OnGUIShowOSF -= HandleGUIShowOSF;
		EventManager.OnGUIHideOSF -= HandleGUIHideOSF;
		EventManager.OnGUISignalOSF -= HandleGUISignalOSF;
		EventManager.OnUIMenuShown -= OnUIMenuShown;
	}

	public virtual void Show()
	{

	}

	public virtual void Hide()
	{
	}
	
	public virtual void HideImmidiately()
	{
	}

	public virtual void Signal()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void HandleGUIShowOSF( string osf )
	{
		if ( osf == m_osf_id )
			Show();
	}

	public virtual void HandleGUIHideOSF( string osf )
	{
		if ( osf == m_osf_id )
			Hide();
	}

	public virtual void HandleGUISignalOSF( string osf )
	{
		if ( osf == m_osf_id )
			Signal();
	}
	
	private void OnUIMenuShown( MenuScreen screen ){
		if ( screen.name == "ScreenFengmian" ){
			HideImmidiately();
		}
	}
}
