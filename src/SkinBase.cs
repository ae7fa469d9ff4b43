/*
 * Base for components that restyle themselves; SkinManager calls ChangeSkin on each one it finds
 * when the skin id is assigned.
 */
using UnityEngine;

public class SkinBase : MonoBehaviour
{
    public virtual void ChangeSkin()
    {

    }
}
