/*
 * Switches a TextMeshPro UI label's font asset, font material and color between two configured
 * sets according to SkinManager.SkinId, at Start and on each ChangeSkin.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkinText : SkinBase
{
    public TMP_FontAsset FontAsset1;
    public Material FontMaterial1;
    public Color FontColor1;

    public TMP_FontAsset FontAsset2;
    public Material FontMaterial2;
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

        // Font, material and color are set together, so a skin never mixes one set's font with the
        // other's material or color.
        if (SkinManager.Instance.SkinId == 1)
        {
            _txt.font = FontAsset1;
            _txt.fontMaterial = FontMaterial1;
            _txt.color = FontColor1;
        }
        else
        {
            _txt.font = FontAsset2;
            _txt.fontMaterial = FontMaterial2;
            _txt.color = FontColor2;
        }
    }
}
