/*
 * Draws the laser beam and finds what it hits. Each frame while it is on, it casts along its local
 * +x axis against the ragdoll and wall layers, sets the beam length to the player hit or else the
 * wall, and places impact particles at the ends. A player hit calls back into the owning
 * LaserGun's TryAttack. The length found in Update is kept in prevDistanceToPlayer and used in
 * LateUpdate of the same frame to trim the trail particles. TurnOn and TurnOff also activate or
 * deactivate its GameObject.
 */
using UnityEngine;
using UnityEngine.Audio;

public class LaserRay : MonoBehaviour
{
    public float m_width = 0.5f;

    // ugrade bonus
    private float m_baseMul = 1.0f;
    private float m_mul = 1.0f;

    private GameObject m_particles_holder;
    private ParticleSystem m_particles_h;
    private ParticleSystem m_particles_v;
    private ParticleSystem m_particles_player;

    private ParticleSystem m_trail;
    private GameObject m_img;
    private bool m_on;

    private LaserGun m_laserGun;
    private ParticleSystem.Particle[] m_Particles;
    private float prevDistanceToPlayer;

    void Start()
    {
        DontDestroyOnLoad(this);

        m_particles_holder = transform.Find("part_holder").gameObject;
        m_trail = transform.Find("trail").GetComponent<ParticleSystem>();

        // Buffer sized to the trail's particle cap, so GetParticles can read every live particle.
        m_Particles = new ParticleSystem.Particle[m_trail.maxParticles];

        m_particles_h = m_particles_holder.transform.Find("part_h").GetComponent<ParticleSystem>();
        m_particles_v = m_particles_holder.transform.Find("part_v").GetComponent<ParticleSystem>();
        m_particles_player = transform.Find("part_player").GetComponent<ParticleSystem>();

        m_img = transform.Find("img").gameObject;

        // Starts switched off, so the object stays inactive until TurnOn is called.
        TurnOff();
    }

    public void Init(LaserGun laserGun)
    {
        m_laserGun = laserGun;
    }

    void Update()
    {
        if (!m_on)
        {
            return;
        }

        SetupVertices();
    }

    void SetupColors()
    {
        m_mul = 1.0f;
        m_baseMul = m_mul;
    }

    void SetupVertices()
    {
        // Local +x in world space; both casts reach 20 units.
        Vector2 dir = transform.TransformVector(new Vector2(1, 0));
        int mask = LayerMask.GetMask("ragdoll");
        int mask_walls = LayerMask.GetMask("walls");

        RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, 20f, mask);
        RaycastHit2D wallHit = Physics2D.Raycast(transform.position, dir, 20f, mask_walls);

        float angle = 0;
        float dist = 0;
        float distToPlayer = 0;
        bool hitedPlayer = false;

        // hited player
        if (hit.collider && hit.collider.gameObject.tag == Const.PLAYER_TAG)
        {
            // Only a collider tagged as the player counts; other ragdoll hits leave distToPlayer
            // at 0.
            hitedPlayer = true;
            distToPlayer = hit.distance;
        }

        if (wallHit.collider)
        {
            // A wall counts only with either walls tag and a name other than the block name;
            // otherwise dist stays 0.
            if (wallHit.collider.gameObject.tag == Const.WALLS_TAG || wallHit.collider.gameObject.tag == "wallsForDisco")
            {
                if (wallHit.collider.gameObject.name != Const.BLOCK_NAME)
                {
                    dist = wallHit.distance;

                    Vector3 normal = transform.InverseTransformVector(wallHit.normal);
                    // Sparks follow the wall's normal: a nonzero y picks the h system and a
                    // nonzero x the v system. A diagonal normal runs both branches and ends with v
                    // playing.
                    if (!hitedPlayer)
                    {
                        if (wallHit.normal.y != 0)
                        {
                            if (m_particles_v.isPlaying)
                            {
                                m_particles_v.Stop();
                            }
                            if (m_particles_h.isStopped)
                            {
                                m_particles_h.Play();
                            }
                        }
                        if (wallHit.normal.x != 0)
                        {
                            if (m_particles_v.isStopped)
                            {
                                m_particles_v.Play();
                            }
                            if (m_particles_h.isPlaying)
                            {
                                m_particles_h.Stop();
                            }
                        }
                    }
                    angle = LightingSegment.GetAngle(normal);
                }
            }
        }

