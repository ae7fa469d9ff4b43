/*
 * Spear variant that spins at a constant rate until it strikes, instead of facing its velocity,
 * making one full turn every TimeCircle seconds.
 */
using UnityEngine;

public class WeaponSpearRotate : WeaponSpear
{
    Vector3 _eulerAngle = Vector3.zero;
    public bool IsClockwise;
    public float TimeCircle = 2;
    float _speed = -1;
    protected override void OnUpdate()
    {
        if (_isAttack)
        {
            return;
        }

        if (_speed < 0)
        {
            // Computed once on first use: a TimeCircle of 2 gives 180 degrees per second.
            _speed = 360 / TimeCircle;
        }

        if (IsClockwise)
        {
            _eulerAngle.z -= _speed * Time.deltaTime;
            // Wrapping by 360 keeps the stored angle within one turn in either direction.
            if (_eulerAngle.z < -360)
            {
                _eulerAngle.z += 360;
            }
            transform.localEulerAngles = _eulerAngle;
        }
        else
        {
            _eulerAngle.z += _speed * Time.deltaTime;
            if (_eulerAngle.z > 360)
            {
                _eulerAngle.z -= 360;
            }
            transform.localEulerAngles = _eulerAngle;
        }
    }
}
