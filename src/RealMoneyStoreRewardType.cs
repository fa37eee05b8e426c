/// <summary>
/// Three store reward kinds: gold, crystals or a coin doubler.
/// </summary>
public enum RealMoneyStoreRewardType
{
	GOLD,
	CRYSTALS,
	COIN_DOUBLER
}
