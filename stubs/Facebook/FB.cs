/*
 * Stand-in for the Facebook SDK for Unity (Facebook.Unity): Init and log-in succeed at once and
 * call back; the Graph API answers for one stand-in profile and its picture, whose address the
 * server stand-in serves. No sign-in service is reached.
 */
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    class Resultado : ILoginResult, IGraphResult
    {
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = true;
            callback(new Resultado());
        }

        public static void LogOut() { IsLoggedIn = false; }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            var datos = new Dictionary<string, object>();
            if (query.StartsWith("/me/picture"))
            {
                datos["data"] = new Dictionary<string, object> { { "url", "http://game-server.example/fotos/1020304050.png" } };
            }
            else if (query.StartsWith("me?fields="))
            {
                datos["id"] = "1020304050";
                datos["name"] = "Ana Prueba";
                datos["gender"] = "female";
                datos["email"] = "ana@example.com";
            }
            callback(new Resultado { ResultDictionary = datos });
        }
    }
}
