/// <summary>
/// Bank slot that stays enabled until its store item is bought; a successful purchase marks it
/// bought.
/// </summary>
public class SniperPack : BankSlot
{
	protected override bool IsEnable
	{
		get
		{
			return !this.storeItem.Bought;
		}
	}

	protected override void SuccessfulPurchase()
	{
		this.storeItem.Bought = true;
		base.SuccessfulPurchase();
	}
}
