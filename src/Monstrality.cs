/*
 * Runs a finishing sequence on the game's ragdoll. Start hides the bear child, centres this object
 * and plays the opening sound. A floor sensor then calls OnFloor, which pins the main body and
 * starts BreakBody. BreakBody shows the bear, breaks the ragdoll apart and spawns blood, then
 * starts CreateText and PlaySoundAway on their own timers. The m_onFloor flag keeps the sequence
 * from starting more than once.
 */
using UnityEngine;
using System.Collections;

public class Monstrality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;
    [SerializeField]
    private GameObject m_blood;

    private GameObject m_bear;
    private RagdollPart m_mainBody;
    private Ragdoll m_ragdoll;
    private bool m_onFloor;

    protected AudioSource _audioSource;

	// Use this for initialization
	void Start ()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        m_bear = transform.Find("bear_animation").gameObject;
        _audioSource = m_bear.transform.Find("car").gameObject.GetComponent<AudioSource>();
        m_bear.SetActive(false);
        transform.position = Vector2.zero;

        m_mainBody = m_ragdoll.GetPartByType(RagdollPart.T_BODY_0);

        FatalitySound.PlayFatalitySound(FatalitySoundType.MONSTRALITY_START, m_ragdoll.audioSourceMain, 1);
    }

    public void OnFloor()
    {
        // Several body parts can touch the sensor, so only the first call goes on.
        if (m_onFloor)
            return;
        m_onFloor = true;

        Vector3 pos = m_mainBody.GetPosition();
        // Keeps the body's x but takes its y from the world position of the point 0.65 below the
        // parent's origin.
        pos.y = transform.parent.TransformPoint(new Vector2(0, -0.65f)).y;
        transform.position = pos;
        
        // Freezing X holds the body in place during the one-second wait in BreakBody, where the
        // constraint is cleared again.
        m_mainBody.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
        StartCoroutine(BreakBody());
    }

    private IEnumerator BreakBody()
    {
        yield return new WaitForSeconds(0.1f);
        m_bear.SetActive(true);
        yield return new WaitForSeconds(1);
        m_mainBody.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
        m_mainBody.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

       
        // The parts are fetched before BreakApart, then pushed left, up and right so the three
        // pieces fly apart.
        RagdollPart body0 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_0);
        RagdollPart body1 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_1);
        RagdollPart body2 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_2);  

        m_ragdoll.BreakApart();

        body0.SetImpuls(new Vector2(-1, 0));
        body1.SetImpuls(new Vector2(0, 1));
        body2.SetImpuls(new Vector2(1, 0));

        GameObject blood = Instantiate(m_blood);
        blood.transform.position = m_mainBody.GetPosition();
        FatalitySound.PlayFatalitySound(FatalitySoundType.MONSTRALITY_HIT, m_ragdoll.audioSourceMain, 1);

        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.MONSTRALITY_CAR_IDLE, 1);
        FatalitySound.PlayFatalitySound(FatalitySoundType.MONSTRALITY_CAR_SHOW, _audioSource, 1, false, 1);

        // Both coroutines count from this moment: the text at 4.5 s, car sounds at 1.2 s and 4.4
        // s, and the car source stopped at 6.5 s.
        StartCoroutine(CreateText());
        StartCoroutine(PlaySoundAway());
    }

    private IEnumerator PlaySoundAway()
    {
        yield return new WaitForSeconds(1.2f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.PORTALITY_IDLE_FIRE, _audioSource, 1, false, 1);
        yield return new WaitForSeconds(3.2f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.MONSTRALITY_CAR_AWAY, _audioSource, 1, false, 1);
        yield return new WaitForSeconds(2.1f);
        if (_audioSource != null && _audioSource.isPlaying)
        {
            _audioSource.Stop();
        }
    }
    
    private IEnumerator CreateText()
    {
        yield return new WaitForSeconds(4.5f);
        GameObject text = Instantiate(m_text);
        text.transform.position = Vector3.zero;

        FatalitySound.PlayFatalitySound(FatalitySoundType.MONSTRALITY_TEXT);
    }

}
