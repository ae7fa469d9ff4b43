/*
 * Deals 10 damage once per second for five ticks after SetEffect, then deactivates itself. A tick
 * that kills adds gold and the defeat count and reports the death.
 */
using UnityEngine;
using ZALRIZA;


public class WeaponEffect2Poison : MonoBehaviour
{
    private float _effectTime;
    private RoleBase _roleBase;
    private int _effectCount;
    private bool _isEffecting;
    public void SetEffect(RoleBase roleBase)
    {
        _roleBase = roleBase;
        _effectTime = Time.time;
        _effectCount = 0;
        _isEffecting = true;
    }

    private void Update()
    {
        if (!_isEffecting)
        {
            return;
        }
        if (Time.time - _effectTime < 1f)
        {
            return;
        }
        if (!_roleBase.IsDead && _roleBase.Hit(10))
        {
            Singleton<DataManager>.Instance.HitDeadAddGold(1, 1);
            Singleton<DataManager>.Instance.AddEnemyCountDefeat();
            _roleBase.SetStatus(true);
            Singleton<EnemyManager>.Instance.Dead(_roleBase);
        }

        // Adding exactly 1 keeps ticks at SetEffect time plus 1, 2, 3, 4 and 5 s even when frames
        // run late. A dead role still uses up ticks.
        _effectTime += 1f;
        _effectCount++;
        if (_effectCount >= 5)
        {
            gameObject.SetActive(false);
            _isEffecting = false;
        }

    }
}
