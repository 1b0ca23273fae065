// Stand-in for the Unity Ads SDK, which needs a device and its network: placements are ready once the
// SDK is initialized on a supported platform and no video shows, and Show answers Finished, or what a
// test sets, through the callback on the next frame.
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
        /// <summary>A test may set how the videos end.</summary>
        public static ShowResult result = ShowResult.Finished;
        static bool initialized, showing;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady(string placementId) => initialized && isSupported && !showing;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads shows " + placementId);
            showing = true;
            Engine.Later(() =>
            {
                showing = false;
                showOptions.resultCallback(result);
            });
        }

        internal static void Reset()
        {
            isSupported = true;
            initialized = showing = false;
            result = ShowResult.Finished;
        }
    }
}
