/*
 * Spawns the boss prefab picked for the current level under a given parent, names the copy "boss"
 * and returns it.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

public class BossManager : Singleton<BossManager>
{
    public GameObject CreateBoss(Transform trans)
    {
        List<BossConfigData> list = BossDataManager.Instance.ConfigDataList;
        // One boss per three levels, wrapping over the config list: with four entries, level 9
        // gives (3 - 1) % 4 = 2.
        int index = (DataManager.Instance.Level / 3 - 1) % list.Count;
        BossConfigData data = list[index];
        GameObject prefab = Resources.Load<GameObject>("Boss/" + data.Id);
        GameObject obj = GameObject.Instantiate(prefab, trans);
        obj.name = "boss";
        return obj;
    }
}
