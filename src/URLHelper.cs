/*
 * Opens links: plain strings go to Application.OpenURL, while link types are first offered to
 * UrlManager, then to a per-type fallback.
 */
using UnityEngine;

public class UrlHelper
{
    public static void OpenURL(string url)
    {
        if(string.IsNullOrEmpty(url))
        {
            return;
        }

        Application.OpenURL(url);
    }

    public static void OpenURL(LinkType _type)
    {
        // A true result means the manager handled the link, so the fallback switch is skipped.
        if(Singleton<UrlManager>.Instance.OpenChannel(_type))
        {
            return;
        }

        switch (_type)
        {
            case LinkType.Sina:
                Application.OpenURL("https://weibo.com/u/1234567890");
                break;
            case LinkType.MoreGame:
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_MoreGame>(PopWindowName.Pop_MoreGame);
                break;
        }
    }
}
