/*
 * A laser weapon placed in pairs. The main laser of a pair builds a quad mesh ray to its partner's
 * radius renderer, sizes a box sensor to the same length and turns both emitters to face each
 * other. In building mode the ray is redrawn every frame. In play the mesh stays empty and a
 * sprite spans the gap instead, shrinking away once ammo reaches zero. Each attack also spends one
 * unit of the partner's ammo.
 */
using UnityEngine;

public class MiniLaser : BaseWeapon {
    private bool m_drawRay = true;
    private float m_rayWidth = 0.1f;
    /// <summary>
    /// Four corners of the ray rectangle and the two triangles that cover it, reused every frame.
    /// </summary>
    private Vector3[] m_vertices = new Vector3[4];
    private int[] m_triangles = new int[6];
    public GameObject connectedLaser;
    private bool m_main;
    /// <summary>
    /// Sprite x scale read in Start, restored when play begins and reduced as the beam fades out.
    /// </summary>
    private float m_initSizeX;

    private Mesh m_mesh;
    private Vector3 m_start;
    private Vector3 m_end;

    private bool m_rayCreated = false;
    private Vector3 m_direction = new Vector3();
    private GameObject m_ray;
    private BoxCollider2D m_sensor;

    private bool m_destroyConnected = true;

    private GameObject m_weapon;
    private GameObject m_img;
    private Animator m_anim;
    private CircleProgressor m_circleProgressor;
    private string m_progressorLayer = "Weapons1Front";
    private int m_progressorOrderInLayer = 171;

    /// <summary>
    /// Set when the main laser runs out of ammo; the sprite then shrinks until its x scale reaches
    /// zero.
    /// </summary>
    private bool m_needHideLaser = false;
    private bool m_inAttack = false;
    void Start() {
        base.Start();
        m_ray = transform.Find("ray").gameObject;
        m_img = m_ray.transform.Find("img").gameObject;
        m_ray.GetComponent<MinilaserRay>().SetLaser(this);
        m_sensor = m_ray.GetComponent<BoxCollider2D>();
        m_mesh = m_ray.GetComponent<MeshFilter>().mesh;
        m_weapon = transform.Find("minilaser_animation").gameObject;
        m_initSizeX = m_img.transform.localScale.x;
        m_anim = m_weapon.GetComponent<Animator>();
        m_circleProgressor = transform.Find("minilaser_base").Find("circle_progressor").GetComponent<CircleProgressor>();
        ResetProgressorLayer();
    }

    /// <summary>
    /// Level 2 doubles damage from base damage and switches to the secondary placement mode.
    /// </summary>
    public override void InitLevel(int lvl) {
        m_lvl = lvl;
        switch (m_lvl) {
            case 1:
                break;
            case 2:
                m_damage = m_baseDamage * 2f;
                m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
                break;
            default:
                break;
        }
        m_grid.SetZonesVisible(true);
    }

    void Update() {
        base.Update();
        UpdateRay();
    }

    public void SetAsMain() {
        m_main = true;
    }

    private void SetupTriangles() {
        m_triangles[0] = 0;
        m_triangles[1] = 1;
        m_triangles[2] = 2;
        m_triangles[3] = 0;
        m_triangles[4] = 2;
        m_triangles[5] = 3;
    }

    /// <summary>
    /// The mesh is cleared on every call, so only the main laser in building mode ends up with
    /// visible ray geometry.
    /// </summary>
    private void UpdateRay() {
        if (m_ammo >= 0) {
            m_circleProgressor.SetVals(m_ammo, m_maxAmmo);
        }
        if (m_main) {
            if (m_ammo == 0) {
                if (m_img.transform.localScale.x > 0f) {
                    m_needHideLaser = true;
                    m_anim.SetBool("attack", false);
                    SetActiveIdleSound(false);
                    connectedLaser.transform.Find("minilaser_animation").gameObject.GetComponent<Animator>().SetBool("attack", false);
                }
            }
            if (m_needHideLaser) {
                // The sprite shrinks by deltaTime / 5 per frame, so a scale of 1 vanishes in about
                // 5 seconds.
                m_img.transform.localScale = new Vector3(m_img.transform.localScale.x - Time.deltaTime / 5f,
                    m_img.transform.localScale.y, m_img.transform.localScale.z);
            }
            if (m_img.transform.localScale.x <= 0f) {
                m_needHideLaser = false;
                m_img.SetActive(false);
            }
        }
        if (m_main && !m_rayCreated) {
            CreateRay();
        }


        m_mesh.Clear();
        if (m_main && m_drawRay) {

            Vector3 end = connectedLaser.transform.Find("radius_renderer").position;
            m_end = transform.InverseTransformPoint(end);
            m_direction = m_end - m_start;

            // The rectangle runs from x = 0.5 to length - 0.5 with half-width m_rayWidth / 2, so
            // the ray stops 0.5 short of each emitter. For a partner 4 units away it spans x 0.5
            // to 3.5, y -0.05 to 0.05.
            m_vertices[0] = new Vector3(0.5f, -m_rayWidth / 2f, 0f);
            m_vertices[1] = new Vector3(0.5f, m_rayWidth / 2f, 0f);
            m_vertices[2] = new Vector3(m_direction.magnitude - 0.5f, m_rayWidth / 2f, 0f);
            m_vertices[3] = new Vector3(m_direction.magnitude - 0.5f, -m_rayWidth / 2f, 0f);

            m_mesh.vertices = m_vertices;
            m_mesh.triangles = m_triangles;

            // The local direction angle plus the laser's own z rotation gives a world angle,
            // mirrored when x scale is negative. For example, direction (0, 1) at z = 0 gives 90,
            // or 270 when mirrored.
            float angle = Mathf.Atan2(m_direction.y, m_direction.x) * Mathf.Rad2Deg;
            angle += transform.eulerAngles.z;
            if (transform.localScale.x < 0f) {
                angle = 360f - angle;
            }

            
            m_weapon.transform.eulerAngles = new Vector3(0f, 0f, angle);

            // After the three calls below, the partner ends at angle + 180 when both lasers or
            // neither has x scale -1, and at angle otherwise.
            if (transform.localScale.x == -1f) {
                connectedLaser.GetComponent<MiniLaser>().RotateOn(angle);
            } else {
                connectedLaser.GetComponent<MiniLaser>().RotateOn(angle + 180f);
            }

            if (connectedLaser.transform.localScale.x == -1f) {
                connectedLaser.GetComponent<MiniLaser>().RotateOn(angle);
            }
            if(transform.localScale.x == -1f) {
                if (connectedLaser.transform.localScale.x == -1f) {
                    connectedLaser.GetComponent<MiniLaser>().RotateOn(angle + 180f);
                }
            }
            

            m_ray.transform.eulerAngles = new Vector3(0f, 0f,angle );
            
            

            
            // The sensor's length matches the ray, and offsetting it by half the length makes it
            // run from this laser toward the partner.
            m_sensor.size = new Vector2(m_direction.magnitude, m_sensor.size.y);
            m_sensor.offset = new Vector2(m_direction.magnitude / 2f, 0f);
        }
    }

