/*
 * Holds one boss row parsed from the boss config: its id, name, hit points and type.
 */
using UnityEngine;

public class BossConfigData
{
    public int Id;
    public string Name;
    public int Hp;
    public int Type;
}
