using UnityEngine;

/// <summary>
/// 武器基类
/// </summary>
public abstract class WeaponBase : MonoBehaviour
{
}
