using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HeroTests {
	[Fact]
	public void HeroRunsJumpsOnTheRightHalfAndTurnsOnTheLeft(){
		Host.Reset();
		StringWriter console = new StringWriter();
		Console.SetOut(console);
		GameObject hero = Level.Run();
		Animation anim = hero.transform.FindChild("Hero").animation;
		Host.Run(1f);
		float x = hero.transform.position.x;
		Assert.InRange(x, 4f, 5.2f);
		Assert.True(anim.IsPlaying(Animations.run));

		Host.Touch(600f, 240f);
		Host.Run(0.2f);
		Assert.True(hero.transform.position.y > 1.5f);
		Assert.True(anim.IsPlaying(Animations.jump));
		Assert.True(hero.GetComponent<GuyJumper>().enabled);
		Host.Run(2f);
		Assert.True(hero.GetComponent<GuyMove>().enabled);
		Assert.InRange(hero.transform.position.y, 0.45f, 0.55f);
		Assert.True(anim.IsPlaying(Animations.run));

		x = hero.transform.position.x;
		Host.Touch(200f, 240f);
		Host.Run(1f);
		Assert.Equal(GuyMove.GuyWalkDirection.left, hero.GetComponent<GuyMove>().walkDirection);
		Assert.True(hero.transform.position.x < x - 4f);
		Assert.DoesNotContain("has no receiver", console.ToString());
		Console.Out.Flush();
	}
}
