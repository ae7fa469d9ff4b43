/*
 * Swaps a button's image and its highlighted, pressed and disabled sprites between two sets
 * according to SkinManager.SkinId. The current skin is applied in Start and again whenever the
 * manager calls ChangeSkin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinButton : SkinBase
{
    public Sprite Sprite1;
    public Sprite SpriteNo1;
    public Sprite Sprite2;
    public Sprite SpriteNo2;

    private Image _image;
    private Button _button;

    private void Start()
    {
        _image = GetComponent<Image>();
        _button = GetComponent<Button>();

        ChangeSkin();
    }

    public override void ChangeSkin()
    {
        // Returns early for calls made before Start has cached the components, or on objects
        // lacking an Image or Button.
        if (!_image || !_button)
        {
            return;
        }

        // Skin id 1 selects the first set; any other value selects the second.
        if (SkinManager.Instance.SkinId == 1)
        {
            _image.sprite = Sprite1;
            _image.SetNativeSize();

            // Highlighted and pressed states reuse the normal sprite, so the button only looks
            // different when disabled.
            _button.spriteState = new SpriteState()
            {
                highlightedSprite = Sprite1,
                pressedSprite = Sprite1,
                disabledSprite = SpriteNo1
            };
        }
        else
        {
            _image.sprite = Sprite2;
            _image.SetNativeSize();

            _button.spriteState = new SpriteState()
            {
                highlightedSprite = Sprite2,
                pressedSprite = Sprite2,
                disabledSprite = SpriteNo2
            };
        }
    }
}
