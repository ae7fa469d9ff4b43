/*
 * Jitters the object around the position saved in Awake: DoShake resets the strength, and each
 * Shake call moves it to a random offset of that radius and then lowers the radius by Damping.
 */
using UnityEngine;

/// <summary>
/// 摄像机震动
/// </summary>
public class CameraShake : MonoBehaviour
{
    // 是否开始震动
    private bool _isStartShake; 

    // 当前震动程度
    private float _curStrength;

    // 初始位置记录
    private Vector3 _recordVec;

    private void Awake()
    {
        _recordVec = transform.position;
    }

    // 指定震动程度
    public float DefaultStrength = 30; 

    // 震动衰减速度
    public float Damping = 2;

    public void DoShake()
    {
        _isStartShake = true;
        _curStrength = DefaultStrength;
    }

    /// <summary>
    /// Shake advances one step per call and nothing here calls it, so its owner drives it, for
    /// example once a frame. With 30 and 2, calls 1 to 16 use radii 30 down to 0 and call 17
    /// restores the position.
    /// </summary>
    public void Shake()
    {
        if (!_isStartShake) return;
        if (_curStrength < 0)
        {
            transform.position = _recordVec;
            _isStartShake = false;
            return;
        }

        transform.position = _recordVec + Random.insideUnitSphere * _curStrength;
        _curStrength -= Damping;
    }
}
