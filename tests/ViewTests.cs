/*
 * Checks free build's bendable track piece and the level camera. Track tests change Test4's angles
 * or target, set forceUpdate and step one frame to rebuild the mesh, then compare vertices with
 * the straight shape; handle tests tap a handle by tag and drag. Camera tests drive
 * CameraController with mouse drags, touch lists and the zoom button, measuring the camera's
 * distance to its target.
 */
using UnityEngine;
using Xunit;

/// <summary>Track pieces, handles, camera, menu hit test and zoom.</summary>
public class ViewTests : Game
{
	/// <summary>
	/// Track and Vertices look up cube10 again on each read, so they reflect whatever the last
	/// frame built.
	/// </summary>
	static Test4 Track { get { return GameObject.Find ("cube10").GetComponentInChildren<Test4> (); } }
	static Vector3[] Vertices { get { return Track.GetComponent<MeshFilter> ().mesh.vertices; } }
	static Transform Cam { get { return Camera.main.transform; } }
	static Transform Target { get { return Host.Find<CameraController> ().cameraTarget; } }
	static float Distance { get { return Vector3.Distance (Cam.position, Target.position); } }

	/// <summary>Two fingers for a number of frames; each frame they move as step says.</summary>
	static void TwoFingers (int frames, float spreadStep, float yStep)
	{
		Touch a = new Touch (), b = new Touch ();
		// The fingers start far enough apart that a pinch never crosses them. For 50 frames at
		// -40, the spread starts at 100 + 2000 = 2100 and ends at 100; for 40 frames at 40, it
		// starts at 100 and ends at 1700.
		float spread = 100 + Mathf.Max (0, -spreadStep * frames);
		a.position = new Vector2 (400 - spread / 2, 240);
		b.position = new Vector2 (400 + spread / 2, 240);
		Input.touches = new[] { a, b };
		// One still frame with both fingers down comes before the moves, and a frame with no
		// touches after them ends the gesture.
		Host.Frames (1);
		for (int i = 0; i < frames; i++) {
			a.phase = b.phase = TouchPhase.Moved;
			// The fingers move apart by spreadStep in total, half each, and both move yStep
			// vertically.
			a.deltaPosition = new Vector2 (-spreadStep / 2, yStep);
			b.deltaPosition = new Vector2 (spreadStep / 2, yStep);
			a.position = a.position + a.deltaPosition;
			b.position = b.position + b.deltaPosition;
			Input.touches = new[] { a, b };
			Host.Frames (1);
		}
		Input.touches = new Touch[0];
		Host.Frames (1);
	}

	[Fact]
	public void TrackPiece_KeepsItsShapeWhenStraight_AndTurnsWhenTwisted ()
	{
		PlayFreeBuildWithTrack ();
		Vector3[] straight = Vertices;
		Track.forceUpdate = true;
		Host.Frames (1);
		// The rebuild clears forceUpdate, and a straight piece rebuilds to the same vertices.
		Assert.False (Track.forceUpdate);
		Assert.Equal (straight, Vertices);
		Track.midAngle = 90;
		Track.forceUpdate = true;
		Host.Frames (1);
		Assert.Equal (straight [0], Vertices [0]);
		// midAngle moves vertex 8 but not vertex 0. With endAngle at 90 instead, vertex 16 moves
		// and vertex 8 is back to straight. The collider's mesh follows the visible one.
		Assert.Equal (new Vector3 (-0.5f, 1, 0.5f), Vertices [8]);
		Assert.Equal (Vertices [8], Track.GetComponent<MeshCollider> ().sharedMesh.vertices [8]);
		Track.midAngle = 0;
		Track.endAngle = 90;
		Track.forceUpdate = true;
		Host.Frames (1);
		Assert.Equal (straight [8], Vertices [8]);
		Assert.Equal (new Vector3 (-0.5f, 2, 0.5f), Vertices [16]);
	}

	[Fact]
	public void MovedTarget_BendsThePiece ()
	{
		PlayFreeBuildWithTrack ();
		Vector3[] straight = Vertices;
		Track.target.position = Track.target.position + new Vector3 (2, 0, 0);
		Track.forceUpdate = true;
		Host.Frames (1);
		Assert.Equal (straight [0], Vertices [0]);
		// Moving the target 2 units along x shifts vertex 19 by more than 1, while vertex 0 stays
		// put.
		Assert.True (Vertices [19].x > straight [19].x + 1);
	}

