/*
 * Covers file access under the persistent data folder, save backups, the asset-bundle hot update
 * and the ScriptableObject singleton. The hot-update test starts a local HTTP FileServer over a
 * shared dictionary and points the updater at it through the ASSETBUNDLE_UPDATE_URL environment
 * variable. It then edits the dictionary between RunUpdate calls to play out missing, unchanged,
 * changed and failed downloads. Only after that does it load the resulting bundle through
 * AssetBundleManager. Manifest builds the manifest text the server hands out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class FileTests
{
    [Fact]
    public void FileManagerWritesReadsAndDeletesUnderThePersistentFolder()
    {
        TestEnv.Reset();
        // Writing needs the folder to exist first; the later write into "missing" fails because no
        // folder was made for it.
        FileManager.CreateRelativePath("01/02");

        Assert.True(FileManager.WriteFile("01/02/aa.txt", "aa\r\nbb\r\n"));
        Assert.Equal("aa\r\nbb\r\n", File.ReadAllText(Path.Combine(TestEnv.DataPath, "01", "02", "aa.txt")));
        Assert.Equal("aa\r\nbb\r\n", FileManager.ReadFile("01/02/aa.txt"));
        FileManager.DeleteFile("01/02/aa.txt");
        // Reading a deleted file gives an empty string rather than an exception.
        Assert.Equal("", FileManager.ReadFile("01/02/aa.txt"));

        Assert.False(FileManager.WriteFile("missing/aa.txt", "x"));
        // The failed write returns false and logs an error.
        Assert.NotEmpty(TestEnv.Errors);
    }

    [Fact]
    public void BackupCopiesTheSaveAndExtendsTheInfoOfItsStamp()
    {
        TestEnv.Reset();
        LocalDataManager.Save(new PlayerData { starPoint = 7 });
        string devRoot = Path.Combine(TestEnv.DataPath, "Dev");
        int stamp;
        do
        {
            // Both backups must fall in one second to share a stamp folder.
            if (Directory.Exists(devRoot))
                Directory.Delete(devRoot, true);
            // The pair is retried until the seconds stamp is the same before and after, so both
            // descriptions land in the info list of one Dev/<stamp> folder.
            stamp = TimeHelp.NowTimeStampTicks;
            BugReporterManager.BackupSavedatas("first");
            BugReporterManager.BackupSavedatas("second");
        } while (stamp != TimeHelp.NowTimeStampTicks);
        string dev = Path.Combine(devRoot, stamp.ToString());

        Assert.Contains("\"starPoint\":7", File.ReadAllText(Path.Combine(dev, "Save", "PlayerData.json")));
        var infos = JsonUtility.FromJson<BugReporterInfos>(FileManager.ReadFile("Dev/" + Path.GetFileName(dev) + "/info")).infos;
        Assert.Equal(new[] { "first", "second" }, infos.Select(x => x.Description));
        // Each info entry records the running application version.
        Assert.All(infos, x => Assert.Equal(Application.version, x.Version));
    }

    [Fact]
    public void HotUpdateDownloadsChangedBundlesIntoDataAndTheManagerLoadsThem()
    {
        TestEnv.Reset();
        var files = new Dictionary<string, string>();
        using var server = new FileServer(files);
        files["prefabs"] = "{\"assets\":[{\"type\":\"GameObject\",\"name\":\"Updated\"}]}";
        Environment.SetEnvironmentVariable("ASSETBUNDLE_UPDATE_URL", server.Url);
        try
        {
            // No manifest on the server: the update ends with nothing fetched.
            RunUpdate();
            // Nothing was fetched, so the local bundle folder has no prefabs file.
            Assert.False(File.Exists(Path.Combine(AssetBundleCommon.LOCAL, "prefabs")));
            files["manifest.cfg"] = Manifest(server.Url, "2");
            RunUpdate();
            Assert.Equal(files["prefabs"], File.ReadAllText(Path.Combine(AssetBundleCommon.LOCAL, "prefabs")));
            // After a successful update the download cache folder is empty, and the "../escape"
            // entry has written no file outside the bundle folder.
            Assert.Empty(Directory.GetFiles(AssetBundleCommon.CATCH));
            Assert.False(File.Exists(Path.Combine(TestEnv.DataPath, "escape")));

            // The same versions download nothing; a changed version downloads again.
            files["prefabs"] = "{\"assets\":[{\"type\":\"GameObject\",\"name\":\"Updated3\"}]}";
            RunUpdate();
            // The manifest version is still "2", so the changed server content is not fetched.
            Assert.DoesNotContain("Updated3", File.ReadAllText(Path.Combine(AssetBundleCommon.LOCAL, "prefabs")));
            // A failed download keeps the old bundle and is fetched again next time, with a bundle new to the list.
            files.Remove("prefabs");
            files["manifest.cfg"] = Manifest(server.Url, "3");
            RunUpdate();
            // With prefabs gone from the server the download fails and the old bundle stays; the
            // next run at version "3" fetches prefabs again, along with the new textures bundle.
            Assert.Contains("\"Updated\"", File.ReadAllText(Path.Combine(AssetBundleCommon.LOCAL, "prefabs")));
            files["prefabs"] = "{\"assets\":[{\"type\":\"GameObject\",\"name\":\"Updated3\"}]}";
            files["textures"] = "{\"assets\":[]}";
            files["manifest.cfg"] = Manifest(server.Url, "3").Replace("]}", ",{\"abName\":\"textures\",\"abVersion\":\"1\",\"url\":\"" + server.Url + "textures\"}]}");
            RunUpdate();
            Assert.Equal(files["textures"], File.ReadAllText(Path.Combine(AssetBundleCommon.LOCAL, "textures")));
        }
        finally
        {
            Environment.SetEnvironmentVariable("ASSETBUNDLE_UPDATE_URL", null);
        }

        AssetBundleManager.Instance.Init();
        AssetBundleManager.Instance.LoadAssetBundleAsync(AssetBundleNames.prefabs.ToString());
        TestEnv.Tick(2);
        // The loaded bundle is the downloaded one: it holds "Updated3" and not an asset of the
        // shipped prefabs bundle.
        Assert.NotNull(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "Updated3"));
        Assert.Null(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "Pop_MoreGame"));
    }

    static string Manifest(string url, string version)
    {
        return "\uFEFF{\"abVersion\":\"" + version + "\",\"abList\":[" +
            "{\"abName\":\"prefabs\",\"abVersion\":\"" + version + "\",\"url\":\"" + url + "prefabs\"}," +
            "{\"abName\":\"../escape\",\"abVersion\":\"" + version + "\",\"url\":\"" + url + "prefabs\"}]}";
    }

    static void RunUpdate()
    {
        var updater = MonoSingleton<HotUpdate.AssetBundleUpdateManager>.Instance;
        updater.StartUpdate();
        // Ticks the engine until the update reports completion, giving up after 500 rounds of
        // about 10 ms each, which is roughly five seconds.
        for (int i = 0; i < 500 && !updater.isComplete; i++)
        {
            TestEnv.Tick();
            Thread.Sleep(10);
        }
        Assert.True(updater.isComplete);
    }

    [Fact]
    public void ScriptableObjectInstanceIsSetOnceByItsFactory()
    {
        TestEnv.Reset();
        var first = AppInfo.ApplicationInfo.GetInstance(() =>
        {
            var info = ScriptableObject.CreateInstance<AppInfo.ApplicationInfo>();
            info.versionCode = "12";
            return info;
        });
        // The second factory is not run, so the first instance, with version code "12", stays.
        var second = AppInfo.ApplicationInfo.GetInstance(() => ScriptableObject.CreateInstance<AppInfo.ApplicationInfo>());

        Assert.Same(first, second);
        Assert.Equal("12", AppInfo.ApplicationInfo.Instance.versionCode);
    }

    /// <summary>
    /// Serves the given files as UTF-8 on 127.0.0.1 (the hot-update server of a run).
    /// </summary>
    sealed class FileServer : IDisposable
    {
        readonly HttpListener _Listener = new HttpListener();
        public readonly string Url;

        public FileServer(Dictionary<string, string> files)
        {
            // Port 0 lets the system pick a free loopback port; it is released and then given to
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _Listener.Prefixes.Add(Url);
            _Listener.Start();
            Task.Run(() =>
            {
                while (_Listener.IsListening)
                {
                    HttpListenerContext context;
                    // Stopping the listener makes GetContext throw, which ends the serving loop.
                    try { context = _Listener.GetContext(); } catch { return; }
                    string name = context.Request.Url.AbsolutePath.TrimStart('/');
                    // Known names are served as UTF-8; unknown ones get a 404 with an empty body.
                    // The dictionary is read on each request, so edits made by the test show up on
                    // the next download.
                    byte[] body = files.TryGetValue(name, out string text) ? Encoding.UTF8.GetBytes(text) : new byte[0];
                    context.Response.StatusCode = files.ContainsKey(name) ? 200 : 404;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            _Listener.Stop();
        }
    }
}
