/*
 * Fits one random helmet or shield onto an enemy's matching mount, using an id from 1 to the total
 * count of that item.
 */
using UnityEngine;
using ZALRIZA;

public class EnemyEquipmentControl : MonoBehaviour
{
    public Transform HelmetTrans;
    public Transform ShieldTrans;

    public void AddHelmet()
    {
        int count = Singleton<EquipmentDataManager>.Instance.TotalHelmetCount;
        // Helmet ids are 1-based. Random.Range with int bounds excludes count, so the id runs
        // from 1 to count.
        int id = Random.Range(0, count)+1;

        GameObject obj = EquipmentResManager.Instance.GetHelmet(id);
        GameObject helmetObj = GameObject.Instantiate(obj, HelmetTrans);
        helmetObj.GetComponent<Helmet>().SetHitCount(1, false);
    }
    
    public void AddShield()
    {
        int count = Singleton<EquipmentDataManager>.Instance.TotalShieldCount;
        // Same 1-based range as helmets: with 4 shields the id is 1, 2, 3 or 4.
        int id = Random.Range(0, count)+1;

        GameObject obj = EquipmentResManager.Instance.GetShield(id);
        GameObject shieldObj = GameObject.Instantiate(obj, ShieldTrans);
        shieldObj.GetComponent<Shield>().SetHitCount(1, false);
    }
}