    public void RotateOn(float angle) {
        m_weapon.transform.eulerAngles = new Vector3(0f, 0f, angle);
    }

    protected override void ResetForBuildingMode() {
        m_anim.SetBool("attack", false);
        m_img.SetActive(false);
        m_drawRay = true;
        m_circleProgressor.SetVals(1, 1);

        
        SetActiveIdleSound(false);
    }

    /// <summary>
    /// The sprite's y scale is the sensor length minus 1, matching the quad with 0.5 trimmed at
    /// each end, and it is centered at the sensor midpoint.
    /// </summary>
    protected override void ResetForPlayMode() {
        m_anim.SetBool("attack", true);
        SetActiveIdleSound(true);

        
        if (m_main) {
            Achievement104.AddPair();
            m_img.SetActive(true);
            m_img.transform.localScale = new Vector3(m_initSizeX, m_sensor.size.x * 1f - 1f, m_img.transform.localScale.z);
            m_img.transform.localPosition = new Vector3(m_sensor.size.x / 2f, 0f, 0f);
        }
        m_drawRay = false;

        GameObject block = m_grid.GetBlock();
        if (block != null && m_main) {
            // The pair counts for the achievement when either laser sits directly under the grid's
            // block.
            if (transform.parent == block.transform || connectedLaser.transform.parent == block.transform) {
                Achievement103.IncMinilasersCount();
            }
        }
    }

    public override void Place() {
        if (m_main && !m_rayCreated) {
        }
    }

    /// <summary>
    /// Records the start point, fills the fixed triangle indices and draws the ray at once. It is
    /// called the first time UpdateRay runs on the main laser.
    /// </summary>
    public void CreateRay() {
        m_rayCreated = true;
        m_start = transform.Find("radius_renderer").localPosition;
        SetupTriangles();
        UpdateRay();
    }

    public bool GetDestroyConnected() {
        return m_destroyConnected;
    }

    public void ResetDestroyConnected() {
        m_destroyConnected = false;
    }

    public GameObject GetConnectedPart() {
        return connectedLaser;
    }

    /// <summary>
    /// Only the main laser of a pair starts the idle sound, but either laser stops its own.
    /// </summary>
    public void SetActiveIdleSound(bool value) {
        if (value) {
            if (_audioSource != null && m_main) {
                SoundManager.SetIdleSound(_audioSource, WeaponSoundType.LASER_WALL_IDLE, 0.1f);
            }
        }
        else {
            if (_audioSource != null && _audioSource.isPlaying) {
                _audioSource.Stop();
            }
        }
    }

    protected override void Attack(RagdollPart _part, float distance) {
        base.Attack(_part, distance);
        connectedLaser.GetComponent<MiniLaser>().m_ammo--;
        Achievement101.Progress();
    }

    /// <summary>
    /// The "Weapons1Front" layer adds 100 to the sorting order, giving 271; any other layer uses
    /// 171.
    /// </summary>
    public override void SetProgressorLayer(string _layerName) {
        base.SetProgressorLayer(_layerName);
        if (_layerName == "Weapons1Front") {
            transform.Find("minilaser_base").Find("circle_progressor").GetComponent<CircleProgressor>()
            .SetLayer(_layerName, m_progressorOrderInLayer + 100);
        }
        else {
            transform.Find("minilaser_base").Find("circle_progressor").GetComponent<CircleProgressor>()
            .SetLayer(_layerName, m_progressorOrderInLayer);
        }  
    }

    public override void ResetProgressorLayer() {
        base.ResetProgressorLayer();
        // While the laser is held by the mouse, the progressor keeps whatever layer it has.
        if (m_isInMouse) {
            return;
        }
        m_circleProgressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
    }
}
