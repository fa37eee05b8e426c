/// <summary>
/// Two-way direction with only forward and back values.
/// </summary>
public enum Dir
{
	Forward,
	Back
}
