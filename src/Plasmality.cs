/*
 * Spins the ragdoll's middle part in place at this object's position, breaks the ragdoll apart two
 * seconds later with outward impulses, then shows the text. SetWeapon must be called before Start,
 * because Start reads the weapon's gun_ray child.
 */
using UnityEngine;
using System.Collections;

public class Plasmality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;

    private Ragdoll m_ragdoll;

    private RagdollPart m_body0;
    private RagdollPart m_body1;
    private RagdollPart m_body2;

    private GameObject m_weapon;

    private AudioSource _audioSource;

    // Use this for initialization
	void Start ()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();

        m_body0 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_0);
        m_body1 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_1);
        m_body2 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_2);

        // The middle part is stopped and given a random spin of 2000 to 2999 degrees per second.
        // Making it kinematic keeps it hanging in place while it spins.
        m_body1.rigidbody.velocity = Vector2.zero;
        m_body1.rigidbody.angularVelocity = (float)Random.Range(2000, 3000);
        m_body1.rigidbody.isKinematic = true;

        transform.position = m_body1.rigidbody.position;

        StartCoroutine(BreakRagdoll());

        Vector3 dist = transform.position - m_weapon.transform.Find("cannon_weapon").Find("gun_ray").position;
        _audioSource = GetComponent<AudioSource>();

        FatalitySound.PlayFatalitySound(FatalitySoundType.PLASMALITY_EXPLOSION, _audioSource, 1);
	}

    public void SetWeapon(GameObject _weapon)
    {
        m_weapon = _weapon;
        BaseWeapon.SetLayerRecursively(_weapon, "fatality");
    }

    private IEnumerator BreakRagdoll()
    {
        yield return new WaitForSeconds(2f);
        // Kinematic is cleared before BreakApart so the middle part responds to its impulse.
        m_body1.rigidbody.isKinematic = false;

        m_ragdoll.BreakApart();
        float speed = 0.5f;
        Vector3 dist = m_body0.GetPosition() - transform.position;
        dist.Normalize();
        // The outer parts are pushed away from this object's position with impulse length 0.5. The
        // middle part gets a random up-right push, each component between 0.25 and 0.75.
        m_body0.SetImpuls(dist * speed);
        dist = m_body1.GetPosition() - transform.position;
        dist.Normalize();
        m_body1.SetImpuls(new Vector2(Random.Range(0.5f, 1.5f), Random.Range(0.5f, 1.5f)) * speed);
        dist = m_body2.GetPosition() - transform.position;
        dist.Normalize();
        m_body2.SetImpuls(dist * speed);

        CreateText();
    }

    private void CreateText()
    {
        GameObject text = Instantiate(m_text);
        text.transform.position = Vector3.zero;

        FatalitySound.PlayFatalitySound(FatalitySoundType.PLASMALITY_SHOW);
    }
}
