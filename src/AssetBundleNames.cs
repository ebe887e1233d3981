/// <summary>
/// Bundle file names under StreamingAssets/AssetBundles/&lt;platform&gt;/.
/// </summary>
public enum AssetBundleNames
{
	prefabs,
	sounds,
	textures,
}

/// <summary>
/// Asset names in the sounds bundle.
/// </summary>
public enum SoundName
{
	click,
}
