/*
 * One gallery entry as read from XML. Type comes from an attribute whose text is "image" or
 * "video", and path and url come from child elements. Load fills the texture from Resources at
 * path, and Unload releases that asset again.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class GalleryItemData {

	public enum ItemType {
		[XmlEnum("image")]
		Image,
		[XmlEnum("video")]
		Video
	}

	[SerializeField]
	private ItemType type;

	[SerializeField]
	private string path;
	[SerializeField]
	private string url;

	private Texture texture;
	
	[XmlAttribute("type")]
	public  ItemType Type {
		get { return type; }
		set { type = value; }
	}
	
	[XmlElement("path")]
	public string Path {
		get { return path; }
		set { path = value; }
	}

	[XmlElement("url")]
	public string Url {
		get { return url; }
		set { url = value; }
	}

	public Texture Texture {
		get { return texture; }
		set { texture = value; }
	}

	public void Load() {
		// The as-cast yields null when nothing loads at path or the asset is not a Texture.
		texture = Resources.Load(path) as Texture;
	}

	public void Unload() {
		Resources.UnloadAsset(texture);
	}
}
