/*
 * Holds one purchasable item's store id, reward type, reward amount and price, set once through
 * the constructor into public fields.
 */
using UnityEngine;

internal class PurchaseReward
{
    public string m_AndroidStoreId;
    public string m_RewardType;
    public int m_Reward;
    public float m_Cost;

    public PurchaseReward ( string androidStoreId, string rewardType, int reward, float cost )
    {
        m_AndroidStoreId = androidStoreId;
        m_RewardType = rewardType;
        m_Reward = reward;
        m_Cost = cost;
    }
}
