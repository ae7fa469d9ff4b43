/*
 * Draws one day slot of the daily gift grid. It colors two backgrounds, sets the tip text and sets
 * the three UIEffect factors, then hands the gift to its DailyGiftContent. The status codes follow
 * DailyGiftView: 0 is a future day, 1 is claimed, and any other value marks the slot that can be
 * claimed, with 3 reading Next Day.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Coffee.UIExtensions;

public class DailyGiftCell : MonoBehaviour
{
    public Image Bg2;
    public Image Bg3;
    public TextMeshProUGUI TipTxt;
    public DailyGiftContent Content;

    public UIEffect GoldEffect;
    public UIEffect BoxRewardEffect;
    public UIEffect EquipmentEffect;

    private int _index;


    public void Init(int index, DailyGiftData data, int status)
    {
        RefreshStatus(index, status);
        Content.SetData(data);
    }

    public void RefreshStatus(int index, int status)
    {
        if (status == 0)
        {
            Bg2.color = new Color(1, 0.54901963f, 0.26666668f); // 未领取
            Bg3.color = new Color(0.7529412f, 0.25882354f, 0.08235294f); // 未领取
            TipTxt.text = "Day " + index;

            // Only claimed slots set the factor to 1, so the effects apply fully just to those.
            GoldEffect.effectFactor = 0;
            BoxRewardEffect.effectFactor = 0;
            EquipmentEffect.effectFactor = 0;
        }
        else if (status == 1)
        {
            Bg2.color = new Color(0.69411767f, 0.69411767f, 0.69411767f); // 已领取
            Bg3.color = new Color(0.53333336f, 0.53333336f, 0.53333336f); // 已领取
            TipTxt.text = "Claimed";
            GoldEffect.effectFactor = 1;
            BoxRewardEffect.effectFactor = 1;
            EquipmentEffect.effectFactor = 1;
        }
        else
        {
            Bg2.color = new Color(0.33333334f, 0.30588236f, 0.62352943f); // 当前可领取
            Bg3.color = new Color(1, 0.03529412f, 0.36078432f); // 当前可领取
            // Status 2 reads Today. Status 3 is given once today's gift is taken, and reads Next
            // Day.
            TipTxt.text = status == 3 ? "Next Day" : "Today";

            GoldEffect.effectFactor = 0;
            BoxRewardEffect.effectFactor = 0;
            EquipmentEffect.effectFactor = 0;
        }
    }
}
