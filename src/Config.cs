/*
 * Holds one shared configuration behind static calls. Each loader deserializes ConfigData from
 * XML. CompleteLoad then adds defaults and expands every XML path through ResolvePath into
 * ExpandedPaths, which all path lookups read. In play mode it also applies the display settings,
 * sets Loaded and raises OnCompleted. Any lookup made before a load has assigned data dereferences
 * null.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

public class Config
{
    #region STATIC_ATRIBUTES
    private static Config instance = null;
    public static Config Instance { get { return instance; } }
    #endregion
    #region PUBLIC_CONSTS
    private static bool loaded = false;
    public static bool Loaded { get { return loaded; } }
    #endregion
    #region PRIVATE_CONSTS

    private const string dataFolderPath = "/Data";
    private const string configFilePath = "/config.xml";
    #endregion
    #region STATIC_VARIABLES
    /// <summary>
    /// Shared by every static member and by ConfigData's lookup methods; it is null until a load
    /// assigns it, and null again after Reset.
    /// </summary>
    private static ConfigData data;
    #endregion
    #region DELEGATES & EVENTS
    public static event Action<string> OnError;
    /// <summary>
    /// Raised only from CompleteLoad while playing, after the screen settings are applied and
    /// Loaded is true.
    /// </summary>
    public static event Action OnCompleted;
    #endregion
    #region STATIC_PROPERTIES
    /// <summary>
    /// Application Path with protocol (file://)
    /// </summary>
    public static string AppPath { get { return Path("app"); } }

    /// <summary>
    /// Data Path with protocol (file://)
    /// </summary>
    public static string DataPath { get { return Path("data"); } }

    #endregion
    #region PRIVATE_ATRIBUTES
    #endregion
    #region PRIVATE_VARIABLES
    #endregion
    #region PUBLIC_FUNCTIONS
    #endregion
    #region PRIVATE_FUNCTIONS

    #region UTILS
    /// <summary>
    /// Adds the app and data paths and the four display settings when absent. The paths go straight
    /// into ExpandedPaths unresolved, so Save never writes them. The settings go into the
    /// serialized Settings list and are saved. An empty value makes DoSettings skip that setting.
    /// </summary>
    static void LoadDefaults() {
        if(data.Paths.FirstOrDefault(p => p.Tag == "app") == null) {
            data.AddPath("app", GetAppPathWWW());
        }
        if(data.Paths.FirstOrDefault(p => p.Tag == "data") == null) {
            data.AddPath("data", GetDefaultDataPath(true));
        }
        if(data.GetSetting("show_cursor") == null) {
            data.AddSetting("show_cursor", "true");
        }
        if(data.GetSetting("resolution") == null) {
            data.AddSetting("resolution", string.Empty);
        }
        if(data.GetSetting("fullscreen") == null) {
            data.AddSetting("fullscreen", string.Empty);
        }
        if(data.GetSetting("quality") == null) {
            data.AddSetting("quality", string.Empty);
        }
    }

    /// <summary>
    /// Runs before Load and LoadFromResources deserialize, so a load that throws leaves Loaded
    /// false and data null instead of stale values.
    /// </summary>
    static void Reset() {
        loaded = false;
        data = null;
    }
    #endregion
    #region GETTERS & SETTERS

    #region Paths
    public static string GetAppPath() {
        return UnityEngine.Application.persistentDataPath;
    }

    public static string GetAppPathWWW() {
        return "file://" + GetAppPath();
    }

    #endregion
    
    #region Data
    public static string GetDefaultDataPath(bool www = false) {
        if(www) {
            return GetAppPathWWW() + dataFolderPath;
        } else {
            return GetAppPath() + dataFolderPath;
        }
    }
    #endregion
    #endregion
    #region Loading
    #region Static Interface
    public static void Load() {
        Reset();
        // Just cache the xml to access what's needed later on.
        data = ObjectXMLSerializer<ConfigData>.Load(GetDefaultDataPath() + configFilePath, ObjectXMLSerializer<ConfigData>.SerializedFormat.Document);

        CompleteLoad();
    }

    public static void LoadFromResources() {
        Reset();
        // Needs a TextAsset named config in a Resources folder; if none exists the cast yields
        // null and reading bytes throws.
        UnityEngine.TextAsset tmpTextAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load("config");
        data = ObjectXMLSerializer<ConfigData>.Load(new System.IO.MemoryStream(tmpTextAsset.bytes));
        CompleteLoad();
    }

    /// <summary>
    /// Parses the downloaded bytes and ignores the XmlDocument argument; unlike the other loaders
    /// it does not call Reset first.
    /// </summary>
    private static void download_OnXmlCompleted(XmlDownload sender, XmlDocument doc) {
        // Just cache the xml to access what's needed later on.
        data = ObjectXMLSerializer<ConfigData>.Load(new MemoryStream(sender.Bytes));

        CompleteLoad();
    }

    /// <summary>
    /// Defaults are added first, so $app$ and $data$ placeholders resolve. An XML path can refer to
    /// paths listed before it but not after, because a tag becomes resolvable only once it is in
    /// ExpandedPaths.
    /// </summary>
    private static void CompleteLoad() {
        LoadDefaults();

        foreach(ConfigData.ConfigPath tmpPath in data.Paths) {
            ConfigData.ConfigPath tmpExpandedPath = new ConfigData.ConfigPath();

            tmpExpandedPath.Tag = tmpPath.Tag;
            tmpExpandedPath.Value = ResolvePath(tmpPath.Value);

            data.ExpandedPaths.Add(tmpExpandedPath);
        }

        // Outside play mode the data is loaded and expanded, but no screen setting is applied,
        // Loaded stays false and OnCompleted is not raised.
        if(UnityEngine.Application.isPlaying) {
            DoSettings();

            loaded = true;
            if(OnCompleted != null)
                OnCompleted();
        }
    }

    public static void Save() {
        Save(GetDefaultDataPath() + configFilePath);
    }

    /// <summary>
    /// Writes Settings, Vars and the unexpanded Paths; ExpandedPaths is excluded by XmlIgnore.
    /// </summary>
    public static void Save(string path) {
        ObjectXMLSerializer<ConfigData>.Save(data, path, ObjectXMLSerializer<ConfigData>.SerializedFormat.Document);
    }
    #endregion

    #region Utils
    /// <summary>
    /// Each check goes through the trimmed string conversion, so a value of only whitespace skips
    /// its step.
    /// </summary>
    private static void DoSettings() {
        if(!string.IsNullOrEmpty(Setting("show_cursor"))) {
            // The bool conversion is true only for the text true in any letter case; any other
            // non-empty text hides the cursor.
            UnityEngine.Screen.showCursor = Setting("show_cursor");
        }
        if(!string.IsNullOrEmpty(Setting("fullscreen"))) {
            UnityEngine.Screen.fullScreen = Setting("fullscreen");
        }
        if(!string.IsNullOrEmpty(Setting("resolution"))) {
            // A value of 1920x1080 gives SetResolution(1920, 1080, fullScreen), using the
            // fullscreen value set just above. Text without an x, or with non-numeric parts,
            // throws here uncaught.
            string[] tmpRes = ((string)Setting("resolution")).Split('x');
            UnityEngine.Screen.SetResolution(int.Parse(tmpRes[0].Trim()), int.Parse(tmpRes[1].Trim()), UnityEngine.Screen.fullScreen);
        }
        if(!string.IsNullOrEmpty(Setting("quality"))) {
            // Non-numeric text throws from int.Parse.
            UnityEngine.QualitySettings.SetQualityLevel(int.Parse(Setting("quality")));
        }
    }
    #endregion
    #endregion
    #region Utils
    public static string ResolvePath(string path) {
        string tmpResolvedPath = path;

        // Each $tag$ becomes the already expanded path with that tag; an unknown tag becomes its
        // bare name, so $foo$/x gives foo/x.
        Regex tmpPathRegex = new Regex(@"\$(?<tag>[^\$]+)\$");
        tmpResolvedPath = tmpPathRegex.Replace(tmpResolvedPath, delegate (Match m) {
            string tag = m.Groups["tag"].Value;
            if(data.ExpandedPaths.FirstOrDefault(p => p.Tag == tag) != null) {
                return Path(tag);
            }

            return tag;
        });

        tmpResolvedPath = tmpResolvedPath.Replace(@"\", "/").Replace("//", "/");

        Regex tmpProtocolRegex = new Regex(@":/[^/]");
        tmpResolvedPath = tmpProtocolRegex.Replace(tmpResolvedPath, delegate (Match m) {
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor ||
               UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
               UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer ||
               UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor) {

                if(tmpResolvedPath.StartsWith("file://")) {
                    return ":///" + m.Value[2];
                } else {
                    return "://" + m.Value[2];
                }
            } else
                return "://" + m.Value[2];
        });

        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor ||
            UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
            UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer ||
            UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor) {
            if(tmpResolvedPath.StartsWith("file://")) {
                tmpResolvedPath = tmpResolvedPath.Replace("file://", "file:///");
            }
        }

        return tmpResolvedPath;
    }

    public static string Path(string tag, bool www = true) {
        var tmpPath = data.GetPath(tag);
        if(tmpPath != null) {
            return www ? tmpPath.Value : tmpPath.Value.Replace("file://", string.Empty);
        }
        UnityEngine.Debug.LogError("Config Query Error: Asking for the path tagged \"" + tag + "\", not found in the XML.");
        return null;
    }

    /// <summary>
    /// A missing setting logs an error and yields empty text. Null text is also turned into empty,
    /// so the conversions never trim null.
    /// </summary>
    private static ConfigDataParam Setting(string name) {
        var tmpSetting = data.GetSetting(name);
        if(tmpSetting != null) {
            return new ConfigDataParam(name, !string.IsNullOrEmpty(tmpSetting.Value) ? tmpSetting.Value : string.Empty);
        }
        UnityEngine.Debug.LogError("Config Query Error: Asking for the setting named \"" + name + "\", not found in the XML.");
        return new ConfigDataParam(name, string.Empty);
    }

    public static ConfigDataParam Var(string name) {
        var tmpVar = data.GetVar(name);
        if(tmpVar != null) {
            return new ConfigDataParam(name, !string.IsNullOrEmpty(tmpVar.Value) ? tmpVar.Value : string.Empty);
        }
        UnityEngine.Debug.LogError("Config Query Error: Asking for the var named \"" + name + "\", not found in the XML.");
        return new ConfigDataParam(name, string.Empty);
    }

    /// <summary>
    /// Only updates a var already present; an unknown name is ignored without logging, and the
    /// change reaches disk only on Save.
    /// </summary>
    public static void SetVar(string name, string value) {
        data.SetVar(name, value);
    }
    #endregion
    #endregion
    /// <summary>
    /// Maps the root config element with settings, vars and paths lists. Each item carries a name
    /// or tag attribute and its value as element text.
    /// </summary>
    [Serializable]    
    [XmlRoot("config", Namespace="")]
    public class ConfigData
    {
        private List<ConfigSetting> settings;
        private List<ConfigVar> vars;
        private List<ConfigPath> paths;

        /// <summary>
        /// Rebuilt on each load and never serialized; every path lookup reads this list, not Paths.
        /// </summary>
        private List<ConfigPath> expandedPaths = new List<ConfigPath>();
        
        #region Constructors
        public ConfigData() {}
        #endregion
        
        #region Public Class Properties
        [XmlArray("settings"), XmlArrayItem("setting", typeof(ConfigSetting))]
        public List<ConfigSetting> Settings {
            get { return settings; }
            set { settings = value; }
        }

        [XmlArray("vars"), XmlArrayItem("var", typeof(ConfigVar))]
        public List<ConfigVar> Vars {
            get { return vars; }
            set { vars = value; }
        }

        [XmlArray("paths"), XmlArrayItem("path", typeof(ConfigPath))]
        public List<ConfigPath> Paths {
            get { return paths; }
            set { paths = value; }
        }

        [XmlIgnore]
        public List<ConfigPath> ExpandedPaths {
            get { return expandedPaths; }
            set { expandedPaths = value; }
        }
        #endregion

        /// <summary>
        /// AddSetting and AddVar append to the lists read from XML, so Save writes their entries;
        /// AddPath appends only to ExpandedPaths.
        /// </summary>
        public void AddSetting(string name, string value) {
            settings.Add(new ConfigSetting() { Name = name, Value = value });
        }

        public void AddVar(string name, string value) {
            vars.Add(new ConfigVar() { Name = name, Value = value });
        }

        public void AddPath(string tag, string value) {
            expandedPaths.Add(new ConfigPath() { Tag = tag, Value = value });
        }

        /// <summary>
        /// These lookups read Config's static data rather than this instance, and return the first
        /// match or null.
        /// </summary>
        public ConfigSetting GetSetting(string name) {
            foreach(ConfigSetting tmpSetting in data.Settings) {
                if(tmpSetting.Name == name) {
                    return tmpSetting;
                }
            }
            return null;
        }

        public ConfigVar GetVar(string name) {
            return data.Vars.FirstOrDefault(v => v.Name == name);
        }

        public void SetVar(string name, string value) {
            ConfigVar tmpVar = data.Vars.FirstOrDefault(v => v.Name == name);
            if(tmpVar != null) {
                tmpVar.Value = value;
            }
        }

        public ConfigPath GetPath(string tag) {
            return data.ExpandedPaths.FirstOrDefault(p => p.Tag == tag);
        }

        public class ConfigSetting
        {
            private string name;
            private string value;
            public ConfigSetting() { }

            #region Xml Atributes & Elements

            [XmlAttribute("name")]
            public string Name {
                get { return name; }
                set { name = value; }
            }
            /// <summary>
            /// For &lt;setting name="quality"&gt;2&lt;/setting&gt;, Name is quality and Value is 2.
            /// </summary>
            [XmlText()]
            public string Value {
                get { return value; }
                set { this.value = value; }
            }
            #endregion
        }

        public class ConfigVar
        {
            private string name;
            private string value;
            public ConfigVar() { }

            #region Xml Atributes & Elements

            [XmlAttribute("name")]
            public string Name {
                get { return name; }
                set { name = value; }
            }
            [XmlText()]
            public string Value {
                get { return value; }
                set { this.value = value; }
            }
            #endregion
        }

        public class ConfigPath
        {
            private string tag;
            private string value;
            public ConfigPath() { }

            #region Xml Atributes & Elements

            [XmlAttribute("tag")]
            public string Tag {
                get { return tag; }
                set { tag = value; }
            }
            [XmlText()]
            public string Value {
                get { return value; }
                set { this.value = value; }
            }
            #endregion
        }
    }

    /// <summary>
    /// Every conversion reads the trimmed text, so a default instance with null text would throw.
    /// </summary>
    public struct ConfigDataParam
    {
        string name;
        string dataRaw;

        public ConfigDataParam(string name, string data) {
            this.name = name;
            this.dataRaw = data;
        }

        string data { get { return dataRaw.Trim(); } }

        public static implicit operator string(ConfigDataParam var) {
            return var.data;
        }
        /// <summary>
        /// Text such as 1 or yes, or empty text, gives false.
        /// </summary>
        public static implicit operator bool(ConfigDataParam var) {
            return var.data.ToLower() == "true";
        }

        /// <summary>
        /// A failed parse, including empty text from a missing key or a negative number, logs a
        /// warning and returns 0, which looks the same as a stored 0.
        /// </summary>
        public static implicit operator uint(ConfigDataParam var) {
            try {
                return uint.Parse(var.data);
            }
            catch {
                UnityEngine.Debug.LogWarning("Config Query Error: Asking for the uint named \"" + var.name + "\", not found in the XML.");
                return 0;
            }
        }
        public static implicit operator int(ConfigDataParam var) {
            try {
                return int.Parse(var.data);
            }
            catch {
                UnityEngine.Debug.LogWarning("Config Query Error: Asking for the int named \"" + var.name + "\", not found in the XML.");
                return 0;
            }
        }
        /// <summary>
        /// Failures return NaN instead of 0, so callers can test with float.IsNaN.
        /// </summary>
        public static implicit operator float(ConfigDataParam var) {
            try {
                return float.Parse(var.data);
            }
            catch {
                UnityEngine.Debug.LogWarning("Config Query Error: Asking for the float named \"" + var.name + "\", not found in the XML.");
                return float.NaN;
            }
        }
        public static implicit operator double(ConfigDataParam var) {
            try {
                return double.Parse(var.data);
            }
            catch {
                UnityEngine.Debug.LogWarning("Config Query Error: Asking for the double named \"" + var.name + "\", not found in the XML.");
                return double.NaN;
            }
        }

        /// <summary>
        /// Takes comma-separated components, so 3, 4 gives (3, 4). Extra components are ignored.
        /// Too few make the index throw, which is caught and yields NaN in every component.
        /// </summary>
        public static implicit operator UnityEngine.Vector2(ConfigDataParam var) {
            try {
                string[] tmpData = var.data.Split(',');
                return new UnityEngine.Vector2(float.Parse(tmpData[0].Trim()), float.Parse(tmpData[1].Trim()));
            }
            catch {
                UnityEngine.Debug.LogWarning("Config Query Error: Asking for the Vector2 named \"" + var.name + "\", not found in the XML.");
                return new UnityEngine.Vector2(float.NaN, float.NaN);
            }
        }
        /// <summary>
        /// Needs three components, under the same rules.
        /// </summary>
        public static implicit operator UnityEngine.Vector3(ConfigDataParam var) {
            try {
                string[] tmpData = var.data.Split(',');
                return new UnityEngine.Vector3(float.Parse(tmpData[0].Trim()), float.Parse(tmpData[1].Trim()), float.Parse(tmpData[2].Trim()));
            }
            catch {
                UnityEngine.Debug.LogWarning("Config Query Error: Asking for the Vector3 named \"" + var.name + "\", not found in the XML.");
                return new UnityEngine.Vector3(float.NaN, float.NaN, float.NaN);
            }
        }
        /// <summary>
        /// Needs four components, under the same rules.
        /// </summary>
        public static implicit operator UnityEngine.Vector4(ConfigDataParam var) {
            try {
                string[] tmpData = var.data.Split(',');
                return new UnityEngine.Vector4(float.Parse(tmpData[0].Trim()), float.Parse(tmpData[1].Trim()), float.Parse(tmpData[2].Trim()), float.Parse(tmpData[3].Trim()));
            }
            catch {
                UnityEngine.Debug.LogWarning("Config Query Error: Asking for the Vector4 named \"" + var.name + "\", not found in the XML.");
                return new UnityEngine.Vector4(float.NaN, float.NaN, float.NaN, float.NaN);
            }
        }
    }
}
