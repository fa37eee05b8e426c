/// <summary>
/// Choices for an occupied spawn spot: nearest, skip or wait.
/// </summary>
public enum ON_INSTANCE_SPAWN_OCCUPIED {
    NEAREST = 0,
    SKIP    = 1,
    WAIT    = 2
}
