using UnityEngine;
using System.Collections;

/// <summary>
/// Gravity gun scene. The gun's field holds the three torso segments and squeezes them together,
/// then they burst apart away from the gun and the title appears.
/// </summary>
public class Gravitality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;

    private const float SQUEEZE_TIME = 1.5f;
    private const float SQUEEZE_SPEED = 1f;
    private const float BURST_IMPULSE = 1f;

    private GameObject m_weapon;
    private Ragdoll m_ragdoll;
    private RagdollPart[] m_body = new RagdollPart[3];
    private DecalManager m_bloodManager;
    private AudioSource _audioSource;

    void Start()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        _audioSource = GetComponent<AudioSource>();

        // Kinematic segments stay where the field puts them, with no gravity or collisions.
        for (int i = 0; i < m_body.Length; ++i)
        {
            m_body[i] = m_ragdoll.GetPartByType(RagdollPart.T_BODY_0 + i);
            m_body[i].ResetSpeed();
            m_body[i].rigidbody.isKinematic = true;
        }
        transform.position = m_ragdoll.GetPos();

        FatalitySound.PlayFatalitySound(FatalitySoundType.GRAVITALITY_SHOW, _audioSource);
        StartCoroutine(Squeeze());
    }

    /// <summary>
    /// Set right after Instantiate, before Start; the burst is aimed away from this weapon.
    /// </summary>
    public void SetWeapon(GameObject _weapon)
    {
        m_weapon = _weapon;
    }

    private IEnumerator Squeeze()
    {
        FatalitySound.PlayFatalitySound(FatalitySoundType.GRAVITALITY_FLESH_1, _audioSource);
        // The segments close in on the point where body0 was held, by a share of the gap each
        // frame: about four fifths of it over the squeeze.
        for (float time = 0; time < SQUEEZE_TIME; time += Time.deltaTime)
        {
            for (int i = 0; i < m_body.Length; ++i)
            {
                m_body[i].rigidbody.position = Vector2.Lerp(m_body[i].rigidbody.position, transform.position, SQUEEZE_SPEED * Time.deltaTime);
            }
            yield return null;
        }

        FatalitySound.PlayFatalitySound(FatalitySoundType.GRAVITALITY_FLESH_2, _audioSource);
        m_ragdoll.BreakApart();
        Vector3 away = (transform.position - m_weapon.transform.position).normalized;
        for (int i = 0; i < m_body.Length; ++i)
        {
            m_body[i].rigidbody.isKinematic = false;
            Vector3 dir = LightingSegment.SetAngle(away, LightingSegment.GetAngle(away) + Random.Range(-60f, 60f));
            m_body[i].SetImpuls(dir * BURST_IMPULSE);
        }
        m_bloodManager.SpawnAllBlood(transform.position, away, 2);

        yield return new WaitForSeconds(1f);
        GameObject text = Instantiate(m_text);
        text.transform.position = Vector3.zero;
        FatalitySound.PlayFatalitySound(FatalitySoundType.GRAVITALITY_TEXT);
    }
}
