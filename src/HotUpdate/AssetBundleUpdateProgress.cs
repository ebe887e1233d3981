/*
 * Four progress values for an asset bundle update, declared CleanCatch through Complete.
 */
namespace HotUpdate
{
	public enum AssetBundleUpdateProgress
	{
		CleanCatch,
		UpdateManifest,
		Downloading,
		Complete,
	}
}
