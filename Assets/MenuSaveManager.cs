using UnityEngine;

/// <summary>
/// The main menu's side of the free build slots: shows which slots hold a layout and deletes one.
/// </summary>
public class MenuSaveManager : MonoBehaviour
{
	void Start ()
	{
		MainMenu menu = GetComponent<MainMenu> ();
		for (int i = 0; i < menu.deleteSymbols.Length; i++)
			menu.setDeleteSymbol (i, PlayerPrefs.HasKey (SaveManager.savegameKey (i)));
	}

	public void deleteSavegame (int slot)
	{
		PlayerPrefs.DeleteKey (SaveManager.savegameKey (slot));
	}
}
