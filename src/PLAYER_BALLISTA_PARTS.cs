/// <summary>
/// Ballista parts numbered 0 to 3, with NONE as 4.
/// </summary>
public enum PLAYER_BALLISTA_PARTS {
	ARC = 0,
	BODY = 1,
	STRING = 2,
	ARROW = 3,
	NONE = 4
}
