using UnityEngine;

public class RagdollTeleportToCenter : MonoBehaviour
{    
	void Start ()
    {
    }

    // if we are playing then ragdoll got in teleport
    private void OnTriggerEnter2D( Collider2D _collider )
    {
        // if is player ragdoll
        if( _collider.tag == "Player" ) {

            // and he is not on a rocket, on a stake,
            // in a deathray or already teleporting, then
            // ragdoll got in teleport
            var ragdoll = Game.instance.GetRagdoll();
            // Skipped while the ragdoll is pinned or mid-teleport, so it can't teleport twice.
            if( !ragdoll.isOnRocket &&
                !ragdoll.isOnStake &&
                !ragdoll.isInDeathRay &&
                !ragdoll.isInTeleport)
            {
                ragdoll.TeleportToCenter();
            }
        }
    }
}
