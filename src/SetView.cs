/*
 * Backs the settings panel: a sound toggle whose two icons mirror AudioManager.IsPlaySound, plus
 * buttons that open feedback, a social page, purchase restore and the rank list through their
 * managers.
 */
using UnityEngine;

public class SetView : MonoBehaviour
{
    public GameObject SoundObj;
    public GameObject SoundNoObj;

    public void OnClickSound()
    {
        // Flips the stored flag first, then shows the icon that matches its new value.
        bool isShow = !AudioManager.Instance.IsPlaySound;
        AudioManager.Instance.IsPlaySound = isShow;

        SoundObj.SetActive(isShow);
        SoundNoObj.SetActive(!isShow);
    }

    public void OnClickComment()
    {
        LF.Unity.LF.Feedback.Show();
    }

    public void OnClickFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudio/");
    }

    public void OnClickRestore()
    {
        IOSPurchaseManager.Instance.RestorePurchases();
    }

    public void OnClickRank()
    {
        GameCenterManager.Instance.OpenRankList();
    }

    /// <summary>
    /// Icons are re-read from AudioManager on every show rather than kept from the last toggle.
    /// </summary>
    public void Show()
    {
        bool isShow = AudioManager.Instance.IsPlaySound;

        SoundObj.SetActive(isShow);
        SoundNoObj.SetActive(!isShow);

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
