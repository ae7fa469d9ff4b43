/*
 * Holds one daily gift row. ImgId joins type and image: type 3 with image 2 gives 32.
 */
using UnityEngine;

public class DailyGiftData
{
    public int Type;
    public int Count;
    public int Img;

    public int ImgId => Type * 10 + Img;
}
