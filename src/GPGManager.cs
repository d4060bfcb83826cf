/*
 * Exposes a read-only authentication flag that this class never changes, so it stays false.
 */
using UnityEngine;

public class GPGManager : MonoBehaviour {

	private static bool _isAuthenticate = false;

	public static bool isAuthenticate{
		get{
			return _isAuthenticate;
		}
	}
}
