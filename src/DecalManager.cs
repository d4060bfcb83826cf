/*
 * Spawns and recycles blood, axe-blood and explosion decals and blood particles, drawing them from
 * PoolManager pools. Each spawned decal gets its own z so that overlapping decals sort
 * consistently. Pooled decals are recorded in spawn order in m_decalList, and Update starts fading
 * the oldest ones once there are more than 500. Ragdoll "shock" outlines are instantiated directly
 * under shock_holder instead of coming from pools, and only DestroyAllBlood removes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecalManager : MonoBehaviour 
{
    /// <summary>
    /// The first instance to run Start becomes the shared instance; later ones do not replace it.
    /// </summary>
    private static DecalManager m_instance = null;
    public GameObject      m_axe_blood1_prefab;
    public GameObject      m_axe_blood2_prefab;
    public GameObject      m_axe_blood3_prefab;
    public GameObject      m_axe_blood4_prefab;
    public GameObject      m_axe_blood5_prefab;
    public GameObject      m_axe_blood6_prefab;
    public GameObject      m_axe_blood7_prefab;
    public GameObject      m_axe_blood8_prefab;
    public GameObject      m_axe_blood9_prefab;
    public GameObject      m_axe_blood10_prefab;
    public GameObject      m_axe_blood11_prefab;
    public GameObject      m_axe_blood12_prefab;
    public GameObject      m_headDecal;
    public GameObject      m_body0Decal;
    public GameObject      m_body2Decal;
    public GameObject      m_legL0Decal;
    public GameObject      m_legL1Decal;
    public GameObject      m_legR0Decal;
    public GameObject      m_legR1Decal;
    public GameObject      m_armL0Decal;
    public GameObject      m_armL1Decal;
    public GameObject      m_armR0Decal;
    public GameObject      m_armR1Decal;
    public GameObject      m_explotion1;
    public GameObject      m_explotion2;
    public GameObject      m_explotion3;
    public GameObject      m_bloodSplash;
    private GameObject m_bloodHolder;
    private GameObject m_shockHolder;
    private int m_snapshotStage;
    private const int MAX_BLOOD_TILES_BEFORE_RENDER = 500;
    /// <summary>
    /// Next decal depth. Each spawn raises it by 1e-5, so decals never share a z; blood decals stay
    /// between 1 and 3, and shock outlines are offset by +10.
    /// </summary>
    private float m_bloodZPos = 1;
    private float m_bloodZPosStep = 0.00001f;

    /// <summary>
    /// Pooled decals in spawn order, oldest first; Update trims it from the front.
    /// </summary>
    private List<GameObject> m_decalList = new List<GameObject>();

    public static DecalManager instance
    {
        get
        {
            return m_instance;
        }
    }

    void Start () 
    {
        if(m_instance == null)
        {
            m_instance = this;
        }
	    m_bloodHolder = this.transform.Find("blood_holder").gameObject;
        m_shockHolder = this.transform.Find("shock_holder").gameObject;
        DontDestroyOnLoad(this.gameObject);
	}
	
    void Update () 
    {
        if(m_decalList.Count > MAX_BLOOD_TILES_BEFORE_RENDER)
        {
            //だんだん忘れます。
            int c = m_decalList.Count - MAX_BLOOD_TILES_BEFORE_RENDER;
            for(int i = 0; i < c; ++i)
            {
                GameObject go = m_decalList[0];
                BloodDecal bd = go.GetComponent<BloodDecal>();
                bd.BeginFade();
                m_decalList.RemoveAt(0);
            }
        }
	}

    public void DestroyAllBlood()
    {
        // Resetting the pools hands the pooled decals back; only the shock outlines, which are not
        // pooled, are destroyed one by one.
        PoolManager.instance.axeBloodDecalPool.ResetAllPool();
        PoolManager.instance.bloodDecalPool.ResetAllPool();
        PoolManager.instance.explosionDecalPool.ResetAllPool();
        m_decalList.Clear();
        for(int i = 0; i < m_shockHolder.transform.childCount; ++i)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same and
            // GetChild(i) stays valid for the whole loop.
            Destroy(m_shockHolder.transform.GetChild(i).gameObject);
        }
    }

    //[HEAD, BODY, ARM, ARM, LEG, LEG]
    public void SpawnRagdollShockDecal(
    Vector3 headPos, Quaternion headQ, bool headDead,
    Vector3 body0Pos, Quaternion body0Q, bool body0Dead,
    Vector3 armL0Pos, Quaternion armL0Q, bool armL0Dead,
    Vector3 armL1Pos, Quaternion armL1Q, bool armL1Dead,
    Vector3 armR0Pos, Quaternion armR0Q, bool armR0Dead,
    Vector3 armR1Pos, Quaternion armR1Q, bool armR1Dead,
    Vector3 legL0Pos, Quaternion legL0Q, bool legL0Dead,
    Vector3 legL1Pos, Quaternion legL1Q, bool legL1Dead,
    Vector3 legR0Pos, Quaternion legR0Q, bool LegR0Dead,
    Vector3 legR1Pos, Quaternion legR1Q, bool LegR1Dead)
    {


        // One alpha, between 0.4 and 0.6, is shared by every part so the whole outline fades
        // evenly.
        float alpha = Random.Range(0.4f, 0.6f);
        GameObject tmp = null;

        // All parts share one depth, 10 above the blood band, and the counter advances once per
        // outline, not once per part.
        headPos.z = m_bloodZPos + 10;
            body0Pos.z = m_bloodZPos + 10;
            armL0Pos.z = m_bloodZPos + 10;
            armL1Pos.z = m_bloodZPos + 10;
            armR0Pos.z = m_bloodZPos + 10;
            armR1Pos.z = m_bloodZPos + 10;
            legL0Pos.z = m_bloodZPos + 10;
            legL1Pos.z = m_bloodZPos + 10;
            legR0Pos.z = m_bloodZPos + 10;
            legR1Pos.z = m_bloodZPos + 10;
        m_bloodZPos += m_bloodZPosStep;

        // A part flagged dead gets no outline piece.
        if(!headDead)
            {
                tmp = Instantiate(m_headDecal, headPos, headQ);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!body0Dead)
            {
                tmp = Instantiate(m_body0Decal, body0Pos, body0Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!armL0Dead)
            {
                tmp = Instantiate(m_armL0Decal, armL0Pos, armL0Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!armL1Dead)
            {
                tmp = Instantiate(m_armL1Decal, armL1Pos, armL1Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!armR0Dead)
            {
                tmp = Instantiate(m_armR0Decal, armR0Pos, armR0Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!armR1Dead)
            {
                tmp = Instantiate(m_armR1Decal, armR1Pos, armR1Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!legL0Dead)
            {
                tmp = Instantiate(m_legL0Decal, legL0Pos, legL0Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!legL1Dead)
            {
                tmp = Instantiate(m_legL1Decal, legL1Pos, legL1Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!LegR0Dead)
            {
                tmp = Instantiate(m_legR0Decal, legR0Pos, legR0Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }

            if(!LegR1Dead)
            {
                tmp = Instantiate(m_legR1Decal, legR1Pos, legR1Q);
                SetAlpha(tmp, alpha);

                tmp.transform.parent = m_shockHolder.transform;
            }
    }

    /// <summary>
    /// Expects a child named "sprite" with a SpriteRenderer, and changes only its alpha while
    /// keeping the colour.
    /// </summary>
    private void SetAlpha(GameObject decal, float alpha)
    {
        SpriteRenderer sp = decal.transform.Find("sprite").GetComponent<SpriteRenderer>();

        Color currentColor = sp.color;
        currentColor.a = alpha;

        sp.color = currentColor;
    }

    public void SpawnSpringBlood(Vector3 pos, Vector3 aim)
    {
        // The spring, piranhas and minigun variants pass scaleMul 1 explicitly; the saw and
        // piranha variants rely on the same default.
        SpawnAllBlood(pos, aim, 1f);
    }

    public void SpawnPiranhasBlood(Vector3 pos, Vector3 aim)
    {
        SpawnAllBlood(pos, aim, 1f);
    }

    public void SpawnMinigunBlood(Vector3 pos, Vector3 aim)
    {
        SpawnAllBlood(pos, aim, 1f);
    }

    public void SpawnSawBlood(Vector3 pos, Vector3 aim)
    {
        SpawnAllBlood(pos, aim);
    }

    public void SpawnPiranhaBlood(Vector3 pos, Vector3 aim)
    {
        SpawnAllBlood(pos, aim);
    }
    
    /// <summary>
    /// No decal appears while Game.state is "build". angle is a z rotation in degrees.
    /// </summary>
    public void SpawnOnlyBloodDeal(Vector3 pos, float angle, float scaleMul = 1f)
    {
        if(Game.state == "build")
            return;

        int random_blood = Random.Range(1, 7);
        GameObject tmp = null;

        Quaternion q = new Quaternion();
        q.eulerAngles = new Vector3(0, 0, angle);
        
        
        // The depth wraps from above 3 back to 1; at 1e-5 per spawn that is about 200,000 spawns
        // per band.
        if(m_bloodZPos > 3f)
        {
            m_bloodZPos = 1;
        }

        pos.z = m_bloodZPos;
        m_bloodZPos += m_bloodZPosStep;

        tmp = PoolManager.instance.bloodDecalPool.GetObject();
        BloodDecal bd = tmp.GetComponent<BloodDecal>();
        if(bd.m_needFade)
            print(tmp.name);
        tmp.transform.position = pos;
        tmp.transform.rotation = q;
        // Listed before styling, so Update can age it out like any other pooled decal.
        m_decalList.Add(tmp);
        if(tmp)
        {
            SpriteRenderer sp = tmp.transform.Find("sprite").GetComponent<SpriteRenderer>();

            Color currentColor = sp.color;
            currentColor.a = Random.Range(0.5f, 0.7f);

            sp.color = currentColor;
            tmp.transform.parent = m_bloodHolder.transform;
            // The size ranges from 0.4 to 1 times scaleMul; with scaleMul 0.4 it falls between
            // 0.16 and 0.4.
            float scale0 = Random.Range(0.4f * scaleMul, 1f * scaleMul);
            
            Vector3 lscale = new Vector3(scale0, scale0, 1);
            tmp.transform.localScale = lscale;
        }
    }

    /// <summary>
    /// Builds a hit effect: the aim direction becomes an angle that is shared by the decal and the
    /// particles, and either part can be left out.
    /// </summary>
    public void SpawnAllBlood(Vector3 pos, Vector3 aim, float scaleMul = 1f, bool spawnDecal = true, bool spawnParticles = true)
    {
        if(Game.state == "build")
            return;
        
        float angle = LightingSegment.GetAngle(aim);
        if(spawnDecal)
            SpawnOnlyBloodDeal(pos, angle, scaleMul);

        if(spawnParticles)
            SpawnBloodParticles(pos, angle);

        // MaskManager is looked up by name on every call, and it is asked to regenerate only if it
        // exists.
        if(GameObject.Find("MaskManager") != null)
        {
            MaskManager mm = GameObject.Find("MaskManager").GetComponent<MaskManager>();
            mm.NeedGenerateMask();
        }
    }

    public void SpawnAxeBlood(Vector3 pos, Vector3 aim, bool m_clockwise)
    {
        int random_blood = Random.Range(1, 3);
        GameObject tmp = null;

        float angle = LightingSegment.GetAngle(aim);
        Quaternion q = new Quaternion();
        q.eulerAngles = new Vector3(0, 0, angle);

        tmp = PoolManager.instance.axeBloodDecalPool.GetObject();
        tmp.transform.position = pos;
        tmp.transform.rotation = q;

        m_decalList.Add(tmp);

        if(tmp)
        {
            SpriteRenderer sp = tmp.transform.Find("sprite").GetComponent<SpriteRenderer>();

            Color currentColor = sp.color;
            currentColor.a = Random.Range(0.5f, 0.7f);

            sp.color = currentColor;
            tmp.transform.parent = m_bloodHolder.transform;
            float scale0 = Random.Range(0.4f, 1f);
            float scale1 = scale0;
            // A negative x scale mirrors the decal when the swing is not clockwise; y keeps the
            // positive size.
            if(!m_clockwise) scale0 *= -1;
            
            Vector3 lscale = new Vector3(scale0, scale1, 1);
            tmp.transform.localScale = lscale;
        }

        // SpawnBloodParticles subtracts another 90°, so for an aim angle of 30° the decal is at
        // 30° and the particles at −150°.
        SpawnBloodParticles(pos, angle - 90f);
    }

    public void SpawnExplotionDecal(Vector3 pos, float scale)
    {
        int random_explotion = Random.Range(1, 4);
        GameObject tmp = null;
    
        Quaternion q = new Quaternion();
        q.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        Vector3 _ang = new Vector3(0, 0, Random.Range(0, 360));
        
        tmp = PoolManager.instance.explosionDecalPool.GetObject();
        pos.z = m_bloodZPos;
        m_bloodZPos += m_bloodZPosStep;

        tmp.transform.position = pos;
        tmp.transform.rotation = q;

        m_decalList.Add(tmp);

        if(tmp)
        {
            SpriteRenderer sp = tmp.transform.Find("sprite").GetComponent<SpriteRenderer>();

            Color currentColor = sp.color;
            currentColor.a = Random.Range(0.5f, 0.7f);

            sp.color = currentColor;
            tmp.transform.parent = m_bloodHolder.transform;
            // The size falls between 80% and 100% of scale; scale 2 gives 1.6 to 2.
            float scale0 = Random.Range(scale * 0.8f, scale);
            float scale1 = scale0;
            
            Vector3 lscale = new Vector3(scale0, scale1, 1);
            tmp.transform.localScale = lscale;
            // The final rotation is a fresh random z angle, which replaces the one set from q.
            tmp.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        }
    }

    /// <summary>
    /// Emitter rotation is angle − 90°. Each particle object is handed back to its pool with a
    /// delay argument of 1 right after placement, so it is recycled while it plays.
    /// </summary>
    public void SpawnBloodParticles(Vector3 pos, float angle)
    {
        Quaternion q = new Quaternion();
        q.eulerAngles = new Vector3(0, 0, angle - 90);
        
        GameObject go;
        go = PoolManager.instance.bloodParticlesPool.GetObject();
        go.transform.position = pos;
        go.transform.rotation = q;

        PoolManager.instance.ReturnToPool(PoolManager.instance.bloodParticlesPool, go, 1);

        //Spawns sparks if it's a robot.
        if(SkinManager.instance.skinType == SkinEnum.Robot)
        {
            go = PoolManager.instance.sparkParticlesPool.GetObject();
            go.transform.position = pos;
            go.transform.rotation = q;
            PoolManager.instance.ReturnToPool(PoolManager.instance.sparkParticlesPool, go, 1);
        }
    }
}
