/// <summary>
/// One purchase as the billing service reports it, as XmlSerializer writes it into the purchase file.
/// </summary>
public class PurchaseInfo
{
	public string productId;
	public string purchaseState;
}
