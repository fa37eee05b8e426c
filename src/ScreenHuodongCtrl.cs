/*
 * Shows the events screen and its one-time starter gift panel. A saved Xinshoulibao flag of 1
 * makes Start destroy the panel; otherwise it stays hidden until Show receives the xinshoulibao
 * parameter. Claiming it destroys the panel, saves the flag as 1 and returns to the previous
 * screen, so it does not appear again.
 */
using UnityEngine;
using Assets.Scripts.AddScripts;



public class ScreenHuodongCtrl : MenuScreen
{
    //新手礼包
    public GameObject XinshoulibaoGO;

    public static ScreenHuodongCtrl Instance;

    public override void Start()
    {
        base.Start();

        Instance = this;

        // GetInt yields 0 for a key never saved, so a new player keeps the panel.
        if (PlayerPrefs.GetInt("Xinshoulibao") == 1)
        {
            Destroy(XinshoulibaoGO);
        }
        else
        {
            if (XinshoulibaoGO != null)
            {
                XinshoulibaoGO.SetActive(false);
            }
        }

    }

    public override void Show(string param = null)
    {
        base.Show(param);
        if (param == "xinshoulibao")
        {
            ShowXinshoulibao();
        }
    }

    //进入新手礼包界面
    private void ShowXinshoulibao()
    {
        if (PlayerPrefs.GetInt("Xinshoulibao") != 1)
        {
            // Unity objects compare equal to null once destroyed, so this guard also covers a
            // panel already claimed in this session.
            if (XinshoulibaoGO != null)
            {
                XinshoulibaoGO.SetActive(true);
                UiCtrl.Instance.ShowAllBg(true, transform.FindChild("xinshoulibao"));
            }
        }
    }

    public override void OnClick(GameObject button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "BtnXinshoulibao":
                print("领取新手礼包");
                //新手礼包按钮点击
                Destroy(XinshoulibaoGO);
                // The flag is written right after the panel is destroyed, so later Start and Show
                // calls skip it.
                PlayerPrefs.SetInt("Xinshoulibao", 1);
                m_menuManager.Back();
                
                break;

            default:
                break;
        }
    }
}
