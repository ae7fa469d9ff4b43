/*
 * Changes a TextMeshPro UI label's color and local position between two configured pairs according
 * to SkinManager.SkinId, at Start and on each ChangeSkin.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkinTextColorPos : SkinBase
{
    public Vector2 Pos1;
    public Color FontColor1;

    public Vector2 Pos2;
    public Color FontColor2;

    private TextMeshProUGUI _txt;

    private void Start()
    {
        _txt = GetComponent<TextMeshProUGUI>();
        ChangeSkin();
    }

    public override void ChangeSkin()
    {
        if (!_txt)
        {
            return;
        }

        if (SkinManager.Instance.SkinId == 1)
        {
            _txt.color = FontColor1;
            // The Vector2 is widened to a Vector3 with z 0, so any local depth is reset on each
            // change.
            transform.localPosition = Pos1;
        }
        else
        {
            _txt.color = FontColor2;
            transform.localPosition = Pos2;
        }
    }
}
