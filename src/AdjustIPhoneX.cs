using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 调整iPhoneX上下距离
/// </summary>
public class AdjustIPhoneX : MonoBehaviour
{
    /// <summary>
    /// Set per object in the Inspector.
    /// </summary>
    public bool IsUp = true; // 是否往上偏移

    private void Start()
    {
    }
}
