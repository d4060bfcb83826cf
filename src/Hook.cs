/*
 * Runs a hook-on-chain weapon that grabs player ragdoll parts, damages the held part on a timer,
 * and breaks if no ammo is left when it lets go. HookSensor triggers call HookRagdoll, which pins
 * each touching body to the hook with a stiff hinge joint and starts the hold. Update attacks the
 * held part and sprays blood on each tick, while FixedUpdate's UpdateHook times the hold, releases
 * everything through DestroyHook and starts a cooldown. PlayMode turns the chain and hook into
 * physics bodies and records their positions. BuildingMode restores those positions, reattaches
 * the spikes and clears any hold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hook : BaseWeapon
{
    [Space(10)]
    [SerializeField] private Sprite m_chainSprite;

    private bool m_isHooking;
    /// <summary>
    /// Set when the hook breaks with no ammo left; HookSensor then ignores contacts until PlayMode
    /// clears it.
    /// </summary>
    private bool m_isDestroy;
    private float m_hookAttackDelay;
    private float m_hookCurrentAttackTime;
    private GameObject m_hook;
    private GameObject m_spike1;
    private GameObject m_spike2;
    private GameObject m_spike3;
    private GameObject m_spike4;
    /// <summary>
    /// Cooldown flag after a release; while it is set HookSensor ignores contacts, and UpdateHook
    /// clears it after m_hookDelay seconds.
    /// </summary>
    private bool m_isAfterHooking;
    private float m_currentTimehookDelay;
    private float m_currentTimeToDestroy;
    private Animator m_hookAnim;
    private Animator m_hookPartAnim;
    /// <summary>
    /// The most recently hooked part; Update attacks only this one, even when several bodies hang
    /// on the hook.
    /// </summary>
    private RagdollPart m_bodyToAttack;
    private CircleProgressor m_progressor;

    /// <summary>
    /// World positions of each chain link except the last, recorded in PlayMode at the same indices
    /// as m_arrChain and restored by BuildingMode.
    /// </summary>
    private List<Vector2> m_startPos = new List<Vector2>();
    private List<GameObject> m_arrChain = new List<GameObject>();
    private List<HingeJoint2D> m_arrJointForRagdoll = new List<HingeJoint2D>();
    private List<GameObject> m_arrBodyConnectedToHook = new List<GameObject>();
	/// <summary>
	/// Every child of the hook that has a Rigidbody2D; the two lists below hold its local position
	/// and angles at the same index, for reattaching.
	/// </summary>
	private List<GameObject> m_arrSpikes = new List<GameObject>();
	private List<Vector3> m_arrSpikesStartPos = new List<Vector3>();
	private List<Vector3> m_arrSpikesStartAngle = new List<Vector3>();

    private Vector2 m_hookPos = new Vector2();

    private float m_hookDelay = 2f;
    private float m_timeToDestroy = 2f;

    /// <summary>
    /// Keeps Achievement62 to one increment per play run; PlayMode resets it.
    /// </summary>
    private bool m_ach62Inc;

	private static float _nextSoundHookTime = 0.1f;

	private string m_progressorLayer = "Weapons1Back";
	private int m_progressorOrderInLayer = 116;

    protected override void Start()
    {
        Transform hook = transform.Find("hook");

        // These three extra spikes are shown only by InitLevel at level 2, and SetSpikesFree hides
        // them again at level 1.
        m_spike1 = hook.Find("patr_kruk1_1").gameObject;
        m_spike2 = hook.Find("patr_kruk1_2").gameObject;
        m_spike3 = hook.Find("patr_kruk1_3").gameObject;

        base.Start();

        m_needFollowRagdollParts = false;
        m_progressor = hook.Find("circle_progressor").GetComponent<CircleProgressor>();
        m_hook = hook.gameObject;

        // Every child of the chain object becomes a link, in sibling order.
        int n = gameObject.transform.Find("chain").childCount;

        for (int i = 0; i < n; i++)
        {
            m_arrChain.Add(gameObject.transform.Find("chain").GetChild(i).gameObject);
        }

		for (int i = 0; i < hook.childCount; i++)
		{
			if (hook.GetChild(i).GetComponent<Rigidbody2D>())
			{
				m_arrSpikes.Add(hook.GetChild(i).gameObject);

				m_arrSpikesStartPos.Add(m_arrSpikes[m_arrSpikes.Count - 1].transform.localPosition);
				m_arrSpikesStartAngle.Add(m_arrSpikes[m_arrSpikes.Count - 1].transform.localEulerAngles);
			}
		}

		ResetProgressorLayer();
    }

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        // Level 2 doubles the ammo multiplier and shows the three extra spikes; level 1 and any
        // other value change nothing.
        switch (m_lvl)
        {
            case 1:
                break;
            case 2:
                m_maxAmmoMultipler = 2f;

                m_spike1.SetActive(true);
                m_spike2.SetActive(true);
                m_spike3.SetActive(true);

                break;
        }
    }

    private void Update()
    {
        base.Update();

		// While a body is held, every m_attackDelay seconds the held part is attacked at distance
		// 0 if it is alive, m_ammo goes up by one, and blood is sprayed.
		if (m_isHooking)
		{
			m_hookCurrentAttackTime += Time.deltaTime;

			if (m_hookCurrentAttackTime >= m_attackDelay)
			{
				m_hookCurrentAttackTime = 0;

				if (!m_bodyToAttack.isDead)
				{
					Attack(m_bodyToAttack, 0);

					m_ammo ++;
				}

				ChangeState(Const.WEAPON_ATTAK);

				m_progressor.SetVals(m_ammo, m_maxAmmo);

				// Fires once per play run, the first time m_ammo reads 0 after a tick.
				if (m_ammo == 0 && !m_ach62Inc)
				{
					m_ach62Inc = true;
					Achievement62.Progress();	
				}

				// The int overload of Random.Range is used, so the spray angle is a whole number
				// of degrees from 0 to 359, applied to the +x axis.
				float r = UnityEngine.Random.Range(0, 360);
				Vector3 dir = LightingSegment.SetAngle(new Vector3(1, 0, 0), r);

				Game.instance.decalManager.SpawnAllBlood(m_bodyToAttack.transform.position, dir);
			}
		}
    }

    private void UpdateAttack()
    {
		
    }

    protected override void FixedUpdate()
    {
        // The hold and cooldown timers run in the physics step, where Time.deltaTime reads the
        // fixed step length.
        base.FixedUpdate();

        UpdateHook();
    }

    private void UpdateChain()
    {
        GameObject link = new GameObject();
        link.AddComponent<SpriteRenderer>().sprite = Instantiate(m_chainSprite);
        link.transform.parent = transform; 
    }

    public override void PlayMode()
    {
        base.PlayMode();

        m_ach62Inc = false;

        // Saved so BuildingMode can put the hook back where it was placed.
        m_hookPos = m_hook.transform.position;

        m_hook.GetComponent<Rigidbody2D>().isKinematic = false;
        m_hook.GetComponent<HingeJoint2D>().enabled = true;

        m_isDestroy = false;

        int idx = -1;
        float prevDist = 100000f;
        float linkY, dist;

        m_startPos.Clear();

        // Every link but the last becomes a dynamic hinged body, and the loop finds the link whose
        // world y is nearest 4. For example, links at y 5.2, 4.1 and 3.0 give distances 1.2, 0.1
        // and 1.0, so index 1 is picked.
        for (int i = 0; i < m_arrChain.Count - 1; i++)
        {
            m_arrChain[i].GetComponent<Rigidbody2D>().isKinematic = false;

            m_startPos.Add(m_arrChain[i].GetComponent<Rigidbody2D>().position);

            m_arrChain[i].GetComponent<HingeJoint2D>().enabled = true;

            linkY = m_arrChain[i].GetComponent<Rigidbody2D>().position.y;
            dist = Mathf.Abs(4 - linkY);

            if (dist < prevDist)
            {
                prevDist = dist;
                idx = i;
            }
        }

        // The chosen link is stopped and made kinematic so it anchors the chain.
        m_arrChain[idx].transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        m_arrChain[idx].transform.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;

        m_arrChain[idx].GetComponent<Rigidbody2D>().isKinematic = true;

        // Links above the anchor are switched off, so only the anchor and the links below it hang.
        for (int i = 0; i < m_arrChain.Count; i++)
        {
            if (m_arrChain[i].GetComponent<Rigidbody2D>().position.y > m_arrChain[idx].GetComponent<Rigidbody2D>().position.y)
            {
                m_arrChain[i].SetActive(false);
            }
        }
    }

    public override void BuildingMode()
    {
        base.BuildingMode();

        // Stops a pending HideSpikes, which would otherwise switch off the spikes reattached just
        // below.
        StopAllCoroutines();

        // The spikes go back on first, then held bodies are released and the timers cleared, so
        // the next run starts with no hold.
        SetSpikesFree(false);
        DestroyHook();
        m_currentTimeToDestroy = 0;
        m_hookCurrentAttackTime = 0;

        // Shows a full progressor while building.
        m_progressor.SetVals(1, 1);

        m_hook.GetComponent<Rigidbody2D>().rotation = 0f;
        m_hook.GetComponent<Rigidbody2D>().angularVelocity = 0f;
        m_hook.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // m_hookPos comes from PlayMode; the body is made kinematic after being moved so it stays
        // there.
        m_hook.GetComponent<Rigidbody2D>().position = m_hookPos;

        m_hook.GetComponent<Rigidbody2D>().isKinematic = true;

        // Reads m_startPos by index, so PlayMode must have run for this chain; the last link was
        // never made dynamic and is left as it is.
        for (int i = 0; i < m_arrChain.Count - 1; i++)
        {
            m_arrChain[i].GetComponent<Rigidbody2D>().rotation = 0f;

            m_arrChain[i].GetComponent<HingeJoint2D>().enabled = false;

            m_arrChain[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            
            m_arrChain[i].GetComponent<Rigidbody2D>().position = m_startPos[i];
            
            m_arrChain[i].GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
            
            m_arrChain[i].GetComponent<Rigidbody2D>().isKinematic = true;
        }

        // Re-enables the links that PlayMode switched off above the anchor.
        for (int i = 0; i < m_arrChain.Count; i++)
        {
            if (!m_arrChain[i].activeSelf)
            {
                m_arrChain[i].SetActive(true);
            }
        }
    }

    public void HookRagdoll(GameObject _body)
    {
        // A body that is already joined, or a ragdoll on a rocket or stake, is ignored, which also
        // keeps duplicate joints off the hook.
        if (m_arrBodyConnectedToHook.IndexOf(_body) >= 0 || m_ragdoll.isOnRocket || m_ragdoll.isOnStake)
        {
            return;
        }

        // Only the first body of a hold marks the ragdoll as hooked and spends one ammo; later
        // bodies in the same hold only add joints.
        if (!m_isHooking)
        {
            Achievement61.Progress();

            m_ragdoll.isOnHook = true;
            m_ammo--;
        }

        m_arrBodyConnectedToHook.Add(_body);

        m_isHooking = true;

        // Each body gets its own hinge on the hook, limited to between -1 and 1 degree, so it
        // hangs almost rigidly; DestroyHook removes these joints.
        HingeJoint2D pJoint = m_hook.AddComponent<HingeJoint2D>();

        if (pJoint)
        {
            pJoint.connectedBody = _body.GetComponent<Rigidbody2D>();
        }

        JointAngleLimits2D limits = new JointAngleLimits2D();
        limits.min = -1f;
        limits.max = 1f;
        pJoint.limits = limits;

        pJoint.useLimits = true;

        pJoint.enabled = true;

        m_arrJointForRagdoll.Add(pJoint);

        // The last body hooked becomes the one Update attacks.
        m_bodyToAttack = _body.GetComponent<RagdollPart>();

		// The static time is shared by all hooks, so at most one attach sound plays per 0.4 s
		// across every hook.
		if (Time.time >= _nextSoundHookTime)
		{
			_nextSoundHookTime = Time.time + 0.4f;
			SoundManager.PlayHookAttach(0.8f);
		}	
    }

    private void UpdateHook()
    {
        // After a release, the cooldown lasts m_hookDelay (2 s) before the sensor may hook again.
        if (m_isAfterHooking)
        {
            m_currentTimehookDelay += Time.deltaTime;

            if (m_currentTimehookDelay >= m_hookDelay)
            {
                m_currentTimehookDelay = 0;
                m_isAfterHooking = false;
            }
        }

        // A hold lasts m_timeToDestroy (2 s), then every body is let go. If no ammo is left, the
        // spikes fly off, the hook counts as broken and Achievement63 advances.
        if (m_isHooking)
        {
            m_currentTimeToDestroy += Time.deltaTime;

            if (m_currentTimeToDestroy >= m_timeToDestroy)
            {
                m_isAfterHooking = true;
                m_currentTimeToDestroy = 0;
                DestroyHook();

				if (m_ammo == 0)
				{
					SetSpikesFree(true);
					m_isDestroy = true;
					Achievement63.Progress();
				}
            }
        }
    }

    private void DestroyHook()
    {
        // Clears the hold, destroys every joint made by HookRagdoll and forgets the bodies so they
        // can be hooked again later.
        m_isHooking = false;

        m_ragdoll.isOnHook = false;

        for (int i = 0; i < m_arrJointForRagdoll.Count; i++)
        {
            Destroy(m_arrJointForRagdoll[i]);
        }

        m_arrJointForRagdoll.Clear();
        m_arrBodyConnectedToHook.Clear();
    }

    private void SetSpikesFree(bool _isFree)
    {
		// Both branches start at index 1, so the first spike in m_arrSpikes stays on the hook.
		// Freeing unparents each spike, makes it dynamic and solid, and hides it after 1.5 s.
		if (_isFree)
		{
			for (int i = 1; i < m_arrSpikes.Count; i++)
			{
				m_arrSpikes[i].transform.GetComponent<Rigidbody2D>().isKinematic = false;
				m_arrSpikes[i].transform.GetComponent<PolygonCollider2D>().isTrigger = false;
				m_arrSpikes[i].transform.parent = null;
			}

			StartCoroutine(HideSpikes());

			SoundManager.PlayHookBroke(0.8f);
		}
		else
		{
			// Reattaching restores each spike's recorded local pose under the hook as a kinematic
			// trigger.
			for (int i = 1; i < m_arrSpikes.Count; i++)
			{
				m_arrSpikes[i].SetActive(true);
				m_arrSpikes[i].transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				m_arrSpikes[i].transform.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
				m_arrSpikes[i].transform.GetComponent<Rigidbody2D>().isKinematic = true;
				m_arrSpikes[i].transform.GetComponent<PolygonCollider2D>().isTrigger = true;
				// attach spike again to hook
				m_arrSpikes[i].transform.parent = transform.Find("hook"); ;
				m_arrSpikes[i].transform.localPosition = m_arrSpikesStartPos[i];
				m_arrSpikes[i].transform.localEulerAngles = m_arrSpikesStartAngle[i];
			}
			// The loop above switched on every spike, so level 1 hides the three level-2 spikes
			// again.
			if (m_lvl == 1)
			{
				m_spike1.SetActive(false);
				m_spike2.SetActive(false);
				m_spike3.SetActive(false);
			}
		}
    }

	IEnumerator HideSpikes()
	{
		// Switches off the freed spikes 1.5 s after they drop; BuildingMode stops this if it is
		// still waiting.
		yield return new WaitForSeconds(1.5f);
		for (int i = 1; i < m_arrSpikes.Count; i++)
		{
			m_arrSpikes[i].SetActive(false);
		}
	}

    public bool isHooking
    {
        get { return m_isHooking; }
    }

    public bool isDestroy
    {
        get { return m_isDestroy; }
    }

    public bool isAfterHoking
    {
        get { return m_isAfterHooking; }
    }

	public override void SetProgressorLayer(string _layerName)
	{
		base.SetProgressorLayer(_layerName);
		// Looks up the progressor again by path instead of using m_progressor, keeping the same
		// order in layer as the default.
		transform.Find("hook").Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer);
	}

	public override void ResetProgressorLayer()
	{
		base.ResetProgressorLayer();

		// While m_isInMouse is set, the progressor keeps its current layer.
		if (m_isInMouse)
		{
			return;
		}

		m_progressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
	}
}
