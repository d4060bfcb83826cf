/*
 * Fills the holder with thumbtacks once play mode starts, creating them one at a time at random
 * intervals until m_countThumbtack exist. Returning to building mode destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThumbtackHolder : BaseWeapon
{
    [SerializeField]
    [Space(10)]
    private GameObject m_prefThumbtack;

    private List<GameObject> m_arrThumbtack = new List<GameObject>();

    [SerializeField]
    private int m_countThumbtack = 5;

    bool m_needCreateThumbtacks;

    float m_currentTimeToCreate;
    float m_createDaley = 0.2f;

    protected override void Start()
    {
        base.Start();

        m_weaponObj = transform.Find("cage").gameObject;
    }

    protected override void Update()
    {
        base.Update();

        UpdateCreateThumbtack();
    }

    public override void PlayMode()
    {
        base.PlayMode();

        m_needCreateThumbtacks = true;
    }

    public override void BuildingMode()
    {
        base.BuildingMode();

        for (int i = 0; i < m_arrThumbtack.Count; i++)
        {
            Destroy(m_arrThumbtack[i]);
            m_arrThumbtack[i] = null;
        }

        m_arrThumbtack.Clear();     

        m_needCreateThumbtacks = false;
        m_currentTimeToCreate = 0;
    }

    void UpdateCreateThumbtack()
    {
        if(!m_needCreateThumbtacks)
        {
            return;
        }

        m_currentTimeToCreate += Time.deltaTime;
        // The empty check creates the first thumbtack at once. Each later one waits a fresh random
        // 0.1 to 0.2 s, so five take about 0.4 to 0.8 s in all.
        if(m_currentTimeToCreate >= m_createDaley || m_arrThumbtack.Count == 0)
        {
            m_createDaley = Random.Range(0.1f, 0.2f);
            m_currentTimeToCreate = 0;
            CreateThumbtack();
        }

        // Checked after creating, so creation stops as soon as the list reaches the target count.
        if(m_arrThumbtack.Count == m_countThumbtack)
        {
            m_needCreateThumbtacks = false;
        }
    }

    void CreateThumbtack()
    {
        GameObject thumbtack = Instantiate(m_prefThumbtack);
        thumbtack.transform.parent = gameObject.transform;
        // The local spot scatters up to 0.3 around (0.5, -0.5).
        thumbtack.transform.localPosition = new Vector3(0.5f + Random.Range(-0.3f, 0.3f), -0.5f + Random.Range(-0.3f, 0.3f), 0);
        // Integer Random.Range excludes the upper bound, so the tilt is 0 to 359 degrees and the
        // spin -100 to 99.
        thumbtack.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));

        thumbtack.GetComponent<Rigidbody2D>().angularVelocity = Random.Range(-100, 100);

        m_arrThumbtack.Add(thumbtack);
    }
}
