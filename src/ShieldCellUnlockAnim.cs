/*
 * Forwards the unlock animation's end to the linked ShieldCell for redraw.
 */
using UnityEngine;

public class ShieldCellUnlockAnim : MonoBehaviour
{
    public ShieldCell ShieldCell;

    public void PlayAnimEnd()
    {
        ShieldCell.PlayUnlockAnimEnd();
    }
}
