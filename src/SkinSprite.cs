/*
 * Sets a SpriteRenderer's sprite to Sprite1 for skin 1 and to Sprite2 otherwise, at Start and on
 * each ChangeSkin.
 */
using UnityEngine;

public class SkinSprite : SkinBase
{
    public Sprite Sprite1;
    public Sprite Sprite2;

    private SpriteRenderer _spriteRenderer;

    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        ChangeSkin();
    }

    public override void ChangeSkin()
    {
        if (!_spriteRenderer)
        {
            return;
        }

        _spriteRenderer.sprite = SkinManager.Instance.SkinId == 1 ? Sprite1 : Sprite2;
    }
}
