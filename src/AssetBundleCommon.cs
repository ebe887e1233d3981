/*
 * Shared AssetBundle locations: the cache and persistent folders under persistentDataPath, the
 * streaming folder, the manifest name and the update URL. CreateDirectory prepares the persistent
 * folders, and GetPlatformName picks the per-platform subfolder name.
 */
using System.IO;
using UnityEngine;

public class AssetBundleCommon
{
	/// <summary>缓存根目录</summary>
	public static readonly string PATH = Application.persistentDataPath;
	/// <summary>缓存后的AssetBundle目录</summary>
	public static readonly string CATCH = $"{PATH}/Catch";
	/// <summary>AssetBundle持久化目录</summary>
	public static readonly string LOCAL = $"{PATH}/Data";
	/// <summary>内置目录</summary>
	public static readonly string STREAMING = Application.streamingAssetsPath;

	public static readonly string AB_OutPutPath = "/Users/builder/Documents/WebServer/Test/Update";
	/// <summary>配置文件名字</summary>
	public static readonly string ConfigName = "manifest.cfg";


	/// <summary>
	/// Creates only the folders that are missing, so calling it more than once does no harm.
	/// </summary>
	public static void CreateDirectory()
	{
		if(!Directory.Exists(CATCH))
			Directory.CreateDirectory(CATCH);

		if (!Directory.Exists(LOCAL))
			Directory.CreateDirectory(LOCAL);
	}

	/// <summary>获取编译时的平台AssetBundle文件夹名称</summary>
	public static string GetPlatformName()
	{
		switch (UnityEngine.Application.platform)
		{
			case RuntimePlatform.Android: return "Android";
			case RuntimePlatform.IPhonePlayer: return "iOS";
			case RuntimePlatform.WebGLPlayer: return "WebGL";
			case RuntimePlatform.WindowsPlayer: return "Windows";
			case RuntimePlatform.OSXPlayer: return "OSX";
			// Any other platform, such as the editor, yields null, and callers must handle that.
			default: return null;
		}
	}

	public static string GetUpdateUrl()
	{
		// The environment variable overrides the built-in default when it is set.
		return System.Environment.GetEnvironmentVariable("ASSETBUNDLE_UPDATE_URL") ?? "http://203.0.113.10/Test/Update/";
	}
}
