/*
 * Does the same XML and binary load and save as the generic serializer, but takes the target type
 * at run time and returns results as object for the caller to cast. Each public Load or Save first
 * stores the type in the static currentType. The private XML helpers then read it to build their
 * XmlSerializer, and the binary helpers ignore it. Unknown formats fall through to XML, and the
 * Stream overload of Load reads XML only.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class ObjectXMLSerializerNoTemplates
{
    public class XmlTextWriterFull : XmlTextWriter
    {
        public XmlTextWriterFull(TextWriter sink)
            : base(sink)
        {
            Formatting = Formatting.Indented;
        }

        public override void WriteEndElement()
        {
            base.WriteFullEndElement();
        }
    }
	
	/// <summary>
	/// Shared by every call on this class; it is valid only between a public method setting it and
	/// the private helper that follows.
	/// </summary>
	private static Type currentType;
	
	private static object LoadFromDocumentFormat (string path)
	{
		object deserializedObject = null;
        using (TextReader textReader = new StreamReader(path)) 
        {
			XmlSerializer serializer = new XmlSerializer(currentType);
			XmlReaderSettings settings = new XmlReaderSettings();
			// External DTDs and entities are not resolved, and insignificant whitespace is skipped
			// before deserialising.
			settings.XmlResolver = null;
			settings.IgnoreWhitespace = true;
			deserializedObject = serializer.Deserialize(XmlReader.Create(textReader, settings));
        }
		return deserializedObject;
	}

	private static object LoadFromDocumentFormat (Stream stream)
	{
		object deserializedObject = null;
		using (TextReader textReader = new StreamReader(stream)) 
		{
			XmlSerializer serializer = new XmlSerializer(currentType);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.XmlResolver = null;
			settings.IgnoreWhitespace = true;
			deserializedObject = serializer.Deserialize(XmlReader.Create(textReader, settings));
		}
		return deserializedObject;
	}
	
	private static object LoadFromBinaryFormat (string path)
	{
		object deserializedObject = null;
		using (FileStream file = new FileStream(path, FileMode.Open)) 
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The result keeps whatever runtime type was stored in the file, whatever type
			// argument was passed to Load.
			deserializedObject = bf.Deserialize(file);
		}
		return deserializedObject;
	}

	private static void SaveToDocumentFormat (object serializableObject, string path)
	{
		// StreamWriter on a path creates the file or overwrites an existing one.
		using (TextWriter textWriter = new StreamWriter(path)) 
		{
			XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
			// Suppresses the default xsi and xsd namespace declarations on the root element.
			xsn.Add (string.Empty, string.Empty);
			XmlSerializer serializer = new XmlSerializer(currentType);
			serializer.Serialize(new XmlTextWriterFull (textWriter), serializableObject, xsn);
		}
	}
	
	private static void SaveToBinaryFormat (object serializableObject, string path)
	{
		// FileMode.Create truncates an existing file before writing.
		using (FileStream file = new FileStream(path, FileMode.Create)) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Serialize (file, serializableObject);
		}
	}

    public enum SerializedFormat { Binary, Document }
    public static object Load(string path, Type type, SerializedFormat serializedFormat = SerializedFormat.Document)
    {
		currentType = type;
        object ret = null;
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

	public static object Load(Stream stream, Type type)
	{
		currentType = type;
		return LoadFromDocumentFormat(stream);
	}
	
    public static void Save(object serializableObject, string path, Type type, SerializedFormat serializedFormat = SerializedFormat.Document)
    {
		currentType = type; 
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
