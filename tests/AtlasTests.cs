// Job 26: TexturePackerAtlas builds its paths and file names; the collection keeps atlases and drops unassigned ones.
using System.IO;
using UnityEngine;
using Xunit;

public class AtlasTests
{
	[Fact]
	public void AtlasPathsAndFileNames()
	{
		var atlas = new TexturePackerAtlas { name = "ui", sourcePath = "/home/me/game/Assets/Atlases/ui", destPath = "out" };
		Assert.Equal("Assets/Atlases/ui/", atlas.GetSourcePath(true));
		Assert.Equal(Application.dataPath + "/Atlases/ui/", Path.GetFullPath(atlas.GetSourcePath()));
		Assert.Equal("out/", atlas.GetDestPath());
		Assert.Equal(new[] { "ui.png", "ui.txt", "ui.mat", "ui.prefab" },
			new[] { atlas.GetTextureFileName(), atlas.GetDefinitionFileName(), atlas.GetMaterialFileName(), atlas.GetPrefabFileName() });
	}

	[Fact]
	public void CollectionDropsUnassignedAtlases()
	{
		var atlases = ScriptableObject.CreateInstance<TexturePackerAtlasCollection>();
		var blank = new TexturePackerAtlas { sourcePath = "Assets", destPath = "Assets/" };
		var half = new TexturePackerAtlas { sourcePath = "Assets", destPath = "Assets/Out" };
		var set = new TexturePackerAtlas { sourcePath = "/p/Assets/In", destPath = "/p/Assets/Out" };
		foreach (TexturePackerAtlas atlas in new[] { blank, new TexturePackerAtlas { sourcePath = "Assets/", destPath = "Assets" }, half, set })
			atlases.AddAtlas(atlas);
		atlases.CheckUnassignedAtlases();
		Assert.Equal(new[] { half, set }, atlases.GetAtlases());
		atlases.RemoveAtlas(half);
		Assert.Same(set, atlases.GetAtlas(0));
	}
}
