/*
 * Menu screen that passes every lifecycle call to MenuScreen. On click, it goes back to the
 * previous menu if the pressed button is named ButtonBack.
 */
using UnityEngine;

public class ScreenNew : MenuScreen {

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Show(string param)
    {
        base.Show(param);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnClick(GameObject button)
    {
        base.OnClick(button);
        // Buttons are matched by GameObject name, so renaming the button breaks this branch.
        if (button.name == "ButtonBack")
        {
            m_menuManager.Back();
        }
        else if (button.name == "你的按钮名")
        {
        }
    }
}
