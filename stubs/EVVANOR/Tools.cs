// Stand-in for the EVVANOR SDK's device tools: the device is not rebuilt here. The integrity check
// reports the app as modified and stays in force (nothing makes it pass); notifications are off until
// OpenNotificationSetting "opens the settings" and turns them on.
using System.Collections.Generic;
using UnityEngine;

namespace EVVANOR
{
    public class Tools
    {
        static bool notificationOpen;

        public static string GetAppVersionCode() => Application.version;

        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android: return "Android";
                case RuntimePlatform.IPhonePlayer: return "iOS";
                default: return Application.platform.ToString();
            }
        }

        public static bool IsBreak_Android(List<string> packages, string signature)
        {
            Debug.Log("Tools.IsBreak_Android: the signature cannot be verified, the app counts as modified");
            return true;
        }

        public static bool IsBreak_IOS(List<string> teamIds)
        {
            Debug.Log("Tools.IsBreak_IOS: the signature cannot be verified, the app counts as modified");
            return true;
        }

        public static bool IsNotificationOpen() => notificationOpen;

        public static void OpenNotificationSetting()
        {
            notificationOpen = true;
            Debug.Log("Tools.OpenNotificationSetting: notifications turned on");
        }
    }
}
