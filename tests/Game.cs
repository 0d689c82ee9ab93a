using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host with a fresh data folder; the engine's state is static, so tests
/// run one at a time.
/// </summary>
public abstract class Game
{
	protected Game ()
	{
		string data = Path.Combine (Path.GetTempPath (), "game-tests-" + Environment.ProcessId);
		if (Directory.Exists (data))
			Directory.Delete (data, true);
		Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", data);
		PlayerPrefs.DeleteAll ();
		SystemInfo.supportsVibration = true;
		Input.multiTouchEnabled = false;
		Time.time = 0;
	}

	protected static GameObject Tagged (string tag)
	{
		return GameObject.FindGameObjectsWithTag (tag) [0];
	}

	/// <summary>Starts at scene 0 and takes the steps.</summary>
	protected static void Play (params string[] steps)
	{
		Host.Start ();
		foreach (string step in steps)
			Host.Step (step);
	}

	/// <summary>Scene 1 at the given level, through continue.</summary>
	protected static void PlayLevel (int level)
	{
		PlayerPrefs.SetInt ("KEY_CURRENTLEVEL", level);
		Play ("continue", "ok");
	}

	/// <summary>Free build in slot 0 holding the given layout, reached through the menu with a purchase the test records.</summary>
	protected static void PlayFreeBuild (string layout)
	{
		PlayerPrefs.SetString (SaveManager.savegameKey (0), layout);
		Host.Start ();
		OpenSlots ();
		Host.Step ("save00");
	}

	/// <summary>The test's own call records the purchase, as the store would on a sale.</summary>
	protected static void BuyCreativeMode ()
	{
		PurchaseInfo info = new PurchaseInfo ();
		info.productId = "mode_creative";
		info.purchaseState = "PURCHASED";
		AndroidPurchases.UpdatePurchase (info);
	}

	/// <summary>With the purchase recorded, sandbox then ok opens the save slots.</summary>
	protected static void OpenSlots ()
	{
		BuyCreativeMode ();
		Host.Step ("sandbox");
		Host.Step ("ok");
	}

	/// <summary>Free build with a track piece (cube 10) in the cell where the cursor starts.</summary>
	protected static void PlayFreeBuildWithTrack ()
	{
		PlayFreeBuild ("10 10 1 10 0 0 0 1");
	}

	/// <summary>What the action prints.</summary>
	protected static string Output (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter captured = new StringWriter ();
		Console.SetOut (captured);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return captured.ToString ();
	}
}
