/*
 * Sets a UI Image to Sprite1 for skin 1 and to Sprite2 otherwise, at Start and on each ChangeSkin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinImage : SkinBase
{
    public Sprite Sprite1;
    public Sprite Sprite2;

    private Image _image;

    private void Start()
    {
        _image = GetComponent<Image>();

        ChangeSkin();
    }

    public override void ChangeSkin()
    {
        if (!_image)
        {
            return;
        }

        _image.sprite = SkinManager.Instance.SkinId == 1 ? Sprite1 : Sprite2;
        // Only simple images are resized to the sprite; sliced, tiled or filled images keep their
        // layout size.
        if (_image.type == Image.Type.Simple)
        {
            _image.SetNativeSize();
        }
    }
}
