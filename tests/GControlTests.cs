/*
 * Judges shots through the "GControl" object without rolling any ball: Colpo sends it the messages
 * of one shot in a fixed order and then lets two frames pass, so a test can chain shots and read
 * the score texts and stored preferences after each. Game returns a scene already past an opening
 * shot that pots nothing. The expected texts follow the points, penalties, cue balls and group
 * state built up shot by shot.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GControlTests
{
	static string Text(Scene scene, string name) => scene.Get<Text>(name).text;

	/// <summary>One shot told as the cue and the balls tell it: the cue ball moves, hits `primo`
	/// (0 for none), a cushion is touched or not, balls go down, and every ball stops.</summary>
	static void Colpo(Scene scene, int primo, bool sponda, params int[] buche) => Colpo(scene, false, primo, sponda, buche);

	/// <summary>
	/// Order matters: the shot opens, the cue ball (0) and then `primo` report moving, pots come
	/// before the stops, and the stops of 0 and `primo` close it; balls listed only in `buche`
	/// never report moving or stopping.
	/// </summary>
	static void Colpo(Scene scene, bool apertura, int primo, bool sponda, params int[] buche)
	{
		var g = scene["GControl"];
		g.SendMessage("Shot", apertura);
		g.SendMessage("PallaMossa", 0);
		if (primo > 0) g.SendMessage("PallaMossa", primo);
		if (sponda) g.SendMessage("Sponda", true);
		foreach (var n in buche) g.SendMessage("PallaInBuca", n);
		g.SendMessage("PallaFerma", 0);
		if (primo > 0) g.SendMessage("PallaFerma", primo);
		scene.Frames(2);
	}

	static Scene Game()
	{
		var scene = Setup.Launch();
		scene.Press("Play");
		scene.Frame();
		// The opening shot hits ball 1 and a cushion and pots nothing, leaving the table open.
		Colpo(scene, true, 1, true);
		return scene;
	}

	[Fact]
	public void PlayStartsAFullRackWithTheCueReadyForTheBreak()
	{
		var scene = Setup.Launch();
		scene.Press("Play");
		scene.Frame();
		Assert.True(scene["StatoP"].activeSelf);
		Assert.True(scene["stecca"].GetComponent<Renderer>().enabled);
		Assert.Equal(scene["CueBall"].transform.position + new Vector3(1.6f, 0, 0), scene["stecca"].transform.position);
		Assert.Equal(new[] { "0", "0", "3", "Tavolo aperto", "000000" },
			new[] { "scorePenalita", "scoreBuche", "scoreBattenti", "scoreStato", "scorePunti" }.Select(n => Text(scene, n)));
		Program.Touch(scene, TouchPhase.Began, Setup.OnScreen(scene, "CueBall"), 1);
		Program.Touch(scene, TouchPhase.Moved, new Vector2(4, 0), 1);
		Assert.NotEqual(5, scene["CueBall"].transform.position.x);
	}

	[Fact]
	public void ABallShotIntoAPocketScoresAndTheCueComesBack()
	{
		var scene = Game();
		// Both balls lie 0.9 in from the near side, 5 apart along x, with ball 2 the nearer to the
		// foot.
		scene["Ball2"].transform.position = new Vector3(Scene.Foot + 4, Scene.BallY, Scene.Near + 0.9f);
		scene["CueBall"].transform.position = new Vector3(Scene.Foot + 9, Scene.BallY, Scene.Near + 0.9f);
		scene.Press("NewAbilitaStecca", "0");
		scene.Frame();
		scene.Get<Slider>("dosa").value = 0.3f;
		scene.Press("Shoot");
		scene.Frames(600);
		// A single pot scores 100.
		Assert.Equal("000100", Text(scene, "scorePunti"));
		Assert.Equal("Gruppo 1-7", Text(scene, "scoreStato"));
		Assert.True(scene["stecca"].GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void StopEndsTheGameAsIfLost()
	{
		var scene = Game();
		Colpo(scene, 3, false, 3);
		scene.Press("OpenMenu");
		scene.Press("Stop");
		Assert.False(scene["StatoP"].activeSelf);
		Assert.True(scene["MenuExit"].activeSelf && !scene["MenuStop"].activeSelf);
		Assert.True(scene["StartBar"].activeSelf && scene.Get<Image>("startPlay").enabled && scene.Get<Image>("GameOver").enabled);
		// 1 pot in 2 shots is stored as 50 here, and 2 pots in 5 shots as 40 in the last-cue-ball
		// test, both pots over shots in percent.
		Assert.Equal(new[] { 100, 1, 1, 50 }, new[] { "Score1", "GameP1", "Point1", "Accy1" }.Select(k => PlayerPrefs.GetInt(k, 0)));
		// A second Stop stores no second game.
		scene.Press("Stop");
		Assert.Equal(0, PlayerPrefs.GetInt("GameP2", 0));
	}

	[Fact]
	public void TheMenuPausesTheBallsUntilItCloses()
	{
		var scene = Game();
		var ball = scene["Ball1"];
		ball.GetComponent<Rigidbody>().AddForce(new Vector3(500, 0, 0));
		scene.Frame();
		scene.Press("OpenMenu");
		var x = ball.transform.position.x;
		scene.Frames(10);
		Assert.Equal(x, ball.transform.position.x);
		scene.Press("CloseMenu");
		scene.Frames(2);
		Assert.True(ball.transform.position.x > x);
	}

	[Fact]
	public void PenaltiesForNoHitNoCushionTheOtherGroupFirstAndOnlyItsPots()
	{
		var scene = Game();
		// With no ball hit the penalty count goes to 1; a hit without a cushion makes 2.
		Colpo(scene, 0, true);
		Assert.Equal("1", Text(scene, "scorePenalita"));
		Colpo(scene, 2, false);
		Assert.Equal("2", Text(scene, "scorePenalita"));
		Colpo(scene, 2, true, 2);
		Assert.Equal("Gruppo 1-7", Text(scene, "scoreStato"));
		// Hitting 9 first once "Gruppo 1-7" is set counts a penalty even though 3 goes down.
		Colpo(scene, 9, true, 3);
		Assert.Equal("3", Text(scene, "scorePenalita"));
		// Potting only 9 is a penalty too: the count comes back from 3 to 0 as the cue balls fall
		// from 3 to 2.
		Colpo(scene, 3, true, 9);
		Assert.Equal("0", Text(scene, "scorePenalita"));
		Assert.Equal("2", Text(scene, "scoreBattenti"));
	}

	[Fact]
	public void PotsScoreTheirOrderAndThreeInARowEarnAFreeShot()
	{
		var scene = Game();
		Colpo(scene, 1, false, 1);
		Colpo(scene, 2, false, 2);
		// Points grow with the order of the pot: 100 then 200 makes 300.
		Assert.Equal("000300", Text(scene, "scorePunti"));
		Colpo(scene, 3, false, 3);
		Assert.Equal("Tiro libero", Text(scene, "scoreStato"));
		// Under the free shot, potting 9 costs nothing and adds 400: 100 + 200 + 300 + 400 = 1000.
		Colpo(scene, 9, false, 9);
		Assert.Equal(new[] { "0", "4", "001000" }, new[] { "scorePenalita", "scoreBuche", "scorePunti" }.Select(n => Text(scene, n)));
		Assert.Equal("Gruppo 1-7", Text(scene, "scoreStato"));
	}

	[Fact]
	public void PotsOfBothGroupsOrOnTheBreakLeaveTheTableOpen()
	{
		var scene = Setup.Launch();
		scene.Press("Play");
		Colpo(scene, true, 1, true, 2);
		Assert.Equal("Tavolo aperto", Text(scene, "scoreStato"));
		Colpo(scene, 4, true);
		Colpo(scene, 3, true, 3, 10);
		Assert.Equal("Tavolo aperto", Text(scene, "scoreStato"));
		// 100 for the opening pot, then 200 and 300 for balls 3 and 10, make 600; the shot with no
		// pot between does not restart the order.
		Assert.Equal("000600", Text(scene, "scorePunti"));
		Colpo(scene, 4, true);
		Colpo(scene, 11, true, 11);
		Assert.Equal("Gruppo 9-15", Text(scene, "scoreStato"));
	}

	[Fact]
	public void TheCueBallPottedIsLostAndComesBackInHand()
	{
		var scene = Game();
		var start = scene["CueBall"].transform.position;
		scene["CueBall"].transform.position = new Vector3(0, 0, 0);
		// The cue ball is first moved to the origin, then reported potted as 0; it should come
		// back to its start and be movable again.
		Colpo(scene, 1, true, 0);
		Assert.Equal("2", Text(scene, "scoreBattenti"));
		Assert.Equal(start, scene["CueBall"].transform.position);
		scene.Frame();
		Program.Touch(scene, TouchPhase.Began, Setup.OnScreen(scene, "CueBall"), 1);
		Program.Touch(scene, TouchPhase.Moved, new Vector2(4, 0), 1);
		Assert.NotEqual(start.x, scene["CueBall"].transform.position.x);
	}

	[Fact]
	public void TheEightOnTheBreakRacksAgainAndLaterWinsOrLosesTheRack()
	{
		var scene = Game();
		scene["Ball5"].transform.position = new Vector3(0, 0, 0);
		// Potting 5 and 8 on the opening shot racks again: ball 5 is back at table height and
		// points are 0.
		Colpo(scene, true, 1, true, 5, 8);
		Assert.Equal(Scene.BallY, scene["Ball5"].transform.position.y);
		Assert.Equal("000000", Text(scene, "scorePunti"));

		Colpo(scene, true, 1, true);
		Colpo(scene, 1, false, 1, 2, 3, 4, 5, 6, 7);
		var printed = Setup.Output(() => Colpo(scene, 8, true, 8));
		Assert.Contains("Rack vinto", printed);
		Assert.Equal("3", Text(scene, "scoreBattenti"));
		Assert.Equal("Tavolo aperto", Text(scene, "scoreStato"));

		Colpo(scene, true, 1, true);
		// In the new rack, with its group still on the table, potting 8 without a cushion loses
		// the rack.
		printed = Setup.Output(() => Colpo(scene, 8, false, 8));
		Assert.Contains("Rack perso", printed);
	}

	[Fact]
	public void EveryThirdRackWonAddsACueBall()
	{
		var scene = Game();
		for (int i = 0; i < 3; i++)
		{
			// Each pass clears 9 to 15, pots 8 and opens the next rack; three racks won bring the
			// cue balls from 3 to 4.
			Colpo(scene, 9, false, 9, 10, 11, 12, 13, 14, 15);
			Colpo(scene, 8, true, 8);
			Colpo(scene, true, 1, true);
		}
		Assert.Equal("4", Text(scene, "scoreBattenti"));
	}

	[Fact]
	public void LosingTheLastCueBallEndsTheGameAndTheBestFiveKeepTheirOrder()
	{
		// Stored scores of 500 and 100 are already ranked; this game makes 300 and then loses its
		// three cue balls, so it takes second place and 100 moves to third.
		var scene = Setup.Launch(1048, 622, ("Score1", 500), ("GameP1", 1), ("Score2", 100), ("GameP2", 1));
		scene.Press("Play");
		Colpo(scene, true, 1, true);
		Colpo(scene, 1, false, 1, 2);
		for (int i = 0; i < 3; i++) Colpo(scene, 1, true, 0);
		Assert.Equal("Game over", Text(scene, "scoreStato"));
		Assert.True(scene["MenuBar"].activeSelf && scene["MenuExit"].activeSelf);
		Assert.Equal(new[] { 500, 300, 100, 0 }, Enumerable.Range(1, 4).Select(i => PlayerPrefs.GetInt("Score" + i, 0)));
		Assert.Equal(new[] { 2, 40 }, new[] { "Point2", "Accy2" }.Select(k => PlayerPrefs.GetInt(k, 0)));
		scene.Press("OpenDialog", "1");
		Assert.Equal("000300", Text(scene, "Score2"));
	}

	[Fact]
	public void AShotIsJudgedOnlyWhenEveryBallThatMovedHasStopped()
	{
		var scene = Game();
		var g = scene["GControl"];
		g.SendMessage("Shot", false);
		g.SendMessage("PallaMossa", 0);
		g.SendMessage("PallaFerma", 0);
		scene.Frame();
		// Ball 4 starts moving after the cue ball has stopped, and nothing is scored until it
		// stops too.
		g.SendMessage("PallaMossa", 4);
		g.SendMessage("Sponda", true);
		scene.Frames(3);
		g.SendMessage("PallaInBuca", 4);
		g.SendMessage("PallaFerma", 4);
		scene.Frames(2);
		Assert.Equal("000100", Text(scene, "scorePunti"));
	}
}
