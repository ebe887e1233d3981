// Stand-in for the EVVANOR SDK's HTTP helper, random ad config and delayed calls: real HTTP through the
// WWW stand-in and timers through WaitForSeconds, in coroutines on the SDK's hidden object. Offline, a
// request fails and the caller's failure path runs.
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable CS0618 // WWW is obsolete in Unity too

namespace EVVANOR
{
    public class HttpRequest
    {
        static HttpRequest instance;
        public static HttpRequest Instance => instance ??= new HttpRequest();

        public void Request(string url, Action<bool, WWW> callback)
        {
            SdkRunner.Run(Get(url, callback));
        }

        IEnumerator Get(string url, Action<bool, WWW> callback)
        {
            var www = new WWW(url);
            yield return www;
            bool ok = string.IsNullOrEmpty(www.error);
            if (!ok)
                Debug.LogWarning("HttpRequest " + url + " failed: " + www.error);
            callback?.Invoke(ok, www);
        }
    }

    public class AdRandomCtr
    {
        public static string RandomConfig { get; private set; }

        public static void InitRandomConfigUrl(string url)
        {
            HttpRequest.Instance.Request(url, (ok, www) =>
            {
                if (ok)
                    InitRandomConfig(www.text);
            });
        }

        public static void InitRandomConfig(string json)
        {
            RandomConfig = json;
            Debug.Log("AdRandomCtr.InitRandomConfig: " + json);
        }
    }

    public class DelayCallAction
    {
        static DelayCallAction instance;
        public static DelayCallAction Instance => instance ??= new DelayCallAction();

        public void DelayStart(float seconds, Action action)
        {
            SdkRunner.Run(Delay(seconds, action));
        }

        IEnumerator Delay(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action?.Invoke();
        }
    }
}
