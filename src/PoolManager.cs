using System.Collections;
using UnityEngine;

/// <summary>
/// Scene singleton holding the pools of blood decals, particle bursts and explosions.
/// </summary>
public class PoolManager : MonoBehaviour
{
	public static PoolManager instance;

	public Pool bloodDecalPool;
	public Pool axeBloodDecalPool;
	public Pool explosionDecalPool;
	public Pool bloodParticlesPool;
	public Pool sparkParticlesPool;
	public Pool granatometBulletExplosionPool;
	public Pool mineCenterExplosionPool;
	public Pool mineWallExplosionPool;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Returns obj to pool after delay seconds of game time, at once for 0 (an emitter is given a
	/// second to finish its burst).
	/// </summary>
	public void ReturnToPool(Pool pool, GameObject obj, float delay)
	{
		if (delay <= 0f)
		{
			pool.ReturnObject(obj);
		}
		else
		{
			StartCoroutine(ReturnLater(pool, obj, delay));
		}
	}

	private IEnumerator ReturnLater(Pool pool, GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		pool.ReturnObject(obj);
	}
}
