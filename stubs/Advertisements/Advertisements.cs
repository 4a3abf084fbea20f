// Stand-in for Unity Ads (UnityEngine.Advertisements): shows no real ads; a shown ad is reported to the listeners as started and finished.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Skipped, Finished }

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
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }
        public static bool IsReady()
        {
            return isInitialized;
        }
        public static void AddListener(IUnityAdsListener listener)
        {
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }
        /// <summary>
        /// Calls every listener's start and then finish with Finished at once inside Show; real
        /// Unity Ads shows an ad and reports its finish later, possibly as Skipped.
        /// </summary>
        public static void Show(string placementId)
        {
            listeners.RemoveAll(l => l is Object o && o == null);
            if (!isInitialized)
            {
                return;
            }
            var current = listeners.ToArray();
            foreach (var l in current)
            {
                l.OnUnityAdsDidStart(placementId);
            }
            foreach (var l in current)
            {
                l.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
            }
        }
    }
}
