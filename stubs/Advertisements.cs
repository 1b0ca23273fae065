// Stand-in for the Unity Ads SDK, which needs a device and its network: placements are ready once the
// SDK is initialized on a supported platform, and Show answers Finished through the callback on the
// next frame.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>A test may set it false: the platform then has no ads.</summary>
        public static bool isSupported = true;
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady(string placementId) => initialized && isSupported;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads shows " + placementId);
            Engine.Later(() => showOptions.resultCallback(ShowResult.Finished));
        }

        internal static void Reset()
        {
            isSupported = true;
            initialized = false;
        }
    }
}
