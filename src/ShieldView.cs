/*
 * Builds the scrolling list of shield cells plus a panel that buys a random shield. Init clones a
 * template cell once per saved shield, stacks the clones 232 units apart below the panel and sizes
 * the scroll content to fit. OnClickBuy spends a fixed price and picks a shield the player does
 * not own, weighted by config. It hides the panel and shifts the cells up once every shield is
 * owned, then scrolls to the won shield and plays that cell's unlock animation.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ShieldView : MonoBehaviour
{
    public Image BuyBgImg;
    public TextMeshProUGUI TitleTxt, TitleTxt2, GoldTxt;
    public GameObject CoinIconCanObj, CoinIconNoObj;
    public Button BuyBtn;

    public GameObject CellObj;
    public RectTransform ContentTrans;
    public ScrollRect ScrollRect;

    private List<ShieldCell> _cellList = new List<ShieldCell>();

    /// <summary>
    /// Fixed gold price of one random shield from the purchase panel.
    /// </summary>
    private const int _BuyNeedGold = 3000;

    public void Init()
    {
        GoldTxt.text = _BuyNeedGold.ToString();
        int upItemY;
        if (EquipmentDataManager.Instance.IsAllShieldGot)
        {
            BuyBgImg.gameObject.SetActive(false);
            // With the panel hidden, the first cell sits near the top; otherwise it sits 232 lower
            // (−242 instead of −10) to leave room for the panel.
            upItemY = -10;
        }
        else
        {
            BuyBgImg.gameObject.SetActive(true);
            upItemY = -242;
        }
        var dataList = EquipmentDataManager.Instance.ShieldSaveData.DataList;
        var parent = CellObj.transform.parent;
        for (int i = 0, length = dataList.Count; i < length; i++)
        {
            var cell = Instantiate(CellObj, parent);
            cell.name = "Cell" + i;
            // Each cell is 232 below the one before it: with the panel shown, cell 0 is at y −242
            // and cell 1 at −474.
            cell.transform.localPosition = new Vector3(10, upItemY - i * 232);
            var shieldCell = cell.GetComponent<ShieldCell>();
            shieldCell.Init(dataList[i]);
            _cellList.Add(shieldCell);
        }
        // The template is hidden after cloning so only the clones show.
        CellObj.SetActive(false);
        // Content height is the last cell's depth plus 227; for example, 10 shields with the panel
        // shown give 242 + 9·232 + 227 = 2557.
        ContentTrans.sizeDelta = new Vector2(ContentTrans.sizeDelta.x, -_cellList[_cellList.Count - 1].transform.localPosition.y + 222 + 5);
    }

    public void RefreshBuyCell()
    {
        // Does nothing once the panel is hidden, which happens when every shield is owned.
        if (!BuyBgImg.gameObject.activeSelf)
        {
            return;
        }
        if (DataManager.Instance.Gold >= _BuyNeedGold)
        {
            BuyBgImg.color = new Color(0.6313726f, 0.52156866f, 0.7529412f);
            var color = Color.white;
            TitleTxt.color = color;
            TitleTxt2.color = color;
            GoldTxt.color = color;
            CoinIconCanObj.SetActive(true);
            CoinIconNoObj.SetActive(false);
            BuyBtn.enabled = true;
        }
        else
        {
            BuyBgImg.color = new Color(0.64705884f, 0.5568628f, 0.6509804f);
            var color = new Color(0.75686276f, 0.75686276f, 0.75686276f);
            TitleTxt.color = color;
            TitleTxt2.color = color;
            GoldTxt.color = color;
            CoinIconCanObj.SetActive(false);
            CoinIconNoObj.SetActive(true);
            BuyBtn.enabled = false;
        }
    }

    public void RefreshView()
    {
        for (int i = 0, length = _cellList.Count; i < length; i++)
        {
            _cellList[i].RefreshView();
        }
    }

    private void RefreshBuyCellVisible()
    {
        // Acts only when every shield is owned: it hides the panel, moves each cell up by the 232
        // units the panel took and shrinks the content by the same amount.
        if (!EquipmentDataManager.Instance.IsAllShieldGot)
        {
            return;
        }
        BuyBgImg.gameObject.SetActive(false);
        for (int i = 0, length = _cellList.Count; i < length; i++)
        {
            var pos = _cellList[i].transform.localPosition;
            pos.y += 232;
            _cellList[i].transform.localPosition = pos;
        }
        ContentTrans.sizeDelta = new Vector2(ContentTrans.sizeDelta.x, ContentTrans.sizeDelta.y - 232);
    }

    public void OnClickBuy()
    {
        if (DataManager.Instance.Gold < _BuyNeedGold)
        {
            RefreshBuyCell();
            return;
        }
        var notGotIdList = EquipmentDataManager.Instance.ShieldNotGotIdList;
        // With no shield left to win, no gold is taken and the panel is only hidden.
        if (notGotIdList.Count <= 0)
        {
            RefreshBuyCellVisible();
            return;
        }
        var id = GetRandomShield(notGotIdList);
        // The id is drawn before gold is spent, and the count is raised before
        // RefreshBuyCellVisible so that call sees the new ownership.
        DataManager.Instance.ChangeGold(-_BuyNeedGold);
        EquipmentView.Instance.RefreshGold();
        EquipmentDataManager.Instance.ShieldAddCount(id, 1);
        RefreshBuyCellVisible();
        //执行动画
        var singleHeight = AdjustScreenControl.TrueHeight - 297;
        var heightSub = ContentTrans.sizeDelta.y - singleHeight;
        var index = BuyBgImg.gameObject.activeSelf ? 1 : 2;
        var normalizedValue = Mathf.Clamp01(1f - ((id - index) * 232) / heightSub);
        ScrollRect.DOVerticalNormalizedPos(normalizedValue, 0.5f).onComplete = () =>
        {
            // The unlock animation plays only after the scroll finishes, on the cell at index id −
            // 1.
            _cellList[id - 1].PlayUnlockAnim();
        };
    }

    /// <summary>
    /// Weighted pick: each id owns a stretch of the range [0, sum) as long as its weight. Example:
    /// weights 3, 1 and 6 give stretches 0–2, 3 and 4–9, so a draw of 3 returns the second id.
    /// </summary>
    private int GetRandomShield(List<int> idList)
    {
        //当前剩余盾牌id的权重列表
        var weightList = new List<int>();
        var sumWeight = 0;
        for (int i = 0, length = idList.Count; i < length; i++)
        {
            var weight = EquipmentDataManager.Instance.GetShieldConfigData(idList[i]).Weight;
            weightList.Add(weight);
            sumWeight += weight;
        }
        //获得随机id
        var randomNum = Random.Range(0, sumWeight);
        var firstNum = 0;
        for (int i = 0, length = idList.Count; i < length; i++)
        {
            var nextNum = firstNum + weightList[i];
            if (randomNum >= firstNum && randomNum < nextNum)
            {
                return idList[i];
            }

            firstNum = nextNum;
        }
        // Reached when no stretch matches, for example when all weights sum to 0; the first id is
        // returned.
        Debug.LogError("盾牌随机Error");
        return idList[0];
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
