/*
 * Panel nested inside a MenuScreen whose buttons forward clicks to the parent screen's OnClick.
 * Awake registers it with m_parentScreen, which must already be assigned, and then hides it. From
 * then on, the parent's Show and Hide drive it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel))]
public class MenuSubScreen : MonoBehaviour
{
	public	MenuScreen	m_parentScreen;
	
	protected UIPanel m_panel;

    public virtual void Awake()
    {
        m_panel = GetComponent<UIPanel>();

        List<MonoBehaviour> buttons = new List<MonoBehaviour>();
        buttons.AddRange(GetComponentsInChildren<UIButton>());
        buttons.AddRange(GetComponentsInChildren<UIImageButton>());
        foreach (MonoBehaviour button in buttons)
        {
            // Only the first UIButtonMessage is retargeted; any further ones on the button are
            // left as they are.
            UIButtonMessage uiButtonMessage = button.gameObject.GetComponent<UIButtonMessage>();
            
            if (uiButtonMessage == null)
            {
                uiButtonMessage = button.gameObject.AddComponent < UIButtonMessage > ();
            }
            
            uiButtonMessage.target			= m_parentScreen.gameObject;
            uiButtonMessage.trigger			= UIButtonMessage.Trigger.OnClick;
            uiButtonMessage.functionName	= "OnClick";
        }

        m_parentScreen.RegisterSubScreen(gameObject.name, this);

        Hide();
    }

    public virtual void Start()
    {
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Show()
    {
        // Only z changes: -50.5 puts it just in front of a shown parent at -50.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -50.5f);

        NGUITools.SetActive(gameObject, true);

        // This object needs a UIDraggablePanel; its scroll position is reset on every show.
        GetComponent<UIDraggablePanel>().ResetPosition();
		m_panel.Refresh();
    }

    public virtual void Hide()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 500);

        NGUITools.SetActive(gameObject, false);
        m_panel.Refresh();
    }
}
