/*
 * Exposes the most recently awakened component through a static Instance and builds a
 * purchase-success window from a resource prefab, attaching it under a parent the caller supplies.
 */
using UnityEngine;
using System.Collections.Generic;

public class Purchase : MonoBehaviour
{
    public string m_Message;
    private int m_RewardAmount;
    private string m_DataEyeMessage;

    private static Purchase m_Instance;
    public static Purchase Instance
    {
        get
        {
            return m_Instance;
        }
    }

    private List<PurchaseReward> m_RewardList = new List<PurchaseReward>();	

    void Awake()
    {
        // Each Awake overwrites the static reference, so with several copies the last one awakened
        // is the one Instance returns.
        m_Instance = this;
    }
    // Use this for initialization
    void Start()
    {
       
    }

    private void PurchaseSuccess(string m_PayKey) 
    {
       
    }

    private void PurchaseFail(string m_Type)

    {

    }

    //Create buy success window
    public void CreatBuySuccessOsf(Transform m_Parent)
    {
        GameObject o = Instantiate(Resources.Load("Menus/OSFS/BuySuccessOsf")) as GameObject;
        // Setting the parent keeps the world pose, so the local position and scale are reset
        // afterwards to place the window relative to the parent.
        o.transform.parent = m_Parent;
        o.transform.localPosition = new Vector3(0, 0, -400);
        o.transform.localScale = Vector3.one;
    }
    
}
