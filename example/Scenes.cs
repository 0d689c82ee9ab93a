// The host's scene builder: puts every script of a scene on its object and wires its public fields,
// as the engine does when it loads a scene. Missing art gets placeholder meshes and blank materials.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>The camera that looks at the in-game menu (scene 1), or null.</summary>
	public static Camera menuCamera;

	public static void Build (int index)
	{
		// Cleared on every build, so scenes 0 and 2 end with no menu camera; only LevelScene sets
		// it again, and while it is null Host.OnScreen projects every object through Camera.main.
		menuCamera = null;
		// Index 0 is the main menu and 1 the level. Any other index builds one named object, and
		// Describe prints object names only in scene 2, so that name is all it shows there.
		if (index == 0)
			MainMenuScene ();
		else if (index == 1)
			LevelScene ();
		else
			new GameObject ("Store: scene 2, no script of it is in this project");
	}

	/// <summary>
	/// Makes one menu entry at a world position. Only tagged entries get a 3 x 1.2 x 1 BoxCollider,
	/// so only they can be tapped by tag through Host.Tap. A text of "" still adds a TextMesh,
	/// which Describe skips while it stays empty; a null text adds none.
	/// </summary>
	static GameObject Item (string name, Transform parent, Vector3 position, string tag = null, string text = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.position = position;
		if (tag != null) {
			go.tag = tag;
			go.AddComponent<BoxCollider> ().size = new Vector3 (3f, 1.2f, 1f);
		}
		if (text != null)
			go.AddComponent<TextMesh> ().text = text;
		// Deactivation comes after the components are attached, so an entry built with active
		// false still carries its collider and text for when it is switched on.
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// Fetches the TextMesh of an entry so it can be put into MainMenu's text fields.
	/// </summary>
	static T Text<T> (GameObject go) where T : Component { return go.GetComponent<T> (); }

	static void MainMenuScene ()
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		// Host.OnScreen accepts a point only at positive depth, so the menu plane at z 0 has to
		// stay in front of this camera.
		cam.transform.position = new Vector3 (0, 0, -20);

		GameObject menuObj = new GameObject ("Menu");
		Transform holder = new GameObject ("MenuHolder").transform;
		List<GameObject> titles = new List<GameObject> ();
		// Panels sit opposite the holder's positions for them: the holder slides a panel into view.
		Vector3 desc = new Vector3 (26, 0, 0), saves = new Vector3 (0, -15.5f, 0), allDone = new Vector3 (-26, 0, 0), options = new Vector3 (0, 15.5f, 0);
		titles.Add (Item ("newGame", holder, new Vector3 (0, 3.7f, 0), "newGame", ""));
		titles.Add (Item ("continue", holder, new Vector3 (0, 1.9f, 0), "continue", "", false));
		titles.Add (Item ("sandbox", holder, new Vector3 (0, 0.1f, 0), "sandbox", ""));
		titles.Add (Item ("language", holder, new Vector3 (-12, -5, 0), "language", ""));
		titles.Add (Item ("slotsTitle", holder, saves + new Vector3 (0, 3, 0), null, ""));
		titles.Add (Item ("loadingText", holder, saves + new Vector3 (0, -8, 0), null, "", false));
		titles.Add (Item ("descriptionText", holder, desc + new Vector3 (0, 3, 0), null, ""));
		titles.Add (Item ("loadingDescText", holder, desc + new Vector3 (0, -7, 0), null, "", false));
		titles.Add (Item ("allDoneText", holder, allDone, null, ""));
		titles.Add (Item ("settingsTitle", holder, options + new Vector3 (0, 5, 0), null, ""));
		titles.Add (Item ("loadingContinueText", holder, new Vector3 (0, -3, 0), null, "", false));
		titles.Add (Item ("deletingText", holder, saves + new Vector3 (0, 1.5f, 0), null, "", false));
		Item ("options", holder, new Vector3 (12, -5, 0), "options");
		Item ("beginLevels", holder, desc + new Vector3 (0, -4, 0), "beginLevels");
		GameObject vibration = Item ("vibration", holder, options, "vibration", "");
		GameObject ok = Item ("ok", holder, new Vector3 (14, 3.2f, 0), "ok", "ok");
		GameObject[] okGroups = new GameObject[3], deleteSymbols = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Slots i = 0, 1 and 2 sit at x -6, 0 and 6 on the saves panel's y of -15.5. Each has
			// its X symbol 2 below it and a hidden OK group 4 below it.
			Vector3 slot = saves + new Vector3 (-6 + 6 * i, 0, 0);
			Item ("save0" + i, holder, slot, "save0" + i, "Slot " + (i + 1));
			// The three-element deleteSymbols array sets the slot count. MenuSaveManager.Start
			// loops over its length and checks keys KEY_SAVEGAME_0 to KEY_SAVEGAME_2.
			deleteSymbols [i] = Item ("delete_s" + i, holder, slot + new Vector3 (0, -2, 0), "delete_s" + i, "X");
			okGroups [i] = Item ("okGroup" + i, holder, slot + new Vector3 (0, -4, 0), null, null, false);
			// delete_ok is a child of its inactive group, so it shows only once that group is
			// activated. All three share one tag, so Host.Tap on delete_ok uses the first object
			// FindGameObjectsWithTag returns.
			Item ("delete_ok", okGroups [i].transform, slot + new Vector3 (0, -4, 0), "delete_ok", "OK");
		}

		MainMenu menu = menuObj.AddComponent<MainMenu> ();
		// MenuSaveManager reads MainMenu with GetComponent, so the two must share this object.
		menuObj.AddComponent<MenuSaveManager> ();
		menu.menuHolder = holder;
		menu.okText = ok.transform;
		menu.titles = titles.ToArray ();
		// These are indices into titles as added above: 1 is continue, 5 loadingText, 6
		// descriptionText, 7 loadingDescText, 10 loadingContinueText and 11 deletingText. Adding
		// or reordering a title shifts them.
		menu.continueText = Text<TextMesh> (titles [1]);
		menu.loadingText = Text<TextMesh> (titles [5]);
		menu.descriptionText = Text<TextMesh> (titles [6]);
		menu.loadingDescText = Text<TextMesh> (titles [7]);
		menu.loadingContinueText = Text<TextMesh> (titles [10]);
		menu.deletingText = Text<TextMesh> (titles [11]);
		menu.vibrationText = Text<TextMesh> (vibration);
		menu.okGroups = okGroups;
		menu.deleteSymbols = deleteSymbols;

		// The name must be exactly UnityGameObjectReceiver, because the Android stub finds its
		// receiver by that name. Only scene 0 builds one, so billing answers sent during the level
		// find no receiver and are dropped.
		new GameObject ("UnityGameObjectReceiver").AddComponent<UnityGameObjectReceiver> ();
	}

	/// <summary>A placeholder mesh: a column of rings from y 0 to 2, as long as a cube.</summary>
	static Mesh Column ()
	{
		// Five square rings of four corners, at y 0, 0.5, 1, 1.5 and 2, give 20 vertices. No
		// triangles are assigned, so the mesh holds only points.
		List<Vector3> v = new List<Vector3> ();
		for (int i = 0; i <= 4; i++) {
			v.Add (new Vector3 (-0.5f, i * 0.5f, -0.5f));
			v.Add (new Vector3 (0.5f, i * 0.5f, -0.5f));
			v.Add (new Vector3 (0.5f, i * 0.5f, 0.5f));
			v.Add (new Vector3 (-0.5f, i * 0.5f, 0.5f));
		}
		Mesh mesh = new Mesh ();
		mesh.name = "column";
		mesh.vertices = v.ToArray ();
		return mesh;
	}

	/// <summary>
	/// Each template starts with a 2 x 2 x 2 BoxCollider and the given tag (Untagged by default),
	/// and is registered with PlayerLoop.MakePrefab.
	/// </summary>
	static GameObject Prefab (string name, string tag = "Untagged")
	{
		GameObject go = new GameObject (name);
		go.tag = tag;
		go.AddComponent<BoxCollider> ().size = new Vector3 (2, 2, 2);
		PlayerLoop.MakePrefab (go);
		return go;
	}

	/// <summary>
	/// Children copy the parent's tag, so every part of a piece tagged cube is tagged cube too. The
	/// position is set as a local offset after parenting.
	/// </summary>
	static GameObject Child (GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject (name);
		go.tag = parent.tag;
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		PlayerLoop.MakePrefab (go);
		return go;
	}

	/// <summary>The track piece: a Test4 sweep from its start below the cell to its target cube above it.</summary>
	static GameObject TrackPiece (string name)
	{
		// The start sits one unit below the piece's origin and the target one unit above it, with
		// the sweep between them. The target's TargetVar points back at the sweep, the object that
		// carries Test4.
		GameObject piece = Prefab (name, "cube");
		piece.AddComponent<ID> ();
		GameObject start = Child (piece, "start", new Vector3 (0, -1, 0));
		GameObject sweep = Child (piece, "sweep", Vector3.zero);
		GameObject target = Child (piece, "target", new Vector3 (0, 1, 0));
		// The model handed to Test4 as pre is a template of its own, not a child of the piece.
		GameObject model = Prefab ("sweepModel");
		model.AddComponent<MeshFilter> ().sharedMesh = Column ();
		sweep.AddComponent<MeshFilter> ().sharedMesh = Column ();
		sweep.AddComponent<MeshRenderer> ().material = new Material ("track");
		sweep.AddComponent<MeshCollider> ();
		Test4 test4 = sweep.AddComponent<Test4> ();
		test4.pre = model;
		test4.start = start.transform;
		test4.target = target.transform;
		test4.steps = 4;
		test4.tangentCurveStart = 2;
		test4.tangentCurveTarget = 2;
		target.AddComponent<TargetVar> ().startObject = sweep;
		return piece;
	}

	static void LevelScene ()
	{
		GameObject[] tiles = new GameObject[3];
		for (int i = 0; i < 3; i++)
			tiles [i] = Prefab ("tile0" + i);
		// Levels name cubes up to 64. A few carry the pieces' own scripts.
		GameObject[] cubes = new GameObject[65];
		for (int i = 0; i < cubes.Length; i++) {
			// Each index i becomes the name cube00 to cube64 through the "00" format. Index 10 is
			// the track piece, whose ID TrackPiece already adds, so the skip leaves each cube with
			// one ID. SaveManager.loadGame indexes this array with an entry's first number: "10 0
			// 1 0 0 0 0 1" places cube10 at (0, 1, 0), and an id above 64 throws.
			cubes [i] = i == 10 ? TrackPiece ("cube10") : Prefab ("cube" + i.ToString ("00"), "cube");
			if (i != 10)
				cubes [i].AddComponent<ID> ();
		}
		cubes [5].AddComponent<Accelerator> ();
		cubes [6].AddComponent<Trampolin> ();
		// The wheel is a child, so it inherits cube07's cube tag.
		Child (cubes [7], "wheel", Vector3.zero).AddComponent<Wheel01Rot> ();
		cubes [8].AddComponent<MeshFilter> ().sharedMesh = Column ();
		cubes [8].AddComponent<Hemi> ();
		GameObject checkPointPre = Prefab ("checkpoint");
		checkPointPre.GetComponent<BoxCollider> ().isTrigger = true;
		checkPointPre.AddComponent<CheckPoint> ();
		GameObject marbleStartPre = Prefab ("marbleStart");
		marbleStartPre.AddComponent<ID> ();
		Child (marbleStartPre, "body", Vector3.zero).AddComponent<MeshRenderer> ().material = new Material ("blank");
		// Host.Describe counts blocs by this name.
		GameObject blocPre = Prefab ("bloc");
		blocPre.AddComponent<ID> ();

		// The in-game menu, in its own camera's view far from the stage, on layer 9.
		GameObject menuCam = new GameObject ("Menu Camera");
		// The menu camera sits at (1000, 1000, -10), 10 units in front of the menu items on z 0.
		menuCamera = menuCam.AddComponent<Camera> ();
		menuCamera.depth = 1;
		menuCam.transform.position = new Vector3 (1000, 1000, -10);
		Dictionary<string, GameObject> items = new Dictionary<string, GameObject> ();
		string[][] rows = {
			new[] { "xPlus", "xMinus", "zPlus", "zMinus", "yPlus", "yMinus" },
			new[] { "moveItems", "rotateItems", "editCube", "next", "zoom" },
			new[] { "startTangent", "targetTangent", "startAngle", "midAngle", "targetAngle" }
		};
		for (int r = 0; r < rows.Length; r++)
			for (int i = 0; i < rows [r].Length; i++) {
				// Row r, column i lands at x 992.5 + 3i and y 1004 - 3r. Row 0 spans x 992.5 to
				// 1007.5 at y 1004, and row 2 sits at y 998. Each tag equals its name, which is
				// the string MenuController.LateUpdate compares.
				GameObject item = Item (rows [r] [i], null, new Vector3 (992.5f + 3 * i, 1004 - 3 * r, 0), rows [r] [i]);
				// Layer 9 makes Host.OnScreen project the item through menuCamera. On any other
				// layer it would use the main camera and find the item off screen.
				item.layer = 9;
				items [rows [r] [i]] = item;
			}
		// next stays hidden until MenuController.setDone activates it.
		items ["next"].SetActive (false);

		GameObject inputObj = new GameObject ("InputController");
		InputController input = inputObj.AddComponent<InputController> ();
		GameObject mainCam = new GameObject ("Main Camera");
		mainCam.tag = "MainCamera";
		Camera main = mainCam.AddComponent<Camera> ();
		input.menuCam = menuCamera;
		input.mainCam = main;
		GameObject cameraTarget = new GameObject ("CameraTarget");
		GameObject testCube = new GameObject ("testCube");

		GameObject levelObj = new GameObject ("LevelManager");
		LevelManager level = levelObj.AddComponent<LevelManager> ();
		CheckPointGenerator generator = levelObj.AddComponent<CheckPointGenerator> ();
		// SaveManager finds LevelManager with GetComponent, so both live on this object. loadGame
		// also reaches MenuController through level.theMenuControllerScript, which is set below.
		levelObj.AddComponent<SaveManager> ();
		MenuController menu = new GameObject ("MenuController").AddComponent<MenuController> ();
		GameObject marble = new GameObject ("Marble");
		level.theCheckPointGeneratorScript = generator;
		level.theMenuControllerScript = menu;
		level.tileArray = tiles;
		level.cubeArray = cubes;
		level.moveArrows = new[] { items ["xPlus"], items ["xMinus"], items ["zPlus"], items ["zMinus"] };
		// Both fields refer to the same array object.
		level.rotateArrows = level.moveArrows;
		level.marble = marble;
		level.sweepTarget = cameraTarget;
		generator.theMenuControllerScript = menu;
		generator.matOrangeMarbleStart = new Material ("orange");
		generator.checkPointPre = checkPointPre;
		generator.marbleStartPre = marbleStartPre;
		generator.blocPre = blocPre;

		new GameObject ("TileGenerator").AddComponent<TileGenerator> ().levelM = level;
		VibrateJNI vibrate = new GameObject ("VibrateJNI").AddComponent<VibrateJNI> ();
		Interface iface = new GameObject ("Interface").AddComponent<Interface> ();
		iface.menuCamera = menuCamera;

		CameraController cameraController = mainCam.AddComponent<CameraController> ();
		cameraController.cameraTarget = cameraTarget.transform;
		cameraController.testCube = testCube.transform;
		cameraController.levelMScript = level;
		cameraController.InputControllerScript = input;

		CursorSettings cursor = new GameObject ("Cursor").AddComponent<CursorSettings> ();
		cursor.levelManagerScript = level;
		cursor.theInterfaceScript = iface;
		cursor.theMenuControllerScript = menu;
		cursor.theCameraControllerScript = cameraController;
		cursor.theVibrateScript = vibrate;
		cursor.mainCam = main;
		// MenuController.LateUpdate reads input.isMenuItem and hitMenu, then switches cursor.move
		// or forwards arrow tags to cursor.moveCursor. All four fields are needed for a menu tap.
		menu.editCube = items ["editCube"];
		menu.next = items ["next"];
		menu.theInputControllerScript = input;
		menu.theCursorScript = cursor;

		// ZoomController sits on the zoom menu item itself.
		ZoomController zoom = items ["zoom"].AddComponent<ZoomController> ();
		zoom.mainCam = main;
		zoom.cameraTarget = cameraTarget.transform;

		DetectAndDelete detect = new GameObject ("DetectAndDelete").AddComponent<DetectAndDelete> ();
		detect.theMenuControllerScript = menu;
		detect.mainCam = main;
		detect.theLevelManagerScript = level;
		detect.theCheckPointGenScript = generator;

		Init init = new GameObject ("Init").AddComponent<Init> ();
		init.sweepModel = new GameObject ("SweepModel");
		init.sweepModel.AddComponent<MeshFilter> ().sharedMesh = Column ();
		init.helperColl = new GameObject ("HelperCollider");
		init.helperColl.AddComponent<BoxCollider> ();
		init.collMat = new PhysicMaterial ();

		marble.tag = "marble";
		marble.transform.position = new Vector3 (0, 9, 0);
		marble.AddComponent<Rigidbody> ();
		marble.AddComponent<BoxCollider> ();
		MarbleSound sound = marble.AddComponent<MarbleSound> ();
		// AddComponent runs twice, giving two separate AudioSources, one for each field.
		sound.rollSource = marble.AddComponent<AudioSource> ();
		sound.clickSource = marble.AddComponent<AudioSource> ();
		GameObject marbleCam = new GameObject ("Marble Camera");
		marbleCam.AddComponent<Camera> ().depth = -1;
		MarbleCam1 marbleCam1 = marbleCam.AddComponent<MarbleCam1> ();
		marbleCam1.marble = marble.GetComponent<Rigidbody> ();
		marble.AddComponent<Marble> ().theMarbleCamScript = marbleCam1;
	}
}
