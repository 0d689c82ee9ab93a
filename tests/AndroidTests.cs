/*
 * Checks the purchase record, billing and vibration through the host. Each test restarts with
 * Host.Start, then either calls AndroidPurchases directly or plays menu steps. It then reads the
 * purchase file, the billing log or what an action prints.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The purchase record, billing and vibration.</summary>
public class AndroidTests : Game
{
	/// <summary>
	/// The file lives in the persistent data folder, which the Game base empties before each test.
	/// </summary>
	static string PurchaseFile { get { return Path.Combine (Application.persistentDataPath, "AndroidPurchases.PUR"); } }

	static PurchaseInfo Info (string id, string state)
	{
		PurchaseInfo info = new PurchaseInfo ();
		info.productId = id;
		info.purchaseState = state;
		return info;
	}

	[Fact]
	public void RecordedPurchase_IsEncryptedAndFoundAfterARestart ()
	{
		Host.Start ();
		AndroidPurchases.UpdatePurchase (Info ("mode_creative", "PURCHASED"));
		// The product id must not appear as plain text in the file, both after writing and after
		// the record is read back.
		Assert.DoesNotContain ("mode_creative", File.ReadAllText (PurchaseFile));
		// A second Host.Start stands for a restart, so HasPurchased must now answer from the file.
		Host.Start ();
		Assert.True (AndroidPurchases.HasPurchased ());
		Assert.True (AndroidPurchases.HasPurchased ("mode_creative"));
		Assert.False (AndroidPurchases.HasPurchased ("other"));
		Assert.DoesNotContain ("mode_creative", File.ReadAllText (PurchaseFile));
	}

	[Fact]
	public void StateOtherThanPurchased_IsNotRecorded ()
	{
		Host.Start ();
		AndroidPurchases.UpdatePurchase (Info ("mode_creative", "REFUNDED"));
		// Only the state PURCHASED is recorded, and a null info is ignored, so no file is ever
		// created here.
		AndroidPurchases.UpdatePurchase (null);
		Assert.False (AndroidPurchases.HasPurchased ());
		Assert.False (File.Exists (PurchaseFile));
	}

	[Fact]
	public void Billing_RestoresNothing_AndAPurchaseIsNeverMade ()
	{
		Host.Start ();
		Assert.False (AndroidPurchases.HasPurchased ());
		Assert.Contains ("RestoreTransactions", AndroidPurchases.LogInfo ());
		AndroidPurchases.PurchaseItem ("mode_creative");
		Assert.Contains ("mode_creative,CANCELED", AndroidPurchases.LogInfo ());
		Assert.False (AndroidPurchases.HasPurchased ());
		// StopInAppBilling prints its notice on the first call only; the second call prints
		// nothing.
		Assert.Contains ("StopInAppBilling", Output (AndroidPurchases.StopInAppBilling));
		Assert.Equal ("", Output (AndroidPurchases.StopInAppBilling));
	}

	[Fact]
	public void MovingTheCursorWithVibrationOn_ReachesTheVibrator ()
	{
		Play ("newGame", "ok", "beginLevels");
		Assert.Contains ("vibrate 50 ms", Output (() => Host.Step ("xPlus")));
	}

	[Fact]
	public void VibrationOff_OrNoVibrator_NothingVibrates ()
	{
		Play ("options", "vibration", "back", "newGame", "ok", "beginLevels");
		Assert.DoesNotContain ("vibrate", Output (() => Host.Step ("xPlus")));
		// Without a vibrator, a stored vibration setting of 1 still gives no vibration after the
		// level reloads.
		SystemInfo.supportsVibration = false;
		PlayerPrefs.SetInt ("KEY_VIBRATION", 1);
		PlayerLoop.LoadLevel (1);
		Assert.DoesNotContain ("vibrate", Output (() => Host.Step ("xPlus")));
	}
}
