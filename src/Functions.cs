using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers the weapons and their projectiles share.
/// </summary>
public static class Functions
{
	/// <summary>
	/// Puts obj and all its descendants on the named physics layer.
	/// </summary>
	public static void ChangeLayer(GameObject obj, string layer)
	{
		obj.layer = LayerMask.NameToLayer(layer);
		foreach (Transform child in obj.transform)
		{
			ChangeLayer(child.gameObject, layer);
		}
	}

	/// <summary>
	/// Every living part within radius of the centre takes the damage and is pushed away from the
	/// centre by the impulse, both falling off linearly with the distance: a part at half the radius
	/// gets half of each.
	/// </summary>
	public static void ExplotionDamageAndImpulse(Ragdoll ragdoll, Vector3 centre, float radius, float impulse, float damage, int weaponType, GameObject source = null)
	{
		// A copy: parts killed by the blast leave the ragdoll's own list.
		List<RagdollPart> parts = new List<RagdollPart>(ragdoll.GetPartsOfRagdoll());
		for (int i = 0; i < parts.Count; i++)
		{
			Vector2 offset = parts[i].transform.position - centre;
			float distance = offset.magnitude;
			if (distance > radius)
			{
				continue;
			}

			float k = 1f - distance / radius;
			Vector2 dir = distance > 0f ? offset / distance : Vector2.up;
			parts[i].SetImpuls(dir * impulse * k);
			ragdoll.DealDamage(parts[i].GetPartType(), damage * k, weaponType, dir, false, source);
		}
	}
}
