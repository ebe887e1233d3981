/*
 * Loads AssetBundles asynchronously from the persistent Data folder, falling back to the streaming
 * folder. Two dictionaries track the work: one holds pending create requests and the other holds
 * loaded bundles. Update polls the pending requests each frame and moves finished bundles into the
 * loaded set. After that, LoadAsset and LoadAssetAsync can pull assets out by bundle name. Init
 * must run first, because it builds the folder paths that LoadAssetBundleAsync combines with the
 * bundle name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
	#region 资源加载

	//已加载的AssetBundle
	private Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

	//AssetBundle的加载请求
	private Dictionary<string, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<string, AssetBundleCreateRequest>();

	private Dictionary<string, UnityWebRequest> m_AssetBundleWebRequests = new Dictionary<string, UnityWebRequest>();

	/// <summary>
	/// True while any create request is still waiting for Update to collect it.
	/// </summary>
	public bool IsLoadAseetBundle { get { return m_AssetBundleRequests.Count > 0 ? true : false; } }

	// Update is called once per frame
	void Update()
	{
		// Finished keys are gathered first and removed after the loop, because removing entries
		// from a dictionary while enumerating it throws.
		List<string> Keys = new List<string>();
		foreach (KeyValuePair<string, AssetBundleCreateRequest> Request in m_AssetBundleRequests)
		{
			if (Request.Value.isDone)
			{
				if (Request.Value.assetBundle != null)
				{
					m_LoadedAssetBundles.Add(Request.Key, new LoadedAssetBundle(Request.Value.assetBundle));
				}
				// A request that finished with a null bundle is dropped as well, so a later
				// LoadAssetBundleAsync call starts a fresh load.
				Keys.Add(Request.Key);
			}
		}

		for (int i = 0; i < Keys.Count; i++)
		{
			m_AssetBundleRequests.Remove(Keys[i]);
		}
	}

	public void Init()
	{
		InitPath();
	}
	public const string AssetBundlesFodlerName = "AssetBundles";


	string _streamingAB_Path;
	string _localAB_Path;

	void InitPath()
	{
		_localAB_Path = AssetBundleCommon.LOCAL;
		_streamingAB_Path = Path.Combine(Application.streamingAssetsPath, AssetBundlesFodlerName);
		// An unsupported platform gives an empty segment, which leaves the path at
		// StreamingAssets/AssetBundles.
		_streamingAB_Path = Path.Combine(_streamingAB_Path, AssetBundleCommon.GetPlatformName() ?? "");
	}

	bool GetLoadedAssetBundle(string AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
	{
		LoadedAssetBundle = null;
		if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
		{
			return false;
		}
		return true;
	}

	bool CheckFileExist (string path) { return File.Exists(path); }

	/// <summary>
	/// 异步加载AssetBundle;
	///   1.若持久化目录存在，则从持久化目录读取；
	///   2.若持久化目录不存在，则从内置目录读取.
	/// </summary>
	public AssetBundleCreateRequest LoadAssetBundleAsync(string assetBundleName)
	{
		// Null here means the bundle is already loaded, not that loading failed.
		if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
		{
			return null;
		}
		 
		AssetBundleCreateRequest request;
		// A second call while a load is pending returns the same request instead of starting
		// another.
		if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
		{
			return request;
		}

		string path = Path.Combine(_localAB_Path, assetBundleName);
		// A copy in the persistent Data folder takes priority over the built-in one.
		if (!CheckFileExist(path))
			path = Path.Combine(_streamingAB_Path, assetBundleName);

		request = AssetBundle.LoadFromFileAsync(path);
		m_AssetBundleRequests.Add(assetBundleName, request);
		return request;
	}

	void WebGLLoad(string assetBundleName)
	{
		var request = UnityWebRequestAssetBundle.GetAssetBundle(Path.Combine(_streamingAB_Path, assetBundleName));
		m_AssetBundleWebRequests.Add(assetBundleName, request);
		request.SendWebRequest();
	}

	public T LoadAsset<T> (AssetBundleNames AssetBundleName, string AssetName) where T : UnityEngine.Object
	{
		return LoadAsset<T>(AssetBundleName.ToString(), AssetName);
	}

	/// <summary>
	/// 加载资源
	/// </summary>
	public T LoadAsset<T>(string AssetBundleName, string AssetName) where T : UnityEngine.Object
	{
		LoadedAssetBundle LoadedAssetBundle;
		if (GetLoadedAssetBundle(AssetBundleName, out LoadedAssetBundle))
		{
			return LoadedAssetBundle.m_AssetBundle.LoadAsset<T>(AssetName);
		}
		Debug.Log("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName);
		return null;
	}

	/// <summary>
	/// 异步加载资源
	/// </summary>
	public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : UnityEngine.Object
	{
		LoadAssetOperationBase Request = null;

		LoadedAssetBundle LoadedAssetBundle;
		// Returns null when the bundle is not loaded yet; this method does not start loading it.
		if (GetLoadedAssetBundle(AssetBundleName.ToString(), out LoadedAssetBundle))
		{
			var asyncRequest = LoadedAssetBundle.m_AssetBundle.LoadAssetAsync<T>(AssetName);
			Request = new LoadAssetOperation(asyncRequest, CallBack);
		}

		return Request;
	}


	#endregion
}
