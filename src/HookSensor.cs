/*
 * Passes player-tagged colliders that touch this trigger to the parent Hook's HookRagdoll, except
 * in building state, while the hook is broken, or during its cooldown after a release.
 */
using UnityEngine;

public class HookSensor : MonoBehaviour
{
    private Hook m_hook;

    private void Start()
    {
        m_hook = gameObject.transform.parent.gameObject.GetComponent<Hook>();
    }

    private void OnTriggerEnter2D(Collider2D _collision)
    {
        if (Game.state == Const.GAME_STATE_BUILDING)
        {
            return;
        }

        if (m_hook == null)
        {
            return;
        }

        if (m_hook.isDestroy || m_hook.isAfterHoking)
        {
            return; 
        }

        if (_collision.gameObject.tag == Const.PLAYER_TAG)
        {
            m_hook.HookRagdoll(_collision.gameObject);
        }
    }
}
