/*
 * Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): always ready; Show prints the
 * placement, and with options hands resultado (Finished unless the host or a test sets another)
 * to the result callback. No ad is shown.
 */
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult resultado = ShowResult.Finished;

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId) { Console.WriteLine("Anuncio: " + placementId); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Anuncio: " + placementId + " (" + resultado + ")");
            showOptions.resultCallback?.Invoke(resultado);
        }
    }
}
