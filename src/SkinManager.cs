/*
 * Holds the current skin id. Every assignment to SkinId walks the UI and game hierarchies, calls
 * ChangeSkin on each SkinBase found and then shows the matching background. ChangeSkin toggles
 * between skins 1 and 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinManager : MonoBehaviour
{
    public Transform UIParentTrans;
    public Transform GameParentTrans;
    public GameObject BgObj1;
    public GameObject BgObj2;

    private int _skinId = 2;

    public static SkinManager Instance
    {
        private set;
        get;
    }

    private void Awake()
    {
        Instance = this;
    }

    public void ChangeSkin()
    {
        // Toggle: 2 becomes 1, and any other value becomes 2.
        SkinId = _skinId == 2 ? 1 : 2;
    }

    /// <summary>
    /// 皮肤ID
    /// </summary>
    public int SkinId
    {
        get
        {
            return _skinId;
        }
        set
        {
            _skinId = value;

            // The list is rebuilt on each assignment, so skin components added since the last
            // change are included.
            List<SkinBase> list = new List<SkinBase>();
            GetSelfComponent<SkinBase>(UIParentTrans, list);
            GetSelfComponent<SkinBase>(GameParentTrans, list);
            foreach (var item in list)
            {
                item.ChangeSkin();
            }

            if (_skinId == 1)
            {
                BgObj1.SetActive(true);
                BgObj2.SetActive(false);
            }
            else
            {
                BgObj1.SetActive(false);
                BgObj2.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 获取子对象上的指定组件
    /// </summary>
    public static void GetSelfComponent<T>(Transform tran, List<T> tList) where  T : Component
    {
        var count = tran.childCount;
        if (count <= 0)
        {
            return;
        }

        // Depth-first over descendants only, so the starting transform's own component is not
        // collected, and GetComponent adds at most one T per object. Inactive children are visited
        // too; their ChangeSkin returns early if their Start never ran.
        for (int i = 0; i < count; i++)
        {
            var t = tran.GetChild(i);
            var com = t.GetComponent<T>();
            if (null != com)
            {
                tList.Add(com);
            }
            GetSelfComponent(t, tList);
        }
    }
}
