// ObjectXMLSerializer<T> and ObjectXMLSerializerNoTemplates save and load documents and binary files,
// and load documents from a stream.
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class SerializerTests : IDisposable
{
	[Serializable]
	public class Sample
	{
		public string Name;
		/// <summary>
		/// Note defaults to empty so that Check can verify an empty string survives every round
		/// trip.
		/// </summary>
		public string Note = "";
		public List<int> Values = new List<int>();
	}

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own temporary file, which
	/// Dispose deletes.
	/// </summary>
	private readonly string file = Path.GetTempFileName();
	private readonly Sample sample = new Sample { Name = "card", Values = { 1, 2 } };

	public void Dispose() { File.Delete(file); }

	/// <summary>
	/// The shared assertions for every load path: the name, the empty note and the list in its
	/// order must all come back unchanged.
	/// </summary>
	private static void Check(object loaded)
	{
		Sample back = (Sample)loaded;
		Assert.Equal("card", back.Name);
		Assert.Equal("", back.Note);
		Assert.Equal(new[] { 1, 2 }, back.Values);
	}

	[Fact]
	public void GenericSavesAndLoads()
	{
		ObjectXMLSerializer<Sample>.Save(sample, file);
		Check(ObjectXMLSerializer<Sample>.Load(file));
		// The stream overload reads the XML just saved; the binary save then overwrites the same
		// file, so the binary load has to name that format as well.
		Check(ObjectXMLSerializer<Sample>.Load(File.OpenRead(file)));
		ObjectXMLSerializer<Sample>.Save(sample, file, ObjectXMLSerializer<Sample>.SerializedFormat.Binary);
		Check(ObjectXMLSerializer<Sample>.Load(file, ObjectXMLSerializer<Sample>.SerializedFormat.Binary));
	}

	[Fact]
	public void UntypedSavesAndLoads()
	{
		// The untyped serializer takes the type as an argument instead of a type parameter, and
		// otherwise repeats the same four round trips.
		ObjectXMLSerializerNoTemplates.Save(sample, file, typeof(Sample));
		Check(ObjectXMLSerializerNoTemplates.Load(file, typeof(Sample)));
		Check(ObjectXMLSerializerNoTemplates.Load(File.OpenRead(file), typeof(Sample)));
		ObjectXMLSerializerNoTemplates.Save(sample, file, typeof(Sample), ObjectXMLSerializerNoTemplates.SerializedFormat.Binary);
		Check(ObjectXMLSerializerNoTemplates.Load(file, typeof(Sample), ObjectXMLSerializerNoTemplates.SerializedFormat.Binary));
	}
}
