/*
 * Checks scene 0, where MainMenu shows German titles unless KEY_LANGUAGE is 1, slides menuHolder
 * between panels and loads either scene 1 or the store scene 2. Tests set PlayerPrefs before
 * Host.Start and press buttons through Play or Host.Step. They then read MainMenu's texts, the
 * okText and menuHolder positions, and the stored keys. Each panel button moves okText to its own
 * height: 3.7 for newGame, 1.9 for continue and 0.1 for sandbox.
 */
using UnityEngine;
using Xunit;

/// <summary>Scene 0, the main menu.</summary>
public class MenuTests : Game
{
	static MainMenu Menu { get { return Host.Find<MainMenu> (); } }

	[Fact]
	public void MenuOpens_InStoredLanguage_WithoutContinue_VibrationOffWithoutVibrator ()
	{
		// A stored vibration of 1 is cleared to 0 when the device has no vibrator, and the label
		// shows it as off.
		PlayerPrefs.SetInt ("KEY_VIBRATION", 1);
		SystemInfo.supportsVibration = false;
		Play ();
		Assert.Equal (0, PlayerPrefs.GetInt ("KEY_VIBRATION"));
		Assert.Equal ("Vibration: Aus", Menu.vibrationText.text);
		// Continue stays hidden while no level is stored.
		Assert.False (Menu.continueText.gameObject.active);
		Assert.Equal ("Neues Spiel", Tagged ("newGame").GetComponent<TextMesh> ().text);
		Assert.Equal ("Slot löschen?", Menu.deletingText.text);
		// Opening the menu asks billing to restore transactions, which finds no purchase.
		Assert.False (AndroidPurchases.HasPurchased ());
		Assert.Contains ("RestoreTransactions", AndroidPurchases.LogInfo ());
	}

