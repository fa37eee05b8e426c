namespace AnimationOrTween
{
	/// <summary>
	/// What happens to the target if it was disabled when the tween is activated.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}
}
