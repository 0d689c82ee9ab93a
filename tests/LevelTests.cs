/*
 * Checks scene 1, which LevelManager builds either from the stored level or from a save slot's
 * layout in free build. Each test reaches the scene through a Game helper (PlayLevel,
 * PlayFreeBuild or a direct LoadLevel). It then reads LevelManager, CursorSettings and the scene's
 * objects through Host.Find and GameObject lookups. Cursor tests drive CursorSettings with the
 * same step names the arrow buttons use, and each step moves the cursor two units. In rotate mode
 * the same arrows turn the held piece instead of moving the cursor.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Scene 1: stage setup, floor, pieces, checkpoints, cursor, edit button.</summary>
public class LevelTests : Game
{
	/// <summary>
	/// Both properties call Host.Find on every read rather than keeping an instance, so a test that
	/// reloads the scene gets the new one.
	/// </summary>
	static LevelManager Level { get { return Host.Find<LevelManager> (); } }
	static CursorSettings Cursor { get { return Host.Find<CursorSettings> (); } }

	[Fact]
	public void LevelMode_SetsTheStageOfTheStoredLevel ()
	{
		// Level mode with no stored level: the Game base cleared PlayerPrefs, so loading scene 1
		// must store level 1 and build that level's stage.
		PlayerPrefs.SetInt ("KEY_ISLEVEL", 1);
		Host.Start ();
		PlayerLoop.LoadLevel (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_CURRENTLEVEL"));
		Assert.Equal (1, Level.levelIndex);
		Assert.Equal (new[] { 6, 1, 4 }, new[] { Level.xTiles, Level.zTiles, Level.yHeight });
		Assert.Equal (2, Level.checkPoints.Length);
		Assert.Null (Level.marbleStarts);
		Assert.Equal (1, Level.levelCubes [0]);
		Assert.Equal (2, Level.levelCubes [3]);
		Assert.Equal (0, Level.levelCubes [4]);
		Assert.True (Level.vibraSetting);
		// Each prefab in cubeArray carries an ID equal to its index, so cubeArray [n] is the piece
		// with id n, as Piece and the layouts here assume.
		for (int i = 0; i < Level.cubeArray.Length; i++)
			Assert.Equal (i, Level.cubeArray [i].GetComponent<ID> ().id);
	}

	[Fact]
	public void LevelWithMarbleStartsAndBlocs_AndTheLastLevel ()
	{
		// Loading level 20, the last one, after 16 replaces the stage, and the bloc count goes
		// from 10 to 4.
		PlayLevel (16);
		Assert.Equal (new Vector3 (4, 9, 2), Level.marbleStarts [0]);
		Assert.Equal (10, Level.blocs.Length);
		Assert.Equal (2, Level.levelCubes [61]);
		PlayLevel (20);
		Assert.Equal (1, Level.levelCubes [64]);
		Assert.Equal (4, Level.blocs.Length);
	}

	[Fact]
	public void FreeBuild_AllowsEveryCubeAndLoadsTheSlotsLayout ()
	{
		// Each layout entry, separated by ';', is a piece id, x, y, z and four rotation numbers.
		// "3 2 1 4 …" places cube03 at (2, 1, 4), and 0.7071068 in the last two numbers turns its
		// up to (-1, 0, 0). "5 0 3 0 0 0 0 1" places cube05 at (0, 3, 0) unturned.
		PlayFreeBuild ("3 2 1 4 0 0 0.7071068 0.7071068;5 0 3 0 0 0 0 1");
		Assert.Equal (3529, Level.levelIndex);
		Assert.Equal (new[] { 10, 10, 15 }, new[] { Level.xTiles, Level.zTiles, Level.yHeight });
		// In free build every entry of levelCubes is 1.
		Assert.All (Level.levelCubes, n => Assert.Equal (1, n));
		GameObject placed = GameObject.Find ("cube03");
		Assert.Equal (new Vector3 (2, 1, 4), placed.transform.position);
		Assert.Equal (new Vector3 (-1, 0, 0), placed.transform.up);
		Assert.Equal ("cube", placed.tag);
		Assert.Equal (8, placed.layer);
		Assert.Equal (new Vector3 (0, 3, 0), GameObject.Find ("cube05").transform.position);
	}

	[Fact]
	public void EmptySlot_PlacesNothing ()
	{
		// An empty layout string produces no cube-tagged object at all.
		PlayFreeBuild ("");
		Assert.Empty (GameObject.FindGameObjectsWithTag ("cube"));
	}

	[Fact]
	public void Floor_IsAGridOfTheStagesTile ()
	{
		PlayLevel (2);
		// Floor tiles are picked out by name among all objects; stage 2 lays 12 of them, one at
		// (10, 0, 2).
		GameObject[] tiles = System.Array.FindAll (PlayerLoop.Objects, go => go.name == "tile02");
		Assert.Equal (12, tiles.Length);
		Assert.All (tiles, t => Assert.True (t.layer == 8 && t.active));
		Assert.Contains (tiles, t => t.transform.position == new Vector3 (10, 0, 2));
	}

	[Fact]
	public void StagePieces_StandAtTheStagesPositions ()
	{
		PlayLevel (2);
		CheckPointGenerator generator = Host.Find<CheckPointGenerator> ();
		Assert.Single (generator.checkPointsObj);
		Assert.Equal (new Vector3 (12, 1, 2), generator.checkPointsObj [0].transform.position);
		Assert.Equal ("checkpoint", generator.checkPointsObj [0].tag);
		MarbleStart start = Host.Find<MarbleStart> ();
		Assert.Equal (new Vector3 (0, 7, 0), start.transform.position);
		Assert.Equal ("marbleStart", start.name);
		Assert.False (start.GetComponent<ID> ().isTouchable);
		Assert.Equal ("orange", start.GetComponentInChildren<Renderer> ().material.name);
		Assert.Equal ("cube", start.transform.GetChild (0).tag);
		Assert.Equal (8, start.transform.GetChild (0).gameObject.layer);
		GameObject[] blocs = System.Array.FindAll (PlayerLoop.Objects, go => go.name == "bloc");
		Assert.Equal (5, blocs.Length);
		Assert.All (blocs, b => Assert.True (b.tag == "cube" && b.layer == 8 && !b.GetComponent<ID> ().isTouchable));
	}

	[Fact]
	public void ReachingEveryCheckpoint_RaisesTheLevelAndShowsDone ()
	{
		PlayLevel (1);
		GameObject[] checkpoints = Host.Find<CheckPointGenerator> ().checkPointsObj;
		Collider marble = GameObject.Find ("Marble").GetComponent<Collider> ();
		// Only the marble's collider counts: a camera collider and another checkpoint's collider
		// leave both checkpoints in place.
		checkpoints [0].SendMessage ("OnTriggerEnter", Host.Find<Camera> ().GetComponent<Collider> ());
		checkpoints [0].SendMessage ("OnTriggerEnter", checkpoints [1].GetComponent<Collider> ());
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("checkpoint").Length);
		checkpoints [0].SendMessage ("OnTriggerEnter", marble);
		Assert.Single (GameObject.FindGameObjectsWithTag ("checkpoint"));
		Assert.Equal (1, PlayerPrefs.GetInt ("KEY_CURRENTLEVEL"));
		Assert.Empty (GameObject.FindGameObjectsWithTag ("next"));
		// Reaching the last remaining checkpoint raises the stored level from 1 to 2, rebuilds the
		// stage for level 2 and shows one "next" object.
		checkpoints [1].SendMessage ("OnTriggerEnter", marble);
		Assert.Equal (2, PlayerPrefs.GetInt ("KEY_CURRENTLEVEL"));
		Assert.Equal (2, Level.levelIndex);
		Assert.Single (GameObject.FindGameObjectsWithTag ("next"));

		// With every level done (21), level mode plays the last level, and finishing it again keeps 21.
		PlayerPrefs.SetInt ("KEY_CURRENTLEVEL", 21);
		PlayerLoop.LoadLevel (1);
		Host.Frames (1);
		Assert.Equal (20, Level.levelIndex);
		marble = GameObject.Find ("Marble").GetComponent<Collider> ();
		foreach (GameObject checkpoint in Host.Find<CheckPointGenerator> ().checkPointsObj)
			checkpoint.SendMessage ("OnTriggerEnter", marble);
		Assert.Equal (21, PlayerPrefs.GetInt ("KEY_CURRENTLEVEL"));
		Assert.Single (GameObject.FindGameObjectsWithTag ("next"));
	}

	[Fact]
	public void Cursor_StartsInTheMiddleAndMovesOneCell ()
	{
		PlayLevel (10);
		// Level 10 starts the cursor at (4, 1, 2); xPlus, zMinus and yPlus each move it two units,
		// giving (6, 3, 0).
		Assert.Equal (new Vector3 (4, 1, 2), Cursor.transform.position);
		Host.Step ("xPlus");
		Host.Step ("zMinus");
		Host.Step ("yPlus");
		Assert.Equal (new Vector3 (6, 3, 0), Cursor.transform.position);
	}

	[Fact]
	public void Cursor_StaysInsideTheBoxAtBothEndsOfEachAxis ()
	{
		PlayLevel (9);
		// More presses than the box allows on each axis: the cursor stops at (2, 5, 2), and after
		// the same presses back it stops at (0, 1, 0).
		foreach (string arrow in new[] { "xPlus", "xPlus", "zPlus", "zPlus", "yPlus", "yPlus", "yPlus" })
			Host.Step (arrow);
		Assert.Equal (new Vector3 (2, 5, 2), Cursor.transform.position);
		foreach (string arrow in new[] { "xMinus", "xMinus", "zMinus", "zMinus", "yMinus", "yMinus", "yMinus" })
			Host.Step (arrow);
		Assert.Equal (new Vector3 (0, 1, 0), Cursor.transform.position);
	}

	[Fact]
	public void CursorHeight_IsRounded ()
	{
		PlayLevel (1);
		// A height of 1.0004 plus one step of 2 would be 3.0004, but the cursor rounds it to
		// exactly 3.
		Cursor.transform.position = new Vector3 (6, 1.0004f, 0);
		Cursor.moveCursor ("yPlus");
		Assert.Equal (3f, Cursor.transform.position.y);
	}

	[Fact]
	public void RotateMode_TurnsThePieceUnderTheCursorAndRefreshesItsTrack ()
	{
		PlayLevel (1);
		// Spawning cube 10 under the cursor and tagging it "cursor" makes it the held piece, which
		// rotateItems then turns.
		GameObject piece = (GameObject)Object.Instantiate (Level.cubeArray [10], Cursor.transform.position, Quaternion.identity);
		piece.transform.parent = Cursor.transform;
		Host.Find<MenuController> ().changeTagsRecursively (piece.transform, "cursor");
		Host.Step ("rotateItems");
		Assert.False (Cursor.move);
		Test4 track = piece.GetComponentInChildren<Test4> ();
		// With endAngle at 90, the turn must leave vertex 19 of the track's mesh changed, which
		// shows the track was rebuilt.
		track.endAngle = 90;
		Vector3[] before = track.GetComponent<MeshFilter> ().mesh.vertices;
		Host.Step ("xPlus");
		// In rotate mode, xPlus turns the piece so its up becomes (1, 0, 0) and leaves the cursor
		// at (6, 1, 0). After moveItems, the next xPlus reaches (8, 1, 0).
		Assert.Equal (new Vector3 (1, 0, 0), piece.transform.up);
		Assert.Equal (new Vector3 (6, 1, 0), Cursor.transform.position);
		Assert.NotEqual (before [19], track.GetComponent<MeshFilter> ().mesh.vertices [19]);
		Host.Step ("moveItems");
		Host.Step ("xPlus");
		Assert.Equal (new Vector3 (8, 1, 0), Cursor.transform.position);
	}

	[Fact]
	public void Queries_AnswerFromTheScene ()
	{
		PlayLevel (2);
		Cursor.transform.position = new Vector3 (8, 5, 0);
		// Stage 2 has a bloc at (8, 5, 0), and getParentByObj returns the bloc itself.
		GameObject bloc = Cursor.getObjectAtCursorPos ();
		Assert.Equal ("bloc", bloc.name);
		Assert.Equal (bloc, Cursor.getParentByObj (bloc));
		Assert.Single (Cursor.getObjectsByComponentTag ("MarbleStart", "cube"));
		Assert.Null (Cursor.getCursorObj ("cursor"));
		// With no held cursor object, nothing can be placed.
		Assert.False (Cursor.checkIfPlaceable ());

		GameObject held = new GameObject ("held");
		held.transform.parent = Cursor.transform;
		held.tag = "cursor";
		GameObject inner = new GameObject ("inner");
		inner.transform.parent = held.transform;
		inner.tag = "cursor";
		Assert.Equal (held, Cursor.getCursorObj ("cursor"));
		Assert.Equal (held, Cursor.getParentByObjTag (inner, "cursor"));
		held.transform.position = new Vector3 (8, 5, 0);
		// A held object on the bloc's cell or at (12, 5, 2) cannot be placed; at (10, 5, 2) it
		// can.
		Assert.False (Cursor.checkIfPlaceable ());
		held.transform.position = new Vector3 (10, 5, 2);
		Assert.True (Cursor.checkIfPlaceable ());
		held.transform.position = new Vector3 (12, 5, 2);
		Assert.False (Cursor.checkIfPlaceable ());
		// A piece of two cells turned so that one lies below the floor, then back.
		held.transform.position = new Vector3 (2, 1, 2);
		inner.transform.position = new Vector3 (0, 1, 2);
		// With move cleared, the arrow turns the held object about its own position. The child at
		// (0, 1, 2) swings to (2, -1, 2), below the floor, and stays unplaceable until xPlus turns
		// it back.
		Cursor.move = false;
		Cursor.moveCursor ("xMinus");
		Assert.Equal (new Vector3 (2, -1, 2), inner.transform.position);
		Assert.False (Cursor.checkIfPlaceable ());
		Cursor.moveCursor ("xPlus");
		Assert.True (Cursor.checkIfPlaceable ());
		Cursor.deleteCursor ();
		Assert.Null (Cursor.getCursorObj ("cursor"));
	}

	[Fact]
	public void EditButton_IsOnOnlyOverALinkedTrackPiece ()
	{
		PlayFreeBuildWithTrack ();
		// PlayFreeBuildWithTrack starts the cursor on the track piece, so exactly one editCube
		// shows and Interface holds that piece's Test4. Moving off hides the editCube and moving
		// back shows it again.
		Assert.Single (GameObject.FindGameObjectsWithTag ("editCube"));
		Test4 track = GameObject.Find ("cube10").GetComponentInChildren<Test4> ();
		Assert.Same (track, Host.Find<Interface> ().theSweeperScript);
		Host.Step ("xPlus");
		Assert.Empty (GameObject.FindGameObjectsWithTag ("editCube"));
		Host.Step ("xMinus");
		Assert.Single (GameObject.FindGameObjectsWithTag ("editCube"));
	}

	[Fact]
	public void DetectAndDelete_ReadsTheLevelFlagAndClearsItsCount ()
	{
		PlayLevel (1);
		DetectAndDelete detect = Host.Find<DetectAndDelete> ();
		// Both fields are private, so reflection reads and writes them; a count of 3 must be back
		// to 0 one frame later.
		FieldInfo count = typeof(DetectAndDelete).GetField ("numberOfDeletedMarbles", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.True ((bool)typeof(DetectAndDelete).GetField ("isLevel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (detect));
		count.SetValue (detect, 3);
		Host.Frames (1);
		Assert.Equal (0, count.GetValue (detect));
	}
}
