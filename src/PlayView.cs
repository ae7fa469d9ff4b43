/*
 * Runs the in-game overlay: the failure settlement screen with a ten-second continue-by-ad
 * countdown, the success banner with its equipment button, the pause view, and the paths to
 * restart, advance, exit or open the equipment panel. Each path recreates the player through
 * PlayerMgr, starts or exits the game through GameControl and keeps StartView's level display and
 * boss state in step. Update drives the success button badges and the settlement countdown.
 * Instance is set in Awake and cleared in OnDestroy.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class PlayView : MonoBehaviour
{
    public static PlayView Instance { get; private set; }

    [Header("外界引用")]
    public Image SuccessImg;
    public GameObject SettlementViewObj;

    public TextMeshProUGUI CurScoreTxt;
    public TextMeshProUGUI MaxScoreTxt;
    public TextMeshProUGUI ProgressTxt;
    public GameObject ContinueBtnObj;
    public Image ContinueCircleImg;
    public GameObject RestartBtnObj;
    public Image RestartImg;

    public GameObject PauseViewObj;

    public GameObject SuccessBtnObj;
    public GameObject SuccessEquipTagLevelUpObj;
    public GameObject SuccessEquipTagNewObj;
    public GameObject ChildObj1;
    public GameObject ChildObj2;

    public GameObject GuideObj;
    public GameObject GuideObj2;

    private void Awake()
    {
        Instance = this;

        ShowOrHideGuide(false);

        // Starts hidden; Show must be called to display it, and Show also closes the success,
        // settlement and pause views.
        Hide();
    }

    private void ShowOrHideGuide(bool isShow)
    {
        GuideObj.SetActive(isShow);
        GuideObj2.SetActive(isShow);
    }

    public void ShowFail()
    {
        SettlementViewObj.SetActive(true);
        CurScoreTxt.text = DataManager.Instance.CurScore.ToString();
        MaxScoreTxt.text = DataManager.Instance.MaxScore.ToString();
        ProgressTxt.text = ((int)(EnemyManager.Instance.Progress * 100)) + "%";
        // Continuing needs a loaded rewarded video; without one, the restart button is shown at
        // once and fully opaque instead of fading in later.
        bool buttonShow = AdsManager.Instance.IsLoadRewardedVideoComplete;
        ContinueBtnObj.SetActive(buttonShow);
        RestartBtnObj.SetActive(!buttonShow);

        ContinueCircleImg.fillAmount = 1;

        // Restarts the countdown that Update runs while the settlement view is open.
        _continueRestTime = _totalTime;

        RestartImg.color = new Color(1, 1, 1, buttonShow ? 0 : 1);
    }

    /// <summary>
    /// Seconds the player has to press continue.
    /// </summary>
    private const int _totalTime = 10;

    private float _continueRestTime = 0;

    public void ReEnterLevel(bool isContinue)
    {
        if (isContinue)
        {
            // The button is hidden at once, while the settlement view stays open until
            // ContinueCallBack gets the ad result.
            ContinueBtnObj.SetActive(false);
            AdsManager.Instance.ShowRewardedInterstitial(ContinueCallBack);
        }
        else
        {
            SettlementViewObj.SetActive(false);
            PlayerMgr.Instance.CreatePlayer();
            // Restart, next level and reset all pass true here; only continuing after an ad passes
            // false.
            GameControl.Instance.StartGame(true);
            StartView.Instance.RefreshLevelProgress(0);
            StartView.Instance.LeaveBossStatus();
            AdsManager.Instance.ShowInterstitial();   
        }
    }

    private void ContinueCallBack(bool isAward)
    {
        if(isAward)
        {
            SettlementViewObj.SetActive(false);
            PlayerMgr.Instance.CreatePlayer();
            // A continued run also gives the new player a protective cover and logs a total event
            // plus a per-level one with the level padded to three digits, for example
            // AdsShowRewardedContinue003.
            PlayerMgr.Instance.PlayerContrl.CreateProtectiveCover();
            GameControl.Instance.StartGame(false);
            StatsManager.Instance.LogEvent("AdsShowRewardedContinueTotal");
            StatsManager.Instance.LogEvent("AdsShowRewardedContinue" + DataManager.Instance.Level.ToString("000"));

        }
        else
            ContinueBtnObj.SetActive(false);
    }

    public void ShowSuccess()
    {
        SuccessImg.gameObject.SetActive(true);
        SuccessImg.transform.localScale = Vector3.zero;
        SuccessImg.color = Color.white;
        SuccessBtnObj.SetActive(false);

        SuccessImg.transform.DOScale(1, 0.5f).onComplete = delegate
        {
            SuccessBtnObj.SetActive(true);
            JudgeSuccessBtnTag();

            // The level-3 guide appears only after the banner has finished scaling in;
            // OnClickEquip hides it again.
            if (DataManager.Instance.Level == 3)
            {
                ShowOrHideGuide(true);
            }
        };
    }

    private void JudgeSuccessBtnTag()
    {
        // Same badge rule as in EquipmentView: the level-up badge is only written while the new
        // badge is off.
        SuccessEquipTagNewObj.SetActive(EquipmentDataManager.Instance.IsShowNewTag());

        if (!SuccessEquipTagNewObj.activeSelf)
        {
            SuccessEquipTagLevelUpObj.SetActive(EquipmentDataManager.Instance.IsShowCanLevelUpTag());
        }
    }

    public void OnClickReturn()
    {
        ExitGame();

        AdsManager.Instance.ShowInterstitial();   
    }

    public void OnClickEquip()
    {
        // 1 tells EquipmentView it was opened from play, so its Hide calls back
        // EquipmentViewHideStart and then EquipmentViewHideEnd.
        EquipmentView.Instance.Show(1);

        ShowOrHideChildren(false);

        PlayerMgr.Instance.ScalePlayer(false);

        if (DataManager.Instance.Level == 3)
        {
            ShowOrHideGuide(false);
        }
    }

    public void EquipmentViewHideStart()
    {
        PlayerMgr.Instance.ScalePlayer(true);
    }

    public void EquipmentViewHideEnd()
    {
        ShowOrHideChildren(true);
    }

    /// <summary>
    /// Also toggles StartView's second group of children, keeping both screens in step while the
    /// equipment panel covers them.
    /// </summary>
    private void ShowOrHideChildren(bool isShow)
    {
        ChildObj1.SetActive(isShow);
        ChildObj2.SetActive(isShow);

        StartView.Instance.ShowOrHideChildren2(isShow);
    }

    public void OnClickNext()
    {
        EnterNextLevel();
        AdsManager.Instance.ShowInterstitial();

    }

    private void EnterNextLevel()
    {
        SuccessImg.gameObject.SetActive(false);
        StartView.Instance.RefreshLevel();
        Debug.Log("进入下一关");
        PlayerMgr.Instance.CreatePlayer();
        GameControl.Instance.StartGame(true);
        StartView.Instance.LeaveBossStatus();
    }

    public void ShowPauseView()
    {
        PauseViewObj.SetActive(true);
        // Scaled time stops here; HidePauseView, which ResetCurLevel and ExitGame also call, sets
        // it back to 1.
        Time.timeScale = 0;
    }

    public void ResetCurLevel()
    {
        HidePauseView();
        PlayerMgr.Instance.CreatePlayer();
        GameControl.Instance.StartGame(true);
        // Kills the banner's running tweens, so a half-finished scale-in cannot run its completion
        // and bring back the success button after the reset.
        SuccessImg.DOKill();
        SuccessImg.transform.DOKill();
        SuccessImg.gameObject.SetActive(false);

        StartView.Instance.RefreshLevel();
        StartView.Instance.LeaveBossStatus();
    }

    public void HidePauseView()
    {
        PauseViewObj.SetActive(false);
        Time.timeScale = 1;
    }

    public void ExitGame()
    {
        PlayerMgr.Instance.CreatePlayer();
        GameControl.Instance.ExitGame();
        StartView.Instance.EnterOrExitGame(false);
        SuccessImg.DOKill();
        SuccessImg.transform.DOKill();
        SuccessImg.gameObject.SetActive(false);

        StartView.Instance.RefreshLevel();
        StartView.Instance.LeaveBossStatus();

        HidePauseView();

        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        SuccessImg.gameObject.SetActive(false);
        SettlementViewObj.SetActive(false);

        HidePauseView();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (SuccessBtnObj.activeInHierarchy)
        {
            JudgeSuccessBtnTag();
        }

        if (SettlementViewObj.activeSelf)
        {
            _continueRestTime -= Time.deltaTime;

            // Example: once more than 2 s have passed, _continueRestTime is below 8 and 10 - 7.98
            // > 2 holds, so restart appears and fades in over 0.5 s.
            if (!RestartBtnObj.activeSelf && (_totalTime - _continueRestTime) > 2f)
            {
                RestartBtnObj.SetActive(true);
                RestartImg.DOFade(1, 0.5f);
            }

            if (ContinueBtnObj.activeSelf)
            {
                if (_continueRestTime >= 0)
                {
                    // Example: 4 s left fills the circle to 4 / 10 = 0.4.
                    ContinueCircleImg.fillAmount = _continueRestTime / _totalTime;
                }
                else
                {
                    // When the countdown runs out, only restart remains.
                    ContinueBtnObj.SetActive(false);
                }
            }
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
