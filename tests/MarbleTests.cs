/*
 * Checks the marble's physics messages, the pieces' own scripts and the host's command-line start.
 * Tests spawn piece prefabs from cubeArray at (0, 1, 0) and deliver trigger and collision messages
 * by hand with SendMessage. They then step frames and read velocities, audio sources, meshes and
 * transforms.
 */
using UnityEngine;
using Xunit;

/// <summary>The marble and the pieces' own scripts, and the host's start.</summary>
public class MarbleTests : Game
{
	static Rigidbody Marble { get { return GameObject.Find ("Marble").GetComponent<Rigidbody> (); } }

	static GameObject Piece (int id)
	{
		return (GameObject)Object.Instantiate (Host.Find<LevelManager> ().cubeArray [id], new Vector3 (0, 1, 0), Quaternion.identity);
	}

	static Collision Contact (params Vector3[] normals)
	{
		// Each contact point sits at the origin and carries one of the given normals.
		ContactPoint[] contacts = new ContactPoint[normals.Length];
		for (int i = 0; i < normals.Length; i++)
			contacts [i] = new ContactPoint (Vector3.zero, normals [i]);
		return new Collision (contacts);
	}

	[Fact]
	public void Accelerator_TriplesTheSpeedCappedAt15 ()
	{
		Play ("newGame", "ok", "beginLevels");
		GameObject accelerator = Piece (5);
		Marble.velocity = new Vector3 (2, 0, 0);
		accelerator.SendMessage ("OnTriggerEnter", Marble.GetComponent<Collider> ());
		// The accelerator triples the velocity: 2 gives 6, and 6 would give 18 but is capped at
		// 15. A collider other than the marble's leaves it at 15.
		Assert.Equal (new Vector3 (6, 0, 0), Marble.velocity);
		accelerator.SendMessage ("OnTriggerEnter", Marble.GetComponent<Collider> ());
		Assert.Equal (new Vector3 (15, 0, 0), Marble.velocity);
		accelerator.SendMessage ("OnTriggerEnter", Host.Find<CheckPoint> ().GetComponent<Collider> ());
		Assert.Equal (new Vector3 (15, 0, 0), Marble.velocity);
	}

	[Fact]
	public void Trampolin_PushesTheMarbleUp ()
	{
		Play ("newGame", "ok", "beginLevels");
		// Piece 6, entered by the marble, leaves it moving at (0, 15, 0).
		Piece (6).SendMessage ("OnTriggerEnter", Marble.GetComponent<Collider> ());
		Assert.Equal (new Vector3 (0, 15, 0), Marble.velocity);
	}

	[Fact]
	public void Marble_StaysAwakeAndTurnsItsCameraToItsMotion ()
	{
		Play ("newGame", "ok", "beginLevels");
		MarbleCam1 cam = Host.Find<MarbleCam1> ();
		// A sleeping marble must be awake again one frame later.
		Marble.Sleep ();
		Host.Frames (1);
		Assert.False (Marble.IsSleeping ());
		Marble.SendMessage ("OnCollisionStay", Contact (Vector3.up, new Vector3 (1, 0, 0)));
		// The camera stores the mean of the contact normals, not a unit vector: up and (1, 0, 0)
		// give (0.5, 0.5, 0).
		Assert.Equal (new Vector3 (0.5f, 0.5f, 0), cam.collisionNormal);
		Assert.True (cam.isInContact);
		Marble.SendMessage ("OnCollisionStay", Contact (Vector3.up));
		Marble.velocity = new Vector3 (5, 0, 0);
		// After 90 frames moving along +x with a floor contact, the camera faces +x with its up
		// still up, within 0.05.
		Host.Frames (90);
		Assert.True (Vector3.Distance (cam.transform.forward, new Vector3 (1, 0, 0)) < 0.05f);
		Assert.True (Vector3.Distance (cam.transform.up, Vector3.up) < 0.05f);
		Marble.SendMessage ("OnCollisionExit");
		Assert.False (cam.isInContact);
	}

	[Fact]
	public void MarbleSound_ClicksOnFirstContactButNotWithinATenthOfASecond ()
	{
		Play ("newGame", "ok", "beginLevels");
		MarbleSound sound = Host.Find<MarbleSound> ();
		Marble.velocity = new Vector3 (12, 0, 0);
		Marble.SendMessage ("OnCollisionEnter", Contact (Vector3.up));
		Host.Frames (1);
		Assert.True (sound.clickSource.isPlaying);
		Assert.Equal (0.3f, sound.clickSource.volume, 3);
		Assert.Equal (1f, sound.rollSource.volume);
		Marble.SendMessage ("OnCollisionExit", Contact (Vector3.up));
		Host.Frames (1);
		Assert.Equal (0f, sound.rollSource.volume);
		// isPlaying is reset by hand so a new click can be seen. A contact right after leaving
		// gives no click, but one four frames later does.
		sound.clickSource.isPlaying = false;
		Marble.SendMessage ("OnCollisionEnter", Contact (Vector3.up));
		Host.Frames (1);
		Assert.False (sound.clickSource.isPlaying);
		Marble.SendMessage ("OnCollisionExit", Contact (Vector3.up));
		Host.Frames (4);
		Marble.SendMessage ("OnCollisionEnter", Contact (Vector3.up));
		Host.Frames (1);
		Assert.True (sound.clickSource.isPlaying);
	}

	[Fact]
	public void Pieces_HemiTintsWheelSpinsInitGivesTheSweepItsCollider ()
	{
		Play ("newGame", "ok", "beginLevels");
		Mesh hemi = Piece (8).GetComponent<MeshFilter> ().mesh;
		Host.Frames (1);
		Assert.Equal (new Color32 (255, 255, 255, 255), hemi.colors32 [0]);
		Assert.Equal (new Color32 (128, 128, 255, 255), hemi.colors32 [2]);
		Transform wheel = Piece (7).transform.GetChild (0);
		Host.Frames (30);
		// Piece 7's first child turns about y, and after 30 frames its angle reads 352 to one
		// decimal.
		Assert.Equal (352f, wheel.localEulerAngles.y, 1);
		Init init = Host.Find<Init> ();
		// Calling initialize directly gives the sweep model's MeshCollider the shared collMat and
		// smooth sphere collisions, and hides helperColl.
		init.initialize ();
		Assert.Same (init.collMat, init.sweepModel.GetComponent<MeshCollider> ().material);
		Assert.True (init.sweepModel.GetComponent<MeshCollider> ().smoothSphereCollisions);
		Assert.False (init.helperColl.active);
	}

	[Fact]
	public void Host_StartCommand_PlaysTheReadmeStepsThroughEveryScene ()
	{
		// Host.Main plays the given steps in order and prints the scenes' texts. Language comes
		// first, so the labels print in English and the vibration toggle shows "Vibration: Off".
		string shown = Output (() => Host.Main (new[] { "language", "options", "vibration", "back", "newGame", "ok", "beginLevels", "xPlus" }));
		Assert.Contains ("text: Language: En", shown);
		Assert.Contains ("text: Vibration: Off", shown);
		Assert.Contains ("text: Task:", shown);
		Assert.Contains ("stage: level 1, grid 6 x 1 x 4, tiles 6, checkpoints left 2", shown);
		Assert.Contains ("cursor (8.0, 1.0, 0.0)", shown);
		// Scene 2 is loaded directly, and two frames later Host.Describe reports the store.
		PlayerLoop.LoadLevel (2);
		Host.Frames (2);
		Assert.Contains ("store", Host.Describe ("store"));
	}
}
