/// <summary>
/// Swordman角色：不瞄准也不投掷，靠 SwordmanAttack 近身攻击
/// </summary>
public class SwordmanRole : RoleBase
{
    private void Awake()
    {
        _hp = _maxHp = 100;
        // Calls SetStatus() with no argument, so the role starts alive with kinematic ragdoll
        // bodies following the animator.
        SetStatus();
    }

    public override void RotateUpperBody(float angle)
    {
    }

    public override void SetUpperBodyAngle(float angle)
    {
    }

    public override void Attack(bool isPlayer, float force)
    {
    }
}
