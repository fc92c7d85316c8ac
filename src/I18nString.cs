/*
 * Holds one text in several languages, keyed by language code. In XML, each child element's name
 * is a language and its content is the text for that language. Converting it to string returns the
 * entry for LocaleManager.CurrentLanguage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

[System.Serializable]
public class I18nString : IXmlSerializable {

	private Dictionary<string, string> translatedStrings = new Dictionary<string, string>();
	/// <summary>
	/// Position follows the dictionary's enumeration order, and an index past the count throws.
	/// </summary>
	public string this[int index] { get { 
			return (from x in translatedStrings select x).ToList () [index].Value; } }

	/// <summary>
	/// A missing language yields an empty string; the setter adds the entry or overwrites it.
	/// </summary>
	public string this [string lang] { 
		get { return translatedStrings.ContainsKey(lang) ? translatedStrings[lang] : string.Empty; }
		set { translatedStrings[lang] = value; }
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated language element.
	/// </summary>
	private void AddString(string locale, string text) { translatedStrings.Add(locale, text); }

	// We don't need things such as weird namespaces and stuff
	public XmlSchema GetSchema() { return null; }

	public void ReadXml(XmlReader reader) {
		bool isEmptyElement = reader.IsEmptyElement;

		// This moves past the wrapper's start tag, or past the whole element when it is empty.
		reader.Read();
		if (isEmptyElement)
			return;
		
		while (reader.NodeType != XmlNodeType.EndElement) {
			// Given <en>Hello</en>, this stores ("en", "Hello"); ReadString leaves the reader on
			// </en>, and Read then moves it to the next sibling or to the wrapper's end tag.
			AddString(reader.LocalName, reader.ReadString());
			reader.Read();
		}
		reader.ReadEndElement();
	}

	// Writes all of the values in dictionary to XML file
	public void WriteXml(XmlWriter writer) {
		foreach (KeyValuePair<string, string> kvp in translatedStrings) {
			writer.WriteStartElement(kvp.Key);
			// CDATA keeps markup in the text from being escaped.
			writer.WriteCData(kvp.Value);
			writer.WriteEndElement();
		}
	}

	public static implicit operator string(I18nString src) {
		return src[LocaleManager.CurrentLanguage];
	}
}
