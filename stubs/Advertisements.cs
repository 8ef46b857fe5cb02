// Stand-in of the Unity Ads plug-in (UnityEngine.Advertisements, an ad service), not its code: an ad is always ready;
// showing one writes its zone to the console and reports it finished.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady()
        {
            // Always ready here, unlike Unity Ads.
            return true;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("advertisement shown in " + zoneId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public enum ShowResult { Failed, Skipped, Finished }
}
