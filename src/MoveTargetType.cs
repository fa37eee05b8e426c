/// <summary>
/// Target kinds: a point, a relative move, or undefined.
/// </summary>
public enum MoveTargetType
{
    POINT,
    RELATIVE,
    UNDEFINED
}
