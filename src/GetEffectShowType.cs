/// <summary>
/// Reward kinds shown by GetEffectManager.ShowView; EquipmentGetCell draws Helmet and Shield
/// as such and anything else as a weapon.
/// </summary>
public static class GetEffectShowType
{
    public const int Weapon = 3;
    public const int Helmet = 4;
    public const int Shield = 5;
}
