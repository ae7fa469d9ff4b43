/*
 * On start, copies the inspector toggle to the text's raycast target, which decides whether the
 * text can take pointer hits.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class TextMeshProUGUIPropertyChange : MonoBehaviour
{
    public bool RaycastTarget;

    private void Start()
    {
        GetComponent<TextMeshProUGUI>().raycastTarget = RaycastTarget;
    }
}
