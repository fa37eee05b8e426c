namespace AnimationOrTween
{
	/// <summary>
	/// What happens to the target after the tween is finished.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
