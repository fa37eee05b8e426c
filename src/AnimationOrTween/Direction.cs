namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween should play the animation.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
