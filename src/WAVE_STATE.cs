/// <summary>
/// Four wave phases numbered 0 to 3, from enqueued to finished spawning.
/// </summary>
public enum WAVE_STATE {
    ENQUEUED        = 0,
    SPAWNING        = 1,
    WAITING_FINISHED = 2,
    FINISHED_SPAWNING = 3
}
