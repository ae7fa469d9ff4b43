/*
 * Runs the reward panel that reveals weapon ids one at a time. Show resets its state, and
 * BoxRewardOpen then calls OpenAnimEnd to show the first id in the large cell. For each id,
 * BoxRewardCell calls CellPlayAnimMiddle to place a small copy in the rows, then CellPlayAnimEnd
 * to move on. After the last id the buttons appear, and half a second later a click closes the
 * panel. A granted rewarded ad appends every id again, so the same loop carries on through the
 * copies.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ZALRIZA;

public class BoxRewardControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the panel that woke most recently.
    /// </summary>
    public static BoxRewardControl Instance { get; private set; }
    public GameObject ContentObj;
    public GameObject CellObj;
    public BoxRewardIcon CellIcon;
    public GameObject CellDownObj;
    public Collider2D Collider2D;
    public GameObject BtnObj;
    public Transform OneBtnTrans;
    public GameObject DoubleBtnObj;
    public BoxCollider2D DoubleBtnBc2D;
    public GameObject DoubleBtnCoverObj;
    public GameObject AllUICoverObj;
    public Camera CameraMain;

    /// <summary>
    /// Pool of small row icons. Show hides them so they can be reused, and the pool grows only when
    /// none is free.
    /// </summary>
    private List<BoxRewardIcon> _cellDownList = new List<BoxRewardIcon>();
    private List<int> _idList;
    private int _index;
    private bool _isBoss; // 是否是BOSS宝箱
    /// <summary>
    /// Close gate. OnClickOne does nothing until this is true, which happens 0.5 s after the last
    /// reveal or when the ad is not granted.
    /// </summary>
    private bool _isPlayEnd;
    /// <summary>
    /// Resting x of the close button, restored while the double option is still offered.
    /// </summary>
    private float _defaultPosX;
    private bool _isUseDouble;

    private void Awake()
    {
        Instance = this;

        CellDownObj.SetActive(false);
        ContentObj.SetActive(false);
        Collider2D.enabled = false;
        AllUICoverObj.SetActive(false);

        _defaultPosX = OneBtnTrans.localPosition.x;
    }

    /// <summary>
    /// The panel keeps the caller's list itself, not a copy, so a granted double appends to that
    /// same list.
    /// </summary>
    public void Show(List<int> idList, bool isBoss)
    {
        _idList = idList;
        _isBoss = isBoss;
        ContentObj.SetActive(true);
        Collider2D.enabled = true;
        CellObj.SetActive(false);

        for (int i = 0; i < _cellDownList.Count; i++)
        {
            _cellDownList[i].gameObject.SetActive(false);
        }

        _index = 0;
        _isPlayEnd = false;
        AllUICoverObj.SetActive(true);
        BtnObj.SetActive(false);

        _isUseDouble = false;
    }

    public void OpenAnimEnd()
    {
        CellObj.SetActive(true);
        CellIcon.SetIcon(_idList[_index]);
    }

    public void CellPlayAnimMiddle()
    {
        BoxRewardIcon cellDown = null;
        // The loop has no break, so it keeps the last inactive entry. A new icon is cloned from
        // the template only when every pooled one is in use.
        for (int i = 0; i < _cellDownList.Count; i++)
        {
            if (_cellDownList[i].gameObject.activeSelf)
            {
                continue;
            }

            cellDown = _cellDownList[i];
        }

        if (!cellDown)
        {
            GameObject cell = Instantiate(CellDownObj, CellDownObj.transform.parent);
            cell.name = "DownCell" + _cellDownList.Count;
            cellDown = cell.GetComponent<BoxRewardIcon>();
            _cellDownList.Add(cellDown);
        }

        cellDown.SetIcon(_idList[_index]);
        cellDown.gameObject.SetActive(true);
        // The first ten are placed 50 apart, and CellPlayAnimEnd shifts them left so the row stays
        // centred: after three ids they sit at -100, 0 and 100. From index 10 on, rows of ten
        // start at -450 in steps of 100, each row 100 lower, so index 13 lands at (-150, -100).
        cellDown.transform.localPosition = _index < 10
            ? new Vector3(_index * 50, 0f)
            : new Vector3(-450 + _index % 10 * 100, _index / 10 * -100);
    }

    /// <summary>
    /// 一个播放动画结束
    /// </summary>
    public void CellPlayAnimEnd()
    {
        // True on the last id. After a granted double the list is longer, so the same call goes on
        // to the copies.
        if (_index >= _idList.Count - 1)
        {
            //所有动画结束
            Debug.Log("播放完毕");
            // Closing opens only 0.5 s later, and OnClickOne ignores clicks made in that window.
            Invoke(nameof(PlayAllEnd), 0.5f);
            BtnObj.SetActive(true);
            // Once the reward is doubled, the double button is hidden and the close button is
            // centred.
            if (_isUseDouble)
            {
                OneBtnTrans.localPosition = Vector3.zero;
                DoubleBtnObj.SetActive(false);
            }
            else
            {
                OneBtnTrans.localPosition = new Vector3(_defaultPosX, 0f, 0f);
                DoubleBtnObj.SetActive(true);
            }
        }
        else
        {
            _index++;
            CellObj.SetActive(false);
            CellObj.SetActive(true);
            CellIcon.SetIcon(_idList[_index]);

            // Only the first row is re-centred. Each visible small icon slides 50 left before the
            // new one is placed at _index * 50.
            if (_index < 10)
            {
                for (int i = 0; i < _cellDownList.Count; i++)
                {
                    if (_cellDownList[i].gameObject.activeSelf)
                    {
                        _cellDownList[i].transform.DOLocalMoveX(_cellDownList[i].transform.localPosition.x - 50f, 0.2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 全部播放结束
    /// </summary>
    private void PlayAllEnd()
    {
        _isPlayEnd = true;
    }

    private void OnClickDouble()
    {
        // Turns off the double button's collider and clears the close gate, so the panel cannot
        // close until the ad result arrives.
        DoubleBtnBc2D.enabled = false;
        _isPlayEnd = false;
        AdsManager.Instance.ShowRewardedInterstitial(ClickAdsGoldCallBack);
    }

    private void ClickAdsGoldCallBack(bool isAward)
    {
        if (isAward)
        {
            BtnObj.SetActive(false);
            _isUseDouble = true;
            // Grants the shown weapons once more, then duplicates the ids for display.
            Singleton<EquipmentDataManager>.Instance.WeaponAddCount(_idList, 1);
            // The count is fixed before the loop because appending grows the list. Without it the
            // loop would never finish.
            //得到两倍的装备
            for (int i = 0, count = _idList.Count; i < count; i++)
            {
                _idList.Add(_idList[i]);
            }

            // _index still points at the old last id, so this call moves on to the first copy.
            CellPlayAnimEnd();
            Singleton<StatsManager>.Instance.LogEvent("AdsShowRewardedBoxRewardDouble");
        }
        else
        {
            // Ad not granted: closing is possible again at once.
            _isPlayEnd = true;
        }
    }

    private void OnClickOne()
    {
        if (!_isPlayEnd)
        {
            return;
        }

        ContentObj.SetActive(false);
        Collider2D.enabled = false;
        AllUICoverObj.SetActive(false);
        // Only a boss chest finishes the level when the panel closes.
        if (_isBoss)
        {
            GameControl.Instance.Success();
        }
    }

    private void Update()
    {
        if (!ContentObj.activeSelf)
        {
            return;
        }

        // Every frame while the panel is open, the double button is covered and its collider is
        // switched off whenever no rewarded ad is loaded.
        bool isLoadAd = AdsManager.Instance.IsLoadRewardedVideoComplete;
        DoubleBtnCoverObj.SetActive(!isLoadAd);
        DoubleBtnBc2D.enabled = isLoadAd;
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }

        Vector3 pos = CameraMain.ScreenToWorldPoint(Input.mousePosition);
        // Any collider within 25 world units of the click counts. One tagged BoxRewardDouble asks
        // for the double reward; anything else, including empty space, counts as a close click.
        Collider2D[] list = Physics2D.OverlapCircleAll(pos, 25f);
        bool isHit = false;
        for (int i = 0, count = list.Length; i < count; i++)
        {
            if (!list[i].gameObject.CompareTag("BoxRewardDouble"))
            {
                continue;
            }

            OnClickDouble();
            isHit = true;
            break;
        }

        if (!isHit)
        {
            OnClickOne();
        }
    }
}
