/*
 * Shows a floating "+N" gold popup in UI space. Init writes the amount and picks one of three coin
 * images by size: under 10, 10 to 29, or 30 and up. It then slides the prompt up from 15 units
 * below its parent's origin and fades the text and chosen image over one second.
 * PromptManager.CreateAddGold creates it under a parent transform and destroys it 1.1 seconds
 * later.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class AddGoldPrompt : MonoBehaviour
{
    public TextMeshProUGUI GoldTxt;
    public Image GoldImg;
    public Image GoldImg2;
    public Image GoldImg3;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(int gold)
    {
        GoldTxt.text = "+" + gold;
        transform.localPosition = new Vector3(0, -15);

        // Defaults to the small-amount image, and the branches below swap it so the fade targets
        // the image actually shown; for example, gold 25 falls in the 10–29 band and shows
        // GoldImg2.
        var goldShowImg = GoldImg;
        if (gold < 10)
        {
            GoldImg.gameObject.SetActive(true);
            GoldImg2.gameObject.SetActive(false);
            GoldImg3.gameObject.SetActive(false);
        }
        else if (gold < 30)
        {
            GoldImg.gameObject.SetActive(false);
            GoldImg2.gameObject.SetActive(true);
            GoldImg3.gameObject.SetActive(false);

            goldShowImg = GoldImg2;
        }
        else
        {
            GoldImg.gameObject.SetActive(false);
            GoldImg2.gameObject.SetActive(false);
            GoldImg3.gameObject.SetActive(true);

            goldShowImg = GoldImg3;
        }

        // The fade starts only once the 0.3-second rise to local y 0 completes.
        transform.DOLocalMoveY(0, 0.3f).onComplete = delegate
        {
            GoldTxt.DOFade(0, 1);
            goldShowImg.DOFade(0, 1);
        };
    }
}
