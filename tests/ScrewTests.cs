/*
 * Tests screw pickup and the saving of screw results. The first test places a screw ahead of a
 * running hero and checks that it stays put, homes in, is destroyed and counted, and triggers
 * sound, particles and a drawn count. The other two call WindowScew.SaveScrewStatus after a second
 * of play and read back PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class ScrewTests {
	/// <summary>
	/// Makes the screw a trigger with gravity off, so it holds x 4 until it starts homing, as the
	/// check after 0.3 s expects.
	/// </summary>
	static GameObject Screw(float x){
		GameObject screw = Level.Add("screw", x, 0.5f, typeof(Screw));
		screw.collider.isTrigger = true;
		screw.rigidbody.useGravity = false;
		return screw;
	}

	[Fact]
	public void ScrewHomesInAndIsCountedOnPickUp(){
		Host.Reset();
		GameObject hero = Level.Full();
		Level.Add("screw count", 0f, -20f, typeof(ScrewCount));
		GameObject screw = Screw(4f);
		AudioClip collect = new AudioClip();
		hero.GetComponent<GuySound>().soundCollect = collect;
		Host.Step();
		// After one step nothing has been picked up yet, so the static count is 0.
		Assert.Equal(0, global::Screw.screwCount);
		Host.Run(0.3f);
		Assert.Equal(4f, screw.transform.position.x);
		bool homing = false;
		// The `&& screw` test uses Unity's object truthiness, so the loop ends once the screw is
		// destroyed, within at most 20 steps.
		for(int i = 0; i < 20 && screw; i++){
			homing |= screw.rigidbody.velocity.x < 0f;
			Host.Step();
		}
		Assert.True(homing);

		Assert.True(screw == null);
		Assert.Equal(1, global::Screw.screwCount);
		Assert.Same(collect, hero.audio.clip);
		Assert.True(hero.audio.isPlaying);
		Assert.True(GameObject.Find("ParticleGuyScrew(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Assert.Contains("1", Host.Drawn);
	}

	[Fact]
	public void SaveScrewStatusStoresTheLevelTheZoneAndTheNextLevel(){
		Host.Reset();
		WindowScew window = null;
		Host.AddLevel("2_level_3", () => {
			Level.Run();
			Screw(1f);
			Screw(1.5f);
			// A count of 5 and two placed screws give the stored string "5-2" checked below.
			Level.Add("screw count", 0f, -20f, typeof(ScrewCount)).GetComponent<ScrewCount>().count = 5;
			window = Level.Configured<WindowScew>("window", w => {
				w.endLevel = true;
				w.nextSceneName = "3_level_1";
				w.nextZongeGroup = 3;
			});
		});
		Application.LoadLevel("2_level_3");
		Host.Run(1f);
		window.SaveScrewStatus();

		Assert.Equal("5-2", PlayerPrefs.GetString("2_level_3"));
		Assert.Equal(2, WindowScew.GetScrewStatus("2_level_3"));
		Assert.Equal(new string[] { "5", "2" }, WindowScew.GetScrewStatusAll("2_level_3"));
		Assert.Equal(4, PlayerPrefs.GetInt(ZoneGroup.buttonUnlocked + "2_level"));
		Assert.Equal(3, PlayerPrefs.GetInt(ZoneMover.lastZoneSelected));
		Assert.Equal(1, PlayerPrefs.GetInt(ZoneGroup.buttonUnlocked + "3_level_1"));
	}

	[Fact]
	public void SaveScrewStatusKeepsBetterEntries(){
		Host.Reset();
		// With nothing saved for a level, GetScrewStatus returns 0.
		Assert.Equal(0, WindowScew.GetScrewStatus("1_level_1"));
		PlayerPrefs.SetString("1_level_1", "5-3");
		PlayerPrefs.SetInt(ZoneGroup.buttonUnlocked + "1_level", 7);
		PlayerPrefs.SetInt(ZoneGroup.buttonUnlocked + "1_level_2", 2);
		WindowScew window = null;
		Level.Levels(() => {
			Level.Run();
			Screw(1f);
			window = Level.Configured<WindowScew>("window", w => {
				w.endLevel = true;
				w.nextSceneName = "1_level_2";
			});
		});
		Host.Run(1f);
		window.SaveScrewStatus();

		// The stored "5-3" and unlock value 7 are expected to survive a run that placed only one
		// screw.
		Assert.Equal("5-3", PlayerPrefs.GetString("1_level_1"));
		Assert.Equal(7, PlayerPrefs.GetInt(ZoneGroup.buttonUnlocked + "1_level"));
		Assert.Equal(2, PlayerPrefs.GetInt(ZoneGroup.buttonUnlocked + "1_level_2"));
	}
}
