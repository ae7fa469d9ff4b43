/*
 * Lets an enemy dodge weapon hits by flickering away. A weapon entering the trigger hides the
 * enemy's parent object in 20% of cases. After 0.5 s the parent shows again at a new spawn column.
 */
using UnityEngine;
using ZALRIZA;

public class FlickerControl : MonoBehaviour
{
    public RoleBase Role;

    private Transform _parentTrans;
    
    private void Start()
    {
        _parentTrans = transform.parent;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (Role.IsDead)
        {
            return;
        }
        if (other.CompareTag("Weapon"))
        {
            // Values 0 to 79 end here, so only 80 to 99, a 20% chance, lead to the flicker.
            if (Random.Range(0, 100) < 80)
            {
                return;
            }
            
            Singleton<EffectManager>.Instance.CreateFlicker(_parentTrans.position);
            _parentTrans.gameObject.SetActive(false);
            Invoke("FlickerEnd", 0.5f);
        }
    }

    private void FlickerEnd()
    {
        _parentTrans.gameObject.SetActive(true);
        _parentTrans.localPosition = Singleton<EnemyManager>.Instance.GetFlickerEnemyPos(_parentTrans.localPosition.x);
    }
}
