using UnityEngine;

/// <summary>
/// Base onscreen feedback
/// </summary>
public class Osf : MonoBehaviour 
{
	#region Methods
	
	/// <summary>
	/// Show OSF
	/// </summary>
	public virtual void Show()
	{
		//Activate this gameobject
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Show OSF with battle reference
	/// </summary>
	public virtual void Show(BattleManager battle)
	{
		//Activate this gameobject
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public virtual void Hide()
	{
		//Dectivate this gameobject
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
	}
	
	#endregion
}
