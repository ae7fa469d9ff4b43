/*
 * Creates the equipment-received view and up to two gold particle effects on first use, then
 * reuses them. Each prefab is loaded from Resources only when its cached reference is missing or
 * destroyed, because Unity's object null check treats destroyed objects as missing.
 */
using UnityEngine;
using DG.Tweening;

public class GetEffectManager : ZALRIZA.Singleton<GetEffectManager>
{
    private EquipmentGetView _view;//获得装备界面

    private GameObject _goldGetEffectObj;//金币获取特效
    private GameObject _goldGetEffectObj2;//金币获取特效2

    /// <summary>
    /// 创建获得装备界面
    /// </summary>
    public void ShowView(int type, int id, int type2 = -1, int id2 = -1)
    {
        // Instantiated under the object named UICanvas the first time, or again if the cached view
        // was destroyed.
        if (!_view)
        {
            GameObject obj = Object.Instantiate(
                Resources.Load<GameObject>("UI/EquipmentGetView"),
                GameObject.Find("UICanvas").transform);
            // The new view starts as the last child, and this moves it to second to last, so it
            // draws above earlier siblings but below the final one.
            obj.transform.SetSiblingIndex(obj.transform.parent.childCount - 2);

            _view = obj.GetComponent<EquipmentGetView>();
        }
        _view.Show(type, id, type2, id2);
    }

    /// <summary>
    /// 显示金币获取特效
    /// </summary>
    public void ShowGoldGetEffect(Vector3 pos, int count = 1)
    {
        if (!_goldGetEffectObj)
        {
            _goldGetEffectObj = Object.Instantiate(Resources.Load<GameObject>("UI/GoldGetEffect"));
        }
        _goldGetEffectObj.transform.position = pos;
        _goldGetEffectObj.SetActive(true);

        // A count above 1 adds a second copy of the same effect at the same position. Its particle
        // systems get a 0.5-second start delay when it is first built, so the second burst follows
        // the first.
        if (count > 1)
        {
            if (!_goldGetEffectObj2)
            {
                _goldGetEffectObj2 = Object.Instantiate(Resources.Load<GameObject>("UI/GoldGetEffect"));
                ParticleSystem[] pss = _goldGetEffectObj2.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0, len = pss.Length; i < len; i++)
                {
                    ParticleSystem.MainModule main = pss[i].main;
                    main.startDelay = 0.5f;
                }
            }

            _goldGetEffectObj2.transform.position = pos;
            _goldGetEffectObj2.SetActive(true);
            
        }
    }
}
