/*
 * Base behaviour for a full menu panel. Awake rewires every child button to send OnClick, OnPress
 * and OnRelease to this object, and registers the screen with MenuManager under its GameObject
 * name. Start hides the screen until MenuManager shows it. Show and Hide move the panel along z,
 * toggle it active, pass the call to every registered sub-screen and raise EventManager's shown or
 * hidden event. MenuCameraController uses that event to change camera mode.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 菜单屏幕基类
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class MenuScreen : MonoBehaviour
{
    protected MenuManager m_menuManager;
    protected UIPanel m_panel;
	
    protected List<MenuSubScreen>	m_subScreens	= new List<MenuSubScreen>();

    public virtual void Awake()
    {
        m_panel = GetComponent<UIPanel>();
		AttachButtons();
        // A MenuManager must already exist when this Awake runs; otherwise FindObjectOfType
        // returns null and Register fails.
        m_menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;
        m_menuManager.Register(gameObject.name, this);
    }

    public virtual void Start()
    {
        Hide();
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

    public virtual void Show(string param = null)
    {
        // A z of -50 puts the panel in front; Hide parks it at 500.
        transform.localPosition = new Vector3(0f, 0f, -50f);

        NGUITools.SetActive(gameObject, true);

        m_panel.Refresh();

        // This runs after activation so the children's tweeners are found, and it resets them so
        // they replay from the start on every show.
        UITweener[] tweeners = GetComponentsInChildren < UITweener > ();
        foreach (UITweener tweener in tweeners)
        {
            tweener.Reset();
        }

        foreach (MenuSubScreen subScreen in m_subScreens)
        {
            subScreen.Show();
        }

        EventManager.RaiseOnUIMenuShown(this);
    }

    public virtual void Hide()
    {
        transform.localPosition = new Vector3(0f, 0f, 500f);

        foreach (MenuSubScreen subScreen in m_subScreens)
        {
            subScreen.Hide();
        }

        NGUITools.SetActive(gameObject, false);

        m_panel.Refresh();

        EventManager.RaiseOnUIMenuHidden(this);
    }

    public virtual void RegisterSubScreen(string name, MenuSubScreen subScreen)
    {
        m_subScreens.Add(subScreen);
    }

    public virtual void OnClick(GameObject  button)
    {
        EventManager.RaiseOnUIMenuButton(this, button.name);
    }

    protected virtual void SetLabelText(string labelName, string text)
    {
        // Passing true includes inactive labels, so text can be set on hidden sub-screens; every
        // label with that name is changed.
        UILabel[] labels = GetComponentsInChildren<UILabel>(true);

        foreach (UILabel label in labels)
        {
            if (label.name == labelName)
            {
                label.text = text;
            }
        }
    }

	public void AttachButtons()
	{
		List<MonoBehaviour> components = new List<MonoBehaviour>();
		
		components.AddRange(GetComponentsInChildren<UIButton>());
		components.AddRange(GetComponentsInChildren<UIImageButton>());
		
		foreach (MonoBehaviour component in components)
		{
			// Old messages are destroyed first so each button ends with exactly three. A button
			// carrying both UIButton and UIImageButton is visited twice, and the second visit
			// replaces the three from the first.
			UIButtonMessage[] messages = component.gameObject.GetComponents<UIButtonMessage>();
			
			foreach (UIButtonMessage message in messages)
			{
				DestroyImmediate(message);
			}
			
			UIButtonMessage uiButtonMessage;
            
            uiButtonMessage					= component.gameObject.AddComponent < UIButtonMessage > ();
            uiButtonMessage.target			= gameObject;
            uiButtonMessage.trigger			= UIButtonMessage.Trigger.OnClick;
			uiButtonMessage.functionName	= "OnClick";

			uiButtonMessage					= component.gameObject.AddComponent < UIButtonMessage > ();
            uiButtonMessage.target			= gameObject;
            uiButtonMessage.trigger			= UIButtonMessage.Trigger.OnPress;
			uiButtonMessage.functionName	= "OnPress";

            uiButtonMessage					= component.gameObject.AddComponent < UIButtonMessage > ();
            uiButtonMessage.target			= gameObject;
            uiButtonMessage.trigger			= UIButtonMessage.Trigger.OnRelease;
			uiButtonMessage.functionName	= "OnRelease";
		}
	}
}
