using UnityEngine;
using System.Collections;

/// <summary>
/// Wall scene, for a kill by the block or by a crash into a wall. A press comes out of the wall at
/// the point the ragdoll hit, drives into the torso and crushes it, then the title appears.
/// </summary>
public class Wallality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;

    private const float PRESS_SPEED = 4f;
    private const float BREAK_IMPULSE = 1f;

    private Ragdoll m_ragdoll;
    private Vector3 m_direction;
    private DecalManager m_bloodManager;
    private AudioSource _audioSource;

    /// <summary>
    /// Called right after Instantiate with the wall that killed: the block, or WallManager.fakeWall
    /// moved to the crash point. With no fake wall in the scene the press rises from the floor.
    /// </summary>
    public void Create(GameObject _wall)
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        Vector3 target = m_ragdoll.GetPos();
        Vector3 start = _wall != null ? _wall.transform.position : new Vector3(target.x, -4.3f, 0);
        start.z = 0;

        m_direction = (target - start).normalized;
        transform.position = start;
        transform.rotation = Quaternion.Euler(0, 0, LightingSegment.GetAngle(m_direction));
    }

    void Start()
    {
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        _audioSource = GetComponent<AudioSource>();

        FatalitySound.PlayFatalitySound(FatalitySoundType.WALLALITY_SHOW);
        StartCoroutine(Press());
    }

    private IEnumerator Press()
    {
        yield return new WaitForSeconds(0.5f);
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.WALLALITY_MECH);
        // Moves until it meets body0, measured along its own path, so a body that moved aside is
        // still reached.
        while (Vector3.Dot(m_ragdoll.GetPos() - transform.position, m_direction) > 0.3f)
        {
            transform.position += m_direction * PRESS_SPEED * Time.deltaTime;
            yield return null;
        }
        _audioSource.Stop();

        m_ragdoll.BreakApart();
        for (int type = RagdollPart.T_BODY_0; type <= RagdollPart.T_BODY_2; ++type)
        {
            RagdollPart part = m_ragdoll.GetPartByType(type);
            Vector3 dir = LightingSegment.SetAngle(m_direction, LightingSegment.GetAngle(m_direction) + Random.Range(-80f, 80f));
            part.SetImpuls(dir * BREAK_IMPULSE);
            m_bloodManager.SpawnAllBlood(part.transform.position, dir, 2);
        }

        yield return new WaitForSeconds(1f);
        GameObject text = Instantiate(m_text);
        text.transform.position = Vector3.zero;
        FatalitySound.PlayFatalitySound(FatalitySoundType.WALLALITY_TEXT);
    }
}
