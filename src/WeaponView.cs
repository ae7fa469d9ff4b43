/*
 * Builds a scrolling list with one WeaponCell per saved weapon, cloned from the CellObj template
 * and stacked vertically. Init must run before the other methods, since they use the cell list and
 * ScrollRect it fills. While the view is active, FrameUpdate updates every cell and then marks
 * which cells lie inside the visible window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponView : MonoBehaviour
{
    public GameObject CellObj;
    public RectTransform ContentTrans;

    private List<WeaponCell> _cellList = new List<WeaponCell>();
    private ScrollRect _scrollRect;
    public void Init()
    {
        List<WeaponData> weaponList = new List<WeaponData>(ZALRIZA.Singleton<EquipmentDataManager>.Instance.WeaponSaveData.DataList);
        // The list is sorted by ascending config Rare. List.Sort is not stable, so weapons with
        // equal Rare may come in any order.
        weaponList.Sort((left, right) =>
        {
            int leftRare = ZALRIZA.Singleton<EquipmentDataManager>.Instance.GetWeaponConfigData(left.Id).Rare;
            int rightRare = ZALRIZA.Singleton<EquipmentDataManager>.Instance.GetWeaponConfigData(right.Id).Rare;
            return leftRare > rightRare ? 1 : leftRare == rightRare ? 0 : -1;
        });
        Transform parent = CellObj.transform.parent;
        for (int i = 0,  iMax = weaponList.Count; i < iMax; i++)
        {
            GameObject obj = Instantiate(CellObj, parent);
            obj.name = "Cell" + i;
            obj.transform.localPosition = new Vector3(10, -10 - i * 232);
            WeaponCell weaponCell = obj.GetComponent<WeaponCell>();
            weaponCell.Init(weaponList[i]);
            _cellList.Add(weaponCell);
        }
        CellObj.SetActive(false);
        // Content height runs to the last cell's bottom edge plus a margin. With three cells the
        // last y is -474, giving 474+222+5 = 701.
        ContentTrans.sizeDelta = new Vector2(ContentTrans.sizeDelta.x, -_cellList[_cellList.Count - 1].transform.localPosition.y + 222 + 5);
        _scrollRect = GetComponent<ScrollRect>();
    }
    public void RefreshView()
    {
        for (int i = 0, iMax = _cellList.Count; i < iMax; i++)
        {
            _cellList[i].RefreshView();
        }
    }
    public void Show()
    {
        gameObject.SetActive(true);
        for (int i = 0, iMax = _cellList.Count; i < iMax; i++)
        {
            _cellList[i].ResetSome();
        }
    }
    public void SetStartPos()
    {
        _scrollRect.verticalNormalizedPosition = 1;
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void FrameUpdate()
    {
        if (!gameObject.activeSelf)
            return;

        for (int i = 0, iMax = _cellList.Count; i < iMax; i++)
        {
            _cellList[i].FrameUpdate();
        }
        JudgeCellLooked();
    }
    private void JudgeCellLooked()
    {
        float viewLimitHeight = AdjustScreenControl.TrueHeight - 307;
        float posY = ContentTrans.localPosition.y;
        // Cells sit 232 apart. For example, with a window of 920 and a scroll of 500, minCount is
        // 2 and maxCount is ceil(1420/232) = 7, so cells 2 to 6 count as looked.
        int maxCount = Mathf.CeilToInt((viewLimitHeight + posY) / 232);
        int minCount = (int) (posY / 232);
        for (int i = 0, iMax = _cellList.Count; i < iMax; i++)
        {
            _cellList[i].SetIsLooked(i >= minCount && i < maxCount);
        }
    }
    public WeaponCell GetWeaponCell(int index)
    {
        return _cellList[index];
    }
}
