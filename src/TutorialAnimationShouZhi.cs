/*
 * Shows and hides a hand object, found by name under the screen, that carries a TweenPosition.
 * Awake caches that component once through LoadComponents. Show and Hide only switch the object's
 * active state after the base class has done its own part; no timers or states are kept here.
 */
using UnityEngine;

public class TutorialAnimationShouZhi : TutorialAnimationBase
{   
    private TweenPosition m_TP_ShouZhi;
    
    //------------------------------------------------------------------------
    //--MonoBehavior functions------------------------------------------------
    //------------------------------------------------------------------------
    public override void Awake() 
    {
        base.Awake();
        LoadComponents();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void OnDestroy()
    {        
        base.OnDestroy();
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }
    
    public override void OnDisable()
    {
        base.OnDisable();
    }
    
    //------------------------------------------------------------------------
    //--Event functions-------------------------------------------------------
    //------------------------------------------------------------------------
    public override void Show()
    {
        base.Show();

        m_TP_ShouZhi.gameObject.SetActive(true);
    }

    public override void Hide()
    {
        base.Hide();

        m_TP_ShouZhi.gameObject.SetActive(false);
    }

    //------------------------------------------------------------------------
    //--Visual functions------------------------------------------------------
    //------------------------------------------------------------------------
    public override void LoadComponents ()
    {
        base.LoadComponents ();

        // Searched for under m_screen after base.LoadComponents. Awake runs this, so m_TP_ShouZhi
        // is set before Show or Hide uses it.
        m_TP_ShouZhi = UnityEx.FindChild (m_screen.transform, "ShouZhiDongHua_JiaoXue", true ).GetComponent<TweenPosition>();
    }
}
