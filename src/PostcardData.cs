/*
 * XML mapping for one postcard: an id attribute plus repeated item elements, each read into a
 * GalleryItemData in Items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class PostcardData {

	[SerializeField]
	private int id;

	[SerializeField]
	private List<GalleryItemData> items;

	[XmlAttribute("id")]
	public int Id {
		get { return id; }
		set { id = value; }
	}

	[XmlElement("item")]
	public List<GalleryItemData> Items {
		get { return items; }
		set { items = value; }
	}
}
