/*
 * Keeps one persistent menu manager that maps screen names to MenuScreen objects and tracks
 * navigation as a stack of names whose top is the visible screen. Screens register themselves.
 * SetScreen hides the top, shows the target and pushes it, while Back pops and reshows the screen
 * underneath. ManualStart picks the first screen and needs the screens registered beforehand.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 菜单管理
/// </summary>
public class MenuManager : MonoBehaviour
{
    public string m_firstScreen;
    public static MenuManager instance;
    /// <summary>
    /// 音乐播放管理
    /// </summary>
    public MusicManager m_musicManager;

	private Dictionary<string, MenuScreen>	m_menuScreens		= new Dictionary<string, MenuScreen>();
	private Stack<string>					m_navigationStack	= new Stack<string>();

	public void Awake()
	{
		
		// A second manager is destroyed at once, so instance keeps the first one.
		if (instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
            DontDestroyOnLoad(gameObject);
			
			instance = this;
		}
	}

	public void Start()
	{
        
    }

    public void ManualStart()
    {
        // An empty birth date sends the player to ScreenFengmian and skips the first-menu event.
        if (PlayerData.m_birthDate == string.Empty)
        {
            SetScreen("ScreenFengmian");
        }
        else
        {
            EventManager.RaiseOnFirstGameMenuDisplayed();
            if (m_firstScreen != string.Empty)
            {
                SetScreen(m_firstScreen);
            }
        }
    }

	public void OnEnable()
	{
	}

	public void OnDisable()
	{
	}

    public void Update()
    {

    }

	public void Register(string name, MenuScreen menuScreen)
	{
		// A duplicate name is ignored, so the first screen registered under it wins.
		if (!m_menuScreens.ContainsKey(name))
		{
			m_menuScreens.Add(name, menuScreen);

		}
	}

	public MenuScreen GetCurrentScreen()
	{
		if (m_navigationStack.Count > 0)
		{
			// Only registered names are ever pushed, so this lookup finds its key.
			return m_menuScreens[m_navigationStack.Peek()];
		}

		return null;
	}

    public MenuScreen GetScreen( string name)
	{
		if (m_menuScreens.ContainsKey(name))
		{
			return  m_menuScreens[name];
		}
		return null;
	}

    public void SetScreen(string name, string param = null, bool resetNavigation = false)
	{
		if (!m_menuScreens.ContainsKey(name))
		{
			if (GameManager.DEBUG_ENABLED)
			{
				Debug.LogError(string.Format("Trying to navigate to an unregsitered screen ('{0}')", name));
			}
		}
		else
		{
			string currentScreenName =  m_navigationStack.Count > 0 ? m_navigationStack.Peek() : null;
			
			if (currentScreenName != null)
			{
				m_menuScreens[currentScreenName].Hide();
			}
			
			m_menuScreens[name].Show(param);
			
			// Clearing before the push leaves the target as the only entry, so a later Back has
			// nothing to return to.
			if (resetNavigation)
			{
				m_navigationStack.Clear();
			}
			
			m_navigationStack.Push(name);
		}
        // This runs even when the requested screen is unregistered.
        Assets.Scripts.AddScripts.ConnectEclipseCtrl.Instance.HiddenBuyTishi();
	}
	
	public void Back(string param = null, bool resetNavigation = false)
	{
		// The last remaining screen is never popped, so Back never empties the stack.
		if (m_navigationStack.Count <= 1)
		{
			if (GameManager.DEBUG_ENABLED)
			{
				Debug.LogError(string.Format("MenuManager::Back() called with an undersized stack ({0} screen in history)", m_navigationStack.Count));
			}
		}
		else
		{
			m_menuScreens[m_navigationStack.Pop()].Hide();
	        Assets.Scripts.AddScripts.ConnectEclipseCtrl.Instance.HiddenBuyTishi();	
			m_menuScreens[m_navigationStack.Peek()].Show(param);
		}
		
		if (resetNavigation && m_navigationStack.Count > 0)
		{
			string currentScreenName = m_navigationStack.Pop();
			m_navigationStack.Clear();
			m_navigationStack.Push(currentScreenName);
		}
	}
	
	public string GetPreviousScreenName()
	{
		if(m_navigationStack.Count > 0)
		{
			// Stack.ToArray lists the top first: after pushing A, B, C the array is [C, B, A], so
			// index 1 is B.
			string[] returnArray = m_navigationStack.ToArray ();
			if (returnArray.Length > 1)
			{
				return returnArray[1];
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}
}
