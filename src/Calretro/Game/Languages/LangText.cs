/*
 * Sets the text of a UI Text or TextMesh on the same object to the translation for id in the
 * system language, looked up through the LanguageManager singleton.
 */
using UnityEngine;

using UnityEngine.UI;

namespace Calretro.Game.Languages{
public class LangText : MonoBehaviour {

	public string id;
	private Text txtCanvas;
	private TextMesh txtMesh;
	
	// Use this for initialization
	public void Start () {
		txtCanvas = GetComponent<Text>();
		txtMesh = GetComponent<TextMesh>();

		string t = SingleDontDestroy<LanguageManager>.
								instance.FindText(id, Application.systemLanguage);
			
		// A missing translation comes back as null, so the text already set in the editor stays.
		if(txtCanvas != null){
			txtCanvas.text = t != null ? t : txtCanvas.text;
		}

		if(txtMesh != null){
			txtMesh.text = t != null ? t : txtMesh.text;
		}
	}
}
}
