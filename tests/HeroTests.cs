/*
 * Checks the hero's running, jumping and turning, how the touch controller splits the screen,
 * landing, and the body animation's facing and speeds. Touches at x 600 and x 200 fall on the
 * right and left sides of the centre x 400.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HeroTests {
	[Fact]
	public void HeroRunsJumpsOnTheRightHalfAndTurnsOnTheLeft(){
		Host.Reset();
		TextWriter output = Console.Out;
		StringWriter console = new StringWriter();
		// Console output is captured to check that no message sent during the run went without a
		// receiver.
		Console.SetOut(console);
		GameObject hero = Level.Run();
		Animation anim = hero.transform.FindChild("Hero").animation;
		Host.Run(1f);
		float x = hero.transform.position.x;
		// One second of running from x 0 ends between x 4 and 5.2.
		Assert.InRange(x, 4f, 5.2f);
		Assert.True(anim.IsPlaying(Animations.run));

		Host.Touch(600f, 240f);
		Host.Run(0.2f);
		Assert.True(hero.transform.position.y > 1.5f);
		Assert.True(anim.IsPlaying(Animations.jump));
		Assert.True(hero.GetComponent<GuyJumper>().enabled);
		Host.Run(2f);
		Assert.True(hero.GetComponent<GuyMove>().enabled);
		// Back on the floor, whose top is at y 0, the hero's centre is near y 0.5.
		Assert.InRange(hero.transform.position.y, 0.45f, 0.55f);
		Assert.True(anim.IsPlaying(Animations.run));

		x = hero.transform.position.x;
		Host.Touch(200f, 240f);
		Host.Run(1f);
		Assert.Equal(GuyMove.GuyWalkDirection.left, hero.GetComponent<GuyMove>().walkDirection);
		Assert.True(hero.transform.position.x < x - 4f);
		// Console.Out is restored before the check so later output goes to the real console.
		Console.SetOut(output);
		Assert.DoesNotContain("has no receiver", console.ToString());
	}

	[Fact]
	public void ControlerSplitsTouchesWaitsAndIsBlockedByWhatIsInFront(){
		Host.Reset();
		ControlerPac controler = Level.Base();
		int jumps = 0, turns = 0;
		controler.ScreenHit += () => jumps++;
		controler.TurnHit += () => turns++;
		Host.Touch(600f, 240f);
		Host.Step();
		Host.Touch(100f, 240f);
		Host.Step();
		Assert.Equal(1, jumps);
		Assert.Equal(1, turns);

		// After WaitLittle, a touch made at once is ignored, while a new touch after 0.26 s counts
		// again.
		controler.WaitLittle();
		Host.Touch(600f, 240f);
		Host.Run(0.26f);
		Assert.Equal(1, jumps);
		Host.Touch(600f, 240f);
		Host.Step();
		Assert.Equal(2, jumps);

		// The button at z -7 sits between the camera at z -10 and the controller at z -5, so a
		// touch hits it first.
		Level.Add("button", 5f, 3f, typeof(BoxCollider)).transform.position = new Vector3(5f, 3f, -7f);
		// World (5, 3) maps to (400 + 5 × 48, 240 + 3 × 48) = (640, 384), at 48 pixels per unit
		// around the screen centre.
		Host.Touch(400f + 5f * 48f, 240f + 3f * 48f);
		Host.Step();
		Assert.Equal(2, jumps);
	}

	[Fact]
	public void HeroStillInTheAirCountsAsLanded(){
		Host.Reset();
		GameObject hero = Level.Run();
		Host.Step();
		hero.GetComponent<GuyMove>().enabled = false;
		hero.GetComponent<GuyJumper>().enabled = true;
		// With zero velocity while the jumper is enabled, landing is not yet detected at 0.1 s and
		// has been detected by 0.3 s.
		hero.rigidbody.velocity = Vector3.zero;
		Host.Run(0.1f);
		Assert.False(hero.GetComponent<GuyMove>().enabled);
		Host.Run(0.2f);
		Assert.True(hero.GetComponent<GuyMove>().enabled);
		Assert.False(hero.GetComponent<GuyJumper>().enabled);
	}

	[Fact]
	public void GuyAnimFacesSlowsAndPausesTheClip(){
		Host.Reset();
		GameObject hero = Level.Run();
		Host.Step();
		GuyAnim anim = hero.GetComponent<GuyAnim>();
		Transform body = hero.transform.FindChild("Hero");
		anim.AnimationDirection(GuyMove.GuyWalkDirection.left);
		Assert.Equal(anim.mLeftRotation, body.localRotation);
		// A direction of 0 keeps the current facing.
		anim.AnimationDirection(0f);
		Assert.Equal(anim.mLeftRotation, body.localRotation);
		anim.AnimationDirection(1f);
		Assert.Equal(anim.mRightRotation, body.localRotation);
		anim.SlowAnimation();
		Assert.Equal(0.8f, body.animation[Animations.run].speed);
		anim.PauseGame();
		Assert.Equal(0f, body.animation[Animations.run].speed);
		// Unpausing and playing again return to the slowed speed 0.8, not to 1.75, which only
		// UnslowAnimation restores.
		anim.UnPauseGame();
		anim.PlayAnimation("");
		Assert.Equal(0.8f, body.animation[Animations.run].speed);
		anim.UnslowAnimation();
		Assert.Equal(1.75f, body.animation[Animations.run].speed);
	}
}
