using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the guns that fire projectiles (Crossbow, RocketLauncher, AcidGun, Granatomet): they
/// aim m_weaponObj like the other guns, and Launch puts a new projectile 0.8 ahead of the barrel,
/// flying along the aim at m_projectileSpeed, for one ammo. What a gun fired is cleared away on
/// building mode.
/// </summary>
public class ProjectileWeapon : BaseWeapon
{
	[SerializeField]
	protected GameObject m_projectilePrefab;
	public float m_projectileSpeed = 10f;

	private List<GameObject> m_projectiles = new List<GameObject>();

	protected override float Follow(RagdollPart _part)
	{
		return FollowAsFireWeapon(_part);
	}

	/// <summary>
	/// The name is the one the portals know the projectile by.
	/// </summary>
	protected GameObject Launch(string _name)
	{
		GameObject projectile = Instantiate(m_projectilePrefab);
		projectile.name = _name;
		projectile.transform.position = m_weaponObj.transform.TransformPoint(new Vector3(0.8f, 0f, 0f));
		Vector2 dir = ((Vector2)m_lastAim).normalized;
		projectile.transform.eulerAngles = new Vector3(0f, 0f, LightingSegment.GetAngle(dir));
		projectile.GetComponent<Rigidbody2D>().velocity = dir * m_projectileSpeed;
		m_projectiles.Add(projectile);

		m_ammo--;
		ChangeState(State.SHOT);
		return projectile;
	}

	protected override void ResetForBuildingMode()
	{
		for (int i = 0; i < m_projectiles.Count; i++)
		{
			if (m_projectiles[i] != null)
			{
				Destroy(m_projectiles[i]);
			}
		}
		m_projectiles.Clear();
	}
}