        // With no player hit the beam ends at the wall; with neither hit, its length is 0.
        if (distToPlayer == 0)
        {
            distToPlayer = dist;
        }

        prevDistanceToPlayer = distToPlayer;

        // The trail lifetime equals the beam length, and LateUpdate compares particle age with the
        // same length.
        m_trail.startLifetime = distToPlayer;

        // Turns the impact particles to match the wall normal relative to the ray's own rotation.
        float rot_angle = angle + transform.eulerAngles.z - 90;
        m_particles_holder.transform.eulerAngles = new Vector3(0, 0, rot_angle);
        m_particles_v.transform.eulerAngles = new Vector3(-rot_angle, 0, 0);
        m_particles_h.transform.eulerAngles = new Vector3(rot_angle - 90, 0, 0);

        // Wall sparks sit at the wall distance even when a player blocks the beam earlier; the
        // player sparks sit at the beam's end.
        Vector2 pos = dir * dist;
        pos.x += transform.position.x;
        pos.y += transform.position.y;

        Vector2 posToPlayer = dir * distToPlayer;
        posToPlayer.x += transform.position.x;
        posToPlayer.y += transform.position.y;

        m_particles_player.transform.position = posToPlayer;

        m_particles_holder.transform.position = pos;

        if (hitedPlayer)
        {
            if (m_particles_h.isPlaying)
            {
                m_particles_h.Stop();
            }
            if (m_particles_v.isPlaying)
            {
                m_particles_v.Stop();
            }
            if (m_particles_player.isStopped)
            {
                m_particles_player.Play();
            }
            // Sends the hit and its distance to the gun, which deals damage only in its attack
            // state.
            m_laserGun.TryAttack(hit.collider.gameObject.GetComponent<RagdollPart>(), distToPlayer);
        }
        else
        {
            if (m_particles_player.isPlaying)
            {
                m_particles_player.Stop();
            }
        }

        // Stretches the image along its local y to the beam length minus its x offset; for
        // example, a length of 6 with offset 0.5 gives scale 5.5.
        m_img.transform.localScale = new Vector3(m_img.transform.localScale.x, distToPlayer - m_img.transform.localPosition.x, m_img.transform.localScale.z);
    }

    private void LateUpdate()
    {
        // Runs after Update in the same frame, so prevDistanceToPlayer holds this frame's beam
        // length.
        int lenght = m_trail.GetParticles(m_Particles);
        if (lenght > 0)
        {
            for (int i = 0; i < lenght; i++)
            {
                // Age in seconds is compared with the beam length. Older particles are killed and
                // shorter start lifetimes are raised to it, so the trail stops where the beam
                // stops.
                float myDist = m_Particles[i].startLifetime - m_Particles[i].remainingLifetime;

                if (myDist > prevDistanceToPlayer)
                {
                    m_Particles[i].remainingLifetime = 0f;
                }

                if (m_Particles[i].startLifetime < prevDistanceToPlayer)
                {
                    m_Particles[i].startLifetime = prevDistanceToPlayer;
                }
            }

            m_trail.SetParticles(m_Particles, lenght);
        }
    }

    public void TurnOn()
    {
        m_on = true;
        gameObject.SetActive(true);

        // The null check lets this run before Start has found the trail.
        if (m_trail && m_trail.isStopped)
        {
            m_trail.Play();
        }
    }

    public void TurnOff()
    {
        m_on = false;
        gameObject.SetActive(false);

        if (m_trail && m_trail.isPlaying)
        {
            m_trail.Stop();
        }
    }
}
