/*
 * Turns each collision of this object's particles into a small, randomly rotated blood decal at
 * the hit point.
 */
using UnityEngine;

public class BloodParticles : MonoBehaviour 
{
    private ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[16];

    void OnParticleCollision(GameObject other) 
    {
        ParticleSystem particle = GetComponent<ParticleSystem>();

        // The buffer grows to the size the system reports as safe, so no collision event is
        // dropped; it is reused across calls.
        int safeLength = particle.GetSafeCollisionEventSize();
        if (collisionEvents.Length < safeLength)
            collisionEvents = new ParticleCollisionEvent[safeLength];

        int numCollisionEvents = particle.GetCollisionEvents(other, collisionEvents);
        for (int i = 0; i < numCollisionEvents; i++) 
        {
            Vector3 pos = collisionEvents[i].intersection;
            // Scale multiplier 0.4 makes these decals smaller than direct hits.
            Game.instance.decalManager.SpawnOnlyBloodDeal(pos, Random.Range(1, 360), 0.4f);
        }
    }
}
