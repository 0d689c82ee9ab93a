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

	protected static T Find<T> () where T : Component
	{
		foreach (GameObject go in PlayerLoop.Objects) {
			T c = go.GetComponent<T> ();
			if (c != null)
				return c;
		}
		return null;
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

	/// <summary>Scene 1 in level mode at the given level.</summary>
	protected static void PlayLevel (int level)
	{
		PlayerPrefs.SetInt ("KEY_CURRENTLEVEL", level);
		Play ("newGame", "ok");
		PlayerPrefs.SetInt ("KEY_CURRENTLEVEL", level);
		PlayerPrefs.SetInt ("KEY_ISLEVEL", 1);
		PlayerLoop.LoadLevel (1);
		Host.Frames (2);
	}
}
