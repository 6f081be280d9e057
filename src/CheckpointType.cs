/// <summary>
/// Kind of a level: how it is won (the last partition, the boss, guarding or destroying towers).
/// EBoss is also the small type a boss monster carries.
/// </summary>
public enum CheckpointType
{
    ENormal = 0,
    EBoss = 1,
    EGuardTower = 2,
    EDestroyTower = 3,
}
