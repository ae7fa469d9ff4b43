/// <summary>
/// 敌方弓箭手控制：瞄准玩家并定时射箭
/// </summary>
public class ArcherControl : EnemyAttackControl
{
}
