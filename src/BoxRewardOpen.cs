/*
 * Forwards the end of the opening to the reward panel, which then shows the first weapon.
 */
using UnityEngine;

public class BoxRewardOpen : MonoBehaviour
{
    public BoxRewardControl BoxRewardContrl;

    /// <summary>
    /// 开启结束
    /// </summary>
    public void OpenAnimEnd()
    {
        BoxRewardContrl.OpenAnimEnd();
    }
}
