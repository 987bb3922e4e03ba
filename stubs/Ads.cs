// Stand-in for the engine's ad service (UnityEngine.Advertisements) and the TGSDK ad SDK (Together): an ad is
// ready once the service is initialized, and showing it plays it to the end at once and calls the game back as
// a watched ad.
using UnityEngine.Advertisements;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        static bool initialized;

        public static void Initialize(string gameId) => initialized = true;
        public static void AddListener(IUnityAdsListener listener) => listeners.Add(listener);
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId)
        {
            foreach (IUnityAdsListener l in listeners.ToArray())
                if (initialized) l.OnUnityAdsDidStart(placementId); else l.OnUnityAdsDidError("not initialized");
            if (!initialized) return;
            foreach (IUnityAdsListener l in listeners.ToArray()) l.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
        }

        internal static void Reset()
        {
            listeners.Clear();
            initialized = false;
        }
    }
}

namespace Together
{
    public static class TGSDK
    {
        static bool initialized;

        public static Action<string, string> AdShowSuccessCallback;

        public static void Initialize(string appId) => initialized = true;
        public static void PreloadAd() { }
        public static bool CouldShowAd(string sceneId) => initialized;

        public static void ShowAd(string sceneId)
        {
            if (initialized) AdShowSuccessCallback?.Invoke(sceneId, "rewarded video");
        }

        internal static void Reset()
        {
            initialized = false;
            AdShowSuccessCallback = null;
        }
    }
}
