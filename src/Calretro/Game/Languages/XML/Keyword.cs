/*
 * XML mapping for one keyword: its id attribute and every translation child element, read by
 * LanguageManager's deserializer.
 */
using System.Xml; 
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace Calretro.Game.Languages.XML{
public class Keyword {
	[XmlAttribute("id")]
	public	string id;

	[XmlElement("translation")]
	public	List<Translation> translations;
}
}
