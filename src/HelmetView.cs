/*
 * Builds the scrolling list of helmet cells, one per saved helmet entry, by cloning a template
 * cell at 232-unit steps and sizing the content to fit. Each frame while active it works out which
 * rows fall inside the visible area and tells each cell whether it is being looked at.
 */
using System.Collections.Generic;

using UnityEngine;

public class HelmetView : MonoBehaviour
{
    public GameObject CellObj;
    public RectTransform ContentTrans;

    private List<HelmetCell> _cellList = new List<HelmetCell>();

    public void Init()
    {
        List<HelmetData> helmetDataList = EquipmentDataManager.Instance.HelmetSaveData.DataList;
        Transform parent = CellObj.transform.parent;

        for (int i = 0, i_max = helmetDataList.Count; i < i_max; i++)
        {
            GameObject cellObj = Instantiate(CellObj, parent);
            cellObj.name = "Cell" + i;
            // Rows are 232 units apart: row 0 at y -10, row 1 at -242, row 2 at -474.
            cellObj.transform.localPosition = new Vector3(10, -10 - i * 232);

            HelmetCell cell = cellObj.GetComponent<HelmetCell>();
            cell.Init(helmetDataList[i]);

            _cellList.Add(cell);
        }
        // The template is hidden after cloning so that only the clones show.
        CellObj.SetActive(false);

        // Height reaches past the last row by 222 + 5; with three rows it is 474 + 227 = 701.
        ContentTrans.sizeDelta = new Vector2(ContentTrans.sizeDelta.x, -_cellList[_cellList.Count - 1].transform.localPosition.y + 222 + 5);
    }

    public void RefreshView()
    {
        for (int i = 0, i_max = _cellList.Count; i < i_max; i++)
        {
            _cellList[i].RefreshView();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);

        for (int i = 0, i_max = _cellList.Count; i < i_max; i++)
        {
            _cellList[i].ResetSome();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void FrameUpdate()
    {
        if (!gameObject.activeSelf)
            return;

        JudgeCellLooked();
    }

    private void JudgeCellLooked()
    {
        // Visible height is the screen height minus 307, and pos is how far the content has
        // scrolled up.
        float showHeight = AdjustScreenControl.TrueHeight - 307;
        float pos = ContentTrans.localPosition.y;
        // Example: scrolled 500 with 1000 visible gives startIndex 2 and endIndex ceil(1500 / 232)
        // = 7, so rows 2 to 6 count as looked at.
        int endIndex = Mathf.CeilToInt((showHeight + pos) / 232);
        int startIndex = (int)(pos / 232);
        for (int i = 0, i_max = _cellList.Count; i < i_max; i++)
        {
            _cellList[i].SetIsLooked(i >= startIndex && i < endIndex);
        }
    }
}
