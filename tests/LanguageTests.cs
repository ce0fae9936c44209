using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Calretro.Game.Languages;
using Xunit;

public class LanguageTests {
	[Fact]
	public void TextsTakeTheSystemLanguageAndUnknownIdsKeepTheirs(){
		Host.Reset();
		Level.Base();
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		GameObject label = Level.Add("label", 0f, 0f, typeof(Text), typeof(TextMesh));
		label.AddComponent<LangText>().id = "pause";
		GameObject other = Level.Add("other", 0f, 0f, typeof(Text));
		other.GetComponent<Text>().text = "kept";
		other.AddComponent<LangText>().id = "no such id";
		InfoWindow window = Level.Configured<InfoWindow>("failed", w => { w.type = InfoWindow.Type.failed; w.skin = new GUISkin(); });
		Host.Step();
		window.Show(null, null, null);
		Host.Step();

		Assert.Equal("Пауза", label.GetComponent<Text>().text);
		Assert.Equal("Пауза", label.GetComponent<TextMesh>().text);
		Assert.Equal("kept", other.GetComponent<Text>().text);
		Assert.Equal("Проигрыш", window.screenName);
	}
}
