/*
 * Reads and writes objects of type T to files, either as indented XML through XmlSerializer or as
 * binary through BinaryFormatter. Load and Save pick a private helper by SerializedFormat, and any
 * value other than Binary falls through to XML. The Stream overload of Load reads XML only. A load
 * returns null when the data deserializes to something that is not a T, which the class constraint
 * permits through the as cast.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class ObjectXMLSerializer <T> where T: class
{
	/// <summary>
	/// Writer used for saving: it indents output and turns every end element into a full closing
	/// tag, so empty elements are written as an open and close pair rather than self-closing.
	/// </summary>
	public class XmlTextWriterFull : XmlTextWriter { 
	
		public XmlTextWriterFull(TextWriter sink) : base(sink)
		{
			Formatting = Formatting.Indented;
		}
		
		public override void WriteEndElement() 
		{ 
			base.WriteFullEndElement (); 
		}
	}
	
	private static T LoadFromDocumentFormat (string path)
	{
		T deserializedObject = null;
        using (TextReader textReader = new StreamReader(path)) 
        {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			XmlReaderSettings settings = new XmlReaderSettings();
			// With no resolver, external DTDs and entities referenced by the file are not fetched;
			// whitespace between elements is dropped before deserialising.
			settings.XmlResolver = null;
			settings.IgnoreWhitespace = true;
			deserializedObject = serializer.Deserialize(XmlReader.Create(textReader, settings)) as T;
        }
		return deserializedObject;
	}

	private static T LoadFromDocumentFormat (Stream stream)
	{
		T deserializedObject = null;
		// Disposing the StreamReader also closes the caller's stream.
		using (TextReader textReader = new StreamReader(stream)) 
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.XmlResolver = null;
			settings.IgnoreWhitespace = true;
			deserializedObject = serializer.Deserialize(XmlReader.Create(textReader, settings)) as T;
		}
		return deserializedObject;
	}
	
	private static T LoadFromBinaryFormat (string path)
	{
		T deserializedObject = null;
		// FileMode.Open throws if the file does not exist.
		using (FileStream file = new FileStream(path, FileMode.Open)) 
		{
			BinaryFormatter bf = new BinaryFormatter();
			deserializedObject = bf.Deserialize(file) as T;
		}
		return deserializedObject;
	}

	private static void SaveToDocumentFormat (T serializableObject, string path)
	{
		using (TextWriter textWriter = new StreamWriter(path)) 
		{
			XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
			// Mapping an empty prefix to an empty namespace stops the serializer from adding the
			// default xsi and xsd declarations to the root element.
			xsn.Add (string.Empty, string.Empty);
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			serializer.Serialize(new XmlTextWriterFull (textWriter), serializableObject, xsn);
		}
	}
	
	private static void SaveToBinaryFormat (T serializableObject, string path)
	{
		using (FileStream file = new FileStream(path, FileMode.Create)) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Serialize (file, serializableObject);
		}
	}

    public enum SerializedFormat { Binary, Document }
    public static T Load(string path, SerializedFormat serializedFormat = SerializedFormat.Document)
    {
        T ret = null;
        switch (serializedFormat)
        {
            case SerializedFormat.Binary:
                  ret = LoadFromBinaryFormat(path);
                break;
            case SerializedFormat.Document:
            default:
                 ret = LoadFromDocumentFormat(path);
                break;
        }
        return ret;
    }

	public static T Load(Stream stream)
	{
		return LoadFromDocumentFormat(stream);
	}
    public static void Save(T serializableObject, string path, SerializedFormat serializedFormat = SerializedFormat.Document)
    {
        switch (serializedFormat)
        {
            case SerializedFormat.Binary:
                SaveToBinaryFormat(serializableObject, path);
                break;
            case SerializedFormat.Document:
            default:
                SaveToDocumentFormat(serializableObject, path);
                break;
        }
    }
}
