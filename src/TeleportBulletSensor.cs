/*
 * A trigger on a teleport child that hands each collider tagged "bullet" to the TeleportManager,
 * along with the teleport's root object, found as its grandparent. A sensor named "bulletSensor"
 * ignores "rocketBullet". Player parts that are still alive start the entry sound.
 */
using UnityEngine;
using System;

public class TeleportBulletSensor : MonoBehaviour
{

    private TeleportManager m_teleportManager;



    void Start()
    {
        m_teleportManager = GameObject.Find("Managers").GetComponent<TeleportManager>();
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {
        // Until Start has found the manager, every trigger is ignored.
        if(m_teleportManager == null) return;
        if(gameObject.name.Equals("bulletSensor") && _collider.gameObject.name.Equals("rocketBullet"))
        {
            return;
        }
        if (_collider.gameObject.tag.Equals("bullet"))
        {
            m_teleportManager.TeleportBullets(_collider.gameObject, gameObject.transform.parent.parent.gameObject);
        }

        // Every Player-tagged collider has to carry a RagdollPart, or this line throws.
        if(_collider.gameObject.tag.Equals("Player") && !_collider.gameObject.GetComponent<RagdollPart>().isDead)
        {
            Teleport teleport = this.GetComponentInParent<Teleport>();
            teleport.PlaySoundIn();
        }
    }
}
