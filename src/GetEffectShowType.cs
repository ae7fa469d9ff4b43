/// <summary>
/// Reward kinds shown by GetEffectManager.ShowView; EquipmentGetCell draws 4 as a helmet, 5 as a
/// shield and anything else as a weapon.
/// </summary>
public static class GetEffectShowType
{
    public const int Weapon = 3;
    public const int Helmet = 4;
    public const int Shield = 5;
}
