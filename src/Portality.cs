/*
 * Opens a portal under the arena. Start moves this object to (0, -4.2), slows the game's time
 * speed to 0.2, hides the first two teleports and plays the opening sounds. DestroyFloor, ShowCube
 * and CreateText then run on timers. OnDestroy restores the teleports and normal time speed.
 */
using UnityEngine;
using System.Collections;

public class Portality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_textPref;
    [SerializeField]
    private GameObject m_platformPref;

    private GameObject m_text;
    private GameObject[] m_arrTeleports;
    protected AudioSource _audioSource;
    
    // Use this for initialization
    void Start ()
    {
        transform.position = new Vector3(0, -4.2f, 0);

        StartCoroutine(DestroyFloor());

        GameObject.Find("Game").GetComponent<Game>().m_timeSpeed = 0.2f;

        m_arrTeleports = GameObject.Find("Managers").GetComponent<TeleportManager>().teleports;
        // Only indices 0 and 1 are used, so teleports needs at least two entries; OnDestroy turns
        // the same two back on.
        m_arrTeleports[0].SetActive(false);
        m_arrTeleports[1].SetActive(false);

        _audioSource = gameObject.GetComponent<AudioSource>();
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.PORTALITY_IDLE_FIRE, 0.4f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.PORTALITY_EXPLODE, _audioSource, 1, false, 0.4f);
        StartCoroutine(ShowCube());
	}

    void OnDestroy()
    {
        m_arrTeleports[0].SetActive(true);
        m_arrTeleports[1].SetActive(true);

        GameObject.Find("Game").GetComponent<Game>().m_timeSpeed = 1;
    }

    private IEnumerator DestroyFloor()
    {
        yield return new WaitForSeconds(0.2f);
        WallManager.Reset();
        WallManager.DestroyFloor();
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.gameObject.tag == "Player")
        {
            // When a Player-tagged object reaches the trigger, normal time and audio pitch come
            // back. The object is then stopped in place by making it kinematic with zero velocity.
            GameObject.Find("Game").GetComponent<Game>().m_timeSpeed = 1;
            if (_audioSource != null)
                _audioSource.pitch = 1;
            _collider.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            _collider.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }
	
    private IEnumerator ShowCube()
    {
        yield return new WaitForSeconds(0.5f);

        GameObject platform = Instantiate(m_platformPref);
        platform.transform.position = Vector3.zero;

        // The open sound uses the source's current pitch, which the trigger may already have reset
        // to 1.
        FatalitySound.PlayFatalitySound(FatalitySoundType.PORTALITY_OPEN, _audioSource, 1, false, _audioSource.pitch);
        StartCoroutine(CreateText());
    }

    private IEnumerator CreateText()
    {
        yield return new WaitForSeconds(1);
        m_text = Instantiate(m_textPref);
        // The text appears 1.5 s after Start: 0.5 s in ShowCube plus 1 s here.
        m_text.transform.position = new Vector3(0, 2, 0);

        FatalitySound.PlayFatalitySound(FatalitySoundType.PORTALITY_TEXT, null, 0.8f);
    }
}
