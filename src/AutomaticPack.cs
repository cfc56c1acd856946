/*
 * Bank slot that can be bought once; buying it also sets the invite-gift flag.
 */
using UnityEngine;

public class AutomaticPack : BankSlot
{

	protected override bool IsEnable {
		get {
            return !storeItem.Bought;
		}
	}
	
	protected override void SuccessfulPurchase () {
		storeItem.Bought = true;
        ProgressManager.Instance.IsInviteGiftWasGiven = true;
		base.SuccessfulPurchase ();
	}	
}
