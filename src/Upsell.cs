/*
 * Offers in-app purchases, choosing which buttons to keep by whether product 1 is owned. Without
 * product 1, the buttons for 50 and all remain. With it, only the 100 button remains. Each buy
 * routine starts one purchase, then blocks further purchases for two seconds through
 * purchaseStarted. CloseUpsell fades out and removes the screen after the fade time.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Upsell : MonoBehaviour
{
		
	public GameObject button50;
	public GameObject button100;
	public GameObject buttonAll;
	
	public GameObject disableButton50;
	public GameObject disableButton100;
	public GameObject disableButtonAll;
	
	/// <summary>
	/// Shared by all three buy routines, so one purchase in progress blocks the others.
	/// </summary>
	public bool purchaseStarted = false;
	
	void Start ()
	{
		if(!IAP.ProductOwned(1)) {
			Destroy(disableButton50);
			Destroy(disableButtonAll);
			Destroy(button100);
		} else {
			Destroy(disableButton100);
			Destroy(button50);
			Destroy(buttonAll);
		}
	}


	void OnOKClicked ()
	{
	}
	
    IEnumerator BuyAll ()
	{
		// A call while the flag is set does nothing.
		if(!purchaseStarted)
		{
			MainGame.PlaySFX(MainGame._GlobalClickSound);
			purchaseStarted = true;
			IAP.PurchaseProduct(3);
			MainGame.PlaySFX(MainGame._GlobalClickSound);
		yield return new WaitForSeconds(2);
		
		purchaseStarted = false;		
		} 
	}
	
    IEnumerator BuyA ()
	{
		if(!purchaseStarted) {
		MainGame.PlaySFX(MainGame._GlobalClickSound);
		purchaseStarted = true;
		IAP.PurchaseProduct(1);
		yield return new WaitForSeconds(2);
		
		purchaseStarted = false;
		}
	}
	
    IEnumerator BuyB ()
	{
		if(!purchaseStarted) {
		MainGame.PlaySFX(MainGame._GlobalClickSound);
		purchaseStarted = true;
		IAP.PurchaseProduct(2);
		yield return new WaitForSeconds(2);
		
		purchaseStarted = false;
		}
	}
	
	void CloseUpsell() {
		MainGame.FadeOut();
		// Destroying is delayed by the fade time so the fade can finish.
		Destroy(gameObject,Globals.FadeOutTime);
	}
}
