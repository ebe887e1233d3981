/*
 * Backs up save data for a bug report. Every file directly inside persistentDataPath/Local is
 * copied into Dev/<timestamp>/Save. A JSON list of report entries, each holding the app version
 * and a description, is then appended to and rewritten in that folder's info file.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class BugReporterInfos
{
	public System.Collections.Generic.List<BugReporterInfo> infos = new System.Collections.Generic.List<BugReporterInfo>();
}

[Serializable]
public class BugReporterInfo
{
	public string Version;
	public string Description;

	public BugReporterInfo()
	{
		Version = Application.version;
	}
}

public class BugReporterManager
{
	public static void BackupSavedatas(string description)
	{
		var date = TimeHelp.NowTimeStampTicks;
		var saveLocalDir = $"{date}";
		Copy(Application.persistentDataPath + $"/Dev/{saveLocalDir}");
		BugReporterInfos com = null;
		string infoFileName = $"Dev/{saveLocalDir}/info";
		var infoText = FileManager.ReadFile(infoFileName);

		// A missing or unreadable info file reads as an empty string, so a new list is started.
		if (!string.IsNullOrEmpty(infoText))
		{
			com = JsonUtility.FromJson<BugReporterInfos>(infoText);
		}

		com = com == null ? new BugReporterInfos() : com;

		com.infos.Add(new BugReporterInfo { Description = description });
		var json = JsonUtility.ToJson(com);
		FileManager.WriteFile(infoFileName, json);
	}

	static void Copy(string root)
	{
		var savePath = root + $"/Save";
		if (!Directory.Exists(savePath))
			Directory.CreateDirectory(savePath);

		DirectoryInfo dicInfo = new DirectoryInfo(Application.persistentDataPath + "/Local");
		FileInfo[] files = dicInfo.GetFiles();
		// Only top-level files are copied, and existing copies are overwritten.
		foreach (var fi in files)
		{
			lock (fi)
			{
				var newFilePath = savePath + "/" + fi.Name;
				Debug.Log(newFilePath);
				fi.CopyTo(newFilePath, true);
			}
		}

		return;
	}

}
