/*
 * Store transaction outcomes, with Failed as 0, and a subscription record linking product, current
 * and next subscription ids with purchase and expiration times.
 */
using UnityEngine;
using System;

public enum LLTransactionState {
	Failed	     = 0,  
	Purchased    = 1,  
	RePurchased	 = 2,
	Restored	 = 3,
}

public struct SubscriptionResult
{
	public string productID;
	public string subscriptionID;
	public string nextSubscriptionID;
	public DateTime purchaseDate;
	public DateTime expirationDate;
}
