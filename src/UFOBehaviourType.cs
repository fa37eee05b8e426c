/// <summary>
/// Six behaviour steps, from ENTER through OPEN, CLOSE, MOVE, IDLE, EXIT.
/// </summary>
public enum UFOBehaviourType
{
	ENTER,
	OPEN,
	CLOSE,
	MOVE,
	IDLE,
	EXIT
}
