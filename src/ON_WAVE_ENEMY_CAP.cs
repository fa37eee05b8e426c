/// <summary>
/// Four choices at the wave enemy cap, numbered 0 to 3.
/// </summary>
public enum ON_WAVE_ENEMY_CAP {
    SPAWN   = 0,
    PARTIAL = 1,
    WAIT    = 2,
    SKIP    = 3
}