	[Fact]
	public void EnglishAndStoredLevel_ShowEnglishTitlesAndContinue ()
	{
		PlayerPrefs.SetInt ("KEY_LANGUAGE", 1);
		// A stored level of 3 shows Continue. With a vibrator and no stored choice, vibration
		// starts on and is stored as 1.
		PlayerPrefs.SetInt ("KEY_CURRENTLEVEL", 3);
		Play ();
		Assert.True (Menu.continueText.gameObject.active);
		Assert.Equal ("Continue", Menu.continueText.text);
		Assert.Equal ("Vibration: On", Menu.vibrationText.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_VIBRATION"));
	}

	[Fact]
	public void NewGameThenOk_SlidesTheTaskDescriptionIn ()
	{
		Play ("newGame");
		Assert.Equal (new Vector3 (4.8f, 3.7f, 0), Menu.okText.localPosition);
		Host.Step ("ok");
		// ok after newGame slides the holder to the task panel at x -26 and stays in scene 0.
		Assert.Equal (new Vector3 (-26, 0, 0), Menu.menuHolder.position);
		Assert.Equal (0, PlayerLoop.loadedLevel);
	}

	[Fact]
	public void ContinueThenOk_LoadsTheStoredLevel ()
	{
		PlayerPrefs.SetInt ("KEY_CURRENTLEVEL", 2);
		Play ("continue");
		Assert.Equal (new Vector3 (4.8f, 1.9f, 0), Menu.okText.localPosition);
		Host.Step ("ok");
		// ok after continue sets KEY_ISLEVEL and loads scene 1 at the stored level 2.
		Assert.Equal (1, PlayerLoop.loadedLevel);
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_ISLEVEL"));
		Assert.Equal (2, Host.Find<LevelManager> ().levelIndex);
	}

	[Fact]
	public void ContinueAtLevel21_ShowsTheAllDonePanel ()
	{
		PlayerPrefs.SetInt ("KEY_CURRENTLEVEL", 21);
		Play ("continue", "ok");
		// With 21 stored, ok slides to the panel at x 26 instead of loading scene 1.
		Assert.Equal (0, PlayerLoop.loadedLevel);
		Assert.Equal (new Vector3 (26, 0, 0), Menu.menuHolder.position);
	}

	[Fact]
	public void Sandbox_WithoutPurchaseLoadsTheStore_WithItOpensTheSlots ()
	{
		Play ("sandbox");
		// Without a recorded purchase, sandbox loads the store. After a restart and a recorded
		// purchase, it opens the slot panel at y 15.5 instead.
		Assert.Equal (2, PlayerLoop.loadedLevel);
		Host.Start ();
		BuyCreativeMode ();
		Host.Step ("sandbox");
		Assert.Equal (new Vector3 (4.8f, 0.1f, 0), Menu.okText.localPosition);
		Host.Step ("ok");
		Assert.Equal (new Vector3 (0, 15.5f, 0), Menu.menuHolder.position);
	}

	[Fact]
	public void BeginLevels_StartsLevelOne ()
	{
		PlayerPrefs.SetInt ("KEY_CURRENTLEVEL", 5);
		// beginLevels ignores the stored level 5 and starts again from level 1.
		Play ("newGame", "ok", "beginLevels");
		Assert.Equal (1, PlayerLoop.loadedLevel);
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_CURRENTLEVEL"));
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_ISLEVEL"));
		Assert.Equal (1, Host.Find<LevelManager> ().levelIndex);
	}

	[Fact]
	public void Language_SwitchesEveryTitleBothWays ()
	{
		Play ("language");
		// Each language press flips every title, titles [11] included, and stores the new
		// language.
		Assert.Equal ("Delete slot?", Menu.titles [11].GetComponent<TextMesh> ().text);
		Assert.Equal ("Language: En", Tagged ("language").GetComponent<TextMesh> ().text);
		Assert.Equal ("Vibration: On", Menu.vibrationText.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_LANGUAGE"));
		Host.Step ("language");
		Assert.Equal ("Sprache: De", Tagged ("language").GetComponent<TextMesh> ().text);
		Assert.Equal ("Vibration: An", Menu.vibrationText.text);
		Assert.Equal (0, PlayerPrefs.GetInt ("KEY_LANGUAGE"));
	}

	[Fact]
	public void OptionsVibration_TogglesSettingAndLabel ()
	{
		Play ("options", "vibration");
		// Vibration starts on, so the first press turns it off and the second turns it back on.
		Assert.Equal (0, PlayerPrefs.GetInt ("KEY_VIBRATION"));
		Assert.Equal ("Vibration: Aus", Menu.vibrationText.text);
		Host.Step ("vibration");
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_VIBRATION"));
		Assert.Equal ("Vibration: An", Menu.vibrationText.text);
	}

	[Fact]
	public void WithoutVibrator_VibrationStaysOff ()
	{
		SystemInfo.supportsVibration = false;
		Play ("options", "vibration");
		// Without a vibrator, the press cannot turn vibration on.
		Assert.Equal (0, PlayerPrefs.GetInt ("KEY_VIBRATION"));
		Assert.Equal ("Vibration: Aus", Menu.vibrationText.text);
	}

	[Fact]
	public void SaveSlot_WithPurchaseStartsFreeBuildInThatSlot ()
	{
		Host.Start ();
		OpenSlots ();
		Host.Step ("save01");
		Assert.Equal (1, PlayerLoop.loadedLevel);
		// Choosing slot 1 stores it as KEY_SAVEGAME, stores 0 as the level flag and builds the
		// free-build stage.
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_SAVEGAME"));
		Assert.Equal (0, PlayerPrefs.GetInt ("KEY_ISLEVEL"));
		Assert.Equal (3529, Host.Find<LevelManager> ().levelIndex);
	}

	[Fact]
	public void SaveSlot_WithoutPurchaseLoadsTheStore ()
	{
		Host.Start ();
		OpenSlots ();
		// Clearing the purchase list after the slots open shows that a slot press checks the
		// purchase again: it loads the store and stores no slot.
		AndroidPurchases.Instance.PurchaseInfos.Clear ();
		Host.Step ("save00");
		Assert.Equal (2, PlayerLoop.loadedLevel);
		Assert.False (PlayerPrefs.HasKey ("KEY_SAVEGAME"));
	}

	[Fact]
	public void DeleteSlot_RemovesItsLayoutAndHidesItsSymbol ()
	{
		PlayerPrefs.SetString (SaveManager.savegameKey (1), "3 2 1 0 0 0 0 1");
		Host.Start ();
		// Only slot 1 has a stored layout, so only its delete symbol shows.
		Assert.False (Menu.deleteSymbols [0].active);
		Assert.True (Menu.deleteSymbols [1].active);
		Assert.False (Menu.deleteSymbols [2].active);
		OpenSlots ();
		Host.Step ("delete_s1");
		// delete_s1 shows only slot 1's confirm group, along with the question. delete_ok then
		// removes the layout and hides the group, the symbol and the question.
		Assert.True (Menu.okGroups [1].active);
		Assert.False (Menu.okGroups [0].active);
		Assert.True (Menu.deletingText.gameObject.active);
		Host.Step ("delete_ok");
		Assert.False (PlayerPrefs.HasKey (SaveManager.savegameKey (1)));
		Assert.False (Menu.okGroups [1].active);
		Assert.False (Menu.deleteSymbols [1].active);
		Assert.False (Menu.deletingText.gameObject.active);
	}

	[Fact]
	public void Back_SlidesToTheMainPanelThenQuits ()
	{
		Play ("options");
		// The options panel sits at y -15.5. Back returns the holder to zero, and back on the main
		// panel sets PlayerLoop.quit.
		Assert.Equal (new Vector3 (0, -15.5f, 0), Menu.menuHolder.position);
		Host.Step ("back");
		Assert.Equal (Vector3.zero, Menu.menuHolder.position);
		Assert.False (PlayerLoop.quit);
		Host.Step ("back");
		Assert.True (PlayerLoop.quit);
	}
}
