using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// repository for importing texturepacker atlases. 
/// </summary>
[Serializable]
public class TexturePackerAtlasCollection : ScriptableObject {
    [SerializeField]
    private List<TexturePackerAtlas> items;

    /// <summary>
    /// default constructor
    /// </summary>
    public TexturePackerAtlasCollection() {
        items = new List<TexturePackerAtlas>();
    }

    /// <summary>
    /// Adds the atlas settings information to the list of atlases to pack. When packing is called, will pack all buildable atlases retrieved from GetAtlases.
    /// </summary>
    /// <param name='a'>
    /// the atlas to add.
    /// </param>
    public void AddAtlas(TexturePackerAtlas a) {
        items.Add(a);
    }

    /// <summary>
    /// Gets the atlas at index. Used in case you need to get the atlas and directly edit its properties. Could be useful
    /// </summary>
    /// <returns>
    /// The atlas.
    /// </returns>
    /// <param name='index'>
    /// Index.
    /// </param>
    public TexturePackerAtlas GetAtlas(int index) {
        return items[index];
    }

    /// <summary>
    /// removes the specified atlas from the list of atlases to build when called. 
    /// </summary>
    /// <param name='a'>
    /// the atlas to remove.
    /// </param>
    public void RemoveAtlas(TexturePackerAtlas a) {
        items.Remove(a);
    }

    /// <summary>
    /// Gets the atlases.
    /// </summary>
    /// <returns>
    /// The atlases.
    /// </returns>
    public List<TexturePackerAtlas> GetAtlases() {
        return items;
    }

    /// <summary>
    /// Gets the count of atlases to pack
    /// </summary>
    /// <value>
    /// The count.
    /// </value>
    public int Count {
        get {
            return items.Count;
        }
    }

    /// <summary>
    /// check for unassigned atlases, ones without   source / out directories set can't be used and cause lots of pain when bundling. Just remove them from the list of atlases to pack. this should be very rare.
    /// </summary>
    public void CheckUnassignedAtlases() {
        for (int i = 0; i < items.Count; i++) {
            var atlas = items[i];
            if (atlas.GetSourcePath(true).Replace("/", string.Empty) == "Assets" && atlas.GetDestPath(true).Replace("/", string.Empty) == "Assets") {
                RemoveAtlas(atlas);
                i--;
            }
        }
    }

}
