/*
 * Checks through Android's package manager whether the TapTap client is installed and, if it is,
 * opens it with a URL that carries this class's appID. Open returns whether that launch was
 * attempted.
 */
using System;
using UnityEngine;

/// <summary>
/// TapTap渠道
/// </summary>
public class ChannelTapTap : Singleton<ChannelTapTap>
{
    /// <summary>
    /// ThisAppID
    /// </summary>
    private string appID = "YOUR_TAPTAP_APP_ID";

    /// <summary>
    /// Init
    /// </summary>
    public void Init()
    {

    }

    /// <summary>
    /// 是否安装TapTap
    /// </summary>
    public bool IsTapTapInstalled()
    {
        bool installed = false;

        // Gets the current Unity activity's PackageManager through Java interop, so this path only
        // works in an Android player.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

        try
        {
            // getPackageInfo throws when the package is absent, so the catch branch is the usual
            // way a missing TapTap reports false.
            AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", "com.taptap", 0);

            if (packageInfo != null)
            {
                installed = true;
            }
        }
        catch (Exception e)
        {
            installed = false;
        }

        return installed;
    }

    /// <summary>
    /// 打开TapTap应用
    /// </summary>
    /// <returns>是否可打开</returns>
    public bool Open()
    {
        if (IsTapTapInstalled())
        {
            // appID is placed into the {0} slot of the URL. The result is true as soon as the URL
            // is handed off, whether or not the app then responds.
            Application.OpenURL(string.Format("taptap://taptap.com/app?app_id={0}&source=outer|update", appID));
            return true;
        }

        return false;
    }
}
