/*
 * Tests world behaviour: moving platforms and their tracks, line and pendulum movers, one-way
 * invisible ground, scripted trigger switches, audio fades, delayed starts and level loaders. Each
 * test calls Host.Reset first, builds a scene with Level helpers, then advances time with
 * Host.Step or Host.Run and checks transforms, flags and playback state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Trigger;
using Xunit;

public class WorldTests {
	[Fact]
	public void MovingPlatCarriesTheHeroOnItsTrackUntilHeLeaves(){
		Host.Reset();
		Level.Base();
		Level.Floor(0f, -5f, 40f);
		GameObject plat = Level.Add("plat", 0f, 0f, typeof(MovingPlat));
		(plat.collider as BoxCollider).size = new Vector3(3f, 0.5f, 1f);
		GameObject track = Level.Add("track", 0f, 1.5f, typeof(TrackDirection));
		(track.collider as BoxCollider).size = new Vector3(3f, 2.5f, 1f);
		track.transform.parent = plat.transform;
		// The hero starts on the platform, inside the track box parented to it, so within 0.1 s he
		// becomes a child of the platform and the track reports him on it.
		GameObject hero = Level.Hero(-1.2f, 0.8f);
		Host.Run(0.1f);
		Assert.Same(plat.transform, hero.transform.parent);
		Assert.True(track.GetComponent<TrackDirection>().guyIsOnTrack);
		Host.Run(1f);
		Assert.True(hero.transform.parent == null);
		Assert.False(track.GetComponent<TrackDirection>().guyIsOnTrack);
	}

	/// <summary>
	/// Passes when the vectors are within 0.05 of each other; otherwise the failure message shows
	/// both.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual){
		Assert.True((expected - actual).magnitude < 0.05f, expected + " " + actual);
	}

	[Fact]
	public void MoversFollowTheirPathsAndStopOnPause(){
		Host.Reset();
		LineMover line = Level.Configured<LineMover>("line", m => {
			m.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			m.speed = 1f;
			m.dystans = 2f;
			m.lineMove = true;
		});
		LineMover wave = Level.Configured<LineMover>("wave", m => {
			m.direct = LineMover.DirectMove.both;
			m.speed = 90f;
			m.dystans = 2f;
		});
		GameObject swing = Level.Configured<Pendulum>("swing", p => p.angle = 30f).gameObject;
		Level.Add("bob", 1f, 0f).transform.parent = swing.transform;
		GameObject turn = Level.Configured<Pendulum>("turn", p => {
			p.rotation = true;
			p.angle = 90f;
		}).gameObject;
		Level.Add("bob", 1f, 0f).transform.parent = turn.transform;
		PendulumTransformRot self = Level.Configured<PendulumTransformRot>("self", p => p.angle = 30f);
		Host.Run(1f);

		// After 1 s the line mover is near x 2 and after 2 s back near 0, so it moves out and
		// returns over two seconds.
		Assert.InRange(line.transform.position.x, 1.9f, 2.1f);
		// The wave mover, with DirectMove.both, is near (1,1) after 1 s and near (2,2) after 2 s.
		Near(new Vector3(1f, 1f, 0f), wave.transform.position);
		// A 30 degree pendulum puts its bob, one unit out, at the unit vector rotated 30 degrees;
		// with rotation on and 90 degrees, the bob ends straight up.
		Near(Quaternion.Euler(0f, 0f, 30f) * Vector3.right, swing.transform.FindChild("bob").position);
		Near(Vector3.up, turn.transform.FindChild("bob").position);
		Near(Quaternion.Euler(0f, 0f, 30f) * Vector3.right, self.transform.rotation * Vector3.right);
		Host.Run(1f);
		Assert.InRange(line.transform.position.x, -0.1f, 0.1f);
		Near(new Vector3(2f, 2f, 0f), wave.transform.position);
		foreach(LineMover m in new LineMover[] { line, wave }){
			m.PauseGame();
		}
		// While paused, both movers hold the positions they had after 2 s.
		Host.Run(1f);
		Near(new Vector3(2f, 2f, 0f), wave.transform.position);
		Assert.InRange(line.transform.position.x, -0.1f, 0.1f);
		line.UnPauseGame();
		// Only the line mover is unpaused; one 1.5 s step plus 0.5 s of frames brings it near x
		// -2.
		Host.Step(1.5f);
		Host.Run(0.5f);
		Assert.InRange(line.transform.position.x, -2.1f, -1.9f);
	}

	[Fact]
	public void InvisibleGroundIsPassableFromBelowAndSolidFromAbove(){
		Host.Reset();
		GameObject hero = Level.Run();
		GameObject ground = Level.Add("ground", 2f, 1.5f, typeof(InvisibleGround));
		(ground.collider as BoxCollider).size = new Vector3(30f, 0.2f, 1f);
		Host.Step();
		// Ground above the hero starts as a trigger, so he can jump up through it.
		Assert.True(ground.collider.isTrigger);
		Host.Touch(600f, 240f);
		Host.Run(2f);
		Assert.False(ground.collider.isTrigger);
		// Once the hero is above it, the ground turns solid and holds him between y 2.05 and 2.15.
		Assert.InRange(hero.transform.position.y, 2.05f, 2.15f);

		// With the hero parented to another object, the ground turns back into a trigger;
		// unparented and placed above it, the ground is solid again.
		hero.transform.parent = Level.Add("ride", 0f, 5f).transform;
		Host.Step();
		Assert.True(ground.collider.isTrigger);
		hero.transform.parent = null;
		hero.transform.position = new Vector3(2f, 3f, 0f);
		Host.Step();
		Assert.False(ground.collider.isTrigger);
		// Placed below the ground, the hero jumps, and within 0.04 s the ground is a trigger
		// again.
		hero.transform.position = new Vector3(2f, 0.5f, 0f);
		Host.Touch(600f, 240f);
		Host.Run(0.04f);
		Assert.True(ground.collider.isTrigger);
	}

	/// <summary>
	/// Lets the test drive the trigger through the `inside` flag instead of a unit touching it.
	/// </summary>
	class Switcher : FxTriggerBase {
		public bool inside;

		/// <summary>
		/// Each frame copies `inside` to isInside, and the first frame it is true while Switch is
		/// false sets Switch and starts ActivateSwitcher once.
		/// </summary>
		protected override IEnumerator SearchUnit(){
			while(true){
				isInside = inside;
				if(inside && !Switch){
					Switch = true;
					StartCoroutine(ActivateSwitcher());
				}
				yield return null;
			}
		}
	}

	[Fact]
	public void TriggerSwitchRunsItsActionsOnAndOff(){
		Host.Reset();
		GameObject script = Level.Add("script", 0f, 0f, typeof(ScrewCount));
		script.GetComponent<ScrewCount>().enabled = false;
		GameObject thing = Level.Add("thing", 0f, 0f);
		GameObject anim = Level.Add("anim", 0f, 0f, typeof(Animation));
		GameObject sound = Level.Add("sound", 0f, 0f, typeof(AudioSource));
		GameObject later = Level.Add("later", 0f, 0f);
		// Five actions: a default entry on a disabled script, a turn-off, an animation delayed 0.5
		// s, an audio source, and a GameObject delayed 1.5 s.
		Switcher s = Level.Configured<Switcher>("switch", t => t.actives = new FxTriggerBase.ActionObject[] {
			new FxTriggerBase.ActionObject { target = script },
			new FxTriggerBase.ActionObject { component = FxTriggerBase.ComponentType.GameObject, action = FxTriggerBase.ActionType.turnOff, target = thing },
			new FxTriggerBase.ActionObject { component = FxTriggerBase.ComponentType.Animation, target = anim, turnAfterTime = 0.5f },
			new FxTriggerBase.ActionObject { component = FxTriggerBase.ComponentType.Audio, target = sound },
			new FxTriggerBase.ActionObject { component = FxTriggerBase.ComponentType.GameObject, target = later, turnAfterTime = 1.5f },
		});
		GameObject on = Level.Add("on", 0f, 0f), off = Level.Add("off", 0f, 0f);
		on.transform.parent = s.transform;
		off.transform.parent = s.transform;
		Host.Step();
		// The "on" and "off" children show the switch state; "on" is inactive before anything
		// enters.
		Assert.False(on.activeSelf);
		s.inside = true;
		Host.Run(0.3f);
		Assert.True(script.GetComponent<ScrewCount>().enabled);
		Assert.False(thing.activeSelf);
		// At 0.3 s the animation is still waiting for its 0.5 s delay; by 0.6 s it plays.
		Assert.False(anim.animation.isPlaying);
		Assert.True(sound.audio.isPlaying);
		Assert.True(on.activeSelf && !off.activeSelf);
		Host.Run(0.3f);
		Assert.True(anim.animation.isPlaying);

		// After leaving, "on" is still active at 0.1 s; by 0.4 s every action is reversed and only
		// "off" is active.
		s.inside = false;
		Host.Run(0.1f);
		Assert.True(on.activeSelf);
		Host.Run(0.3f);
		Assert.False(script.GetComponent<ScrewCount>().enabled);
		Assert.True(thing.activeSelf);
		Assert.False(anim.animation.isPlaying);
		Assert.False(sound.audio.isPlaying);
		Assert.True(off.activeSelf && !on.activeSelf);
		Host.Run(1f);
		Assert.False(later.activeSelf);
	}

	[Fact]
	public void FadesRunTheirCourseAndStopOnce(){
		Host.Reset();
		AudioSource music = Level.Add("music", 0f, 0f, typeof(AudioSource)).audio;
		// The fades act on the AudioSource tagged as game music.
		music.tag = Tags.gameMusic;
		int stopsIn = 0, stopsOut = 0;
		Fade fadeIn = Level.Configured<Fade>("in", f => {
			f.offsetStartTime = 0.5f;
			f.time = 1f;
			f.eventStop += x => stopsIn++;
		});
		// During the 0.5 s offset the music already plays at volume 0; halfway through the 1 s
		// fade it is near 0.5.
		Host.Run(0.5f);
		Assert.Equal(0f, music.volume);
		Assert.True(music.isPlaying);
		Host.Run(0.5f);
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Host.Run(0.6f);
		Assert.Equal(1, stopsIn);
		// By 1.6 s the stop event has fired exactly once and the fade object is destroyed.
		Assert.True(fadeIn == null);

		Level.Configured<Fade>("out", f => {
			f.fadeDirection = Fade.FadeDirection.fadeOut;
			f.offsetStartTime = 0f;
			f.time = 0.5f;
			f.eventStop += x => stopsOut++;
		});
		Host.Run(0.3f);
		// From full volume, a 0.5 s fade out is between 0.4 and 0.6 after 0.3 s and at 0 later,
		// with one stop event.
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Host.Run(1f);
		Assert.Equal(0f, music.volume);
		Assert.Equal(1, stopsOut);
	}

	[Fact]
	public void DelayedStartsWaitAndRespectTheirSwitches(){
		Host.Reset();
		GameObject anim = Level.Add("anim", 0f, 0f, typeof(Animation));
		anim.animation.playAutomatically = false;
		anim.AddComponent<AnimatorOffsetPlay>().offsetTime = 0.5f;
		Level.Add("auto", 0f, 0f, typeof(Animation), typeof(AnimatorOffsetPlay));
		GameObject sound = Level.Add("sound", 0f, 0f, typeof(AudioSource));
		sound.AddComponent<DelaySoundPlay>().delayTime = 0.5f;
		// With 0.5 s offsets, neither the animation nor the sound plays at 0.4 s, but both play by
		// 2.4 s.
		Host.Run(0.4f);
		Assert.False(anim.animation.isPlaying || sound.audio.isPlaying);
		Host.Run(2f);
		Assert.True(anim.animation.isPlaying && sound.audio.isPlaying);
		// The "auto" animation gets no offsetTime set and is not playing after 2.4 s.
		Assert.False(GameObject.Find("auto").animation.isPlaying);

		// With the sound preference set to 0, a DelaySoundPlay source stays silent.
		PlayerPrefs.SetInt(ButtonSound.SOUND_PREFF_KEY, 0);
		GameObject silent = Level.Add("silent", 0f, 0f, typeof(AudioSource), typeof(DelaySoundPlay));
		Host.Run(1f);
		Assert.False(silent.audio.isPlaying);
	}

	[Fact]
	public void LoadersLoadTheirLevels(){
		Host.Reset();
		Host.AddLevel("loader", () => {
			Level.Add("load", 0f, 0f, typeof(Load));
			Level.Add("level loader", 0f, 0f, typeof(LevelLoader));
		});
		Host.AddLevel("menu_main", () => Level.Add("menu", 0f, 0f));
		Host.AddLevel("2_level_3", () => Level.Add("number", 0f, 0f, typeof(Text), typeof(LevelNumberGui)));
		Application.LoadLevel("loader");
		Host.Step();
		Host.Press(KeyCode.A);
		Host.Step();
		// After a key press the next frame draws "% 0", and the objects of 2_level_3 exist while
		// the loaded level name is still "loader".
		Assert.Contains("% 0", Host.Drawn);
		Host.Step();
		Assert.NotNull(GameObject.Find("number"));
		Assert.Equal("loader", Application.loadedLevelName);

		// After 2 s the menu is the loaded level and the "load" object remains; 1.1 s later it is
		// gone while "level loader" stays.
		Host.Run(2f);
		Assert.Equal("menu_main", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("load"));
		Host.Run(1.1f);
		Assert.Null(GameObject.Find("load"));
		Assert.NotNull(GameObject.Find("level loader"));
		Application.LoadLevel("2_level_3");
		Host.Run(0.04f);
		// LevelNumberGui shows "2 - 3" for the level named 2_level_3.
		Assert.Equal("2 - 3", GameObject.Find("number").GetComponent<Text>().text);
	}
}
