/*
 * At start, copies the current skin's broken-blade sprites onto the children brokenBlade0 to
 * brokenBlade3, index for index, so the skin's list needs at least four entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrokenBladeSwitcher : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		List<Sprite> _sprites = SkinManager.instance.skin.GetBrokenBladeSprites();
		
		transform.Find("brokenBlade0").GetComponent<SpriteRenderer>().sprite = _sprites [0];
		transform.Find("brokenBlade1").GetComponent<SpriteRenderer>().sprite = _sprites [1];
		transform.Find("brokenBlade2").GetComponent<SpriteRenderer>().sprite = _sprites [2];
		transform.Find("brokenBlade3").GetComponent<SpriteRenderer>().sprite = _sprites [3];
	}


}
