/*
 * Handles a click on the boss treasure chest. Unless the click landed on UI, it picks weapon ids,
 * hands them to the reward panel and hides the chest. Show drops the chest in from 100 units above
 * while it grows from zero scale.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 宝箱boss控制器
/// </summary>
public class BoxBossControl : MonoBehaviour
{
    private void OnMouseUpAsButton()
    {
        if (Singleton<JudgeClickUI>.Instance.IsClickUI())
        {
            return;
        }
        List<int> list;
        // 入门指引时
        if (Singleton<DataManager>.Instance.Level == 2)
        {
            // 固定只给到剑
            list = new List<int>{2};
            // 直接赋予剑
            Singleton<EquipmentDataManager>.Instance.WeaponAddCount(list, 1);
        }
        else
        {
            // Rarity grows with level and is truncated: level 10 gives 1.6 → 1, level 50 gives 2.0
            // → 2, and level 150 or higher gives 3 after the cap.
            int rare = (int)(1.5f + Singleton<DataManager>.Instance.Level * 0.01f);
            rare = rare > 3 ? 3 : rare;
            list = Singleton<EquipmentDataManager>.Instance.GetWeaponOpenBox(rare, 1);
        }

        BoxRewardControl.Instance.Show(list, true);
        Hide();
    }

    public void Show(Vector3 pos)
    {
        gameObject.SetActive(true);
        pos.y += 100f;
        transform.position = pos;
        transform.DOMoveY(pos.y - 100f, 0.4f);
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, 0.4f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
