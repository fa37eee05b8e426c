/*
 * Skippable intro. Skip starts the fade overlay, then one second later queues a loading step that
 * enters game scene 1 and destroys the intro object.
 */
using UnityEngine;
using Assets.Scripts.AddScripts;

public class KaiChang : MonoBehaviour 
{
	public TweenAlpha m_Overlay;
	public UIAnchor m_AnchorLeft;
	private void Start()
	{
		// The left anchor is bound to the shared 2D UI camera.
		m_AnchorLeft.uiCamera = UiCtrl.Instance.m_Camrera2D;
	}
	public void BtnSkipOnclick()
	{
		m_Overlay.enabled = true;
		Invoke("DestroyItself", 1f);
	}

	private void DestroyItself()
	{
		UiCtrl.Instance.AddLoading(EnterGameScene_1);
		Destroy(gameObject);
	}

	private void EnterGameScene_1()
	{
		GameManager.instance.EnterGameScene(1);
	}


}
