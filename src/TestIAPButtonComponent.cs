/*
 * Exposes a public method that starts a purchase through IAPManager.StartPurchase.
 */
using UnityEngine;
public class TestIAPButtonComponent : MonoBehaviour {

	public void StartPurchase()
	{
		IAPManager.StartPurchase ();
	}

}
