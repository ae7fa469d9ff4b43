/*
 * Forces a fixed world rotation each LateUpdate, so the parent's turning never shows.
 */
using UnityEngine;

/// <summary>
/// 安武器角度旋转，保持不动
/// </summary>
public class WeaponEffect2KeepRotate : MonoBehaviour
{
    void LateUpdate()
    {
        transform.eulerAngles = _rotate;
    }
    Vector3 _rotate = new Vector3(-90, 0, 0);
}
