using UnityEngine;

/// <summary>
/// Bullet scene. The guns come out in the scene's animation, whose event StartAttack (through
/// Buletality_main_anim on a child) starts the volley: for ATTACK_TIME the torso is shot through,
/// shaking and bleeding, then the guns hide and the word (spawned by FatalityManager) is heard.
/// </summary>
public class Buletality : MonoBehaviour
{
    private const float ATTACK_TIME = 2f;
    /// <summary>
    /// One burst every 0.05 s.
    /// </summary>
    private const float SHOT_TIME = 0.05f;

    private Ragdoll m_ragdoll;
    private DecalManager m_bloodManager;
    private AudioSource _audioSource;

    private bool m_attack = false;
    private float m_attackTime = 0;
    private float m_shotTime = 0;

    void Start()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        _audioSource = GetComponent<AudioSource>();

        transform.position = m_ragdoll.GetPos();
        FatalitySound.PlayFatalitySound(FatalitySoundType.BULLETALITY_SHOW);
    }

    void Update()
    {
        if (!m_attack)
            return;

        m_shotTime += Time.deltaTime;
        if (m_shotTime > SHOT_TIME)
        {
            m_shotTime = 0;
            m_ragdoll.ShadeForBuletality();
            Vector3 aim = LightingSegment.SetAngle(new Vector3(1, 0, 0), Random.Range(0, 360));
            m_bloodManager.SpawnMinigunBlood(m_ragdoll.GetPos(), aim);
        }

        m_attackTime += Time.deltaTime;
        if (m_attackTime > ATTACK_TIME)
        {
            m_attack = false;
            _audioSource.Stop();
            FatalitySound.PlayFatalitySound(FatalitySoundType.BULLETALITY_HIDE);
            FatalitySound.PlayFatalitySound(FatalitySoundType.BULLETALITY_SHOW_TEXT);
        }
    }

    public void StartAttack()
    {
        m_attack = true;
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.BULLETALITY_SHOOTING);
    }
}
