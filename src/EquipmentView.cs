/*
 * Drives the equipment panel that slides in over either the start screen or the play screen and
 * hosts four tabbed sub-panels: helmet, weapon, shield and gift. Show records which screen opened
 * it, slides the content in, then pops the close button and, on level 3 from the play screen
 * without weapon 2 equipped, moves the first weapon cell's equip button under a guide object;
 * JudgeHideGuide puts it back. While shown, Update drives the sub-panels' per-frame work and the
 * tab badges. Hide slides the content out and hands control back to the screen that opened it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class EquipmentView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this object wakes; the cells and GiftView reach the panel
    /// only through it.
    /// </summary>
    public static EquipmentView Instance { get; private set; }


    [Header("外界引用")]
    public RectTransform ContentTrans;
    public WeaponView WeaponView;
    public ShieldView ShieldView;
    public HelmetView HelmetView;
    public GiftView GiftView;
    public TextMeshProUGUI GoldTxt;
    public GameObject[] ToggleSelectObjArray;
    public GameObject[] ToggleUnSelectObjArray;
    public GameObject WeaponTagLevelUpObj;
    public GameObject WeaponTagNewObj;
    public GameObject HelmetTagNewObj;
    public Transform CloseBtnTrans;
    public GameObject GuideObj;
    public GameObject GuideObj2;

    private bool _isShow;
    /// <summary>
    /// 0 means opened from the start screen and 1 from the play screen, as passed by
    /// PlayView.OnClickEquip; Hide treats every value other than 0 like 1 when choosing whom to
    /// call back.
    /// </summary>
    private int _fromView;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Every sub-panel builds its cells before the first tab switch, so tab 1 (weapons) starts
    /// selected with its cells already in place.
    /// </summary>
    private void Start()
    {
        WeaponView.Init();
        ShieldView.Init();
        HelmetView.Init();
        GiftView.Init();
        OnToggleClick(1);
    }

    /// <summary>
    /// Index 0 is helmet, 1 weapon and 2 shield; every other value, including 3, selects the gift
    /// panel. Both toggle arrays need at least four entries, because the loop always touches
    /// indices 0 to 3.
    /// </summary>
    public void OnToggleClick(int index)
    {
        for (int i = 0; i < 4; i++)
        {
            bool isSelect = (i == index);
            ToggleSelectObjArray[i].SetActive(isSelect);
            ToggleUnSelectObjArray[i].SetActive(!isSelect);
        }

        switch (index)
        {
            case 0:
                HelmetView.Show();
                WeaponView.Hide();
                ShieldView.Hide();
                GiftView.Hide();
                break;
            case 1:
                HelmetView.Hide();
                WeaponView.Show();
                ShieldView.Hide();
                GiftView.Hide();
                break;
            case 2:
                HelmetView.Hide();
                WeaponView.Hide();
                ShieldView.Show();
                GiftView.Hide();
                break;
            default:
                HelmetView.Hide();
                WeaponView.Hide();
                ShieldView.Hide();
                GiftView.Show();
                break;
        }
    }

    public void RefreshWeaponView()
    {
        WeaponView.RefreshView();
    }

    public void RefreshShieldView()
    {
        ShieldView.RefreshView();
    }

    public void RefreshHelmetView()
    {
        HelmetView.RefreshView();
    }

    public void RefreshGold()
    {
        // A gold change can make any buy button affordable or not, so all three equipment panels
        // are redrawn along with the label.
        GoldTxt.text = DataManager.Instance.Gold.ToString();
        ShieldView.RefreshBuyCell();
        RefreshHelmetView();
        RefreshWeaponView();
        RefreshShieldView();
    }

    public void Show(int fromView)
    {
        _fromView = fromView;
        // Kept at scale zero so it pops in, to 1.2 and back to 1, only after the 0.5 s slide has
        // finished.
        CloseBtnTrans.localScale = Vector3.zero;
        // Slides the content to 860 units left of the X that Hide slides it back out to.
        ContentTrans.DOLocalMoveX(AdjustScreenControl.TrueWidth / 2 - 860, 0.5f, false).onComplete =
            delegate
            {
                CloseBtnTrans.DOScale(1.2f, 0.1f).onComplete = delegate
                {
                    CloseBtnTrans.DOScale(1f, 0.1f);
                };

                // Level-3 guide step: it runs only when the panel was opened from the play screen
                // and weapon 2 is not already equipped.
                if (_fromView == 1 && DataManager.Instance.Level == 3
                                            && DataManager.Instance.WeaponId != 2)
                {
                    ShowOrHideGuide(true);
                    OnToggleClick(1);

                    WeaponView.SetStartPos();

                    // The button is reparented under GuideObj while the guide is shown;
                    // JudgeHideGuide must later be given the original parent to put it back.
                    Transform btn1 = WeaponView.GetWeaponCell(1).EquipBtnObj.transform;

                    GuideObj2.transform.position = btn1.position;

                    btn1.parent = GuideObj.transform;

                }
            };

        // Set before the slide finishes, so Update starts driving the sub-panels and badges at
        // once.
        _isShow = true;
        RefreshGold();

        // Re-shows whichever of these two tabs is already active so its cells reset their looked
        // state; the shield and gift tabs are not re-shown here.
        if (WeaponView.gameObject.activeSelf)
        {
            WeaponView.Show();
        }
        else if (HelmetView.gameObject.activeSelf)
        {
            HelmetView.Show();
        }

        JudgeNewLevelUpTag();
    }

    /// <summary>
    /// Acts under the same level and source check as the guide setup in Show, but without the
    /// weapon check.
    /// </summary>
    public void JudgeHideGuide(Transform parent,GameObject equipObj)
    {
        if (_fromView == 1 && DataManager.Instance.Level == 3)
        {
            ShowOrHideGuide(false);
            equipObj.transform.parent = parent;
        }
            
    }

    private void ShowOrHideGuide(bool isShow)
    {
        GuideObj.SetActive(isShow);
        GuideObj2.SetActive(isShow);
    }

    public void Hide()
    {
        // The return to the opening screen waits for the 0.5 s slide; the play screen starts
        // restoring its player scale right away and gets its children back only when the slide
        // ends.
        ContentTrans.DOLocalMoveX(AdjustScreenControl.TrueWidth / 2, 0.5f, false).onComplete =
            delegate
            {
                if (_fromView == 0)
                {
                    StartView.Instance.ShowOrHideChildren(true);
                }
                else
                {
                    PlayView.Instance.EquipmentViewHideEnd();
                }
            };
        _isShow = false;

        if (_fromView == 1)
        {
            PlayView.Instance.EquipmentViewHideStart();
        }
    }

    private void Update()
    {
        if (!_isShow)
            return;

        // ShieldView has no per-frame step here.
        WeaponView.FrameUpdate();
        HelmetView.FrameUpdate();
        GiftView.FrameUpdate();
        JudgeNewLevelUpTag();
    }

    /// <summary>
    /// The level-up badge is only written while the new badge is off; when the new badge is on, the
    /// level-up badge keeps whatever state it had.
    /// </summary>
    private void JudgeNewLevelUpTag()
    {
        WeaponTagNewObj.SetActive(EquipmentDataManager.Instance.IsShowNewTagWeapon());

        if (!WeaponTagNewObj.activeSelf)
        {
            WeaponTagLevelUpObj.SetActive(EquipmentDataManager.Instance.IsShowCanLevelUpTag());
        }

        HelmetTagNewObj.SetActive(EquipmentDataManager.Instance.IsShowNewTagHelmet());
    }
}
