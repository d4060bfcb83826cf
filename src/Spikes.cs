/*
 * Runs a spike trap that pins ragdoll parts and hurts them at intervals. SpikeSensor calls
 * StartAttack for each body that enters. StartAttack pins the body, and for the first body it
 * shows the spikes, plays the sound and schedules StopAttack after 3 seconds. Update runs
 * UpdateAttacking every m_attackDelay seconds, which calls Attack on each pinned part; Attack also
 * swaps the blood sprite to match the remaining ammo. StopAttack releases everything, retracts the
 * spikes and turns the sensor off until UpdateAfterAttack turns it back on. Once ammo runs out and
 * the spikes are down, the trap releases all bodies and enters END.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Spikes : BaseWeapon
{
	[SerializeField, Space(10)]
	public WeaponDirection m_direction;

	private GameObject m_spikes;

	private Animator m_animator;

	private float m_firstAttackDelay = 0.5f;
	/// <summary>
	/// Seconds the sensor stays off after the spikes retract.
	/// </summary>
	private float m_spikeShowDelay = 1f;
	private bool m_updateAfterAttack;
	private bool m_attacking;
	private float m_spikeAttackingDelay;
	private float m_currentAttackDelay;

	private DecalManager m_decalManager;
	/// <summary>
	/// Goes up once per StartAttack and down once per EndAttack. When it reaches zero, the show
	/// ends early.
	/// </summary>
	private int m_countBodyInSpikes;
	private List<Rigidbody2D> m_arrBodyOnSpikes = new List<Rigidbody2D> ();

	private bool m_showed;

	private System.Collections.IEnumerator m_coroutineStopAttack;

	/// <summary>
	/// Stays -1 until PlayMode records the placement.
	/// </summary>
	private int m_placement = -1;

	private List<RagdollPart> m_listLifePart = new List<RagdollPart> ();

	/// <summary>
	/// Seconds between wall checks in FixedUpdate.
	/// </summary>
	private float m_stopingOffset = 0.05f;
	SimpleProgressor m_progressor;

	private float m_ach99Checker;

	List<Sprite> m_bloodList;

	/// <summary>
	/// Static, so the attack sound cooldown is shared by all spike traps: the time at which the
	/// next attack sound may play.
	/// </summary>
	static float _nextSoundAttackTime;
	/// <summary>
	/// Holds the blood child currently shown. Empty means none, so the first SetBlood always
	/// applies.
	/// </summary>
	private string m_bloodState = string.Empty;

	protected override void Start ()
	{
		base.Start ();
		m_needFollowRagdollParts = false;
		m_weaponObj = gameObject;
		// The spikes stay hidden until PlayMode.
		m_spikes = transform.Find("ship_1 (1)").Find ("ship").Find ("spikes").gameObject;
		m_spikes.SetActive (false);
		m_animator = transform.Find("ship_1 (1)").Find ("ship").gameObject.GetComponent<Animator> ();
		// Adds to a shared counter that OnDestroy lowers again.
		MaskManager.needMask++;
		m_decalManager = GameObject.Find ("DecalManager").GetComponent<DecalManager> ();
		m_progressor = transform.Find ("progressor").GetComponent<SimpleProgressor>();
	}

	public override void InitLevel (int lvl)
	{
		m_lvl = lvl;
		// Level 2 only changes the placement mode. Damage stays at its existing value.
		switch (m_lvl) {
		case(1):
			{
				break;
			}
		case (2):
			{
				m_gridElement.SetMyPlacementMode (13);
				break;
			}
		}
		m_grid.SetZonesVisible(true);
	}

	protected override void Update ()
	{
		base.Update ();

		// A throttle timer that counts down and stops at zero.
		m_ach99Checker -= Time.deltaTime;
		if (m_ach99Checker < 0)
			m_ach99Checker = 0;

		if (m_state == State.END) {
			return;
		}

		UpdateAfterAttack ();

		// Example: with m_attackDelay 0.25 and 0.1 s frames, the sum passes 0.25 on the third
		// frame. That fires one round and resets the sum to zero, dropping the overshoot.
		m_spikeAttackingDelay += Time.deltaTime;
		if (m_spikeAttackingDelay > m_attackDelay) {
			m_spikeAttackingDelay = 0;
			UpdateAttacking();
		}
	}

	protected override void  FixedUpdate ()
	{
		base.FixedUpdate ();
		if (m_state == State.END) {
			return;
		}

		UpdateStopingBodyOnWalls ();
	}

	

	float m_currentStoppingTime;

	protected override void Attack (RagdollPart _part, float distance)
	{
		Shot (_part, distance, true);
		// During a fatality, all pinned bodies are released once, the list cleared afterwards, and no
		// blood sprite changes.
		if (m_ragdoll.inFatality) {
			for (int i = 0; i < m_arrBodyOnSpikes.Count; i++) {
				EndAttack (m_arrBodyOnSpikes [i].gameObject, false);
			}
			m_arrBodyOnSpikes.Clear ();
			return;
		}

		SetBlood ();
	}

	public void StartAttack (GameObject _body)
	{
		if (m_state == State.END) {
			return;
		}
		// During the cooldown after retracting, new bodies are ignored.
		if (m_updateAfterAttack) {
			return;
		}
		StartAttackOffset (0.0f, _body);
	}

	void StartAttackOffset (float _time, GameObject _body)
	{
		Rigidbody2D body = _body.GetComponent<Rigidbody2D> ();
		// A pinned body loses gravity and spin and gets heavy drag. A body on a wall trap also has
		// its Y frozen and drag of 700.
		body.constraints = RigidbodyConstraints2D.FreezeRotation;
		body.drag = 200;
		body.gravityScale = 0f;
		m_arrBodyOnSpikes.Add (body);

		if(m_gridElement.GetMyPlacement() == GridElement.RIGHT || m_gridElement.GetMyPlacement() == GridElement.LEFT) // wall
		{
			body.drag = 700;
			body.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
		}

		// Only the first body of a show starts the animation, the 3 second stop timer and the
		// sound.
		if (!m_showed) {
			m_showed = true;
			m_animator.SetTrigger ("attack");
			m_attacking = true;

			m_coroutineStopAttack = StopAttack (3f);
			StartCoroutine (m_coroutineStopAttack);

			// Marks this body's ragdoll as on spikes; StopAttack later clears the flag on
			// m_ragdoll.
			Ragdoll ragdoll = _body.GetComponent<RagdollPart> ().GetRagdoll ();
			ragdoll.SetOnSpikes (true);
			m_animator.SetBool ("stopAttack", false);

			//Add Achievment+
			Achievement97.Progress ();

			// Example of the shared gate: trap A plays at t=5.0, trap B stays silent at 5.5, and
			// any trap may play from 5.8.
			if(Time.time >= _nextSoundAttackTime)
			{
				_nextSoundAttackTime = Time.time + 0.8f;
				SoundManager.PlaySoundWeapon (_audioSource, WeaponSoundType.SPIKES_ATTACK, 0.7f);
			}
		}

		// Throttles achievement activations to about one every 0.1 seconds when several bodies
		// enter at once; the timer runs down in Update.
		if(m_ach99Checker <= 0)
		{
			m_ach99Checker = 0.1f;
			Achievement99.AddActivation(Time.time);		
		}

		// Blood sprays along this object's local +x axis, converted to world space.
		Vector3 dir = transform.TransformVector(new Vector3(1, 0, 0));
		m_decalManager.SpawnAllBlood(_body.transform.position, dir, 1, true, true);
		m_countBodyInSpikes++;
	}

	System.Collections.IEnumerator StopAttack (float _time)
	{	
		yield return new WaitForSeconds (_time);
		// Does nothing if the show already ended.
		if (m_showed) {				
			for (int i = 0; i < m_arrBodyOnSpikes.Count; i++) {
				EndAttack(m_arrBodyOnSpikes [i].gameObject, false);
			}		

			m_arrBodyOnSpikes.Clear();

			m_animator.SetBool ("stopAttack", true);	
			// Starts the cooldown. The sensor turned off below comes back on in UpdateAfterAttack.
			m_updateAfterAttack = true;
			m_attacking = false;
			m_showed = false;			
			m_ragdoll.SetOnSpikes (false);

			//Add Achievment+
			if (m_ammo == 0) {
				Achievement98.Progress();
			}

			transform.Find("sensor").gameObject.SetActive(false);
			SoundManager.PlaySoundWeapon (_audioSource, WeaponSoundType.SPIKES_HIDE, 1);
		}
	}

	public void EndAttack (GameObject _body, bool _isDeleteFromArr = true)
	{
		if (m_state == State.END) {
			return;
		}
		// Exits during the cooldown, or when nothing is pinned, leave the counter and physics
		// alone.
		if (m_updateAfterAttack || m_arrBodyOnSpikes.Count == 0) {
			return;
		}

		Ragdoll ragdoll = GameObject.Find ("Game").GetComponent<Game>().GetRagdoll();
		m_countBodyInSpikes--;
		// Restores normal physics to the released body.
		_body.GetComponent<Rigidbody2D> ().drag = 0;
		_body.GetComponent<Rigidbody2D> ().gravityScale= 1.0f;
		_body.GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;

		// Callers looping over the list pass false and clear the list afterward, so it is not
		// changed while they iterate.
		if (_isDeleteFromArr) {
			m_arrBodyOnSpikes.Remove (_body.GetComponent<Rigidbody2D> ());
		}

		// When the last body leaves, the 3 second timer is cancelled and a stop with zero wait is
		// started in its place.
		if (m_countBodyInSpikes == 0 && m_coroutineStopAttack != null) {
			StopCoroutine (m_coroutineStopAttack);
			m_coroutineStopAttack = StopAttack(0f);
			StartCoroutine (m_coroutineStopAttack);
		}
	}

	public override void PlayMode ()
	{
		base.PlayMode ();
		m_spikes.SetActive (true);
		// Cached for the wall check in FixedUpdate.
		m_placement = m_gridElement.GetMyPlacement ();
		BloodOff ();
		m_listLifePart = m_ragdoll.GetPartsOfRagdoll ();

		//Random Blood
		int bloodRandomType = UnityEngine.Random.Range(0, 2);
		// Each spike gets sprites 0 to 2 on its blood0 to blood2 children, so the skin list needs
		// at least three entries.
		m_bloodList = new List<Sprite>(SkinManager.instance.skin.GetSpikeSprites());
		for(int i = 0; i < m_spikes.transform.childCount; i++)
		{
			m_spikes.transform.GetChild(i).Find("blood0").GetComponent<SpriteRenderer>().sprite = m_bloodList[0];
			m_spikes.transform.GetChild(i).Find("blood1").GetComponent<SpriteRenderer>().sprite = m_bloodList[1];
			m_spikes.transform.GetChild(i).Find("blood2").GetComponent<SpriteRenderer>().sprite = m_bloodList[2];
		}
	}

	public override void BuildingMode ()
	{
		base.BuildingMode ();
		m_spikes.SetActive (false);
		// Clears the pin state so the next play starts empty.
		m_countBodyInSpikes = 0;
		m_ach99Checker = 0;
		m_arrBodyOnSpikes.Clear ();
		m_animator.Play ("ship_idle");

		m_currentStoppingTime = 0;
		m_animator.SetBool ("stopAttack", false);
		m_progressor.SetVals (1, 1);

		if(m_bloodList != null)
		{
			m_bloodList.Clear();
			m_bloodList = null;
		}
	}

	private void OnDestroy ()
	{
		// The shared counter never drops below zero from here.
		if (MaskManager.needMask > 0)
		{
			MaskManager.needMask--;
		}
	}

	private void UpdateStopingBodyOnWalls ()
	{
		if (m_arrBodyOnSpikes.Count > 0) {
			if (m_placement == GridElement.LEFT || m_placement == GridElement.RIGHT) {
				m_currentStoppingTime += Time.deltaTime;
				if (m_currentStoppingTime >= m_stopingOffset) {
					m_currentStoppingTime = 0;

					for (int i = 0; i < m_arrBodyOnSpikes.Count; i++) {
					}
				}
			}
		}
	}

	private void UpdateAfterAttack ()
	{
		if (m_updateAfterAttack) {
			m_currentAttackDelay += Time.deltaTime;
			// After m_spikeShowDelay seconds, the sensor is turned back on and bodies can be
			// pinned again.
			if (m_currentAttackDelay >= m_spikeShowDelay) {
				m_currentAttackDelay = 0;
				m_updateAfterAttack = false;
				transform.Find("sensor").gameObject.SetActive(true);;
			}
		}
	}
		
	private void UpdateAttacking()
	{
		// Each Attack is followed by m_ammo++. The loop breaks if ammo is zero or below, and the
		// round ends with one decrement while ammo stays positive.
		if(m_attacking && m_ammo > 0)
		{
			for(int i = 0; i < m_arrBodyOnSpikes.Count; i++)
			{
				Attack (m_arrBodyOnSpikes[i].gameObject.GetComponent<RagdollPart>(), 0f);
				m_ammo++;
				if(m_ammo <= 0)
				{
					break;
				}
			}

            if(m_ammo > 0)
            {
                m_ammo--;
                m_progressor.SetVals(m_ammo, m_maxAmmo);
            }      

        }
		// With no ammo and the spikes retracted, the trap releases remaining bodies and enters END
		// for good.
		if (m_ammo <= 0 && !m_showed && m_state != State.END) {
			while (m_arrBodyOnSpikes.Count > 0)
			{
				EndAttack(m_arrBodyOnSpikes[0].gameObject);
			}

			m_arrBodyOnSpikes.Clear();
			ChangeState(State.END);
		}
	}

	void SetBlood()
	{
		string name = string.Empty;
		// Above 0.7 shows blood0, 0.4 to 0.7 shows blood1, and 0.4 or less shows blood2. For
		// example, 5 of 10 is 0.5, which gives blood1.
		float percent = (float)(m_ammo) / (float)(m_maxAmmo);
		if(percent > 0.7f)
		{
			name = "blood0";
		}

		if(percent > 0.4f && percent <= 0.7f)
		{
			name = "blood1";
		}

		if(percent <= 0.4f)
		{
			name = "blood2";
		}

        // An unchanged stage returns early, so the fade does not restart every round.
        if (m_bloodState == name)
            return;

        m_bloodState = name;

		for (int i = 0; i < m_spikes.transform.childCount; i++)
		{
			// Earlier stages stay active, and later ones fade in on top until BloodOff hides every
			// child.
			m_spikes.transform.GetChild(i).Find(name).gameObject.SetActive(true);
            StartCoroutine(BloodAlpha(m_spikes.transform.GetChild(i).Find(name).gameObject));
        }
	}

	void BloodOff ()
	{
		Transform spike = null;
		for (int i = 0; i < m_spikes.transform.childCount; i++) {
			spike = m_spikes.transform.GetChild(i);
			for (int j = 0; j < spike.childCount; j++){
				spike.GetChild(j).gameObject.SetActive(false);
			}
		}
        m_bloodState = string.Empty;
    }

    System.Collections.IEnumerator BloodAlpha(GameObject _blood)
    {
        Color color = _blood.GetComponent<SpriteRenderer>().color;

        // Alpha rises by 0.02 per frame from zero, so each fade takes about 50 frames.
        for (float f = 0f; f <= 1; f += 0.02f)
        {
            color.a = f;
            _blood.GetComponent<SpriteRenderer>().color = color;
            yield return null;
        }
    }
}
