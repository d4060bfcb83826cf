/*
 * Drives a saw finishing sequence on the ragdoll. Start moves this object to the ragdoll, plays
 * the slow idle and mechanism sounds and places the text. Sawality_animation calls StartSpawnBlood
 * on this parent, which switches to the hard idle and turns on the Update loop. That loop sprays
 * blood and alternates two hit sounds. OnDestroy clears all blood from the DecalManager.
 */
using UnityEngine;
using System.Collections;

public class Sawality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_textPref;

    private Ragdoll m_ragdoll;
    private bool m_spawnBlood = false;
    /// <summary>
    /// Blood spawns when the accumulated time passes 0.01 s. The timer resets to 0 rather than
    /// subtracting, so at most one burst spawns per frame.
    /// </summary>
    private float m_maxWaitTime = 0.01f;
    private float m_waitTime = 0;
    private DecalManager m_bloodManager;

    protected AudioSource _audioSource;

    private GameObject m_text;

    private bool hitSound1 = true;
    private float soundFleshTimeout = 1;


	void Start ()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();

        transform.position = m_ragdoll.GetPos();
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();

        _audioSource = gameObject.GetComponent<AudioSource>();
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.SAWALITY_IDLE_SLOW, 0.8f, true);
        CreateText();
        StartCoroutine(StartMechanismSound());
	}

    private IEnumerator StartMechanismSound()
    {
        yield return new WaitForSeconds(0.6f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.SAWALITY_MECHANISM_1, _audioSource);
    }

    void OnDestroy()
    {
        m_bloodManager.DestroyAllBlood();
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if(m_spawnBlood)
        {
            m_waitTime += Time.deltaTime;
            if(m_waitTime > m_maxWaitTime)
            {
                m_waitTime = 0;

                m_ragdoll.ShadeForBuletality();
                // Random.Range(1, 100) gives 1 to 99. The spray tilts up for 51 to 99 and down
                // otherwise, and always leans toward negative x.
                int random = Random.Range(1, 100);
                Vector3 bloodDir = new Vector3(-1, 0, 0);
                if (random > 50)
                    bloodDir.y = 0.5f;
                else bloodDir.y = -0.5f;

                Vector3 pos;
                //center
                pos = new Vector3();
                pos += m_ragdoll.GetPos();
                pos.x += Random.Range(-0.2f, 0.2f);
                pos.y += Random.Range(-0.2f, 0.2f);
                // One spray lands within 0.2 of the ragdoll centre. Decals are then scattered up
                // to 2 to either side, and from 2 below to 1 above.
                m_bloodManager.SpawnAllBlood(pos, bloodDir, 1, false, true);

                //decals
                pos = new Vector3();
                pos += m_ragdoll.GetPos();
                pos.x += Random.Range(-2f, 2f);
                pos.y += Random.Range(-2f, 1f);
                m_bloodManager.SpawnAllBlood(pos, bloodDir, 2, true, false);
            }

            soundFleshTimeout -= Time.deltaTime;

            if(soundFleshTimeout < 0)
            {
                // Each hit comes 1 to 2 s after the last, alternating between the two hit sounds;
                // the first plays after the starting 1 s.
                soundFleshTimeout = Random.Range(1f, 2f);
                if(hitSound1)
                {
                    hitSound1 = false;
                    FatalitySound.PlayFatalitySound(FatalitySoundType.SAWALITY_HIT_1, _audioSource, 1, false, 1);
                }
                else
                {
                    hitSound1 = true;
                    FatalitySound.PlayFatalitySound(FatalitySoundType.SAWALITY_HIT_2, _audioSource, 1, false, 1);
                }
            }
        }
	}

    public void StartSpawnBlood()
    {
        m_spawnBlood = true;
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.SAWALITY_IDLE_HARD, 1, true);
    }

    private void CreateText()
    {
        m_text = Instantiate(m_textPref);
        Vector3 ragdollPos = m_ragdoll.GetPos();
        FatalitySound.PlayFatalitySound(FatalitySoundType.SAWALITY_SHOW);
        // The text goes 3 below a ragdoll above y 0.75, and 2 above one between -2 and 0.75. At -2
        // or lower it keeps the prefab position. A ragdoll at y 1 puts the text at -2; one at y 0
        // puts it at 2.
        if (ragdollPos.y > -2)
        {
            if(ragdollPos.y > 0.75f)
            {
                m_text.transform.position = new Vector3(0, ragdollPos.y - 3, 0);
            }
            else
            {
                m_text.transform.position = new Vector3(0, ragdollPos.y + 2, 0);
            }
        }
    }
}
