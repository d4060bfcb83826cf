/*
 * Launches a rocket from every child hole at the ragdoll's middle part, then breaks the ragdoll
 * apart once more than half of the rockets are gone. Start collects and shows the holes and starts
 * CraeteAllRocket, which spawns the rockets after one second. Update checks the rockets every
 * frame until the break happens. At the break, any rockets still flying are sent after randomly
 * chosen pieces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rocketality : MonoBehaviour
{
    [SerializeField]
    private GameObject m_text;
    [SerializeField]
    private GameObject m_rocket;

    private RagdollPart m_body0;
    private RagdollPart m_body1;
    private RagdollPart m_body2;

    private Ragdoll m_ragdoll;

    /// <summary>
    /// Every child of this object at Start counts as a hole, and the number of holes sets the break
    /// threshold.
    /// </summary>
    private List<GameObject> m_arrHoles = new List<GameObject>();
    private bool m_isUpdateRocket = true;

    private List<GameObject> m_rockets = new List<GameObject>();
    /// <summary>
    /// Rebuilt each frame from the live rockets and cleared at the end of each check.
    /// </summary>
    private List<RocketBullet> m_arrNotExplosedRocket = new List<RocketBullet>();

	// Use this for initialization
	void Start ()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
        m_body0 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_0);
        m_body1 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_1);
        m_body2 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_2);

        // A drag of 2 slows the three parts, including after the break impulses.
        m_body0.rigidbody.drag = 2;
        m_body1.rigidbody.drag = 2;
        m_body2.rigidbody.drag = 2;

        for (int i = 0; i < transform.childCount; ++i)
        {
            m_arrHoles.Add(transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < m_arrHoles.Count; ++i)
        {
            m_arrHoles[i].SetActive(true);
        }

        
        StartCoroutine(CraeteAllRocket());

        transform.position = Vector3. zero;

        FatalitySound.PlayFatalitySound(FatalitySoundType.ROCKETALITY_OPEN);
	}

    void Update()
    {
        UpdateRrockets();
    }

    private IEnumerator ShowHole(GameObject _hole, float _time)
    {
        yield return new WaitForSeconds(_time);

        _hole.SetActive(true);
    }

    private IEnumerator CraeteAllRocket()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < m_arrHoles.Count; ++i)
        {
            CreateRocket(m_arrHoles[i].transform.position);
            m_arrHoles[i].transform.Find("rocketality_hole_animation").gameObject.GetComponent<Animator>().SetTrigger("hide");
        }
        FatalitySound.PlayFatalitySound(FatalitySoundType.ROCKETALITY_SHOW_ROCKET);
        SoundManager.PlaySoundWeapon(null, WeaponSoundType.ROCKET_FLY);
    }

    private void CreateRocket(Vector3 _position)
    {
        GameObject rocket = Instantiate(m_rocket);
        RocketBullet bullet = rocket.GetComponent<RocketBullet>();
        bullet.m_speed = 7;
        bullet.isInFatality = true;
        // Every rocket starts aimed at the middle part; the break retargets the ones still flying.
        bullet.SetRagdollPart(m_body1);
        rocket.transform.position = _position;
        m_rockets.Add(rocket);
    }

    private void UpdateRrockets()
    {
        if(m_isUpdateRocket)
        {
            int destroyCount = 0;
            for (int i = 0; i < m_rockets.Count; ++i)
            {
                // Under Unity's object rules a destroyed rocket compares equal to null, so it
                // counts as gone, like an exploded one.
                if (m_rockets[i] == null)
                {
                    destroyCount++;
                    continue;
                }
                RocketBullet bullet = m_rockets[i].GetComponent<RocketBullet>();
                if (bullet.isExploded)
                {
                    destroyCount++;
                    continue;
                }
                m_arrNotExplosedRocket.Add(m_rockets[i].GetComponent<RocketBullet>());
                
            }

            // The threshold uses integer division: with 5 holes, 5 / 2 is 2, so the third rocket
            // to go triggers the break. Before any rockets spawn the count is 0, which never
            // passes.
            if (destroyCount > m_arrHoles.Count / 2)
            {
                // Clearing the flag stops all later checks, so the break and the text happen only
                // once.
                m_isUpdateRocket = false;

                GameObject text = Instantiate(m_text);
                text.transform.position = Vector3.zero;

                FatalitySound.PlayFatalitySound(FatalitySoundType.ROCKETALITY_SHOW_TEXT);

                m_ragdoll.BreakApart();

                RagdollPart body0 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_0);
                RagdollPart body1 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_1);
                RagdollPart body2 = m_ragdoll.GetPartByType(RagdollPart.T_BODY_2);

                Vector2 randomVec = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
                // Each piece gets a unit impulse in a random direction. A zero random vector would
                // normalize to zero and give no push.
                body0.SetImpuls(randomVec.normalized);

                randomVec = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
                body1.SetImpuls(randomVec.normalized);

                randomVec = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
                body2.SetImpuls(randomVec.normalized);


                for (int i = 0; i < m_arrNotExplosedRocket.Count; ++i)
                {
                    // The integer Random.Range excludes its upper bound, so randomBody is 0, 1 or
                    // 2, one value for each piece.
                    int randomBody = Random.Range(0, 3);
                    if (randomBody == 0)
                    {
                        m_arrNotExplosedRocket[i].SetRagdollPart(body0);
                    }
                    else if(randomBody == 1)
                    {
                        m_arrNotExplosedRocket[i].SetRagdollPart(body1);
                    }
                    else
                    {
                        m_arrNotExplosedRocket[i].SetRagdollPart(body2);
                    }
                }
            }
            // Cleared on every checked frame so the next frame's list holds only that frame's live
            // rockets.
            m_arrNotExplosedRocket.Clear();
        }
    }
}
