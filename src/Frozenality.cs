/*
 * Plays the freezing fatality. Start places the machine at y -6 under the ragdoll, slows game time
 * to 0.4 and damps three limbs. FreezRagdoll then waits for MoveToRagdoll to raise the machine,
 * closes the barrel, parents those limbs to it and restores time speed. One second later MoveTop
 * and MoveBottom both move it in local space. Whichever loop ends first calls StartFreeze, which
 * starts the freeze animation, the text, the hit sounds and the fading frost overlay.
 */
using UnityEngine;
using System.Collections;

public class Frozenality : MonoBehaviour {
    [SerializeField]
    GameObject m_text;
    Ragdoll m_ragdoll;
    SpriteRenderer m_frozenScreenSprite;

    AudioSource _audioSource;
    protected AudioSource _audioSourceInText;
    bool _isStartMoveSound = false;

    bool m_frozen = false;
    bool _isScreenFrozeSoundStart = false;
    float m_speed = 0.2f;
	// Use this for initialization
	void Start () 
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        // Starts at the body's x and a fixed y of -6, below the ragdoll.
        transform.position = new Vector3(m_ragdoll.mainBody.transform.position.x, -6.0f, 0.0f);

        // Game time stays slowed to 0.4 while the machine rises; FreezRagdoll sets it back to 1.
        GameObject.Find("Game").GetComponent<Game>().m_timeSpeed = 0.4f;

        m_frozenScreenSprite = transform.Find("frost").gameObject.GetComponent<SpriteRenderer>();


        // These are the same three parts that FreezRagdoll later parents to this object; each gets
        // a quarter of its velocity and a drag of 5.
        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_LEFT_FOOT).rigidbody.velocity = m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_LEFT_FOOT).rigidbody.velocity / 4.0f;
        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_LEFT_HAND_DOWN).rigidbody.velocity = m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_LEFT_HAND_DOWN).rigidbody.velocity / 4.0f;
        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_RIGHT_HAND_DOWN).rigidbody.velocity = m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_RIGHT_HAND_DOWN).rigidbody.velocity / 4.0f;

        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_LEFT_FOOT).rigidbody.drag = 5;
        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_LEFT_HAND_DOWN).rigidbody.drag = 5;
        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_RIGHT_HAND_DOWN).rigidbody.drag = 5;

        _audioSource = GetComponent<AudioSource>();
        StartCoroutine(FreezRagdoll());
    }

    IEnumerator MoveToRagdoll()
    {
        if (_isStartMoveSound == false)
        {
            FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_MECH_START, _audioSource);
            _isStartMoveSound = true;
        }
        // Rises 0.2 per frame, so speed depends on frame rate, until it reaches the body's y. From
        // -6 to a body at 0 takes about 30 frames.
        while (transform.position.y < m_ragdoll.mainBody.transform.position.y)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + m_speed, 0.0f);
            if (m_ragdoll.mainBody.GetPosition().y < 0.0f)
            {
                
            }
            yield return null;
        }
    }

    IEnumerator FreezRagdoll()
    {
        // Closing the barrel waits until the rise has finished.
        yield return StartCoroutine(MoveToRagdoll());
        FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_MECH_CLOSE, _audioSource);

        transform.Find("frozenality_barrel").GetComponent<Animator>().SetTrigger("close");

        
        // The three limbs become children of the machine so they move with it.
        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_LEFT_FOOT).transform.parent = transform;
        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_LEFT_HAND_DOWN).transform.parent = transform;
        m_ragdoll.GetPartByType(RagdollPartType.RAGDOLL_RIGHT_HAND_DOWN).transform.parent = transform;



        GameObject.Find("Game").GetComponent<Game>().m_timeSpeed = 1.0f;


        StartCoroutine(MoveTop());
        StartCoroutine(MoveBottom());
    }


    IEnumerator MoveTop()
    {
        yield return new WaitForSeconds(1.0f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_MECH_START);
        while (transform.localPosition.y <= 2.3f)
        {
            // m_speed / 2 moves it 0.1 per frame.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + m_speed / 2, 0.0f);
            yield return null;
        }

        StartFreeze();
    }


    IEnumerator MoveBottom()
    {
        yield return new WaitForSeconds(1.0f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_MECH_START);
        while (transform.localPosition.y >= 2.3f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - m_speed / 2, 0.0f);
            yield return null;
        }


        StartFreeze();
    }

    void StartFreeze()
    {
        // MoveTop and MoveBottom can both reach here; the flag lets only the first call act.
        if (m_frozen == true)
            return;

        m_frozen = true;

        transform.Find("frozenality_barrel").GetComponent<Animator>().SetTrigger("freeze");
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.FROZENALITY_TICK);


        StartCoroutine(CreateText());
    }

    IEnumerator CreateText()
    {
        yield return new WaitForSeconds(1.0f);

        GameObject text =  Instantiate(m_text);
        text.transform.position = new Vector3(0.0f, 2.4f, 0.0f);

        _audioSourceInText = m_text.GetComponent<AudioSource>();

        StartCoroutine(FrozenScreen());
        StartCoroutine(TextHitSounds());
    }

    /// <summary>
    /// Four hit sounds play 0.1, 0.4, 0.7 and 1.0 s after the text appears.
    /// </summary>
    IEnumerator TextHitSounds()
    {
        yield return new WaitForSeconds(0.1f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_TEXT_HIT);
        yield return new WaitForSeconds(0.3f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_TEXT_HIT);
        yield return new WaitForSeconds(0.3f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_TEXT_HIT);
        yield return new WaitForSeconds(0.3f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_TEXT_HIT);
    }

    IEnumerator FrozenScreen()
    {
        yield return new WaitForSeconds(1.0f);
        // After a further second the frost sprite moves to the world origin.
        m_frozenScreenSprite.transform.position = new Vector3(0, 0, 0);
        if (_isScreenFrozeSoundStart == false)
        {
            FatalitySound.PlayFatalitySound(FatalitySoundType.FROZENALITY_WINDOW_FROZE);
            FatalitySound.SetIdleSound(null, FatalitySoundType.FROZENALITY_IDLE);
            _isScreenFrozeSoundStart = true;
        }

        // Alpha rises 0.01 per frame, so from 0 it reaches full opacity in about 100 frames.
        while(m_frozenScreenSprite.color.a < 1.0f)
        {
            Color col = m_frozenScreenSprite.color;
            col.a += 0.01f;
            m_frozenScreenSprite.color = col;
            yield return null;
        }
    }
}
