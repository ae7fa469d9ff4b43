/// <summary>
/// 敌方施法者控制：瞄准玩家并定时投矛
/// </summary>
public class CasterControl : EnemyAttackControl
{
}
