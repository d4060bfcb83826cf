/*
 * Keeps a thrown cube under a speed cap and makes it explode on its first contact with a living
 * ragdoll part tagged "Player". On that contact it spawns an explosion, applies radius damage and
 * impulse to that part's ragdoll, destroys itself and plays a sound. If the ragdoll is dead after
 * the hit, the explosion moves to the "fatality" layer.
 */
using UnityEngine;

public class TeleportCube : MonoBehaviour
{
    public float m_maxSpeed = 10;
    public float m_damageRadius = 1.5f;
    public float m_impulse = 5;
    public float m_damage = 10;
    public GameObject m_explotionPrefab;
    private Rigidbody2D m_body;
    private Ragdoll m_ragdoll;

    void Start()
    {
        gameObject.name = "cube";
        m_body = GetComponent<Rigidbody2D>();
        m_ragdoll = Game.instance.GetRagdoll();
    }

    void Update()
    {
        Vector2 vec = m_body.velocity;
        // Only the length is rescaled, so the direction is kept: velocity (12, 16) has length 20
        // and becomes (6, 8) with the default cap of 10.
        if (vec.magnitude > m_maxSpeed)
        {
            vec.Normalize();
            vec *= m_maxSpeed;
            m_body.velocity = vec;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // The ragdoll cached in Start may be missing, so it is looked up by name here; without one
        // the contact is ignored.
        if (m_ragdoll == null)
        {
            m_ragdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>();
            if (m_ragdoll == null)
            {
                return;
            }
        }

        if (coll.gameObject.tag == "Player")
        {
            RagdollPart rp = coll.gameObject.GetComponent<RagdollPart>();
            if (rp.isDead == false)
            {
                GameObject explotion = Instantiate(m_explotionPrefab, transform.position, new Quaternion());
                Functions.ExplotionDamageAndImpulse(rp.GetRagdoll(), gameObject.transform.position, m_damageRadius, m_impulse, m_damage, BuildingGUI.TELEPORT_ID);
                Destroy(gameObject);

                // This check runs after the damage call, so a killing blow counts as a fatality.
                if (m_ragdoll.isDead() == true)
                {
                    Functions.ChangeLayer(explotion, "fatality");
                }

                SoundManager.PlayTeleportCubeExplosion();
            }
        }
    }
}
