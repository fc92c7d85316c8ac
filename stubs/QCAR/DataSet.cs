/*
 * Stands in for the Vuforia (QCAR) SDK's DataSet: a data set exists, and loads, when its file
 * exists.
 */
using System.IO;

public class DataSet
{
	public enum StorageType
	{
		STORAGE_ABSOLUTE = 2,
	}

	public static bool Exists(string path, StorageType storageType)
	{
		return File.Exists(path);
	}

	public bool Load(string path, StorageType storageType)
	{
		return Exists(path, storageType);
	}
}
