/*
 * Checks that LangText, InfoWindow and LanguageManager pick texts by id and system language, and
 * that only one LanguageManager and one Camera_newGUI remain across level loads.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Languages;
using Xunit;

public class LanguageTests {
	[Fact]
	public void TextsTakeTheSystemLanguageAndUnknownIdsKeepTheirs(){
		Host.Reset();
		GameObject label = Level.Add("label", 0f, 0f, typeof(Text), typeof(TextMesh));
		label.AddComponent<LangText>().id = "pause";
		Level.Base();
		// Base set en-US just before, so the Russian results show the language is read after this
		// line, not when the objects were added.
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		GameObject other = Level.Add("other", 0f, 0f, typeof(Text));
		other.GetComponent<Text>().text = "kept";
		other.AddComponent<LangText>().id = "no such id";
		InfoWindow window = Level.Configured<InfoWindow>("failed", w => { w.type = InfoWindow.Type.failed; w.skin = new GUISkin(); });
		Host.Step();
		window.Show(null, null, null);
		Host.Step();

		Assert.Equal("Пауза", label.GetComponent<Text>().text);
		Assert.Equal("Пауза", label.GetComponent<TextMesh>().text);
		// An id with no text leaves the component's text as it was.
		Assert.Equal("kept", other.GetComponent<Text>().text);
		Assert.Equal("Проигрыш", window.screenName);
	}

	[Fact]
	public void FindTextMissesAnUnknownIdOrLanguage(){
		Host.Reset();
		Level.Base();
		Host.Step();
		LanguageManager languages = LanguageManager.instance;
		Assert.Equal("Pause", languages.FindText("pause", SystemLanguage.English));
		Assert.Null(languages.FindText("pause", SystemLanguage.Unknown));
		Assert.Null(languages.FindText("nothing", SystemLanguage.English));
	}

	[Fact]
	public void SingleInstancesKeepTheFirst(){
		Host.Reset();
		Host.AddLevel("a", () => {
			Level.Add("languages", 0f, 0f, typeof(LanguageManager));
			Level.Add("overlay", 0f, 0f, typeof(Camera_newGUI));
			Level.Add("overlay copy", 0f, 0f, typeof(Camera_newGUI));
		});
		Application.LoadLevel("a");
		Host.Step();
		LanguageManager first = LanguageManager.instance;
		Camera_newGUI overlay = Camera_newGUI.instance;
		// On reload the first LanguageManager remains and the new one is removed, while the old
		// overlay is destroyed and the new level's first copy, named overlay, takes its place.
		Application.LoadLevel("a");
		Host.Step();

		Assert.Same(first, LanguageManager.instance);
		Assert.Single(Object.FindObjectsOfType(typeof(LanguageManager)));
		Assert.Single(Object.FindObjectsOfType(typeof(Camera_newGUI)));
		Assert.True(overlay == null);
		Assert.Equal("overlay", Camera_newGUI.instance.name);
	}
}
