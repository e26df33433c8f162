/*
 * Single-product purchase screen. It starts buying product 0 with a two-second guard against
 * repeat presses and fades out when closed.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Upselliphone : MonoBehaviour
{
	public bool purchaseStarted = false;
	
	void OnOKClicked ()
	{
	}
	
	
    IEnumerator BuyiPhone ()
	{
		if(!purchaseStarted) {
		// Setting the flag before the sound and purchase calls blocks re-entry at once.
		purchaseStarted = true;
		
		MainGame.PlaySFX(MainGame._GlobalClickSound);
		IAP.PurchaseProduct(0);
		yield return new WaitForSeconds(2);
		
		purchaseStarted = false;
		}
	}
	
	void CloseUpsell() {
		MainGame.FadeOut();
		Destroy(gameObject,Globals.FadeOutTime);
	}
	
}
