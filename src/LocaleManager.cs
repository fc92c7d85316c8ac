/*
 * Static store of localized texts and the current language, with events that tell listeners when
 * texts load or the language changes. Loading deserializes a LocaleData. While each TextGroupData
 * is read, it registers its texts in the shared texts dictionary under "groupId_textId", so
 * GetText works only after a load. Each load sets the current language to the default. Only in
 * play mode does it set Loaded and raise OnTextLoaded and then OnLanguageChanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class LocaleManager {

	public delegate void TextLoadedHandler();
	public static event TextLoadedHandler OnTextLoaded;

	public delegate void LanguageChangedHandler();
	public static event LanguageChangedHandler OnLanguageChanged;

	static bool loaded = false;
	public static bool Loaded { get { return loaded; } }

	static LocaleData data;
	/// <summary>
	/// These accessors need a prior load, because data starts out null.
	/// </summary>
	public static LocaleData.TextGroupData[] TextGroups { get { return data.TextGroups; } }

  private static Dictionary<string, I18nString> texts = new Dictionary<string, I18nString>();

  public static string[] TextKeys { get { return texts.Keys.ToArray(); } }
  public static string[] AvailableLanguages { get { return data.AvailableLanguages; } }
  public static string DefaultLanguage { get { return data.DefaultLanguage; } }
  public static string CurrentLanguage { 
    get { return data.CurrentLanguage; } 
    set {
      // The match is exact; with {"en","de"} available, "fr" logs an error and changes nothing,
      // while setting the current language again still raises the event.
      if (data.AvailableLanguages.FirstOrDefault(l => l == value) == null) {
        Debug.LogError("Language '" + value + "' not found in available languages");
      } else {
        data.CurrentLanguage = value;
        if (OnLanguageChanged != null) {
          OnLanguageChanged();
        }
      }
    }
  }

	/// <summary>
	/// All subscribers are dropped as well, so components that subscribed in Awake stop getting
	/// updates. Without a Reset, a second load keeps the first entry for each key.
	/// </summary>
	public static void Reset() {
		loaded = false;
		data = null;
		texts.Clear();
		OnTextLoaded = null;
		OnLanguageChanged = null;
	}

	public static void Load() {
    Load(Config.GetDefaultDataPath(true) + "/xml/texts.xml");
	}

	public static void Load(string wwwPath) {
		Load(ObjectXMLSerializer<LocaleData>.Load(
			wwwPath.Replace("file://", string.Empty), ObjectXMLSerializer<LocaleData>.SerializedFormat.Document));
	}

	public static void LoadFromResources(string path = "xml/texts") {
		// The path is relative to a Resources folder and has no file extension.
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		Load(ObjectXMLSerializer<LocaleData>.Load(new MemoryStream(textAsset.bytes)));
	}

  /// <summary>
  /// By the time this runs, deserialization has already filled texts through TextGroupData.ReadXml.
  /// </summary>
  private static void Load(LocaleData data) {
    LocaleManager.data = data;
    data.CurrentLanguage = data.DefaultLanguage;

    // Outside play mode only data is stored: Loaded stays false and no event fires.
    if (Application.isPlaying) {
			loaded = true;
      if (OnTextLoaded != null) {
        OnTextLoaded();
      }
      if (OnLanguageChanged != null) {
        OnLanguageChanged();
      }
    }
  }

	private static void download_OnXmlCompleted(XmlDownload sender, XmlDocument doc) {
		// The XML is deserialized from the sender's raw bytes rather than from the parsed document
		// passed in.
		data = ObjectXMLSerializer<LocaleData>.Load(new MemoryStream(sender.Bytes));
		data.CurrentLanguage = data.DefaultLanguage;

		if (Application.isPlaying) {
			loaded = true;
			if (OnTextLoaded != null) {
				OnTextLoaded();
			}
			if (OnLanguageChanged != null) {
				OnLanguageChanged();
			}
		}
	}

  /// <summary>
  /// Keys have the form "group_text", so text "product" in group "app" is found as "app_product"; a
  /// miss logs an error and returns null.
  /// </summary>
  public static I18nString GetText(string id) {
    if (texts.ContainsKey(id)) {
      return texts[id];
    } else {
      Debug.LogError("Text with ID: '" + id + "' not found.");
      return null;
    }
  }
  
  [System.Serializable]
  [XmlRoot("config", Namespace = "")]
  public class LocaleData {
    [XmlElement("default_language")]
    public string DefaultLanguage {
      get { return defaultLanguage; }
      set { defaultLanguage = value; }
    }
    string defaultLanguage;

    /// <summary>
    /// Every load overwrites this with DefaultLanguage, whatever the XML holds.
    /// </summary>
    public string CurrentLanguage {
      get { return currentLanguage; }
      set { currentLanguage = value; }
    }
    string currentLanguage;

    [XmlArray("available_languages")]
    [XmlArrayItem("language", typeof(string))]
    public string[] AvailableLanguages {
      get { return availableLanguages; }
      set { availableLanguages = value; }
    }
    string[] availableLanguages;

    [XmlArray("text_groups")]
    [XmlArrayItem("text_group", typeof(LocaleManager.LocaleData.TextGroupData))]
    public TextGroupData[] TextGroups {
      get { return textGroups; }
      set { textGroups = value; }
    }
    TextGroupData[] textGroups;

    public class TextGroupData : IXmlSerializable {
      private string groupId;
      private Dictionary<string, I18nString> texts = new Dictionary<string, I18nString>();

      public string[] GetPopupKeys() {
        string[] keys = new string[texts.Count];
        int i = 0;
        foreach (KeyValuePair<string, I18nString> text in texts)
        {
          // Popup keys use a slash, so "app/product" here stands for the key GetText knows as
          // "app_product".
          keys[i] = groupId + "/" + text.Key;
          i++;
        }
        return keys;
      }

      // We don't need things such as weird namespaces and stuff
      public XmlSchema GetSchema() { return null; }

      // <text_group id="app">
      // <group> - Main group node
      // <text id="product"> - Child nodes
      public void ReadXml(XmlReader reader) {
        groupId = reader.GetAttribute("id");
        // Read's result starts the loop; each pass reads the current child's id, lets I18nString
        // consume that child through its end tag, and goes on while the reader sits on another
        // start element.
        bool isEmptyElement = reader.Read();
        while (isEmptyElement) {
          string id = reader.GetAttribute("id");
          I18nString text = new I18nString();
          text.ReadXml(reader);
          // A duplicate id within one group makes Add throw.
          texts.Add(id, text);
          isEmptyElement = reader.IsStartElement();
        }
        // This consumes the group's end tag.
        reader.Read();

        foreach (KeyValuePair<string, I18nString> text in texts) {
          string key = groupId + "_" + text.Key;
          // The first group to register a key wins; later duplicates, including those from a
          // reload without Reset, are skipped.
          if (!LocaleManager.texts.ContainsKey(key)) {
            LocaleManager.texts.Add(key, text.Value);
          }
        }
      }

      public void WriteXml(XmlWriter writer) {
        writer.WriteStartElement("text_group");
        writer.WriteAttributeString("id", groupId);
        foreach (KeyValuePair<string, I18nString> text in texts) {
          // Each text is written as a text element with an id attribute, and its language children
          // go inside it as CDATA.
          writer.WriteStartElement("text");
          writer.WriteAttributeString("id", text.Key);
          text.Value.WriteXml(writer);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
    }
  }
}
