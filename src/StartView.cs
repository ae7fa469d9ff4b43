/*
 * Drives the start-screen HUD (gold, level bar, scores, boss health bar and menu buttons) and
 * tweens it between a menu layout and an in-game layout. Awake registers the static Instance and
 * hides the view. Start then fills the texts from DataManager and saves the progress bar's full
 * width, and one frame later the title's resting height. Gold and score gains only set a target,
 * and Update counts the label up to it each frame. Update also ticks the head-shot pop-up and,
 * while the play view is inactive, refreshes the equipment button tags.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ZALRIZA;

public class StartView : MonoBehaviour
{
    public Transform GoldTrans;//金币
    public TextMeshProUGUI GoldTxt;
    public Transform GoldAddTrans;
    public Transform TopMiddleTrans;//顶部的区域
    public Transform TitleTrans;//标题
    public Transform LevelTrans;//等级
    public TextMeshProUGUI CurLevelTxt;//本级等级
    public TextMeshProUGUI NextLevelTxt;//下一等级


    public RectTransform LevelProgressTrans;

    public TextMeshProUGUI MaxScoreTxt;//最高分
    public TextMeshProUGUI CurScoreTxt;//当前分
    public StartViewHeadShot HeadShot;


    public Transform RightBottomTrans;//右下角四个按钮区域
    public Transform SkinBtnTrans;//皮肤按钮


    //BOSS特殊
    public GameObject BossHpObj;
    public Image BossHpImg;
    public TextMeshProUGUI BossNameTxt;


    //特殊修改的区域
    public RectTransform EquipmentBtnTrans;
    public RectTransform ShopBtnTrans;
    public GameObject AdsBtnObj;
    public GameObject ChildObj1;
    public GameObject ChildObj2;
    public GameObject ChildObj3;
    public GameObject ChildObj4;
    public GameObject ChildObj5;

    public GameObject SetBtnobj;

    public SetView SetView;

    /// <summary>
    /// Assigned in Awake, so it is null until this object has awoken.
    /// </summary>
    public static StartView Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
        TopMiddleTrans.gameObject.SetActive(false);
        HeadShot.Init();
        // Because the object is deactivated here, Start is deferred until something activates it,
        // for example Show.
        Hide();
    }
    public GameObject EquipmentBtnTagLevelUpObj;
    public GameObject EquipmentBtnTagNewObj;


    public GameObject DailyGiftObj;
    public Transform BlackMarketTrans;



    int _oldGold;
    float _goldChangeTime;
    int _oldScore;
    float _scoreChangeTime;
    /// <summary>
    /// Width of the progress bar at 100%, taken once from the authored layout; RefreshLevelProgress
    /// scales it.
    /// </summary>
    float _progressFullWidth;
    Vector2 _progressSize;

    Tweener _goldTw;
    Tweener _levelTw;
    Tweener _rightBottomTw;

    float _defaultTitlePosY;
    IEnumerator Start()
    {
        GoldTxt.text = DataManager.Instance.Gold.ToString();

        // Must be read before RefreshLevel, which calls RefreshLevelProgress(0) and shrinks the
        // bar's width to 0.
        _progressFullWidth = LevelProgressTrans.sizeDelta.x;
        _progressSize = new Vector2(0, LevelProgressTrans.sizeDelta.y);

        RefreshLevel();

        MaxScoreTxt.text = "MAX SCORE:" + DataManager.Instance.MaxScore;
        CurScoreTxt.text = string.Empty;

        // Turning raycastTarget off stops these labels from catching pointer raycasts aimed at
        // controls beneath them.
        GoldTxt.raycastTarget = false;
        CurLevelTxt.raycastTarget = false;
        NextLevelTxt.raycastTarget = false;
        MaxScoreTxt.raycastTarget = false;
        CurScoreTxt.raycastTarget = false;

        // Either purchase flag moves the buttons and removes the ads button.
        if (ShopDataManager.Instance.IsBuyAds || ShopDataManager.Instance.IsBuyGift)
        {
            HideAds();
        }

        RefreshDailyGiftActive();

        // The title's rest Y is stored a frame later. EnterOrExitGame offsets from it, so calling
        // that earlier would move the title relative to 0.
        yield return null;

        _defaultTitlePosY = TitleTrans.localPosition.y;
    }

    /// <summary>
    /// Invoke is by method name, so renaming DoEnterGame breaks it without a compile error. The 0.6
    /// s delay outlasts the 0.5 s layout tweens.
    /// </summary>
    public void StartGame()
    {
        EnterOrExitGame(true);

        Invoke("DoEnterGame", 0.6f);
    }
    void DoEnterGame()
    {
        SceneMgr.Instance.SwitchToScene(EnumSceneID.PLAY);
    }

    /// <summary>
    /// On entry, gold, level and skin button shrink to 0.72 and gold and skin dock 70 units from
    /// the top edge; on exit they return to scale 1 at 138 units. Example with TrueWidth 1080 and
    /// TrueHeight 1920: entry moves gold to (-470, 890). The call is also forwarded to PlayerMgr.
    /// </summary>
    public void EnterOrExitGame(bool isEnter)
    {
        if (isEnter)
        {
            GoldTrans.DOScale(0.72f, 0.5f);
            GoldTrans.DOLocalMove(new Vector3(70 - AdjustScreenControl.TrueWidth / 2, AdjustScreenControl.TrueHeight / 2 - 70), 0.5f);

            LevelTrans.DOScale(0.72f, 0.5f);

            // Title dips 100 below rest in 0.2 s, then jumps 450 above in 0.1 s; the top-middle
            // area appears only after that second tween completes.
            TitleTrans.DOLocalMoveY(_defaultTitlePosY - 100, 0.2f).onComplete = () =>
            {
                TitleTrans.DOLocalMoveY(_defaultTitlePosY + 450, 0.1f).onComplete = () =>
                {
                    TopMiddleTrans.gameObject.SetActive(true);
                };
            };

            RightBottomTrans.DOScale(0, 0.5f);
            // The first child's Button is disabled at once and enabled again only when the
            // grow-back tween on exit completes.
            RightBottomTrans.GetChild(0).GetComponent<Button>().enabled = false;

            // Daily gift is scaled only while it is shown, leaving a hidden gift untouched.
            if (DailyGiftObj.activeSelf)
            {
                DailyGiftObj.transform.DOScale(0, 0.5f);
            }
            BlackMarketTrans.DOScale(0, 0.5f);

            MaxScoreTxt.text = string.Empty;


            SetBtnobj.SetActive(false);

            SkinBtnTrans.DOScale(0.72f, 0.5f);
            SkinBtnTrans.DOLocalMoveY(AdjustScreenControl.TrueHeight / 2 - 70, 0.5f);
        }
        else
        {
            GoldTrans.DOScale(1, 0.5f);
            GoldTrans.DOLocalMove(new Vector3(138 - AdjustScreenControl.TrueWidth / 2, AdjustScreenControl.TrueHeight / 2 - 138), 0.5f);

            LevelTrans.DOScale(1, 0.5f);

            TopMiddleTrans.gameObject.SetActive(false);

            TitleTrans.DOLocalMoveY(_defaultTitlePosY - 30, 0.3f).onComplete = () =>
            {
                TitleTrans.DOLocalMoveY(_defaultTitlePosY, 0.2f);
            };

            RightBottomTrans.DOScale(1, 0.5f).onComplete = () =>
            {
                RightBottomTrans.GetChild(0).GetComponent<Button>().enabled = true;
            };
            if (DailyGiftObj.activeSelf)
            {
                DailyGiftObj.transform.DOScale(1, 0.5f);
            }
            BlackMarketTrans.DOScale(1, 0.5f);

            CurScoreTxt.text = string.Empty;
            HeadShot.Hide();

            SkinBtnTrans.DOScale(1, 0.5f);
            SkinBtnTrans.DOLocalMoveY(AdjustScreenControl.TrueHeight / 2 - 138, 0.5f);
        }

        PlayerMgr.Instance.EnterOrExitGame(isEnter);
    }

    /// <summary>
    /// Boss status is always cleared first. Leaving restores the max-score text and the settings
    /// button that EnterOrExitGame(true) cleared and hid.
    /// </summary>
    public void InOrLeavingGame(bool isIn)
    {
        LeaveBossStatus();

        if (isIn)
        {
            CurScoreTxt.text = DataManager.Instance.CurScore.ToString();
            HeadShot.Hide();
        }
        else
        {
            MaxScoreTxt.text = "MAX SCORE:" + DataManager.Instance.MaxScore;
            SetBtnobj.SetActive(true);
        }
    }
    public void ShowHeadShot()
    {
        HeadShot.Show();
    }
    /// <summary>
    /// -1 means no count-up is running; Update animates only while the target is above 0.
    /// </summary>
    int _newGold = -1;
    int _newScore = -1;
    /// <summary>
    /// A zero or negative add writes the stored score directly and cancels any count-up. Otherwise
    /// the label starts at oldScore and Update counts toward oldScore + addScore.
    /// </summary>
    public void RefreshCurScore(int oldScore, int addScore)
    {
        if (addScore <= 0)
        {
            CurScoreTxt.text = DataManager.Instance.CurScore.ToString();
            _newScore = -1;
        }
        else
        {
            _oldScore = oldScore;
            _newScore = oldScore + addScore;
            _scoreChangeTime = Time.time;

            CurScoreTxt.text = _oldScore.ToString();
        }
    }


    /// <summary>
    /// Time the last +gold prompt was created; starting at -1 lets the first prompt pass the 0.1 s
    /// check.
    /// </summary>
    float _goldTime = -1;
    public void RefreshGold(int oldGold, int addGold)
    {
        if (addGold <= 0)
        {
            GoldTxt.text = DataManager.Instance.Gold.ToString();
            _newGold = -1;
        }
        else
        {
            _oldGold = oldGold;
            _newGold = oldGold + addGold;
            _goldChangeTime = Time.time;

            GoldTxt.text = _oldGold.ToString();

            StartCoroutine(GenerateGoldPrompt(addGold));
        }
    }

    /// <summary>
    /// A prompt more than 0.1 s after the previous one is created at once. A closer one waits 0.3 s
    /// first, e.g. adds at 5.00 s and 5.05 s give prompts at 5.00 s and about 5.35 s.
    /// </summary>
    IEnumerator GenerateGoldPrompt(int addGold)
    {
        if (Time.time - _goldTime > 0.1f)
        {
            PromptManager.Instance.CreateAddGold(GoldAddTrans, addGold);
            _goldTime = Time.time;
        }
        else
        {
            yield return new WaitForSeconds(0.3f);

            PromptManager.Instance.CreateAddGold(GoldAddTrans, addGold);

            _goldTime = Time.time;
        }
        
    }

    /// <summary>
    /// Shows the stored level and the one after it, and empties the bar.
    /// </summary>
    public void RefreshLevel()
    {
        var cur = DataManager.Instance.Level;

        CurLevelTxt.text = cur.ToString();
        NextLevelTxt.text = (cur + 1).ToString();

        RefreshLevelProgress(0);
    }

    /// <summary>
    /// progress is a fraction of the full width, e.g. full width 400 and progress 0.25 give a
    /// 100-wide bar.
    /// </summary>
    public void RefreshLevelProgress(float progress)
    {
        _progressSize.x = progress * _progressFullWidth;
        LevelProgressTrans.sizeDelta = _progressSize;
    }


    /// <summary>
    /// The "new" tag wins; the level-up tag shows only while "new" is hidden, so both never show
    /// together.
    /// </summary>
    void JudgeEquipmentBtnTag()
    {
        EquipmentBtnTagNewObj.SetActive(EquipmentDataManager.Instance.IsShowNewTag());

        if (!EquipmentBtnTagNewObj.activeSelf)
            EquipmentBtnTagLevelUpObj.SetActive(EquipmentDataManager.Instance.IsShowCanLevelUpTag());
        else
            EquipmentBtnTagLevelUpObj.SetActive(false);
    }

    void Update()
    {
        // Tags are recomputed every frame, but only while PlayView is inactive.
        if (!PlayView.Instance.gameObject.activeSelf)
        {
            JudgeEquipmentBtnTag();
        }

        if (_newGold > 0)
        {
            // Mathf.Lerp clamps t to 1, so after 0.5 s the value equals the target and the
            // count-up stops. Example: 100 to 130, 0.25 s in, gives t 0.5 and shows 115.
            int gold = (int)Mathf.Lerp(_oldGold, _newGold, (Time.time - _goldChangeTime) * 2);
            GoldTxt.text = gold.ToString();

            if (gold == _newGold)
            {
                _newGold = -1;
            }
        }
        if (_newScore > 0)
        {
            int score = (int)Mathf.Lerp(_oldScore, _newScore, (Time.time - _scoreChangeTime) * 2);
            CurScoreTxt.text = score.ToString();

            if (score == _newScore)
            {
                _newScore = -1;
            }
        }

        // StartViewHeadShot's 5 s countdown advances only through this call.
        HeadShot.FrameUpdate();
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void ChangeSkin()
    {
        SkinManager.Instance.ChangeSkin();
    }
    /// <summary>
    /// Opening the equipment view also hides the title and most child objects behind it.
    /// </summary>
    public void OnClickEquip()
    {
        EquipmentView.Instance.Show(0);

        ShowOrHideChildren(false);
    }
    public void OnClickShop()
    {
        ShopView.Instance.Show();
    }

    /// <summary>
    /// Replaces the level area and current score with a boss bar starting full; LeaveBossStatus
    /// reverses it.
    /// </summary>
    public void EnterBossStatus(string nameStr)
    {
        LevelTrans.gameObject.SetActive(false);
        CurScoreTxt.gameObject.SetActive(false);

        BossHpObj.SetActive(true);
        BossHpImg.fillAmount = 1;
        BossNameTxt.text = nameStr;
    }

    public void ChangeBossHp(float progress)
    {
        // Input outside 0 to 1 is clamped, e.g. -0.2 shows an empty bar.
        BossHpImg.fillAmount = Mathf.Clamp01(progress);
    }


    public void LeaveBossStatus()
    {
        LevelTrans.gameObject.SetActive(true);
        CurScoreTxt.gameObject.SetActive(true);

        BossHpObj.SetActive(false);
    }

    /// <summary>
    /// Starts a store purchase for the product id given here.
    /// </summary>
    public void OnClickAds()
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.ads");
    }
    /// <summary>
    /// Equipment and shop buttons are moved to x -100 and 100 and the ads button is hidden.
    /// </summary>
    public void HideAds()
    {
        EquipmentBtnTrans.localPosition = new Vector3(-100, EquipmentBtnTrans.localPosition.y);
        ShopBtnTrans.localPosition = new Vector3(100, EquipmentBtnTrans.localPosition.y);

        AdsBtnObj.SetActive(false);
    }
    public void ShowOrHideChildren(bool isShow)
    {
        ChildObj1.SetActive(isShow);
        ChildObj3.SetActive(isShow);
        ChildObj4.SetActive(isShow);
        ChildObj5.SetActive(isShow);
        TitleTrans.gameObject.SetActive(isShow);

    }
    /// <summary>
    /// Toggles ChildObj1 and ChildObj2, while ShowOrHideChildren toggles ChildObj1, 3, 4, 5 and the
    /// title.
    /// </summary>
    public void ShowOrHideChildren2(bool isShow)
    {
        ChildObj1.SetActive(isShow);
        ChildObj2.SetActive(isShow);
    }

    public void OnClickSet()
    {
        SetView.Show();
    }

    public void OnClickDailyGift()
    {
        DailyGiftManager.Instance.ShowView();
    }

    public void RefreshDailyGiftActive()
    {
        // Shown unless today's take status is 2 or every gift has been got.
        DailyGiftObj.SetActive(DailyGiftManager.Instance.TakeStatusToday != 2 && !DailyGiftManager.Instance.IsAllGiftGot());
    }

    public void OnClickBlackMarket()
    {
        BlackMarketManager.Instance.ShowView();
    }
}
