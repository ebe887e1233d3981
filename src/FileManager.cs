/*
 * Static UTF-8 text-file helpers working on paths relative to persistentDataPath. Failures are
 * logged instead of thrown: WriteFile reports them as false, ReadFile as an empty string, and
 * DeleteFile silently.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class FileManager
{
	/// <summary>
	/// 创建相对路径，调用方式如下：
	/// FileManager.CreateRelativePath("01/02");
	/// </summary>
	/// <param name="foldName">string类型，相对路径名称</param>
	public static void CreateRelativePath(string foldName)
	{
		// Nested folders are created in one call; for example, "01/02" makes both levels.
		foldName = Application.persistentDataPath + "//" + foldName;
		if (!Directory.Exists(foldName))
		{
			Directory.CreateDirectory(foldName);
		}
	}

	/// <summary>
	/// 写文件函数，调用方法：
	/// string strPath = "02/aa.txt";
	/// string strText = "aa\r\nbb\r\n";
	/// bool bSuccess = FileManager.WriteFile(strPath,strText);
	/// </summary>
	/// <param name="FileName">string类型，路径</param>
	/// <param name="Text">string类型，写入文件的内容</param>
	/// <returns>bool类型，写入成功返回true，失败返回false</returns>
	public static bool WriteFile(string FileName, string Text)
	{
		try
		{
			// File.Create replaces any existing file, so the text overwrites rather than appends.
			// The target folder must already exist, or the write fails and returns false.
			using (FileStream f = File.Create(Application.persistentDataPath + "//" + FileName))
			{
				using (StreamWriter w = new StreamWriter(f, Encoding.UTF8))
				{
					w.Write(Text);
					w.Flush();
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
			return false;
		}
		return true;
	}

	/// <summary>
	/// 读取文件
	/// </summary>
	/// <returns>The file.</returns>
	public static string ReadFile(string FileName)
	{
		string filePath = Application.persistentDataPath + "//" + FileName;
		// A missing file and an empty file both come back as string.Empty, so callers cannot tell
		// them apart.
		if (!File.Exists(filePath))
		{
			return string.Empty;
		}

		string dataStr = string.Empty;
		try
		{
			using (FileStream f = File.Open(filePath, FileMode.Open, FileAccess.Read))
			{
				using (StreamReader r = new StreamReader(f, Encoding.UTF8))
				{
					dataStr = r.ReadToEnd();
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
			return string.Empty;
		}

		return dataStr;
	}

	/// <summary>
	/// 删除文件
	/// </summary>
	public static void DeleteFile(string FileName)
	{
		string filePath = Application.persistentDataPath + "/" + FileName;
		// Deleting a missing file does nothing and is not treated as an error.
		if (!File.Exists(filePath))
		{
			return;
		}
		try
		{
			File.Delete(filePath);
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
		}
		return;
	}
}
