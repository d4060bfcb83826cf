/*
 * Coordinates a pair of teleports held in a two-slot array. A sensor reports a ragdoll entering
 * one; the request is stored and carried out on the next FixedUpdate outside the build state.
 * Teleportation moves every listed ragdoll part to the other teleport, then UpdateSensors counts
 * two delays down, releasing the ragdoll with a clamped exit speed and re-arming the sensors. Dead
 * parts, loose objects and projectiles are moved at once by TeleportOther and TeleportBullets,
 * with their speed held between 8 and 12. A level-2 exit teleport with ammo also queues a cube
 * that appears half a second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeleportManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_teleportPref;
    public GameObject m_cubePrefab;
    /// <summary>
    /// Teleportation clamps each part's exit speed between m_minTeleportSpeed and this value, in
    /// units per second.
    /// </summary>
    private int m_maxTeleportSpeed = 15;
    private int m_minTeleportSpeed = 10;
    /// <summary>
    /// Seconds between queuing a cube in SpawnCube and creating it in FixedUpdate.
    /// </summary>
    private float m_maxDelay = 0.5f;
    /// <summary>
    /// Holds the clamped speed of the last part handled by Teleportation; UpdateSensors later gives
    /// this one value to every part.
    /// </summary>
    private Vector2 m_speed = new Vector2();
    /// <summary>
    /// Counts placed teleports and also serves as the index of the next free slot in m_arrTeleport.
    /// </summary>
    private int m_teleportCount = 0;
    /// <summary>
    /// Outward direction of the exit teleport. Teleportation and SetDirection write it, and the
    /// velocity code that follows them reads it.
    /// </summary>
    private Vector2 m_directon = new Vector2();
    /// <summary>
    /// Countdowns in seconds run by UpdateSensors; they stay at -1 until Teleportation or Reset
    /// sets them.
    /// </summary>
    private float m_returnJointsDelay = -1;
    private float m_returnSensorDelay = -1;
    private GameObject m_cube = null;
    private CrossbowBoltManager m_crossbowManager = null;
    private RocketBulletManager m_rocketManager = null;
    private GameObject[] m_arrTeleport = new GameObject[2];
    private Ragdoll m_ragdoll = null;
    private float m_currDelay = 0;
    /// <summary>
    /// Pending cube spawn: SpawnCube stores the position and placement, and SpawnCubeNow consumes
    /// them once m_currDelay passes m_maxDelay.
    /// </summary>
    private bool m_needCube = false;
    private Vector3 m_cubePos = Vector3.zero;
    private int m_cubePlace = 0;
    private bool m_needTeleportation = false;
    private GameObject m_startTeleport = null;
    private GameObject m_targetTeleport;
    private List<RagdollPart> m_arrNotDeadPartOfRagdoll = null;
    private bool m_needUpdateSensor;
    private bool m_needJointsUpdate;

    private void Start()
    {
        // Keeps this manager's GameObject alive across scene loads.
        DontDestroyOnLoad(this);        

        // Both weapon managers are looked up on the "Managers" object; TeleportBullets uses the
        // bolt manager and Teleportation uses the rocket manager.
        m_crossbowManager = GameObject.Find("Managers").GetComponent<CrossbowBoltManager>();

        m_rocketManager = GameObject.Find("Managers").GetComponent<RocketBulletManager>();
    }

    private void FixedUpdate()
    {
        // In the build state nothing advances: pending teleports, cube spawns and sensor
        // countdowns all wait.
        if (Game.state == "build")
        {
            return;
        }

        // Runs before the pending teleportation, so countdowns started by Teleportation in this
        // step first tick on the next step.
        UpdateSensors();

        if (m_needTeleportation)
        {
            m_needTeleportation = false;
            Teleportation(m_startTeleport);
        }

        if (m_needCube)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so this adds up fixed steps
            // until more than 0.5 s has passed.
            m_currDelay += Time.deltaTime;
            if (m_currDelay > m_maxDelay)
            {
                m_needCube = false;
                SpawnCubeNow(m_cubePos, m_cubePlace);
            }
        }
    }

    /// <summary>
    /// Creates a teleport and stores it in slot m_teleportCount, which must be 0 or 1;
    /// IsTeleportAvailable reports whether it is. The first teleport keeps the teleport1 look and
    /// is marked by SetAsFirst; the second switches to the teleport2 child.
    /// </summary>
    public GameObject GetTeleport()
    {
        GameObject teleport = Instantiate(m_teleportPref);
        m_arrTeleport[m_teleportCount] = teleport;
        
        m_teleportCount++;
        if (m_teleportCount == 2)
        {
            teleport.transform.Find("teleport1").gameObject.SetActive(false);
            teleport.transform.Find("teleport2").gameObject.SetActive(true);

            teleport.GetComponent<Teleport>().SetCurrTeleportAnim(teleport.transform.Find("teleport2").gameObject);
        }
        else
        {
            teleport.GetComponent<Teleport>().SetCurrTeleportAnim(teleport.transform.Find("teleport1").gameObject);
            teleport.GetComponent<Teleport>().SetAsFirst();
        }

        return teleport;
    }

    public void RemoveTeleport(GameObject _currTeleport)
    {
        // Removing one teleport of a pair drops the count to 1, and the partner is then deleted
        // from the grid as well. Removing a lone teleport drops the count to 0 and touches nothing
        // else.
        m_teleportCount--;

        if(m_teleportCount == 1)
        {
            GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().DeleteObject(GetOtherTeleport(_currTeleport));
        }
    }

    public GameObject[] teleports
    {
        get
        {
            return m_arrTeleport;
        }
    }

    public bool IsTeleportAvailable()
    {
        if (m_teleportCount < 2)
        {
            return true;
        }

        return false;
    }

    public bool IsTeleportExist()
    {
        if (m_teleportCount > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the partner from the array, or null when the given object is in neither slot.
    /// </summary>
    public GameObject GetOtherTeleport(GameObject _teleport)
    {
        if (m_arrTeleport[0] == _teleport)
        {
            return m_arrTeleport[1];
        }

        if (m_arrTeleport[1] == _teleport)
        {
            return m_arrTeleport[0];
        }

        return null;
    }

    /// <summary>
    /// Only records the request; FixedUpdate carries it out, so a second call before then replaces
    /// the entry teleport.
    /// </summary>
    public void NeedTeleportation(GameObject _startTeleport)
    {
        m_startTeleport = _startTeleport;
        m_needTeleportation = true;
    }

    /// <summary>
    /// Places every live ragdoll part around the exit anchor, freezes the ragdoll and blocks both
    /// sensors so the arrival does not trigger a return trip. Joints and sensors come back later in
    /// UpdateSensors.
    /// </summary>
    public void Teleportation(GameObject _startTeleport)
    {
        Achievement26.Reset();

        m_ragdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>();

        m_targetTeleport = GetOtherTeleport(_startTeleport);

        Teleport startT = _startTeleport.GetComponent<Teleport>();
        Teleport targetT = m_targetTeleport.GetComponent<Teleport>();

        targetT.PlaySoundOut();
        targetT.state = Teleport.GRAVITATION_FROM;

        Vector2 start = _startTeleport.transform.Find("anchor").position;
        Vector2 target = m_targetTeleport.transform.Find("anchor").position;
        
        m_arrNotDeadPartOfRagdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>().GetPartsOfRagdoll();

        m_rocketManager.ChangeTarget(_startTeleport);

        Vector2 dist = new Vector2();
        Quaternion q = Quaternion.identity;
        int rotationZ = 0;

        int indTarget = m_targetTeleport.GetComponent<GridElement>().GetMyPlacement();
        int indStart = _startTeleport.GetComponent<GridElement>().GetMyPlacement();

        if (indStart == GridElement.CEILING)
        {
            Achievement18.Progress();
        }

        // Maps the exit placement to an outward direction and to the turn applied to each part's
        // offset: floor 0, ceiling -180, left wall -90, right wall 90. Any other placement keeps
        // the previous direction and applies no turn.
        switch (indTarget)
        {
            case GridElement.FLOOR:
                m_directon.Set(0.0f, 1.0f);
                rotationZ = 0;
                break;
            case GridElement.CEILING:
                m_directon.Set(0.0f, -1.0f);
                rotationZ = -180;
                break;
            case GridElement.LEFT:
                m_directon.Set(1.0f, 0.0f);
                rotationZ = -90;
                break;
            case GridElement.RIGHT:
                m_directon.Set(-1.0f, 0.0f);
                rotationZ = 90;
                break;
        }

        for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
        {
            // Parts held by a death ray lose all their rigidbody constraints here.
            if (m_ragdoll.isInDeathRay == true)
            {
                m_arrNotDeadPartOfRagdoll[i].rigidbody.constraints = RigidbodyConstraints2D.None;
            }

            // The exit speed keeps only the part's current speed, points it along the exit
            // direction and clamps it to 10..15: a part at 3 becomes 10 and one at 20 becomes 15.
            // Normalize leaves a near-zero vector at zero, so a part at rest stays at zero.
            m_speed = m_arrNotDeadPartOfRagdoll[i].rigidbody.velocity.magnitude * m_directon;
            if (m_speed.magnitude > m_maxTeleportSpeed)
            {
                m_speed.Normalize();
                m_speed *= m_maxTeleportSpeed;
            }
            if (m_speed.magnitude < m_minTeleportSpeed)
            {
                m_speed.Normalize();
                m_speed *= m_minTeleportSpeed;
            }

            dist = start - (Vector2)m_arrNotDeadPartOfRagdoll[i].transform.position;

            // Each part keeps its offset from the entry anchor, turned about the exit anchor.
            Vector2 new_point = target - dist;
            Vector2 center = target;

            // Example with the exit on a left wall: a part 0.5 above the entry anchor gives dist
            // (0, -0.5) and new_point target + (0, 0.5). The -90 degree turn maps (0, 0.5) to
            // (0.5, 0), so the part lands 0.5 out from the wall.
            q = Quaternion.AngleAxis(rotationZ, Vector3.forward);
            Vector2 relative_point = new_point - center;
            relative_point = q * relative_point;
            relative_point += center;

            m_arrNotDeadPartOfRagdoll[i].rigidbody.position = relative_point;
        }
        
        // A cube needs ammo on the exit, a level-2 exit, and no cube present or queued; when all
        // hold, both teleports spend ammo.
        if (targetT.HaveAmmo() && m_cube == null && !m_needCube && targetT.GetLevel() == 2)
        {
            SpawnCube(m_targetTeleport.transform.Find("anchor").position, indTarget);
            targetT.DecAmmo();
            startT.DecAmmo();
        }

        // A rocket carried by the ragdoll jumps to the exit anchor, and its barrel turns to the
        // outward direction with the index matching that placement.
        GameObject rocket = GameObject.Find("ragdoll").GetComponent<Ragdoll>().rocket;
        if (rocket)
        {
            Barrel barrel = rocket.GetComponent<Barrel>();

            rocket.transform.position = target;

            Achievement50.Progress();

            switch (indTarget)
            {
                case GridElement.FLOOR:
                    barrel.ChangeDirection(Vector2.up, 1);
                    break;
                case GridElement.CEILING:
                    barrel.ChangeDirection(Vector2.down, 3);
                    break;
                case GridElement.LEFT:
                    barrel.ChangeDirection(Vector2.right, 0);
                    break;
                case GridElement.RIGHT:
                    barrel.ChangeDirection(Vector2.left, 2);
                    break;
            }
        }

        // Both array slots must be filled here. The joint countdown is ten times shorter than the
        // sensor one, so physics resumes while the sensors are still blocked.
        GameObject.Find("ragdoll").GetComponent<Ragdoll>().SetRagdollKinematic(true);
        for (int i = 0; i < m_arrTeleport.Length; i++)
        {
            m_arrTeleport[i].transform.Find("teleportWalls").Find("sensor").gameObject.GetComponent<TeleportSensor>().m_ignoreRagdoll = true;
        }

        m_needUpdateSensor = true;
        m_needJointsUpdate = true;

        m_returnJointsDelay = 0.01f;
        m_returnSensorDelay = 0.1f;

        // Death ray damage stops for a ragdoll that was inside one.
        if (m_ragdoll.isInDeathRay == true)
        {
            m_ragdoll.deathRay.GetComponent<DeathRay>().StopDealDamage();
        }

        Achievement29.Progress();
        Achievement30.AddActivation(Time.time);
        Achievement78.Progress(BuildingGUI.TELEPORT_ID);
    }
    
    /// <summary>
    /// Each countdown runs only while its flag is set and clears that flag once it drops below
    /// zero, so each restore happens once per teleportation.
    /// </summary>
    void UpdateSensors()
    {
        if(m_needUpdateSensor)
        {
            m_returnSensorDelay -= Time.deltaTime;
            if(m_returnSensorDelay < 0)
            {
                m_needUpdateSensor = false;

                for (int i = 0; i < m_arrTeleport.Length; i++)
                {
                    m_arrTeleport[i].transform.Find("teleportWalls").Find("sensor").gameObject.GetComponent<TeleportSensor>().m_ignoreRagdoll = false;
                }
            }
        }

        if (m_needJointsUpdate)
        {
            m_returnJointsDelay -= Time.deltaTime;
            if (m_returnJointsDelay < 0)
            {
                m_needJointsUpdate = false;

                GameObject.Find("ragdoll").GetComponent<Ragdoll>().SetRagdollKinematic(false);
                // Every part listed by the last teleportation gets the same m_speed, which is the
                // value left by the final part of that loop.
                for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++)
                {
                    m_arrNotDeadPartOfRagdoll[i].rigidbody.velocity = m_speed;
                }
            }
        }
    }

    /// <summary>
    /// Moves an object straight to the exit anchor and sends it out along the exit direction at its
    /// own speed held between 8 and 12: a speed of 3 becomes 8 and 20 becomes 12. Without a
    /// Rigidbody2D only the position changes.
    /// </summary>
    public void TeleportOther(GameObject _object, GameObject _startTeleport)
    {
        Rigidbody2D rigid = _object.GetComponent<Rigidbody2D>();
        float mag = 0;
        if (rigid)
        {
            mag = rigid.velocity.magnitude;
        }

        if(mag < 8)
        {
            mag = 8;
        }
        if (mag > 12)
        {
            mag = 12;
        }

        m_targetTeleport = GetOtherTeleport(_startTeleport);
        Vector2 target = m_targetTeleport.transform.Find("anchor").position;
        _object.transform.position = target;

        SetDirection();

        if (rigid)
        {
            _object.GetComponent<Rigidbody2D>().velocity = m_directon * mag;
        }
    }

    /// <summary>
    /// Each known projectile name gets a flag set before it moves. If the flag is already set the
    /// call returns, so a projectile passes only once while the flag stays set. Some types also
    /// copy their trail or run their own teleport hook. Names not listed skip the flag and are
    /// always moved.
    /// </summary>
    public void TeleportBullets(GameObject _object, GameObject _startTeleport)
    {
        GameObject targetTeleport = GetOtherTeleport(_startTeleport);

        if (_object.name == "suriken")
        {
            if(_object.GetComponent<Suriken>().ignogeTeleport == true)
            {
                return;
            }
            _object.GetComponent<Suriken>().CopyTrail();
            _object.GetComponent<Suriken>().ignogeTeleport = true;
            Achievement65.Progress();
        }
        else if (_object.name == "bolt")
        {
            if (_object.GetComponent<BoltCollision>().ignogeTeleport == true)
            {
                return;
            }
            _object.GetComponent<BoltCollision>().CopyTrail();
            _object.GetComponent<BoltCollision>().ignogeTeleport = true;
        }
        else if(_object.name == "rocketBullet")
        {
            if (_object.GetComponent<RocketBullet>().ignogeTeleport == true)
            {
                return;
            }
            _object.GetComponent<RocketBullet>().ignogeTeleport = true;
        }
        else if (_object.name == "cube")
        {
            if(_object.GetComponent<BulletStat>().GetIgnoreTeleport())
            {
                return;
            }

            Achievement31.Progress();

            _object.GetComponent<BulletStat>().SetIgnoreTeleport(true);
        }
        else if (_object.name == "grenade")
        {
            if (_object.GetComponent<BulletStat>().GetIgnoreTeleport())
            {
                return;
            }
            _object.GetComponent<GranatometBullet>().CopyTrail();
            _object.GetComponent<BulletStat>().SetIgnoreTeleport(true);
        }
        else if (_object.name == "acid")
        {
            if (_object.GetComponent<BulletStat>().GetIgnoreTeleport())
            {
                return;
            }
            _object.GetComponent<AcidBullet>().Teleportation();
            _object.GetComponent<BulletStat>().SetIgnoreTeleport(true);
        }
        else if (_object.name == "Bugs")
        {
            if (_object.GetComponent<BulletStat>().GetIgnoreTeleport())
            {
                return;
            }
            // For Bugs, the parent's Monstro receives the exit teleport.
            _object.transform.parent.gameObject.GetComponent<Monstro>().Teleportation(targetTeleport);
            _object.GetComponent<BulletStat>().SetIgnoreTeleport(true);
        }

        Rigidbody2D rigid = _object.GetComponent<Rigidbody2D>();
        float mag = 0;
        if (rigid)
        {
            mag = rigid.velocity.magnitude;
        }

        m_targetTeleport = GetOtherTeleport(_startTeleport);
        Vector2 target = m_targetTeleport.transform.Find("teleportWalls").Find("bulletSensor").position;
        // The final spot is 1 unit along the exit bulletSensor's local x axis, converted to world
        // space.
        target = m_targetTeleport.transform.Find("teleportWalls").Find("bulletSensor").TransformPoint(new Vector3(1.0f, 0, 0));
        _object.transform.position = target;

        SetDirection();

        // From here on the object needs a Rigidbody2D, since SetAddVecAngle reads it directly.
        SetAddVecAngle(rigid);

        // Example with a floor exit and sideways part (-0.6, 0): atan2(1, -0.6) gives about 121
        // degrees.
        float angle = Mathf.Atan2(m_directon.y + addVecAgle.y, m_directon.x + addVecAgle.x) * Mathf.Rad2Deg;
        if(_object.name == "bolt")
        {
            m_crossbowManager.UpdateAngle(_object, angle);
        }

        _object.transform.localEulerAngles = new Vector3(_object.transform.localEulerAngles.x, _object.transform.localEulerAngles.y, angle);

        // Bugs stay unrotated and use the mirrored sideways part in their velocity.
        if (_object.name == "Bugs")
        {
            _object.transform.localEulerAngles = Vector3.zero;
            addVecAgle *= -1;      
        }

        if (rigid)
        {
            // Example with a floor exit, sideways part (-0.6, 0) and speed 10: (-6, 10) has length
            // about 11.7 and is kept. At speed 20 the vector is (-12, 20), length about 23.3, and
            // it is cut to 12.
            Vector2 vel = (m_directon + addVecAgle) * mag;
            if (vel.magnitude < 8)
            {
                vel.Normalize();
                vel *= 8;
            }
            if (vel.magnitude > 12)
            {
                vel.Normalize();
                vel *= 12;
            }
            _object.GetComponent<Rigidbody2D>().velocity = vel;
        }
    }

    /// <summary>
    /// Sideways part added to the exit direction; SetAddVecAngle sets it and TeleportBullets reads
    /// it.
    /// </summary>
    Vector2 addVecAgle = new Vector2();
    /// <summary>
    /// Only the x of the incoming heading is used. Vertical exits get x = -vx * dir.y and
    /// horizontal exits get y = vx * dir.x, so a bullet heading (0.6, -0.8) through a floor exit
    /// (0, 1) gets (-0.6, 0).
    /// </summary>
    private void SetAddVecAngle(Rigidbody2D _rigidbody)
    {
        addVecAgle.Set(0, 0);
        if(m_directon.x == 0)
        {
            addVecAgle.x -= _rigidbody.velocity.normalized.x * m_directon.y;
        }
        else
        {
            addVecAgle.y += _rigidbody.velocity.normalized.x * m_directon.x;
        }
    }

    /// <summary>
    /// Needs m_targetTeleport to be set first; an unknown placement keeps the previous direction.
    /// </summary>
    private void SetDirection()
    {
        switch (m_targetTeleport.GetComponent<GridElement>().GetMyPlacement())
        {
            case GridElement.FLOOR:
                m_directon.Set(0.0f, 1.0f);
                break;
            case GridElement.CEILING:
                m_directon.Set(0.0f, -1.0f);
                break;
            case GridElement.LEFT:
                m_directon.Set(1.0f, 0.0f);
                break;
            case GridElement.RIGHT:
                m_directon.Set(-1.0f, 0.0f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only queues the spawn and restarts the delay; FixedUpdate creates the cube after m_maxDelay.
    /// </summary>
    private void SpawnCube(Vector3 pos, int place)
    {
        m_currDelay = 0;
        m_needCube = true;
        m_cubePos = pos;
        m_cubePlace = place;
    }

    /// <summary>
    /// Creates at most one cube, named "cube" so TeleportBullets recognises it. The cube is kicked
    /// out of the exit with an impulse of 40 along the placement's outward direction; an unknown
    /// placement gets no push.
    /// </summary>
    private void SpawnCubeNow(Vector3 pos, int place)
    {
        if (m_cube == null)
        {
            m_cube = Instantiate(m_cubePrefab, pos, new Quaternion());
            Rigidbody2D body = m_cube.GetComponent<Rigidbody2D>();

            m_cube.name = "cube";

            float impulse = 40;
            switch (place)
            {
                case GridElement.FLOOR:
                    body.AddForce(new Vector2(0, impulse), ForceMode2D.Impulse);
                    break;
                case GridElement.CEILING:
                    body.AddForce(new Vector2(0, -impulse), ForceMode2D.Impulse);
                    break;
                case GridElement.LEFT:
                    body.AddForce(new Vector2(impulse, 0), ForceMode2D.Impulse);
                    break;
                case GridElement.RIGHT:
                    body.AddForce(new Vector2(-impulse, 0), ForceMode2D.Impulse);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Also cancels a queued spawn, so a pending cube does not appear after this call.
    /// </summary>
    public void DestroyCube()
    {
        if (m_cube)
        {
            Destroy(m_cube);
        }
        m_needCube = false;
        m_cube = null;
    }

    /// <summary>
    /// Cancels both countdowns before they fire, restores their default delays and unblocks both
    /// sensors. Like Teleportation, it needs both array slots filled.
    /// </summary>
    public void Reset()
    {
        Achievement31.Reset();
        m_needUpdateSensor = false;
        m_needJointsUpdate = false;

        m_returnJointsDelay = 0.01f;
        m_returnSensorDelay = 0.1f;

        for (int i = 0; i < m_arrTeleport.Length; i++)
        {
            m_arrTeleport[i].transform.Find("teleportWalls").Find("sensor").gameObject.GetComponent<TeleportSensor>().m_ignoreRagdoll = false;
        }
    }
}
