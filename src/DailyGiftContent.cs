/*
 * Shows one gift's reward according to its type. Type 1 shows a gold icon with its count, type 2
 * shows a reward box, and every other type shows an equipment picture. Exactly one of the three
 * child objects is active after SetData, and both icons come from DailyGiftManager's sprite cache,
 * keyed by ImgId.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Coffee.UIExtensions;

public class DailyGiftContent : MonoBehaviour
{
    public GameObject GoldObj;
    public Image GoldIconImg;
    public TextMeshProUGUI GoldCountTxt;

    public GameObject BoxRewardObj;

    public GameObject EquipmentObj;
    public Image EquipmentImg;


    public void SetData(DailyGiftData data)
    {
        if (data.Type == 1)
        {
            GoldObj.SetActive(true);
            BoxRewardObj.SetActive(false);
            EquipmentObj.SetActive(false);

            GoldIconImg.sprite = DailyGiftManager.Instance.GetSpriteById(data.ImgId);
            GoldCountTxt.text = data.Count.ToString();
        }
        else if (data.Type == 2)
        {
            GoldObj.SetActive(false);
            BoxRewardObj.SetActive(true);
            EquipmentObj.SetActive(false);
        }
        else
        {
            GoldObj.SetActive(false);
            BoxRewardObj.SetActive(false);
            EquipmentObj.SetActive(true);

            EquipmentImg.sprite = DailyGiftManager.Instance.GetSpriteById(data.ImgId);
        }
    }
}
