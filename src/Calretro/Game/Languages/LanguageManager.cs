/*
 * Loads the Languages XML resource into memory at Awake and answers lookups by keyword id and
 * language, returning null when the keyword or its translation is missing.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Calretro.Game.Languages.XML;

namespace Calretro.Game.Languages{
public class LanguageManager : SingleDontDestroy<LanguageManager> {

	private Calretro.Game.Languages.XML.Languages langs;

	
	// Loads in Awake, so texts whose Start runs first still find the translations.
	public override void Awake () {
		base.Awake();
		// Resources.Load returns null when no TextAsset named Languages exists under a Resources
		// folder.
		TextAsset xmlasset = (TextAsset)Resources.Load("Languages", 
													   typeof(TextAsset));
		
		XmlSerializer xmlserializer = new XmlSerializer(
										typeof(Calretro.Game.Languages.XML.Languages));
		TextReader textReader = new StringReader(xmlasset.text);

		langs = xmlserializer.Deserialize(textReader) as 
				Calretro.Game.Languages.XML.Languages;
	}
	
	public	string FindText(string id, SystemLanguage lang){
		// Linear search; with duplicate ids or duplicate languages, the first match wins.
		Keyword k = langs.keywords.Find(x => x.id == id);
		if(k != null){
			Translation t = k.translations.Find(y => y.lang == lang);
			return t != null ? t.value : null;
		}

		return null;
	}
}
}
