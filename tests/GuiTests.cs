/*
 * Drives the pause, HUD, exit and info windows through Host key presses, clicks and time steps, in
 * levels built with Level.Levels or Level.Full. Clicks use the button layout of Level.Window: exit
 * at (280, 330), continue at (400, 330) and reply at (520, 330).
 */
using UnityEngine;
using Xunit;

public class GuiTests {
	[Fact]
	public void PauseWaitsThenStopsEverythingUntilResume(){
		Host.Reset();
		GameObject hero = null;
		LineMover mover = null;
		Level.Levels(() => {
			hero = Level.Full();
			mover = Level.Configured<LineMover>("mover", m => {
				m.speed = 1f;
				m.dystans = 2f;
				m.lineMove = true;
			});
		});
		// Pressing P right after loading must not open the pause window.
		Host.Press(KeyCode.P);
		Host.Step();
		Assert.Null(Level.Shown(Tags.guiPause));
		Host.Run(4.2f);
		// The screw is a trigger without gravity 1.45 above the hero, and it must be gone after
		// the game resumes.
		GameObject screw = Level.Add("screw", hero.transform.position.x, hero.transform.position.y + 1.45f, typeof(Screw));
		screw.collider.isTrigger = true;
		screw.rigidbody.useGravity = false;
		Host.Run(0.04f);
		Host.Press(KeyCode.Escape);
		Host.Step();

		Assert.NotNull(Level.Shown(Tags.guiPause));
		Assert.True(GameObject.FindWithTag(Tags.gameMusic).audio.mute);
		Assert.False(mover.enabled);
		Vector3 p = hero.transform.position;
		Vector3 s = screw.transform.position;
		// Half a second in pause must move neither the hero nor the screw.
		Host.Run(0.5f);
		Assert.Equal(p, hero.transform.position);
		Assert.Equal(s, screw.transform.position);
		// (400, 330) is the continue button of Level.Window.
		Host.Click(400f, 330f);
		Host.Run(0.5f);
		Assert.Null(Level.Shown(Tags.guiPause));
		Assert.False(GameObject.FindWithTag(Tags.gameMusic).audio.mute);
		Assert.True(mover.enabled);
		// After resuming, the hero covers more than 2 units in 0.5 s and the screw has been
		// destroyed, which Unity's == null reports.
		Assert.True(hero.transform.position.x > p.x + 2f);
		Assert.True(screw == null);
		// Once the level is finished, pressing P again opens no pause.
		hero.GetComponent<GuyHit>().NextLevel();
		Host.Press(KeyCode.P);
		Host.Step();
		Assert.Null(Level.Shown(Tags.guiPause));
	}

	[Fact]
	public void HudShowsLivesAndScrewsScaledAndItsPauseButtonReplies(){
		Host.Reset();
		GameObject hero = null;
		Level.Levels(() => hero = Level.Full());
		GameObject first = hero;
		Host.Step();
		// The life icon is followed by three dots, then the screw icon, the count 0 and the pause
		// button.
		Assert.Equal(new string[] { "life", "dot", "dot", "dot", "screw", "0", "[pause]" }, Host.Drawn.GetRange(0, 7));
		Host.Run(4.2f);
		// At 1600 by 960 the HUD doubles, so the pause button at (394, 30) is clicked at (788,
		// 60).
		Screen.SetResolution(1600, 960, false);
		Host.Click(394f * 2f, 30f * 2f);
		Host.Step();
		Assert.NotNull(Level.Shown(Tags.guiPause));
		Host.Click(400f * 2f, 330f * 2f);
		Host.Step();
		Assert.Null(Level.Shown(Tags.guiPause));

		Screen.SetResolution(480, 800, false);
		// The factor follows the height over 480, so 800 / 480 ≈ 1.67 puts the pause button at
		// about (657, 50) and reply at about (867, 550).
		float scale = 800f / 480f;
		Host.Click(394f * scale, 30f * scale);
		Host.Step();
		Assert.NotNull(Level.Shown(Tags.guiPause));
		Host.Click(520f * scale, 330f * scale);
		Host.Run(1f);
		// Reply reloads 1_level_1, which destroys the first hero.
		Assert.Equal("1_level_1", Application.loadedLevelName);
		Assert.True(first == null);
	}

