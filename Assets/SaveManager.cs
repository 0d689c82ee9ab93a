using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Places a free build slot's saved layout. The layout is one PlayerPrefs string per slot, a cube per
/// ';'-separated entry: "id x y z qx qy qz qw", its prefab index, position and rotation.
/// </summary>
public class SaveManager : MonoBehaviour
{
	public static string savegameKey (int slot)
	{
		return "KEY_SAVEGAME_" + slot;
	}

	public void loadGame ()
	{
		LevelManager levelManager = GetComponent<LevelManager> ();
		string layout = PlayerPrefs.GetString (savegameKey (PlayerPrefs.GetInt ("KEY_SAVEGAME")));
		foreach (string entry in layout.Split (new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] v = entry.Split (' ');
			float[] f = new float[7];
			for (int i = 0; i < 7; i++)
				f [i] = float.Parse (v [i + 1], CultureInfo.InvariantCulture);
			GameObject cubePre = levelManager.cubeArray [int.Parse (v [0])];
			// Named, tagged and layered as CheckPointGenerator does for blocs.
			GameObject cube = Instantiate (cubePre, new Vector3 (f [0], f [1], f [2]), new Quaternion (f [3], f [4], f [5], f [6])) as GameObject;
			cube.name = cubePre.name;
			cube.tag = "cube";
			levelManager.theMenuControllerScript.changeLayersRecursively (cube.transform, "mainCam");
			levelManager.theMenuControllerScript.changeTagsRecursively (cube.transform, "cube");
		}
	}
}
