// Stand-in for the EVVANOR SDK's entry class and ad types: the SDK (privacy dialog, webview, ad networks)
// is a service that is not rebuilt here; the stand-in user agrees to the privacy terms at once and web
// pages go to Application.OpenURL. SdkRunner is the stand-in's own hidden object that runs its coroutines.
using System;
using System.Collections;
using UnityEngine;

namespace EVVANOR
{
    public enum ADTYPE { A_Auto, A_Config, A_GDT, A_TTAd, A_Admob, A_VungleAd }

    public class EVVANOR
    {
        static EVVANOR instance;
        public static EVVANOR Instance => instance ??= new EVVANOR();

        public static string ChannelName = "TapTap";

        public Canvas canvas { get; private set; }

        public void Init(Canvas canvas)
        {
            this.canvas = canvas;
            Debug.Log("EVVANOR.Init(" + (canvas == null ? "null" : canvas.name) + ") channel " + ChannelName);
        }

        public void ShowPrivacy(Action onRefuse, Action onAgree, bool isForce)
        {
            Debug.Log("EVVANOR.ShowPrivacy: the user agrees");
            onAgree?.Invoke();
        }

        public void ShowWeb(string url)
        {
            Application.OpenURL(url);
        }
    }

    // Hidden DontDestroyOnLoad object that runs the stand-in's coroutines; made again after it is destroyed.
    internal class SdkRunner : MonoBehaviour
    {
        static SdkRunner runner;

        public static Coroutine Run(IEnumerator routine)
        {
            if (runner == null)
            {
                var go = new GameObject("[EVVANOR]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<SdkRunner>();
            }
            return runner.StartCoroutine(routine);
        }

        // A rewarded ad "plays" for one frame, then reports rewarded.
        public static IEnumerator PlayReward(Action<bool> callback, Action onClose)
        {
            yield return null;
            callback?.Invoke(true);
            onClose?.Invoke();
        }
    }
}
