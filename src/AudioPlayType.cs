/// <summary>
/// Sounds that AudioManager.PlayAudio picks a source array for.
/// </summary>
public enum AudioPlayType
{
    EnemyBeHitDead,
    PlayerBeHitDead,
    PlayerBeHitNoDead,
    WeaponCreateArrow,
    WeaponCreateFireball,
    WeaponCreateSpear,
    WeaponHitBody,
    WeaponHitHead,
    FireballHit
}