	[Fact]
	public void DraggingAHandle_ChangesThePieceAndRebuildsIt ()
	{
		PlayFreeBuildWithTrack ();
		Vector3 camera = Cam.position;
		Vector3[] straight = Vertices;
		Host.Tap ("midAngle");
		Host.Drag (0, 100);
		Assert.True (Track.midAngle > 5);
		Assert.NotEqual (straight [8], Vertices [8]);
		// Dragging a handle bends the piece and leaves the camera where it was.
		Assert.Equal (camera, Cam.position);
		Host.Tap ("targetAngle");
		Host.Drag (0, -100);
		Assert.True (Track.endAngle < -5);
	}

	[Fact]
	public void Tangent_ChangesOnlyAboveItsThreshold ()
	{
		PlayFreeBuildWithTrack ();
		Host.Tap ("startTangent");
		Host.Drag (-100, 0);
		// A leftward drag on the start tangent leaves it at 2, while a rightward drag on the
		// target tangent raises it above 2.5.
		Assert.Equal (2f, Track.tangentCurveStart);
		Host.Tap ("targetTangent");
		Host.Drag (100, 0);
		Assert.True (Track.tangentCurveTarget > 2.5f);
	}

	[Fact]
	public void Camera_StartsCentredAndAMouseDragOrbits ()
	{
		PlayLevel (1);
		Assert.Equal (new Vector3 (5, 0, 0), Target.position);
		// The camera starts 15 from its target (5, 0, 0) at 45 degrees: 15 × sin 45° ≈ 10.606602
		// up and back. After an orbit it has moved but still keeps a distance of 15.
		Assert.Equal (new Vector3 (5, 10.606602f, -10.606602f), Cam.position);
		Input.mousePosition = new Vector3 (50, 50, 0);
		Host.Drag (100, 0);
		Assert.True (Vector3.Distance (Cam.position, new Vector3 (5, 10.606602f, -10.606602f)) > 3);
		Assert.Equal (15f, Distance, 3);
		// testCube's forward must equal world forward expressed in the camera's local space.
		Assert.Equal (Quaternion.Inverse (Cam.rotation) * Vector3.forward, Host.Find<CameraController> ().testCube.forward);
	}

	[Fact]
	public void MultiTouch_OneFingerOrbits_TwoZoomWithinLimitsAndMoveTheHeight ()
	{
		Input.multiTouchEnabled = true;
		PlayLevel (1);
		Vector3 start = Cam.position;
		Touch one = new Touch ();
		one.phase = TouchPhase.Moved;
		one.deltaPosition = new Vector2 (10, 0);
		Input.touches = new[] { one };
		Host.Frames (5);
		Input.touches = new Touch[0];
		Host.Frames (1);
		Assert.True (Vector3.Distance (start, Cam.position) > 1);
		TwoFingers (40, 40, 0);
		// Spreading zooms in to a distance of 5.4–6 and pinching zooms out to 20–20.6. Moving both
		// fingers down 15 per frame lifts the target to 7–7.6, and moving them up lowers it to
		// -0.6–0.
		Assert.InRange (Distance, 5.4f, 6f);
		TwoFingers (50, -40, 0);
		Assert.InRange (Distance, 20f, 20.6f);
		TwoFingers (30, 0, -15);
		Assert.InRange (Target.position.y, 7f, 7.6f);
		TwoFingers (30, 0, 15);
		Assert.InRange (Target.position.y, -0.6f, 0f);
	}

	[Fact]
	public void MenuHitTest_SetsIsMenuItemOnlyOnAMenuItem ()
	{
		PlayLevel (1);
		InputController input = Host.Find<InputController> ();
		Host.Tap ("yPlus");
		Assert.True (input.isMenuItem);
		// A collider on another layer in the menu camera's view does not hide the menu item.
		GameObject stageBox = new GameObject ("stageBox");
		stageBox.AddComponent<BoxCollider> ();
		stageBox.layer = 8;
		// The box sits halfway between the menu camera and the yPlus button on layer 8, yet the
		// tap still hits the menu item. A drag at (50, 50) hits no menu item.
		stageBox.transform.position = Vector3.Lerp (Scenes.menuCamera.transform.position, Tagged ("yPlus").transform.position, 0.5f);
		Host.Tap ("yPlus");
		Assert.True (input.isMenuItem);
		Input.mousePosition = new Vector3 (50, 50, 0);
		Host.Drag (0, 0);
		Assert.False (input.isMenuItem);
	}

	[Fact]
	public void ZoomButton_MovesTheCameraAlongItsView ()
	{
		PlayLevel (1);
		Vector3 forward = Cam.forward;
		Host.Tap ("zoom");
		Host.Drag (100, 0);
		// The zoom drag brings the camera from 15 to between 10 and 14.5 without changing its view
		// direction.
		Assert.InRange (Distance, 10f, 14.5f);
		Assert.Equal (forward, Cam.forward);
	}
}
