/*
 * When a collider enters this trigger while the icegun on this object's grandparent is attacking,
 * the Monstro on the collider's parent is frozen.
 */
using UnityEngine;

public class IceMonsterSensor : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        icegun iceGun = transform.parent.parent.GetComponent<icegun>();
        if (iceGun && iceGun.IsAttacking())
        {
            Monstro monstro = other.transform.parent.GetComponent<Monstro>();
            if (monstro)
            {
                monstro.Freez();
            }
        }
    }
}
