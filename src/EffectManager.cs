/*
 * Loads three particle prefabs in Init and spawns copies on request, each destroyed after 2
 * seconds. Init must run before any Create call.
 */
using UnityEngine;
using ZALRIZA;

public class EffectManager : Singleton<EffectManager>
{
    private GameObject _prefabRecover;
    private GameObject _prefabHitSpark;
    private GameObject _prefabFlicker;

    public void Init()
    {
        _prefabRecover = Resources.Load<GameObject>("Particle/Recover");
        _prefabHitSpark = Resources.Load<GameObject>("Particle/HitSpark");
        _prefabFlicker = Resources.Load<GameObject>("Particle/Flicker");
    }

    public void CreateRecover(Transform trans)
    {
        // The recovery effect is parented to the given transform. The other two are placed without
        // a parent.
        GameObject obj = GameObject.Instantiate(_prefabRecover, trans);
        GameObject.Destroy(obj, 2f);
    }

    public void CreateHitSpark(Vector3 pos)
    {
        GameObject obj = GameObject.Instantiate(_prefabHitSpark);
        // With no parent, the local position is the world position.
        obj.transform.localPosition = pos;
        GameObject.Destroy(obj, 2f);
    }

    public void CreateFlicker(Vector3 pos)
    {
        GameObject obj = GameObject.Instantiate(_prefabFlicker);
        obj.transform.localPosition = pos;
        GameObject.Destroy(obj, 2f);
    }
}
