// Stand-in for the ad SDK (Together.TGSDK): after PreloadAd every scene has an ad; ShowAd logs it,
// then calls AdRewardSuccessCallback and AdCloseCallback with the scene id.
using System;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        static bool preloaded;
        public static Action<string> AdCloseCallback;
        public static Action<string> AdRewardSuccessCallback;

        public static void Initialize(string appId) => Debug.Log("TGSDK initialize " + appId);
        public static void PreloadAd() => preloaded = true;
        public static bool CouldShowAd(string sceneId) => preloaded;

        public static void ShowAd(string sceneId)
        {
            if (!preloaded) return;
            Debug.Log("Ad shown: " + sceneId);
            AdRewardSuccessCallback?.Invoke(sceneId);
            AdCloseCallback?.Invoke(sceneId);
        }
    }
}
