/*
 * Sits on a spring's phBody and forwards contacts to the Spring on its parent. A live
 * Player-tagged ragdoll part triggers AttakeRagdoll and pushes every listed bug. Objects named
 * Bugs join that list on contact and leave it 0.3 seconds after they separate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

///SCRIPT FOR BODIES TO DECTECT RAGDOLL ON SPRING///
public class SpringAttack : MonoBehaviour {

/// <summary>
/// Add does not check for duplicates, so a bug listed twice is pushed twice until both removals
/// run. Spring.BuildingMode empties the list through Reset.
/// </summary>
List<Monstro> m_arrMonstro = new List<Monstro>();
	//----------------------------------
	void Start () {
	
	}
	//----------------------------------
	void OnCollisionEnter2D(Collision2D _collision)
	{
		if (_collision.gameObject.tag == "Player"  && _collision.gameObject.GetComponent<RagdollPart>().isDead == false)
		{
			gameObject.transform.parent.gameObject.GetComponent<Spring>().AttakeRagdoll(_collision.gameObject.GetComponent<RagdollPart>());
			for (int i = 0; i < m_arrMonstro.Count; i++)
			{
				m_arrMonstro[i].AddImpulse(gameObject.transform.parent.gameObject.GetComponent<Spring>().impulseDirection.normalized*4);
			}
		}
		if (_collision.gameObject.name == "Bugs")
		{
			m_arrMonstro.Add(_collision.gameObject.transform.parent.gameObject.GetComponent<Monstro>());
		}
	}
	//----------------------------------
	void OnCollisionExit2D(Collision2D _collider)
	{
		if (_collider.gameObject.name == "Bugs")
		{
			StartCoroutine(RemoveFromArray(_collider.gameObject.transform.parent.gameObject.GetComponent<Monstro>()));
		}
	}
	//------------------------------------
	IEnumerator RemoveFromArray(Monstro _monstro)
	{
		// During this delay a bug that just separated can still be pushed by a landing ragdoll.
		yield return new WaitForSeconds(0.3f);
		m_arrMonstro.Remove(_monstro);
	}
	//-----------------------------------
	public void Reset()
	{
		m_arrMonstro.Clear();
	}
}
