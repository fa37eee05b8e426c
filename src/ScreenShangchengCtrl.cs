/*
 * Runs the shop screen. Escape and the return button go back, and six option buttons pass fixed
 * argument sets to ConnectEclipseCtrl.Instance.BuyThings. BuyJiangbei and BuyGold add an amount to
 * the stored PlayerData total and refresh the matching display through UiCtrl; Start publishes the
 * screen through the static Instance.
 */
using UnityEngine;
using Assets.Scripts.AddScripts;

public class ScreenShangchengCtrl : MenuScreen
{
    public static ScreenShangchengCtrl Instance;

    /// <summary>
    /// The first enable and disable cycle skips the background and music setup; the first OnDisable
    /// clears this flag.
    /// </summary>
    private bool _isFirst = true;
    public override void Start()
    {
        base.Start();
        Instance = this;
    }

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_menuManager.Back();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        
        if (!_isFirst)
        {
            GameManager.instance.m_music.Play(MusicManager.Track.MENU);
            UiCtrl.Instance.ShowAllBg(false, transform);
            // After the shared background is shown, the add-coin button is hidden on this screen.
            UiCtrl.Instance.HiddenAddCoinBtn();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (!_isFirst)
        {
            UiCtrl.Instance.DestoryAllBg();
        }
        else
        {
            _isFirst = false;
        }
    }

    public override void OnClick(GameObject button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "BtnReturn":
                m_menuManager.Back();
                break;
            case "BtnXuanxiang1":
                // Each option differs only in the arguments passed to BuyThings.
                ConnectEclipseCtrl.Instance.BuyThings(0, 5, 1, false);
                break;

            case "BtnXuanxiang2":
				ConnectEclipseCtrl.Instance.BuyThings(1, 5000, 1, false);
                break;
            case "BtnXuanxiang3":
				ConnectEclipseCtrl.Instance.BuyThings(1, 11000, 2, false);   
                break;
            case "BtnXuanxiang4":
				ConnectEclipseCtrl.Instance.BuyThings(1, 30000, 5, false);
                break;
            case "BtnXuanxiang5":
				ConnectEclipseCtrl.Instance.BuyThings(1, 65000, 10, false);
                break;
            case "BtnXuanxiang6":
                ConnectEclipseCtrl.Instance.BuyThings(1, 240000, 30, false);
                break;
        }
    }

    /// <summary>
    /// Adds to the stored count and then pushes the new total to the display; a negative amount
    /// would lower it.
    /// </summary>
    public void BuyJiangbei(int jiangbei)
    {
        PlayerData.m_JiangBeiShu = PlayerData.m_JiangBeiShu + jiangbei;
        UiCtrl.Instance.SetJiangbeis(PlayerData.m_JiangBeiShu);
    }

    public void BuyGold(int gold)
    {
        // The new balance is written to PlayerData before the coin label is refreshed, so the
        // display shows the stored value.
        PlayerData.m_currencyGold = PlayerData.m_currencyGold + gold;
        UiCtrl.Instance.SetCoins(PlayerData.m_currencyGold);
    }
}
