/*
 * Hides its own GameObject AutoTime seconds after each enable; deactivating the object stops the
 * coroutine, so each re-enable restarts the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoActiveFalse : MonoBehaviour
{
    [Header("自动隐藏时长(秒)")]
    public float AutoTime;

    private void OnEnable()
    {
        StartCoroutine(AutoFalse());
    }

    IEnumerator AutoFalse()
    {
        yield return new WaitForSeconds(AutoTime);
        gameObject.SetActive(false);
    }
}
