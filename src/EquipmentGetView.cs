/*
 * Popup that shows one or two received items: it lays out its two cells, scales the content in
 * from zero over half a second and hides itself 1.5 seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class EquipmentGetView : MonoBehaviour
{
    public Transform ContentTrans;
    public EquipmentGetCell EquipmentGetCell1;
    public EquipmentGetCell EquipmentGetCell2;

    private float _posX;

    private void Awake()
    {
        // Read once from the second cell's design-time position so that a pair can be placed
        // symmetrically at -_posX and +_posX.
        _posX = EquipmentGetCell2.transform.localPosition.x;
    }

    public void Show(int type, int id, int type2 = -1, int id2 = -1)
    {
        gameObject.SetActive(true);

        EquipmentGetCell1.Show(type, id);
        // A negative second type or id means a single item, which is centred while the second cell
        // is hidden.
        if (type2 < 0 || id2 < 0)
        {
            EquipmentGetCell1.transform.localPosition = Vector3.zero;
            EquipmentGetCell2.Hide();
        }
        else
        {
            EquipmentGetCell2.Show(type2, id2);
            EquipmentGetCell1.transform.localPosition = new Vector3(-_posX, 0);
            EquipmentGetCell2.transform.localPosition = new Vector3(_posX, 0);
        }

        ContentTrans.localScale = Vector3.zero;
        ContentTrans.DOScale(1, 0.5f);

        // Cancelling first restarts the 1.5-second countdown when Show is called again while open,
        // so an earlier timer cannot hide the newer display early.
        CancelInvoke("Hide");
        Invoke("Hide", 1.5f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
