/*
 * Plays the fish fatality. Every 0.05 s it sprays a burst of blood, up to ten bursts, and hides
 * the ragdoll body after the tenth. Coroutines show the bone particles at 1.5 s and stop them 2 s
 * later, and a giggle sound plays at 1.7 s. FatalityManager passes in the WaterPool through
 * SetWaterPoolRed right after instantiating, before Start runs.
 */
using UnityEngine;
using System.Collections;

public class Fishality : MonoBehaviour
{
    const int MAX_BLOOD_SPAWNS = 10;
    const float MAX_WAIT_TIME = 0.05f;
    float m_currTime = 0.0f;
    int m_currBloodSpawns = 0;

    DecalManager m_decalManager;

    GameObject m_bones;

    Ragdoll m_ragdoll;
    protected AudioSource _audioSource;

    WaterPool m_waterPool;

    // Use this for initialization
    void Start()
    {

        m_decalManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();

        m_bones = transform.Find("fish_pooping").gameObject;
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();

        _audioSource = gameObject.GetComponent<AudioSource>();
        StartCoroutine(CreateRagdollBones());

        FatalitySound.PlayFatalitySound(FatalitySoundType.FISHALITY_SHOW);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FISHALITY_EAT, _audioSource);

        StartCoroutine(StartHihiSound());
    }

    IEnumerator StartHihiSound()
    {
        yield return new WaitForSeconds(1.7f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FISHALITY_HIHI, _audioSource);
    }

    public void SetWaterPoolRed(WaterPool _pool)
    {
        m_waterPool = _pool;
    }

    // Update is called once per frame
    void Update()
    {
        m_currTime += Time.deltaTime;
        // Ten bursts at least 0.05 s apart take at least half a second, depending on frame rate.
        if (m_currTime > MAX_WAIT_TIME && m_currBloodSpawns < MAX_BLOOD_SPAWNS)
        {
            m_currTime = 0.0f;
            m_currBloodSpawns++;
            
            

            // The int overload gives whole degrees from 0 to 359.
            float angle = UnityEngine.Random.Range(0, 360);
            Vector3 newVelocity = LightingSegment.SetAngle(new Vector3(1.0f, 0.0f, 0.0f), angle);
            m_decalManager.SpawnMinigunBlood(transform.position, newVelocity);
            
            // Each burst also drops ten decals within ±0.5 of the ragdoll, flying left and either
            // up or down.
            for (int i = 0; i < MAX_BLOOD_SPAWNS; i++)
            {
                // The int range gives 1..99, so "up" (51..99, 49 values) is slightly less likely
                // than "down" (1..50).
                int topOrBottomBlood = UnityEngine.Random.Range(1, 100);
                newVelocity = new Vector3(-1.0f, 0.0f, 0.0f);
                if (topOrBottomBlood > 50)
                    newVelocity.y = 0.5f;
                else
                    newVelocity.y = -0.5f;

                Vector3 pos = new Vector3();
                pos += m_ragdoll.GetPos();

                pos.x +=  UnityEngine.Random.Range(-0.5f, 0.5f);
                pos.y +=  UnityEngine.Random.Range(-0.5f, 0.5f);

                m_decalManager.SpawnAllBlood(pos, newVelocity, UnityEngine.Random.Range(0.8f, 1.0f), true, false);
            }

            // Runs once, on the last burst; the outer check stops any further bursts.
            if (m_currBloodSpawns == MAX_BLOOD_SPAWNS)
            {
                m_ragdoll.HideBody();
            }

        }

    }

    IEnumerator CreateRagdollBones()
    {
        yield return new WaitForSeconds(1.5f);

        m_bones.SetActive(true);
        
        StartCoroutine(DeleteRagdollBones());
    }


    IEnumerator DeleteRagdollBones()
    {
        yield return new WaitForSeconds(2.0f);

        m_bones.GetComponent<ParticleSystem>().Stop();
    }

    void OnDestroy()
    {
        
    }
}
