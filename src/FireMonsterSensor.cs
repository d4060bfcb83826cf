/*
 * When a collider enters this trigger while the Firegun on this object's grandparent is attacking,
 * the Monstro on the collider's parent is set burning.
 */
using UnityEngine;

public class FireMonsterSensor : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        Firegun fireGun = transform.parent.parent.GetComponent<Firegun>();

        if (fireGun && fireGun.IsAttacking())
        {
            Monstro monstro = other.transform.parent.GetComponent<Monstro>();

            if (monstro)
            {
                monstro.Burn();
            }
        }
    }
}
