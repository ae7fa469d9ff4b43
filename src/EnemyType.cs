/// <summary>
/// Enemy kinds, in the order of DataManager's spawn bands; boss rows cast their Type column to it.
/// </summary>
public enum EnemyType
{
    Archer,
    Caster,
    Swordman,
    ArcherHelmet,
    CasterHelmet,
    Fireball,
    CasterShield,
    SwordmanShield,
    CasterHelmetShield,
    FireballFlicker
}
