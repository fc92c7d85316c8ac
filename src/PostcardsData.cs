/*
 * Root of the postcards XML: a data element whose repeated postcard children fill Postcards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("data")]
[Serializable]
public class PostcardsData {

	[SerializeField]
	private List<PostcardData> postcards;

	[XmlElement("postcard")]
	public List<PostcardData> Postcards {
		get { return postcards; }
		set { postcards = value; }
	}
}
