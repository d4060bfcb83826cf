/*
 * A trigger that gives each Player-tagged body inside it a small impulse every physics step,
 * toward the teleport for GRAVITATION_IN and away from it for GRAVITATION_FROM. It counts
 * colliders as they enter and leave. While the count is at least one it runs SuckIn: after 3
 * seconds, if a ragdoll has been set, it loosens the joints and makes the impulse ten times
 * stronger for 0.3 seconds. Teleport.PlayMode calls PlayMode and then Init before anything takes
 * effect, and BuildingMode calls Reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeleportGravitySensor : MonoBehaviour
{

    private BoxCollider2D m_collider;
    private Teleport m_teleport;
    private List<RagdollPart> m_ragdollParts = new List<RagdollPart>();
    private Vector2 m_direction = new Vector2();
    private Vector2 m_gravityImpuls = new Vector2(0, -0.002f);
    private TeleportManager m_teleportManager;

    private Ragdoll m_ragdoll;
    private int m_bodyInGravitation;
    private Coroutine SuckInFunc;
    private bool m_inCoroutine;


    void Start()
    {
        m_collider = gameObject.GetComponent<BoxCollider2D>();
        m_teleportManager = GameObject.Find("Managers").GetComponent<TeleportManager>();
    }

    public void Init()
    {
        m_teleport = gameObject.transform.parent.parent.gameObject.GetComponent<Teleport>();
        m_direction = gameObject.transform.parent.parent.gameObject.GetComponent<Teleport>().direction;
    }

    void OnTriggerStay2D(Collider2D _collider)
    {
        // Until Init sets m_teleport, no force is applied.
        if(m_teleport == null || _collider.gameObject.tag != "Player") return;

        switch (m_teleport.state)
        {
            case Teleport.GRAVITATION_IN:
                GravityIN(_collider.gameObject);
                break;
            case Teleport.GRAVITATION_FROM:
                GravityFROM(_collider.gameObject);
                break;
        }

        // SuckIn clears SuckInFunc when it finishes, so this restarts it. A body that stays inside
        // gets a new suck-in about every 3 seconds.
        if (m_bodyInGravitation >= 1 && SuckInFunc == null)
        {
            SuckInFunc = StartCoroutine(SuckIn());
        }
    }

    void OnTriggerExit2D(Collider2D _collider)
    {
        // In building mode a leaving collider does not change the count; Reset sets it to zero
        // instead.
        if(Game.state == "build") return;
        m_bodyInGravitation--;
        if(m_teleport.state == Teleport.GRAVITATION_FROM)
            m_teleport.state = Teleport.GRAVITATION_IN;

        // A coroutine already in its boost is left to run, so that it puts back the normal impulse
        // and the joint limits.
        if (m_bodyInGravitation == 0 && !m_inCoroutine && SuckInFunc != null)
        {
            StopCoroutine(SuckInFunc);
            SuckInFunc = null;
        }
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {

        // Every collider that enters is counted, whatever its tag.
        m_bodyInGravitation++;
        if (m_bodyInGravitation >= 1 && SuckInFunc == null)
        {
            SuckInFunc = StartCoroutine(SuckIn());
        }
    }

    void GravityIN(GameObject _body)
    {
        // The impulse has length 0.002 along the teleport direction, so on a floor teleport it is
        // (0, -0.002) each physics step.
        _body.GetComponent<Rigidbody2D>().AddForce(m_gravityImpuls.magnitude * m_direction, ForceMode2D.Impulse);
    }

    void GravityFROM(GameObject _body)
    {
        _body.GetComponent<Rigidbody2D>().AddForce(-m_gravityImpuls.magnitude * m_direction, ForceMode2D.Impulse);
    }

    private IEnumerator SuckIn()
    {
        yield return new WaitForSeconds(3.0f);

        // m_ragdoll stays null until PlayMode runs; without it, the wait ends with no boost.
        if (m_ragdoll) 
        {
            m_inCoroutine = true;
	        m_ragdoll.JointLimitsOn(false);
	        // This makes the impulse length 0.02 for the boost.
	        m_gravityImpuls.y = -0.02f;
            yield return new WaitForSeconds(0.3f);
	        m_ragdoll.JointLimitsOn(true);
	        m_gravityImpuls.y = -0.002f;
            m_inCoroutine = false;
	    }
         
        SuckInFunc = null;
    }

    public void Reset()
    {
        m_bodyInGravitation = 0;

        // A suck-in stopped here gives the impulse back, and the next body in starts it again; the
        // used ragdoll, with its loose joints, is replaced for the next run.
        StopAllCoroutines();
        SuckInFunc = null;
        m_inCoroutine = false;
        m_gravityImpuls.y = -0.002f;
    }

    public void PlayMode()
    {
        m_ragdoll = GameObject.Find("Game").GetComponent<Game>().GetRagdoll();
    }
}
