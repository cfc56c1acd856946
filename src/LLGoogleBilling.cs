/*
 * Plain result records for Android purchases and subscriptions; the subscription dates are held as
 * doubles, not DateTime.
 */
using UnityEngine;

public struct PurchaseSuccessfulResultAndroid
{
	public string signature;
	public string purchaseDataJSON;
	public string priceCurrencyCode;
}

public struct LLSubscriptionResultAndroid
{
	public string productID;
	public string orderID;
	public double purchaseDate;
	public double expirationDate;
}
