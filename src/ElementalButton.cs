/*
 * Holds a parent Transform, a ZhuanQuan and a UIImageButton together, and the constructor fills
 * all three public fields.
 */
using Assets.Scripts.AddScripts;
using UnityEngine;

public class ElementalButton
{
    public Transform parent;
    public ZhuanQuan cdQuan;
    public UIImageButton button;
    public ElementalButton(Transform parent, ZhuanQuan cdQuan, UIImageButton button)
    {
        this.parent = parent;
        this.cdQuan = cdQuan;
        this.button = button;
    }
}
