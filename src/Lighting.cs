/*
 * Animates a lightning bolt between child points A and B by spawning two LightingSegment objects
 * from a prefab and steering them from Update. Init, run at Start or after m_startDelay, builds
 * both segments. Update pushes offset changes, the continue flag and a 0.7 s auto-stop to them.
 * Continue restarts both, with the second half a wait time behind, so callers keep the bolt going
 * by calling Continue again within 0.7 s. AddBranch builds shorter, dimmer segments aimed toward
 * B.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lighting : MonoBehaviour
{
    public Color m_color = new Color(1f, 1f, 1f, 1f);
    public float m_waitTime = 1.0f;
    public float m_branchSizeMultipler = 0.5f;
    public float m_branchColorMultipler = 0.5f;
    public int m_maxBranches = 10;
    public int m_branchChance = 3;
    public float m_baseSize = 0.2f;
    public float m_offset = 0.1f;
    public GameObject m_lightingSegmentPrefab;
    public float m_startDelay;
    private GameObject m_mainLighting1;
    private GameObject m_mainLighting2;

    private bool m_currLighting1 = true;

    private Vector3 m_A;
    private Vector3 m_B;

    private float m_oldOffset;
    private bool m_inited;
    public bool m_continue;
    private bool m_oldContinue;

    private float fadeMultipler = 1f;

    private float m_stopAfterTime;

    void Start()
    {
        // A zero delay builds the segments at once; otherwise a coroutine waits first, and Update
        // does nothing until then.
        if (m_startDelay == 0)
        {
            Init();
        }
        else
        {
            StartCoroutine(Wait(m_startDelay));
        }
    }

    IEnumerator Wait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Init();
    }

    public void Init()
    {
        m_oldOffset = m_offset;

        m_A = transform.Find("A").localPosition;
        m_B = transform.Find("B").localPosition;

        // Both main segments start with identical settings; Continue later staggers their timing.
        m_mainLighting1 = AddNewSegment(m_A, m_B, 1, m_baseSize, m_offset, m_waitTime, m_color, m_maxBranches, m_branchChance);
        m_mainLighting2 = AddNewSegment(m_A, m_B, 1, m_baseSize, m_offset, m_waitTime, m_color, m_maxBranches, m_branchChance);

        m_inited = true;
    }

    public GameObject AddNewSegment(Vector3 A, Vector3 B, int depth, float size, float offset, float waitTime,
                            Color color, int maxBranches, int branchChance)
    { 
        // Each segment is parented here and given identity rotation and unit scale.
        GameObject segment = Instantiate(m_lightingSegmentPrefab, transform.position, new Quaternion());
        segment.GetComponent<LightingSegment>().Init(A, B, gameObject.GetComponent<Lighting>(), depth,
            size, offset, waitTime, color, maxBranches, m_branchChance);
        segment.transform.parent = transform;
        segment.transform.rotation = new Quaternion();
        segment.transform.localScale = new Vector3(1f, 1f, 1f);
        return segment;
    }

    public GameObject AddBranch(Vector3 C, float size, float offset)
    {
        // The branch starts at C, aims at B turned by up to 5 degrees either way, and covers 30 to
        // 70 percent of the remaining distance; for example, C 10 units from B with multiplier 0.5
        // gives a 5-unit branch.
        Vector3 dir = m_B - C;
        float dist = dir.magnitude;
        dir.Normalize();

        float angle = LightingSegment.GetAngle(dir);
        float randomAngle = Random.Range(-5f, 5f);
        dir = LightingSegment.SetAngle(dir, angle + randomAngle);

        float multipler = Random.Range(0.3f, 0.7f);
        dir = dir * dist * multipler;

        Vector3 D = C + dir;

        // Branches use depth 2, size scaled by m_branchSizeMultipler, and every color channel,
        // alpha included, scaled by m_branchColorMultipler.
        return AddNewSegment(C, D, 2, size * m_branchSizeMultipler, offset, m_waitTime,
            new Color(m_color.r * m_branchColorMultipler, m_color.g * m_branchColorMultipler, m_color.b * m_branchColorMultipler, m_color.a * m_branchColorMultipler), m_maxBranches, m_branchChance);
    }

    private void Update()
    {
        if (!m_inited)
        {
            return;
        }

        if (m_oldOffset != m_offset)
        {
            // An offset change also rereads A and B, so later branches aim at the current B.
            m_A = transform.Find("A").localPosition;
            m_B = transform.Find("B").localPosition;

            m_mainLighting1.GetComponent<LightingSegment>().SetOffset(m_offset);
            m_mainLighting2.GetComponent<LightingSegment>().SetOffset(m_offset);

            m_oldOffset = m_offset;
        }

		if (m_oldContinue != m_continue)
		{
			// The rising edge is handled before the countdown, so a newly set m_continue gets its
			// 0.7 s before it can be stopped.
			m_oldContinue = m_continue;

			if (m_oldContinue)
			{
				Continue(true);
			}
		}

		// m_stopAfterTime starts at 0, so without a Continue call the bolt stops on the first
		// frame.
		m_stopAfterTime -= Time.deltaTime;
		if (m_stopAfterTime < 0)
		{
			Stop();
		}

        // The flag is pushed to both segments every frame, not only on change.
        m_mainLighting1.GetComponent<LightingSegment>().SetNeedContinue(m_continue);
        m_mainLighting2.GetComponent<LightingSegment>().SetNeedContinue(m_continue);
    }

	public void Continue(bool resetTime)
    {
		m_continue = true;

		m_mainLighting1.GetComponent<LightingSegment>().SetCurrTime(0);
		// A negative start time and a matching delay put the second bolt half a wait time behind
		// the first.
		m_mainLighting2.GetComponent<LightingSegment>().SetCurrTime(-m_waitTime / 2);

		m_mainLighting2.GetComponent<LightingSegment>().SetDelayTime(m_waitTime / 2);

		if (m_continue)
		{
			m_stopAfterTime = 0.7f;
		}
    }

    public void Stop()
    {
        m_continue = false;
    }

    public void Regenerate()
    {
        // Rereads A and B and rebuilds both main segments' points between them.
        m_A = transform.Find("A").localPosition;
        m_B = transform.Find("B").localPosition;

        m_mainLighting1.GetComponent<LightingSegment>().RegenerateDots(m_A, m_B);
        m_mainLighting2.GetComponent<LightingSegment>().RegenerateDots(m_A, m_B);
    }

}
