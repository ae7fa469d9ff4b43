using UnityEngine;

/// <summary>
/// Fireball mage: Attack only stores the shot; the cast animation's DelayAttack event fires it.
/// </summary>
public class FireballControl : EnemyAttackControl
{
    protected override void Attack()
    {
        base.Attack();
        GetComponent<Animator>().SetTrigger("attack");
    }
}
