/*
 * Flags the ragdoll as in a teleport whenever a "Player" collider enters. The flag clears five
 * seconds after the latest entry, because each entry stops the old countdown coroutine and starts
 * a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportRagdollSensor : MonoBehaviour
{
    private Coroutine m_teleportOffFunc;

    void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.tag == "Player")
        {
            Game.instance.GetRagdoll().isInTeleport = true;

            if (m_teleportOffFunc != null)
            {
                StopCoroutine(m_teleportOffFunc);
            }

            m_teleportOffFunc = StartCoroutine(TeleportOff());
        }
    }

    IEnumerator TeleportOff()
    {
        yield return new WaitForSeconds(5);

        // The clear is skipped if the ragdoll is gone.
        if (Game.instance.GetRagdoll() != null)
        {
            Game.instance.GetRagdoll().isInTeleport = false;
        }
    }
}
