/*
 * Trigger on a teleport's walls that reports ragdoll contact to TeleportManager, treating its
 * grandparent as the teleport. While m_ignoreRagdoll is set it does nothing. Otherwise dead parts
 * are moved at once by TeleportOther, and live parts either finish an arriving teleportation or
 * request a new one.
 */
using UnityEngine;

public class TeleportSensor : MonoBehaviour
{
    private TeleportManager m_teleportManager = null;
    public bool m_ignoreRagdoll = false;
    private Ragdoll m_ragdoll = null;

    void Start ()
    {
        m_teleportManager = GameObject.Find("Managers").GetComponent<TeleportManager>();
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {
        if(m_teleportManager == null)
        {
            return;
        }

        m_ragdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>();

        if (m_ignoreRagdoll == false)
        {
            if (_collider.gameObject.tag == "Player")
            {
                if (_collider.gameObject.GetComponent<RagdollPart>().isDead == true)
                {
                    m_teleportManager.TeleportOther(_collider.gameObject, gameObject.transform.parent.parent.gameObject);
                    return;
                }

                // A live part entering while the ragdoll is mid-teleportation counts as an
                // arrival, not a new trip.
                if (m_ragdoll.isTeleportation == true)
                {
                    m_ragdoll.AfterTeleportation();
                    WeaponSound.resetTeleportTime();
                }
                else
                {
                    m_teleportManager.NeedTeleportation(gameObject.transform.parent.parent.gameObject);
                }
            }
        }
    }
}
