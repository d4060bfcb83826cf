/*
 * Sits on the fire effect's collider body. Its first contact with a Player-tagged part of type
 * T_BODY_0, 1 or 2 hinges it to that part and stops the part rotating. After SlowNow, its drag
 * climbs each frame until it turns kinematic after five seconds.
 */
using UnityEngine;

public class FirealityHitSensor : MonoBehaviour {

    Rigidbody2D m_collider;
    bool m_hooked = false;
    bool m_needKinematic = false;
    const float MAX_TIME_TO_KINEMATIC = 5.0f;
    float m_timeToKinematic = MAX_TIME_TO_KINEMATIC;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    if(m_needKinematic)
        {
            // Drag grows by 100 for each elapsed second, starting from 200; with 2 s of the 5 left
            // it is 500.
            m_collider.drag = 200 + (MAX_TIME_TO_KINEMATIC - m_timeToKinematic)*100;
            m_timeToKinematic -= Time.deltaTime;
            if(m_timeToKinematic < 0)
            {
                m_collider.isKinematic = true;
                m_needKinematic = false;
            }
        }
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Only the first qualifying hit attaches the hinge; later collisions are ignored.
        if (m_hooked)
            return;
        if (coll.gameObject.tag == "Player")
        {

            RagdollPart part = coll.gameObject.GetComponent<RagdollPart>();
            int ragdollPartType = part.GetPartType();
            if (ragdollPartType == RagdollPart.T_BODY_0 || ragdollPartType == RagdollPart.T_BODY_1 || ragdollPartType == RagdollPart.T_BODY_2)
            {
                HookRagdoll(coll.gameObject);
                m_hooked = true;
                part.rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
               
        }
    }

    public void HookRagdoll(GameObject _body)
    {
        HingeJoint2D joint = gameObject.AddComponent<HingeJoint2D>();

        if (joint)
        {
            joint.connectedBody = _body.GetComponent<Rigidbody2D>();
        }

        JointAngleLimits2D limit = new JointAngleLimits2D();
        // Limits of -1 to 1 degree keep the hinge almost rigid.
        limit.min = -1.0f;
        limit.max = 1.0f;
        joint.limits = limit;

        joint.useLimits = true;
        joint.enabled = true;

        Game game = GameObject.Find("Game").GetComponent<Game>();
        game.GetRagdoll().UnfreezForFireFatality();
    }
    public void SlowNow()
    {
        m_collider = GetComponent<Rigidbody2D>();
        m_needKinematic = true;
    }
}
