/*
 * Protective cover that grows in over 0.2 s. It lasts 5 s or until it blocks one fireball or enemy
 * weapon, which it destroys too.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 保护盾的脚本
/// </summary>
public class WeaponEffect8ProtectiveCover : MonoBehaviour
{
    private float _time;
    private void Start()
    {
        _time = Time.time;
        transform.localScale = Vector3.zero;
        transform.DOScale(1,0.2f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!other.gameObject.CompareTag("Fireball") && !other.gameObject.CompareTag("WeaponEnemy"))
        {
            return;
        }
        Destroy(other.gameObject);
        DestroyThis();
    }

    private void Update()
    {
        if(Time.time - _time > 5)
        {
            DestroyThis();
        }
    }

    private void DestroyThis()
    {
        // The collider goes off first, so nothing else is blocked during the 0.5 s fade and
        // removal.
        GetComponent<Collider2D>().enabled = false;
        GetComponent<SpriteRenderer>().DOFade(0, 0.3f);
        Destroy(gameObject,0.5f);
    }
}
