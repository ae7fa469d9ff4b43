using System;
using UnityEngine;

/// <summary>
/// The swordman's blade. Once SwordmanControl lets it attack, the first touch of the player lands
/// one blow: a shield takes it if the player has one, otherwise the player loses hp.
/// </summary>
public class SwordmanAttack : MonoBehaviour
{
    [NonSerialized]
    public bool IsCanAttack;

    /// <summary>
    /// 剑的伤害
    /// </summary>
    private const int _Damage = 100;

    private RoleBase _role;

    public void SetControl(SwordmanControl control)
    {
        _role = control.GetComponent<RoleBase>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!IsCanAttack || _role.IsDead || !GameControl.Instance.IsStart)
        {
            return;
        }
        PlayerControl player = other.GetComponentInParent<PlayerControl>();
        if (!player || player.IsDead)
        {
            return;
        }

        IsCanAttack = false;
        if (player.IsHasShield)
        {
            player.HitShield();
            return;
        }

        RoleBase playerRole = player.GetComponent<RoleBase>();
        if (playerRole.Hit(_Damage))
        {
            playerRole.SetStatus(true);
            GameControl.Instance.Fail();
        }
        else
        {
            AudioManager.Instance.PlayAudio(AudioPlayType.PlayerBeHitNoDead);
        }
    }
}
