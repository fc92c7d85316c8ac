using System;
using UnityEngine;

/// <summary>
/// very simple class for managing TexturePacker atlases in the editor. 
/// </summary>
[Serializable]
public class TexturePackerAtlas {

    /// <summary>
    /// The name of the atlas to pack, will also be the name of the prefab and atlas generated
    /// </summary>
    [SerializeField]
    public string name;

    /// <summary>
    /// Whether or not the atlas should be packed
    /// </summary>
    [SerializeField]
    public bool enabled;

    /// <summary>
    /// Image formatting, 0 is RGB 24 bits, 1 is RGBA 32 bits, 2 is IOS
    /// </summary>
    [SerializeField]
    public int format;

    /// <summary>
    /// Width of the atlas in pixels
    /// </summary>
    [SerializeField]
    public int width;

    /// <summary>
    /// Height of the atlas in pixels
    /// </summary>
    [SerializeField]
    public int height;

    /// <summary>
    /// The maximum width of the atlas, used only if format = 2
    /// </summary>
    [SerializeField]
    public int maxWidth;

    /// <summary>
    /// The maximum height of the atlas, use only if format = 2
    /// </summary>
    [SerializeField]
    public int maxHeight;

    /// <summary>
    /// the source path for source .png files
    /// </summary>
    [SerializeField]
    public string sourcePath;

    /// <summary>
    /// The destination path for the generated atlas
    /// </summary>
    [SerializeField]
    public string destPath;

    /// <summary>
    /// just for the editor GUI, to indicate a fresh item. not at all neccisary for the Texturepacker calls.
    /// </summary>
    [SerializeField]
    public bool isNew;

    /// <summary>
    /// Helpful for the editor gui, get the full source path.
    /// </summary>
    /// <returns>
    /// The source path.
    /// </returns>
    public string GetSourcePath(bool relative = false) {
        string s = sourcePath;
        if (s.IndexOf("Assets") != -1 && (s.IndexOf("Assets") + "Assets".Length) <= s.Length) {
            if (relative) {
                s = s.Substring(s.IndexOf("Assets"));
            } else {
                s = Application.dataPath + "/" + s.Substring(s.IndexOf("Assets") + "Assets".Length);
            }
        }
        if (!s.EndsWith("/")) {
            s += "/";
        }
        return s;

    }

    /// <summary>
    /// Helpful for the editor gui, get the full dest path.
    /// </summary>
    /// <returns>
    /// The dest path.
    /// </returns>
    public string GetDestPath(bool relative = false) {
        string s = destPath;
        if (s.IndexOf("Assets") != -1 && (s.IndexOf("Assets") + "Assets".Length) <= s.Length) {
            if (relative) {
                s = s.Substring(s.IndexOf("Assets"));
            } else {
                s = Application.dataPath + "/" + s.Substring(s.IndexOf("Assets") + "Assets".Length);
            }
        }
        if (!s.EndsWith("/")) {
            s += "/";
        }
        return s;
    }

    /// <summary>
    /// Get the name of the .png file generated
    /// </summary>
    /// <returns>
    /// The texture file name.
    /// </returns>
    public string GetTextureFileName() {
        return name + ".png";
    }

    /// <summary>
    /// Gets the name of the atlas .txt file generated
    /// </summary>
    /// <returns>
    /// The definition file name.
    /// </returns>
    public string GetDefinitionFileName() {
        return name + ".txt";

    }

    /// <summary>
    /// Gets the name of the atlas' material
    /// </summary>
    /// <returns>
    /// The material file name.
    /// </returns>
    public string GetMaterialFileName() {
        return name + ".mat";

    }

    /// <summary>
    /// Gets the name of the prefab .prefab generated
    /// </summary>
    /// <returns>
    /// The prefab file name.
    /// </returns>
    public string GetPrefabFileName() {
        return name + ".prefab";
    }

}
