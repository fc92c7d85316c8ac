// TexturePackerAtlas builds its paths; the collection keeps atlases and drops unassigned ones.
using System.IO;
using UnityEngine;
using Xunit;

public class AtlasTests
{
	[Fact]
	public void AtlasPaths()
	{
		// The source path is absolute, and the test expects the relative form to start at the
		// Assets folder. Every path returned here ends with a slash, including the destination
		// given without one.
		var atlas = new TexturePackerAtlas { name = "ui", sourcePath = "/home/me/game/Assets/Atlases/ui", destPath = "out" };
		Assert.Equal("Assets/Atlases/ui/", atlas.GetSourcePath(true));
		// Without the argument, the expected path is the part after Assets appended to
		// Application.dataPath. Path.GetFullPath normalises it before the comparison.
		Assert.Equal(Application.dataPath + "/Atlases/ui/", Path.GetFullPath(atlas.GetSourcePath()));
		Assert.Equal("out/", atlas.GetDestPath());
	}

	[Fact]
	public void CollectionDropsUnassignedAtlases()
	{
		// Two atlases point both folders at bare Assets, once with the trailing slash on the
		// destination and once on the source, and are expected to be dropped. The half atlas has
		// only its destination below Assets and is kept.
		var atlases = ScriptableObject.CreateInstance<TexturePackerAtlasCollection>();
		var blank = new TexturePackerAtlas { sourcePath = "Assets", destPath = "Assets/" };
		var half = new TexturePackerAtlas { sourcePath = "Assets", destPath = "Assets/Out" };
		var set = new TexturePackerAtlas { sourcePath = "/p/Assets/In", destPath = "/p/Assets/Out" };
		foreach (TexturePackerAtlas atlas in new[] { blank, new TexturePackerAtlas { sourcePath = "Assets/", destPath = "Assets" }, half, set })
			atlases.AddAtlas(atlas);
		atlases.CheckUnassignedAtlases();
		// The kept atlases stay in the order they were added.
		Assert.Equal(new[] { half, set }, atlases.GetAtlases());
		atlases.RemoveAtlas(half);
		// Once half is removed, set moves up to index 0.
		Assert.Same(set, atlases.GetAtlas(0));
	}
}