	[Fact]
	public void ExitSavesShowsTheContinueWindowAndContinueLoadsTheNextLevel(){
		Host.Reset();
		GameObject hero = null;
		Level.Levels(() => {
			hero = Level.Full();
			// A count of 4 is the total shown later as 0 / 4, since no screw was collected.
			Level.Add("screw count", 0f, -20f, typeof(ScrewCount)).GetComponent<ScrewCount>().count = 4;
			Level.Add("exit", 3f, 0.5f, typeof(BoxCollider), typeof(Exiter));
		});
		// The hero reaches the exit at x 3 within 0.6 s, is then moved beyond x -90, and 2 is
		// stored under the unlock key for 1_level.
		Host.Run(0.6f);
		Assert.True(GameObject.FindWithTag(Tags.gameMusic).audio.mute);
		Assert.DoesNotContain("life", Host.Drawn);
		Assert.Equal(2, PlayerPrefs.GetInt(ZoneGroup.buttonUnlocked + "1_level"));
		Assert.True(hero.transform.position.x < -90f);
		Assert.True(PlayerPrefs.GetFloat(TimeAtack.BEST_TIME_PREFF_KEY) > 0f);
		Host.Run(0.5f);
		Assert.NotNull(Level.Shown(Tags.guiContinue));
		Assert.Contains("0 / 4", Host.Drawn);
		Assert.True(Camera_newGUI.instance.isShow);
		// The first continue click hides the overlay but leaves 1_level_1 loaded, and only the
		// second click loads 1_level_2.
		Host.Click(400f, 330f);
		Host.Run(0.8f);
		Assert.Equal("1_level_1", Application.loadedLevelName);
		Assert.False(Camera_newGUI.instance.isShow);
		Host.Click(400f, 330f);
		Host.Run(1f);
		Assert.Equal("1_level_2", Application.loadedLevelName);
	}

	[Fact]
	public void TimeWaitsStopsOnPauseAndWindowsAndKeepsTheBestTime(){
		Host.Reset();
		Level.Full();
		TimeAtack time = GameObject.FindWithTag(Tags.guiTimeAtack).GetComponent<TimeAtack>();
		// The clock starts after a 1 s wait and reads 00:01 at 2.8 s. The saved best of 1.7 to 1.9
		// is 2.8 - 1 = 1.8 s, with the paused second and the second under the window not counted.
		time.startWaitTime = 1f;
		Host.Run(1.8f);
		Assert.Contains("00:00", Host.Drawn);
		Host.Run(1f);
		Assert.Contains("00:01", Host.Drawn);
		time.PauseGame();
		Host.Run(1f);
		Assert.Contains("00:01", Host.Drawn);
		time.UnPauseGame();
		GameObject.FindWithTag(Tags.guiFailed).GetComponent<InfoWindow>().Show(null, null, null);
		Host.Run(1f);
		Assert.Contains("00:01", Host.Drawn);
		time.NextLevel();
		float best = PlayerPrefs.GetFloat(TimeAtack.BEST_TIME_PREFF_KEY);
		Assert.InRange(best, 1.7f, 1.9f);

		// A second timer run for 2 s must leave the stored best unchanged.
		TimeAtack slower = Level.Add("slower", 0f, 0f, typeof(TimeAtack)).GetComponent<TimeAtack>();
		Host.Run(2f);
		slower.NextLevel();
		Assert.Equal(best, PlayerPrefs.GetFloat(TimeAtack.BEST_TIME_PREFF_KEY));
	}

	[Fact]
	public void WindowsShowTheBannerAndExitAsksForAnInterstitial(){
		Host.Reset();
		Level.Full();
		Host.Step();
		int asked = AdmobStarter.Instance.interstitialCount;
		// Showing the failed window also shows the banner.
		GameObject.FindWithTag(Tags.guiFailed).GetComponent<InfoWindow>().Show(null, w => w.Hide(), null);
		Assert.True(AdmobStarter.Instance.isBannerShown);
		// While the failed window is up, showing the pause window must leave it hidden.
		GameObject.FindWithTag(Tags.guiPause).GetComponent<InfoWindow>().Show(null, null, null);
		Host.Step();
		Assert.Null(Level.Shown(Tags.guiPause));
		// The exit button at (280, 330) hides the banner and asks for exactly one interstitial.
		Host.Click(280f, 330f);
		Host.Step();
		Assert.False(AdmobStarter.Instance.isBannerShown);
		Assert.Equal(asked + 1, AdmobStarter.Instance.interstitialCount);
	}
}
