using UnityEngine;

/// <summary>
/// Receives the Android side's messages on the scene object named UnityGameObjectReceiver.
/// </summary>
public class UnityGameObjectReceiver : MonoBehaviour
{
	public string logInfo = "";

	public void log (string message)
	{
		logInfo += message + "\n";
	}

	/// <summary>
	/// A billing answer, "productId,purchaseState".
	/// </summary>
	public void purchaseStateChanged (string answer)
	{
		log (answer);
		string[] parts = answer.Split (',');
		if (parts.Length == 2) {
			PurchaseInfo purchaseInfo = new PurchaseInfo ();
			purchaseInfo.productId = parts [0];
			purchaseInfo.purchaseState = parts [1];
			AndroidPurchases.UpdatePurchase (purchaseInfo);
		}
	}
}
