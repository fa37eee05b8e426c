/// <summary>
/// Three fallback choices, wait, nearest or skip, numbered 0 to 2.
/// </summary>
public enum BEHAVIOUR_FAIL {
    WAIT    = 0,
    NEAREST = 1,
    SKIP    = 2
}
