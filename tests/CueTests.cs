/*
 * Drives a started game through Program.Touch and Scene.Press as a player would, then checks where
 * the cue ball, the cue ("stecca"), the cameras and the aim and trajectory lines end up. Each test
 * builds its own scene with Setup.Cue, whose argument is passed on as the "NewAbilitaStecca"
 * press. The last two tests run the physics step for hundreds of frames and check speeds, sounds
 * and a potted ball.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CueTests
{
	static Vector3 Pos(Scene scene, string name) => scene[name].transform.position;

	[Fact]
	public void HoldingTheCueBallTurnsCueCameraAndAim()
	{
		var scene = Setup.Cue(0);
		var aimBefore = scene["raggio"].GetComponent<LineRenderer>().positions[1];
		// The touch starts on the cue ball's own screen point as the main camera projects it, so
		// the press lands on the ball wherever the table puts it.
		Program.Touch(scene, TouchPhase.Began, Setup.OnScreen(scene, "CueBall"), 1);
		Program.Touch(scene, TouchPhase.Stationary, default, 20);
		Program.Touch(scene, TouchPhase.Ended, default, 1);
		var ball = Pos(scene, "CueBall");
		// A precision of 1 rounds both sides to one decimal place, so the cue must sit 30 degrees
		// off +x to within about 0.05.
		Assert.Equal(30, Vector3.Angle(Pos(scene, "stecca") - ball, new Vector3(1, 0, 0)), 1);
		Assert.Equal(1.6f, Vector3.Distance(Pos(scene, "camera1"), ball), 3);
		var aim = scene["raggio"].GetComponent<LineRenderer>();
		Assert.Equal(ball, aim.positions[0]);
		Assert.NotEqual(aimBefore, aim.positions[1]);
		// A zero angle between ball minus circle and cue minus ball puts the circle on the far
		// side of the ball from the cue, on the line of the shot.
		Assert.Equal(0, Vector3.Angle(ball - Pos(scene, "circle"), Pos(scene, "stecca") - ball), 1);

		// A drag on the ball before the hold sets the way it turns: this one turns the cue back.
		Program.Touch(scene, TouchPhase.Began, Setup.OnScreen(scene, "CueBall"), 1);
		Program.Touch(scene, TouchPhase.Moved, new Vector2(0, 20), 1);
		Program.Touch(scene, TouchPhase.Stationary, default, 20);
		Program.Touch(scene, TouchPhase.Ended, default, 1);
		// With the drag first, the same hold of 20 leaves the cue on +x again, at 0 degrees
		// instead of 30.
		Assert.Equal(0, Vector3.Angle(Pos(scene, "stecca") - ball, new Vector3(1, 0, 0)), 1);
	}

	[Fact]
	public void BallInHandFollowsTheDragWithinTheHeadArea()
	{
		var scene = Setup.Cue(1);
		Program.Touch(scene, TouchPhase.Began, Setup.OnScreen(scene, "CueBall"), 1);
		Program.Touch(scene, TouchPhase.Moved, new Vector2(4, -4), 1);
		// Positions are compared as strings, which rounds each part; the (4, -4) drag is expected
		// to leave the ball at x 6.4, z 7.
		Assert.Equal(new Vector3(5 + 5.6f / 4, Scene.BallY, 7).ToString(), Pos(scene, "CueBall").ToString());
		Program.Touch(scene, TouchPhase.Moved, new Vector2(0, 400), 1);
		Program.Touch(scene, TouchPhase.Ended, default, 1);
		// A drag of 400 goes far past the head area, so the ball is held at its edge, x -1 and z
		// 19.
		Assert.Equal(new Vector3(-1, Scene.BallY, 19).ToString(), Pos(scene, "CueBall").ToString());
		// The cue sits 1.6 along +x from the ball (0.6 minus -1), the same offset a new game
		// starts with.
		Assert.Equal(new Vector3(0.6f, Scene.BallY, 19).ToString(), Pos(scene, "stecca").ToString());
		Assert.Equal(Pos(scene, "stecca"), Pos(scene, "camera1"));
	}

	[Fact]
	public void ViewsPickWithTheirCameraAndZoomSetsTheFieldOfView()
	{
		var scene = Setup.Cue(1);
		scene.Press("Visuale", "2");
		Assert.True(scene.Get<Camera>("FollowCamera").enabled);
		Assert.False(scene.Get<Camera>("SideCamera").enabled || scene.Get<Camera>("viewcam").enabled);
		Program.Touch(scene, TouchPhase.Began, Setup.OnScreen(scene, "CueBall", "FollowCamera"), 1);
		Program.Touch(scene, TouchPhase.Moved, new Vector2(8, 0), 1);
		// Picked through the follow camera, the 8-long drag is expected to leave the ball at x 7.
		Assert.Equal(7, Pos(scene, "CueBall").x, 3);
		scene.Press("Zoom", "35");
		Assert.Equal(35, scene.Get<Camera>("MainCamera").fieldOfView);
		Assert.Equal(35, scene.Get<Camera>("SideCamera").fieldOfView);
		scene.Press("Visuale", "0");
		Assert.False(scene.Get<Camera>("FollowCamera").enabled);
		Assert.True(Camera.main.enabled);
	}

	[Fact]
	public void SpinFromTheSightBendsTheTrajectory()
	{
		var scene = Setup.Cue(1);
		scene.Press("Visuale", "3");
		scene.Frame();
		Assert.True(scene.Get<Image>("impatto").enabled);
		// 524, 311 is the middle of the default 1048 x 622 screen, where the spin marker "impatto"
		// rests.
		Program.Touch(scene, TouchPhase.Began, new Vector2(524, 311), 1);
		Program.Touch(scene, TouchPhase.Moved, new Vector2(40, 0), 1);
		Program.Touch(scene, TouchPhase.Ended, default, 1);
		scene.Press("Visuale", "0");
		scene.Frame();
		var line = scene["TrajectoryLine"].GetComponent<LineRenderer>();
		Assert.True(line.enabled);
		Assert.Equal(Pos(scene, "CueBall"), line.positions[0]);
		// deltaZ 0.16 turns the path by asin(0.2) away from the straight aim along -x.
		Assert.Equal(11.5, Vector3.Angle(line.positions[1] - line.positions[0], new Vector3(-1, 0, 0)), 0);

		// Released outside the circle after a last move inward, the marker snaps back: no spin.
		scene.Press("Visuale", "3");
		Program.Touch(scene, TouchPhase.Began, new Vector2(524, 311), 1);
		Program.Touch(scene, TouchPhase.Moved, new Vector2(175, 0), 1);
		Program.Touch(scene, TouchPhase.Moved, new Vector2(-10, 0), 1);
		Program.Touch(scene, TouchPhase.Ended, default, 1);
		Assert.Equal(new Vector3(524, 311, 0), scene["impatto"].transform.position);
		scene.Press("Visuale", "0");
		scene.Frame();
		Assert.False(line.enabled);
	}

	[Fact]
	public void ShootDrivesTheCueBallWithTheBreakSoundAndHidesTheCue()
	{
		var scene = Setup.Cue(1);
		scene.Get<Slider>("dosa").value = 0.5f;
		scene.Press("Shoot");
		var printed = Setup.Output(scene.Frame);
		Assert.Contains("sound spaccataSnd from CueBall at volume 0.168", printed);
		Assert.False(scene["stecca"].GetComponent<Renderer>().enabled);
		var v = scene["CueBall"].GetComponent<Rigidbody>().velocity;
		// The expected speed is a force sum times 0.8 times 0.02, that is -(5915 x 0.016), about
		// -94.64 along x, compared after rounding to whole numbers; z stays 0, so the shot runs
		// straight along -x.
		Assert.Equal(-(1000 + 1200 + 3715) * 0.8f * 0.02f, v.x, 0);
		Assert.Equal(0, v.z, 3);

		// 800 frames let the balls stop before the cue is given again with "0".
		scene.Frames(800);
		scene.Press("NewAbilitaStecca", "0");
		scene.Frame();
		scene.Press("Shoot");
		printed = Setup.Output(scene.Frame);
		Assert.DoesNotContain("spaccataSnd", printed);
		// The second shot has no 3715 term and no break sound: 2200 x 0.8 x 0.02 is 35.2.
		Assert.Equal(2200 * 0.8f * 0.02f, scene["CueBall"].GetComponent<Rigidbody>().velocity.magnitude, 0);
	}

	[Fact]
	public void ABallRolledIntoAPocketFallsAndIsFrozenAtHeightZero()
	{
		var scene = Setup.Cue(0);
		var ball = scene["Ball1"];
		// The ball starts 3 in from the near side at mid width, and the -z force sends it toward
		// that side.
		ball.transform.position = new Vector3(Scene.Mid, Scene.BallY, Scene.Near + 3);
		ball.GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, -1000));
		var printed = Setup.Output(() => scene.Frames(120));
		Assert.Contains("sound bucaSnd from Ball1", printed);
		// An exact 0 for y, with gravity off and the body asleep, shows the ball is held where the
		// pocket stopped it.
		Assert.Equal(0, ball.transform.position.y);
		Assert.False(ball.GetComponent<Rigidbody>().useGravity);
		Assert.True(ball.GetComponent<Rigidbody>().IsSleeping());
	}
}
