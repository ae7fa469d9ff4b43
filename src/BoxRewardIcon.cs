/*
 * Shows one weapon in a reward slot: its icon, a background in the weapon's colour, and a spinning
 * light for rarity 3 or higher.
 */
using DG.Tweening;
using UnityEngine;

public class BoxRewardIcon : MonoBehaviour
{
    public SpriteRenderer IconSprite;
    public SpriteRenderer BgSprite;
    public Transform LightTrans;

    private Tweener _tweener;

    private void Awake()
    {
        if (!LightTrans)
        {
            return;
        }

        LightTrans.localEulerAngles = Vector3.zero;
        // An endless linear half-turn every 5 s. It is built once and stays paused until a rare
        // weapon needs it.
        _tweener = LightTrans.DOLocalRotate(new Vector3(0f, 0f, 180f), 5f, RotateMode.Fast).SetEase(Ease.Linear)
            .SetLoops(-1);
        _tweener.Pause();
        LightTrans.gameObject.SetActive(false);
    }

    public void SetIcon(int id)
    {
        IconSprite.sprite = EquipmentResManager.Instance.GetWeaponIcon(id);
        int rare = EquipmentDataManager.Instance.GetWeaponConfigData(id).Rare;
        BgSprite.color = EquipmentDataManager.Instance.GetWeaponColor(id);
        // With no light assigned, only the icon and the colour are set.
        if (!LightTrans)
        {
            return;
        }

        if (rare >= 3)
        {
            LightTrans.gameObject.SetActive(true);
            _tweener.Play();
        }
        else
        {
            LightTrans.gameObject.SetActive(false);
        }
    }
}
