/*
 * Draws and drives a lightning link between two paired Tesla weapons. The Tesla marked by
 * SetAsMain builds a lightning effect from its radius_renderer to the partner's and redraws a quad
 * mesh ray toward the partner every Update. It also sizes the ray's box trigger to the same length
 * and copies its ammo to the partner. Building mode stops the lightning and shows the mesh ray;
 * play mode hides the mesh and regenerates the lightning at the partner's current position.
 */
using UnityEngine;

public class Tesla : BaseWeapon
{
    public GameObject m_lightingPrefab;
    public GameObject connectedLightning;
    private GameObject m_lighting;
    private bool m_main;
    private GameObject m_ray;
    private BoxCollider2D m_sensor;
    protected SimpleProgressor m_progressor;
    private Mesh m_mesh;
    private Vector3 m_start;
    private Vector3 m_end;
    public float m_rayWidth = 0.2f;
    private bool m_drawRay = true;
    private Vector3[] m_vertices = new Vector3[4];
    private int[] m_triangles = new int[6];
    private Vector3 m_direction = new Vector3();
    private bool m_destroyConnected = true;

    /// <summary>
    /// Index order for two triangles, 0-1-2 and 0-2-3, that cover the four corners UpdateRay
    /// writes.
    /// </summary>
    private void CreateRay()
    {
        m_triangles[0] = 0;
        m_triangles[1] = 1;
        m_triangles[2] = 2;
        m_triangles[3] = 0;
        m_triangles[4] = 2;
        m_triangles[5] = 3;
    }

    private void UpdateRay()
    {
        // Cleared on every call, so a non-main Tesla, or one not drawing, keeps an empty mesh.
        m_mesh.Clear();
        if (m_main && m_drawRay)
        {
            Vector3 connectedWorldPos = connectedLightning.transform.Find("radius_renderer").position;

            m_end = transform.InverseTransformPoint(connectedWorldPos);

            m_direction = m_end - m_start;
            // The quad runs along the ray's local x from 0 to the distance and is m_rayWidth
            // thick: with direction (3, 4) and width 0.2 the corners are (0, ±0.1) and (5, ±0.1).
            m_vertices[0] = new Vector3(0, - m_rayWidth / 2, 0);
            m_vertices[1] = new Vector3(0, m_rayWidth / 2, 0);
            m_vertices[2] = new Vector3(m_direction.magnitude, m_rayWidth / 2, 0);
            m_vertices[3] = new Vector3(m_direction.magnitude, -m_rayWidth / 2, 0);
            m_mesh.vertices = m_vertices;
            m_mesh.triangles = m_triangles;

            // The angle adds this object's z rotation and becomes 360 - angle when flipped on x;
            // with no rotation, (3, 4) gives about 53 degrees, or 307 when flipped.
            float angle = Mathf.Atan2(m_direction.y, m_direction.x) * Mathf.Rad2Deg;
            angle += transform.eulerAngles.z;
            if (transform.localScale.x < 0)
            {
                angle = 360 - angle;
            }
            m_ray.transform.eulerAngles = new Vector3(0, 0, angle);

            // The trigger matches the ray: for length 5 it is 5 by 0.5, centred at 2.5.
            m_sensor.size = new Vector2(m_direction.magnitude, 0.5f);
            m_sensor.offset = new Vector2(m_direction.magnitude / 2, 0);
        }
    }

    public GameObject GetConnectedPart()
    {
        return connectedLightning;
    }

    public bool GetDestroyConnected()
    {
        return m_destroyConnected;
    }

    public void ResetDestroyConnected()
    {
        m_destroyConnected = false;
    }

    protected override void OnShot(RagdollPart _part, float distance)
    {
        if (m_lighting)
        {
            m_lighting.GetComponent<Lighting>().Continue(false);
            SoundManager.PlayLightningStrike();
        }
    }

    public void StopLightening()
    {
        if (m_lighting)
        {
            m_lighting.GetComponent<Lighting>().Stop();
        }
    }

    /// <summary>
    /// End A sits at this object's radius_renderer and end B at the partner's; m_start and m_end
    /// are cached in local space for UpdateRay.
    /// </summary>
    public void CreateLighting()
    {
        m_lighting = Instantiate(m_lightingPrefab);
        m_lighting.transform.parent = transform;
        Vector3 lightingA_localPos = transform.Find("radius_renderer").localPosition;
        m_lighting.transform.localPosition = lightingA_localPos;

        GameObject lightingB = m_lighting.transform.Find("B").gameObject;
        Vector3 connectedWorldPos = connectedLightning.transform.Find("radius_renderer").position;
        lightingB.transform.position = connectedWorldPos;

        m_start = lightingA_localPos;
        m_end = transform.InverseTransformPoint(connectedWorldPos);

        CreateRay();
        UpdateRay();
    }

    protected override void Start()
    {
        base.Start();

        m_needFollowRagdollParts = false;

        m_ray = transform.Find("ray").gameObject;

        m_ray.GetComponent<TeslaRay>().SetTesla(this);

        m_sensor = m_ray.GetComponent<BoxCollider2D>();

        m_mesh = m_ray.GetComponent<MeshFilter>().mesh;

        m_progressor = transform.Find("tesla_animation").Find("progressor").GetComponent<SimpleProgressor>();

        // The ray object is active only if SetAsMain ran before Start.
        m_ray.SetActive(m_main);

        StopLightening();
    }

    public void SetAsMain()
    {
        m_main = true;
    }

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        switch (m_lvl)
        {
            case 1:
                break;
            case 2:
                // Level 2 raises the ammo multiplier to 1.5 and switches to secondary placement;
                // other levels keep the defaults.
                m_maxAmmoMultipler = 1.5f;
                m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
                break;
            default:
                break;
        }

        m_grid.SetZonesVisible(true, false);
    }

    public override void Place()
    {
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    protected override void Update()
    {
        base.Update();

        if (m_main && m_lighting == null)
        {
            CreateLighting();
        }

        UpdateRay();

        m_progressor.SetVals(m_ammo, m_maxAmmo);

        if(m_main)
        {
            // The partner mirrors the main Tesla's ammo every frame.
            connectedLightning.GetComponent<Tesla>().SetCurrAmmo(m_ammo);
        }
    }

    protected override void ResetForBuildingMode()
    {
        StopLightening();
        m_drawRay = true;
    }

    protected override void ResetForPlayMode()
    {
        m_drawRay = false;
        if (m_lighting)
        {
            GameObject lightingB = m_lighting.transform.Find("B").gameObject;
            lightingB.transform.position = connectedLightning.transform.Find("radius_renderer").position;

            m_lighting.GetComponent<Lighting>().Regenerate();
        }
    }
}
