/*
 * Checks what hits and deaths do. An enemy takes a life and knocks the hero back, and timed
 * enemies only hurt while shown. A death by shot or by jelly leads to the failed window, whose
 * buttons exit to the menu or reload the level.
 */
using UnityEngine;
using CalretroEngine;
using Xunit;

public class HitTests {
	[Fact]
	public void EnemyHitCostsALifeAndKnocksTheHeroBack(){
		Host.Reset();
		GameObject hero = Level.Full();
		GameObject enemy = Level.Add("enemy", 3f, 0.5f, typeof(Enemy));
		// Steps, at most 100 times, until the running hero meets the enemy at x 3 and maxHits
		// falls below 3.
		for(int i = 0; i < 100 && hero.GetComponent<GuyHit>().maxHits == 3; i++){
			Host.Step();
		}
		Assert.Equal(2, hero.GetComponent<GuyHit>().maxHits);
		Assert.True(hero.GetComponent<GuyHit>().isBlinking);
		Vector3 v = hero.rigidbody.velocity;
		// The knock-back is 0.2 of jumpSpeed to the left and half of jumpSpeed upward.
		Assert.Equal(-0.2f * GuyJumper.jumpSpeed, v.x, 3);
		Assert.Equal(0.5f * GuyJumper.jumpSpeed, v.y, 1);
		Assert.Equal(GuyMove.GuyWalkDirection.left, hero.GetComponent<GuyMove>().walkDirection);
		Assert.True(hero.transform.FindChild("Hero").animation.IsPlaying(Animations.hitTurn));
		Assert.True(enemy.audio.isPlaying);

		// Touching the enemy again while blinking costs no further life.
		hero.transform.position = enemy.transform.position;
		Host.Run(0.1f);
		Assert.Equal(2, hero.GetComponent<GuyHit>().maxHits);
	}

	[Fact]
	public void EnemyShowsAndHidesAndHitsOnlyWhileShown(){
		Host.Reset();
		GameObject hero = Level.Full();
		Enemy enemy = Level.Configured<Enemy>("enemy", e => {
			e.flipeTimeing = true;
			// With an offset of 0.5 and 1 s active, the enemy is shown at 1.4 s and hidden at 1.6
			// s, and the 1 s sleep brings it back by 2.7 s.
			e.timeActive = 1f;
			e.timeSleep = 1f;
			e.offsetTime = 0.5f;
		});
		enemy.gameObject.AddComponent<Renderer>();
		// At x -10 the enemy is behind the hero, who runs right, so it is only touched when the
		// hero is placed on it.
		enemy.transform.position = new Vector3(-10f, 0.5f, 0f);
		Host.Run(1.4f);
		Assert.True(enemy.renderer.enabled);
		Host.Run(0.2f);
		Assert.False(enemy.renderer.enabled);
		hero.transform.position = enemy.transform.position;
		// A hidden enemy takes no life.
		Host.Run(0.1f);
		Assert.Equal(3, hero.GetComponent<GuyHit>().maxHits);
		Host.Run(1f);
		Assert.True(enemy.renderer.enabled);
		hero.transform.position = enemy.transform.position;
		Host.Run(0.1f);
		Assert.Equal(2, hero.GetComponent<GuyHit>().maxHits);
	}

	[Fact]
	public void ThirdHitDiesByShotAndTheFailedWindowExitsToTheMenu(){
		Host.Reset();
		GameObject hero = null;
		GameObject wall = null;
		Level.Levels(() => {
			hero = Level.Full();
			wall = Level.Add("wall", 50f, 5f, typeof(GlueWall));
			Level.Add("track", 60f, 5f, typeof(Track));
		});
		GuyHit hit = hero.GetComponent<GuyHit>();
		hit.StartToBlink();
		bool hidden = false;
		for(int i = 0; i < 22; i++){
			// Over 22 steps, the renderer stays on for at least the first 13 checks and is off at
			// some step.
			Assert.True(hit.meshRenderer.enabled || i > 12);
			Host.Step();
			hidden |= !hit.meshRenderer.enabled;
		}
		Assert.True(hidden);
		// Blinking lasts beyond 22 steps plus 1.7 s and ends within the next 0.2 s, leaving the
		// renderer on.
		Host.Run(1.7f);
		Assert.True(hit.isBlinking);
		Host.Run(0.2f);
		Assert.False(hit.isBlinking);
		Assert.True(hit.meshRenderer.enabled);
		hit.StartToBlink();
		Host.Run(2.5f);
		float x = hero.transform.position.x;
		// This is the third StartToBlink, and it kills the hero.
		hit.StartToBlink();

		Assert.True(hit.IsDie);
		Assert.True(hero.audio.isPlaying);
		Assert.True(GameObject.FindWithTag(Tags.gameMusic).audio.mute);
		Assert.True(GameObject.FindWithTag(Tags.shotDie).GetComponent<ParticleSystem>().isPlaying);
		Assert.False(wall.audio.enabled);
		Assert.False(((Track[])Object.FindObjectsOfType(typeof(Track)))[0].audio.enabled);
		Assert.False(GameObject.FindWithTag("MainCamera").GetComponent<Camerra>().enabled);
		Assert.False(hit.meshRenderer.enabled);
		// Death by shot moves the hero 100 units left, on top of muting the music and turning off
		// the wall and track sounds and the camera script.
		Assert.Equal(x - 100f, hero.transform.position.x, 3);
		// The failed window appears between 0.9 and 1.1 s after the death, and P does not open the
		// pause window over it.
		Host.Run(0.9f);
		Assert.Null(Level.Shown(Tags.guiFailed));
		Host.Run(0.2f);
		Assert.NotNull(Level.Shown(Tags.guiFailed));
		Host.Press(KeyCode.P);
		Host.Step();
		Assert.Null(Level.Shown(Tags.guiPause));
		// (280, 330) is the exit button, which starts a fade with a texture 1 pixel wide before
		// the menu loads.
		Host.Click(280f, 330f);
		Host.Step();
		Fade fade = GameObject.Find("fadeOut").GetComponent<Fade>();
		Assert.True(fade.color.width == 1 && fade.skin != null);
		Host.Run(1f);
		Assert.Equal("menu_levels", Application.loadedLevelName);
	}

	[Fact]
	public void DieByJellyShowsNoShotAndRetryReloadsTheLevel(){
		Host.Reset();
		GameObject hero = null;
		Level.Levels(() => hero = Level.Full());
		GameObject first = hero;
		AudioClip jelly = new AudioClip();
		hero.GetComponent<GuySound>().soundDieJelly = jelly;
		// Die plays soundDieJelly when it is set and leaves the shot particles off.
		hero.GetComponent<GuyHit>().Die();
		Assert.Same(jelly, hero.audio.clip);
		Assert.False(GameObject.FindWithTag(Tags.shotDie).GetComponent<ParticleSystem>().isPlaying);
		Host.Run(1.1f);
		// (400, 330) is the failed window's middle button, which reloads 1_level_1.
		Host.Click(400f, 330f);
		Host.Run(1f);
		Assert.Equal("1_level_1", Application.loadedLevelName);
		// The build action ran again and stored the new hero, while the first one was destroyed.
		Assert.True(first == null);
		Assert.NotNull(hero);
	}
}
