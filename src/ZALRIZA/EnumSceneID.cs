namespace ZALRIZA
{
    /// <summary>
    /// 场景枚举
    /// </summary>
    public enum EnumSceneID
    {
        START,
        PLAY
    }
}
