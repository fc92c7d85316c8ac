/*
 * Stands in for the Vuforia (QCAR) SDK's DataSet: a data set exists, and loads, when its file
 * exists; Path is the file loaded.
 */
using System.IO;

public class DataSet
{
	public enum StorageType
	{
		STORAGE_APP,
		STORAGE_APPRESOURCE,
		STORAGE_ABSOLUTE,
	}

	public string Path { get; private set; }

	public static bool Exists(string path, StorageType storageType)
	{
		return File.Exists(path);
	}

	public bool Load(string path, StorageType storageType)
	{
		if (!Exists(path, storageType))
			return false;
		Path = path;
		return true;
	}
}
