/*
 * One slot in the equipment-received panel: it spins a light behind the item without end and, on
 * Show, loads the icon and background tint for the given equipment type and id.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentGetCell : MonoBehaviour
{
    public Image IconImg;
    public Image BgImg;
    public Transform LightTrans;

    private void Awake()
    {
        LightTrans.localEulerAngles = Vector3.zero;
        // Each 5-second linear pass turns the light from 0 to 180 degrees, and a loop count of -1
        // restarts it indefinitely.
        LightTrans.DOLocalRotate(new Vector3(0, 0, 180), 5, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void Show(int type, int id)
    {
        gameObject.SetActive(true);
        // Helmets and shields load their icons by path from Resources on a white background; for
        // example, Helmet id 3 loads "EquipmentIcon/Helmet/3_1". Every other type is treated as a
        // weapon, whose icon and color come from the equipment managers.
        switch (type)
        {
            case GetEffectShowType.Helmet:
                IconImg.sprite = Resources.Load<Sprite>("EquipmentIcon/Helmet/" + id  + "_1");
                BgImg.color = Color.white;
                break;
            case GetEffectShowType.Shield:
                IconImg.sprite = Resources.Load<Sprite>("EquipmentIcon/Shield/" + id + "_1");
                BgImg.color = Color.white;
                break;
            default:
                IconImg.sprite = EquipmentResManager.Instance.GetWeaponIcon(id);
                BgImg.color = EquipmentDataManager.Instance.GetWeaponColor(id);
                break;
        }

        // Resizes the image to the newly assigned sprite's pixel size, since icons can differ in
        // size.
        IconImg.SetNativeSize();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
