/*
 * Root element of the languages XML, holding the keyword elements that LanguageManager searches.
 */
using System.Xml; 
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Calretro.Game.Languages.XML{
[XmlRoot("languages")]
public class Languages {
	[XmlElement("keyword")]
	public List<Keyword> keywords;
}
}
