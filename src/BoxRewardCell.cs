/*
 * Forwards the middle and the end of one reveal to the reward panel, which places a small icon and
 * then advances.
 */
using UnityEngine;

public class BoxRewardCell : MonoBehaviour
{
    public BoxRewardControl BoxRewardContrl;

    /// <summary>
    /// 播放动画结束
    /// </summary>
    public void PlayAnimEnd()
    {
        BoxRewardContrl.CellPlayAnimEnd();
    }

    public void PlayAnimMiddle()
    {
        BoxRewardContrl.CellPlayAnimMiddle();
    }
}
