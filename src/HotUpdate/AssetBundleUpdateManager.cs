/*
 * Downloads changed asset bundles and installs them. StartUpdate runs one coroutine that empties
 * the cache folder, fetches the remote manifest and any local one, and queues bundles that are
 * missing or changed. It downloads them into the cache, moves the cache into the local folder, and
 * then saves the remote manifest. The update list, manifest bytes and failure flag are fields
 * shared by these steps, so UpdateManifest must run before UpdateFromHttp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace HotUpdate
{
	public class AssetBundleUpdateProgressHelper
	{
		public AssetBundleUpdateProgress progress { get; private set; }

		/// <summary>
		/// Stores the stage and returns its label; Convert returns an empty string for any stage it
		/// does not list.
		/// </summary>
		public string SetProgress(AssetBundleUpdateProgress progress)
		{
			this.progress = progress;
			return Convert(progress);
		}

		public string Convert(AssetBundleUpdateProgress progress)
		{
			switch (progress)
			{
				case AssetBundleUpdateProgress.CleanCatch:
					return "清空缓存";
				case AssetBundleUpdateProgress.UpdateManifest:
					return "检查资源";
				case AssetBundleUpdateProgress.Downloading:
					return "下载资源";
				case AssetBundleUpdateProgress.Complete:
					return "完成";
			}
			return "";
		}
	}

	public class AssetBundleUpdateManager : MonoSingleton<AssetBundleUpdateManager>
	{
		/// <summary>
		/// Set false at start and true at the end of every run, including runs where the manifest
		/// fetch or a download failed.
		/// </summary>
		public bool isComplete = false;
		private List<GameAssebundleInfo> update;
		// The new manifest is kept until every changed bundle has arrived, so a failed one is fetched again.
		private byte[] targetManifestBytes;
		private bool downloadFailed;
		AssetBundleUpdateProgressHelper printer = new AssetBundleUpdateProgressHelper();
		private void _Print(object message)
		{
		}

		public void StartUpdate()
		{
			isComplete = false;
			StartCoroutine(UpdateSchedule());
		}
		
		private IEnumerator UpdateSchedule()
		{
			printer.SetProgress(AssetBundleUpdateProgress.CleanCatch);
			// The cache is emptied first so CopyToLocal moves only files downloaded in this run.
			CleanCatch();
			
			AssetBundleCommon.CreateDirectory();
			printer.SetProgress(AssetBundleUpdateProgress.UpdateManifest);
			yield return UpdateManifest();

			if (CheckUpdate())
			{
				yield return UpdateFromHttp();
				CopyToLocal();
				// The manifest is written last and only when nothing failed, replacing the file
				// that UpdateManifest reads next time.
				if (targetManifestBytes != null && !downloadFailed)
					System.IO.File.WriteAllBytes(System.IO.Path.Combine(AssetBundleCommon.LOCAL, AssetBundleCommon.ConfigName), targetManifestBytes);
			}
			
			printer.SetProgress(AssetBundleUpdateProgress.Complete);
			isComplete = true;
		}

		public bool CheckUpdate()
		{
			return true;
		}

		private void CleanCatch()
		{
			if (System.IO.Directory.Exists(AssetBundleCommon.CATCH))
			{
				string[] doDelList = System.IO.Directory.GetFiles(AssetBundleCommon.CATCH);
				foreach (var path in doDelList)
				{
					System.IO.File.Delete(System.IO.Path.Combine(AssetBundleCommon.CATCH, path));
				}
			}
		}

		private IEnumerator UpdateManifest()
		{
			GameAssetbundleManifest targetManifest = null;
			GameAssetbundleManifest localManifest = null;
			UnityEngine.WWW localManifestWWW = null;
			
			var targetManifestUrl = System.IO.Path.Combine(AssetBundleCommon.GetUpdateUrl(), AssetBundleCommon.ConfigName);
			var localManifestUrl = System.IO.Path.Combine(AssetBundleCommon.LOCAL, AssetBundleCommon.ConfigName);
			update = new List<GameAssebundleInfo>();
			targetManifestBytes = null;
			downloadFailed = false;

			// Both requests start before either is awaited, so they load together; yielding a null
			// local request only waits a frame.
			UnityEngine.WWW targetManifestWWW = new UnityEngine.WWW(targetManifestUrl);
			if (System.IO.File.Exists(localManifestUrl))
			{
				localManifestWWW = new UnityEngine.WWW("file:///" + localManifestUrl);
			}

			yield return targetManifestWWW;
			yield return localManifestWWW;

			if (targetManifestWWW != null)
			{
				if (targetManifestWWW.isDone && string.IsNullOrEmpty(targetManifestWWW.error))
				{
					if (!string.IsNullOrEmpty(targetManifestWWW.text))
					{
						// The first three bytes are dropped before decoding. The local file is
						// read the same way because the raw remote bytes are what gets saved.
						targetManifest = JsonUtility.FromJson<GameAssetbundleManifest>(Encoding.UTF8.GetString(targetManifestWWW.bytes, 3, targetManifestWWW.bytes.Length - 3));
					}
				}
			}
			
			if (localManifestWWW != null)
			{
				if (localManifestWWW.isDone)
				{
					if (!string.IsNullOrEmpty(localManifestWWW.text))
					{
						localManifest = JsonUtility.FromJson<GameAssetbundleManifest>(Encoding.UTF8.GetString(localManifestWWW.bytes, 3, localManifestWWW.bytes.Length - 3));
					}
				}
			}

			// Without a readable remote manifest, the queue stays empty and the manifest bytes
			// stay null, so nothing is downloaded or saved.
			if (targetManifest == null)
				yield break;

			foreach (var l in targetManifest.abList)
			{
				var isDownload = false;
				if (localManifest != null)
				{
					var localAB = localManifest.abList.FirstOrDefault(x => x.abName == l.abName);
					// Only name and abVersion are compared: with local a@1 and remote a@2 plus
					// b@1, both a and b are queued. Bundles listed only in the local manifest are
					// left alone.
					if (localAB == null || localAB.abVersion != l.abVersion)
					{
						isDownload = true;
					}
				}else{
					isDownload = true;
				}

				if (isDownload)
				{
					update.Add(l);
				}
			}

			targetManifestBytes = targetManifestWWW.bytes;
		}

		public IEnumerator UpdateFromHttp()
		{
			if (update != null)
			{
				if (update.Count == 0)
				{
					yield break;
				}
				
				printer.SetProgress(AssetBundleUpdateProgress.Downloading);
				foreach (var info in update)
				{
					_Print("Load catch start " + info.url);
					using var www = new WWW(info.url);
					
					yield return www;
					if (www.isDone && string.IsNullOrEmpty(www.error))
					{
						var path = Path.Combine(AssetBundleCommon.CATCH, info.abName);
						// A name that resolves outside the cache folder is skipped without marking
						// the run as failed.
						if (!IsInsideFolder(AssetBundleCommon.CATCH, path))
						{
							_Print("Skip catch " + info.abName);
							continue;
						}
						File.WriteAllBytes(path, www.bytes);
						_Print("Load catch end " + path);
					}
					else
					{
						// A failure does not stop the loop: later bundles still download, and the
						// flag only blocks saving the manifest.
						downloadFailed = true;
					}
				}

				yield return null;
			}
		}

		private static bool IsInsideFolder(string baseFolder, string path)
		{
			// Both paths are made absolute and the base gets a trailing separator. So cache/x
			// passes, cache/../x resolves outside and fails, and a sibling such as cache2/x is not
			// taken for a child.
			var baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
			if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				baseFull += Path.DirectorySeparatorChar;
			}
			var full = Path.GetFullPath(path);
			return full.StartsWith(baseFull, StringComparison.Ordinal);
		}

		public void CopyToLocal()
		{
			var df = Directory.GetFileSystemEntries(AssetBundleCommon.CATCH);
			foreach (var p in df)
			{
				// The name is the text after the last forward slash, so cache/ui.ab becomes ui.ab.
				var filename = p.Substring(p.LastIndexOf("/") + 1);
				var from = Path.Combine(AssetBundleCommon.CATCH, filename);
				var target = Path.Combine(AssetBundleCommon.LOCAL, filename);
				_Print("Move " + from + " " + target);
				// An existing target is deleted first because File.Move does not overwrite.
				if (System.IO.File.Exists(target))
				{
					System.IO.File.Delete(target);
				}
				System.IO.File.Move(from, target);
			}
		}
	}

	[Serializable]
	public class GameAssetbundleManifest
	{
		public string abVersion;
		public List<GameAssebundleInfo> abList;
	}
	
	[Serializable]
	public class GameAssebundleInfo
	{
		public string abVersion;
		public string abName;
		public string md5;
		public string url;
	}
}
