using UnityEngine;

/// <summary>
/// A weapon's straight ammo bar, on its child "progressor": the child "bar" [SpriteRenderer] is
/// scaled along x to the share of ammo left.
/// </summary>
public class SimpleProgressor : MonoBehaviour
{
	public Color m_greenColor = new Color(0.3f, 0.9f, 0.3f);
	// The bar of a weapon whose upgrade gave it more ammo.
	public Color m_moreAmmoColor = new Color(1f, 0.8f, 0.2f);

	public void SetVals(int cur, int max)
	{
		float prc = max > 0 ? Mathf.Clamp01((float)cur / max) : 0f;
		Transform bar = transform.Find("bar");
		bar.localScale = new Vector3(prc, bar.localScale.y, bar.localScale.z);
	}

	public void SetBarColorMoreAmmo()
	{
		transform.Find("bar").GetComponent<SpriteRenderer>().color = m_moreAmmoColor;
	}

	public void SetGreenBarColor()
	{
		transform.Find("bar").GetComponent<SpriteRenderer>().color = m_greenColor;
	}
}
