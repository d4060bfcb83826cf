using UnityEngine;
using System.Collections;

/// <summary>
/// Spring scene, played for every spring. The killing spring's push direction throws the torso
/// once more, then the torso is torn apart along it and the title appears.
/// </summary>
public class Springality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;

    private const float HIT_IMPULSE = 2f;
    private const float BREAK_IMPULSE = 1f;

    private GameObject m_spring;
    private Vector2 m_direction;
    private Ragdoll m_ragdoll;
    private DecalManager m_bloodManager;

    public void SetSpring(GameObject _spring)
    {
        m_spring = _spring;
    }

    /// <summary>
    /// Called right after SetSpring and before Start: the direction is read while the spring still
    /// holds the one it pushed with.
    /// </summary>
    public void Init()
    {
        m_direction = m_spring.GetComponent<Spring>().impulseDirection.normalized;
    }

    void Start()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        transform.position = m_ragdoll.GetPos();

        StartCoroutine(Hit());
    }

    private IEnumerator Hit()
    {
        yield return new WaitForSeconds(0.3f);
        for (int type = RagdollPart.T_BODY_0; type <= RagdollPart.T_BODY_2; ++type)
        {
            m_ragdoll.GetPartByType(type).SetImpuls(m_direction * HIT_IMPULSE);
        }
        m_bloodManager.SpawnSpringBlood(m_ragdoll.GetPos(), m_direction);
        FatalitySound.PlayFatalitySound(FatalitySoundType.SPRINGALITY_HIT);

        yield return new WaitForSeconds(0.5f);
        m_ragdoll.BreakApart();
        // Each segment flies on along the push, spread up to 45 degrees either side of it.
        for (int type = RagdollPart.T_BODY_0; type <= RagdollPart.T_BODY_2; ++type)
        {
            RagdollPart part = m_ragdoll.GetPartByType(type);
            Vector3 dir = LightingSegment.SetAngle(m_direction, LightingSegment.GetAngle(m_direction) + Random.Range(-45f, 45f));
            part.SetImpuls(dir * BREAK_IMPULSE);
            m_bloodManager.SpawnAllBlood(part.transform.position, dir, 2);
        }
        FatalitySound.PlayFatalitySound(FatalitySoundType.SPRINGALITY_DESTRUCTION);

        yield return new WaitForSeconds(1f);
        GameObject text = Instantiate(m_text);
        text.transform.position = Vector3.zero;
        FatalitySound.PlayFatalitySound(FatalitySoundType.SPRINGALITY_TEXT);
    }
}
