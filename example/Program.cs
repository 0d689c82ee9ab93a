// The host: the program's start. It plays the touch screen from its arguments, runs the player loop
// at a fixed frame time and prints what the screen shows after each step. No game logic lives here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>Frames after each step: enough for the menu's slides to end.</summary>
	const int SettleFrames = 45;

	public static int Main (string[] args)
	{
		Start ();
		Console.WriteLine (Describe ("start"));
		foreach (string step in args) {
			if (PlayerLoop.quit)
				break;
			try {
				Step (step);
			} catch (ArgumentException e) {
				Console.WriteLine ("  (" + e.Message + ")");
			}
			Console.WriteLine (Describe (step));
		}
		return 0;
	}

	/// <summary>Starts the game at scene 0 with a fresh device state.</summary>
	public static void Start ()
	{
		Time.deltaTime = 1f / 30f;
		Input.mouseHeld = false;
		Input.touches = new Touch[0];
		Input.mousePosition = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		PlayerLoop.quit = false;
		PlayerLoop.sceneBuilder = Scenes.Build;
		PlayerLoop.LoadLevel (0);
		Frames (SettleFrames);
	}

	/// <summary>A tag taps the object carrying it; "back" presses Escape; "drag:DX,DY" drags the mouse.</summary>
	public static void Step (string step)
	{
		if (step == "back") {
			Input.keysPressed.Add (KeyCode.Escape);
			Frames (1);
		} else if (step.StartsWith ("drag:")) {
			string[] d = step.Substring (5).Split (',');
			Drag (float.Parse (d [0], CultureInfo.InvariantCulture), float.Parse (d [1], CultureInfo.InvariantCulture));
		} else
			Tap (step);
		Frames (SettleFrames);
	}

	public static void Frames (int count)
	{
		for (int i = 0; i < count && !PlayerLoop.quit; i++)
			PlayerLoop.Frame ();
	}

	/// <summary>Presses and releases at the screen point of the active object tagged tag, seen by the camera that casts the ray for it.</summary>
	public static void Tap (string tag)
	{
		GameObject[] found = GameObject.FindGameObjectsWithTag (tag);
		if (found.Length == 0)
			throw new ArgumentException ("nothing tagged " + tag + " is on screen");
		Vector3 p;
		if (!OnScreen (found [0], out p))
			throw new ArgumentException (tag + " is not on screen");
		Input.mousePosition = new Vector3 (p.x, p.y, 0);
		Input.mouseHeld = true;
		Frames (1);
		Input.mouseHeld = false;
		Frames (1);
	}

	/// <summary>Where the object stands on the screen, seen by the camera that casts the ray for it.</summary>
	static bool OnScreen (GameObject go, out Vector3 p)
	{
		Camera cam = go.layer == 9 && Scenes.menuCamera != null ? Scenes.menuCamera : Camera.main;
		p = cam.WorldToScreenPoint (go.transform.position);
		return p.z > 0 && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height;
	}

	/// <summary>Drags from the mouse's place by dx, dy pixels over ten frames.</summary>
	public static void Drag (float dx, float dy)
	{
		Input.mouseHeld = true;
		Frames (1);
		for (int i = 0; i < 10; i++) {
			Input.mousePosition = Input.mousePosition + new Vector3 (dx / 10, dy / 10, 0);
			Frames (1);
		}
		Input.mouseHeld = false;
		Frames (1);
	}

	/// <summary>The first component of type T in the scene, or null.</summary>
	public static T Find<T> () where T : Component
	{
		foreach (GameObject go in PlayerLoop.Objects) {
			T c = go.GetComponent<T> ();
			if (c != null)
				return c;
		}
		return null;
	}

	/// <summary>What the screen shows: the scene, every active text on screen, the stored PlayerPrefs and, in scene 1, the stage.</summary>
	public static string Describe (string step)
	{
		StringBuilder s = new StringBuilder ();
		s.AppendLine ("== " + step + " -> scene " + PlayerLoop.loadedLevel + (PlayerLoop.quit ? " (quit)" : ""));
		foreach (GameObject go in PlayerLoop.Objects) {
			TextMesh text = go.GetComponent<TextMesh> ();
			Vector3 p;
			if (go.activeInHierarchy && text != null && text.text != "" && OnScreen (go, out p))
				s.AppendLine ("  text: " + text.text.Replace ("\n", " / "));
			if (PlayerLoop.loadedLevel == 2)
				s.AppendLine ("  " + go.name);
		}
		List<string> prefs = new List<string> ();
		foreach (KeyValuePair<string, string> kv in PlayerPrefs.All)
			prefs.Add (kv.Key + "=" + kv.Value.Substring (2));
		s.AppendLine ("  prefs: " + string.Join (", ", prefs));
		LevelManager level = Find<LevelManager> ();
		if (level != null) {
			int tiles = 0, starts = 0, blocs = 0;
			foreach (GameObject go in PlayerLoop.Objects) {
				tiles += go.activeInHierarchy && go.name == level.levelTile.name ? 1 : 0;
				starts += go.GetComponent<MarbleStart> () != null ? 1 : 0;
				blocs += go.name == "bloc" ? 1 : 0;
			}
			CursorSettings cursor = Find<CursorSettings> ();
			s.AppendLine ("  stage: level " + level.levelIndex + ", grid " + level.xTiles + " x " + level.zTiles + " x " + level.yHeight
				+ ", tiles " + tiles + ", checkpoints left " + GameObject.FindGameObjectsWithTag ("checkpoint").Length
				+ ", marble starts " + starts + ", blocs " + blocs);
			s.AppendLine ("  cursor " + cursor.transform.position + ", camera " + Camera.main.transform.position + ", edit button " + (GameObject.FindGameObjectsWithTag ("editCube").Length > 0 ? "on" : "off"));
		}
		return s.ToString ().TrimEnd ();
	}
}
