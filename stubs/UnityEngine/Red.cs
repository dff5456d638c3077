/*
 * Stand-in for Unity's networking (WWW, WWWForm, UnityEngine.Networking.UnityWebRequest and its
 * download handler). Requests are real HTTP, sent at once; the environment variable SERVIDOR
 * (e.g. http://127.0.0.1:8080), read at each request, replaces scheme, host and port of the URL.
 * As in Unity, isError means that no answer came, not an HTTP status.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation { }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { campos.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        public string text;

        public WWW(string url)
        {
            text = System.Text.Encoding.UTF8.GetString(Networking.UnityWebRequest.Enviar(new HttpRequestMessage(HttpMethod.Get, Networking.UnityWebRequest.Destino(url))) ?? new byte[0]);
        }

        // Nothing is drawn, so the image is not decoded.
        public void LoadImageIntoTexture(Texture2D texture) { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequest
    {
        static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly HttpRequestMessage mensaje;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public bool isError;

        UnityWebRequest(HttpRequestMessage mensaje) { this.mensaje = mensaje; }

        internal static Uri Destino(string url)
        {
            string servidor = Environment.GetEnvironmentVariable("SERVIDOR");
            Uri uri = new Uri(url);
            return string.IsNullOrEmpty(servidor) ? uri : new Uri(new Uri(servidor), uri.PathAndQuery);
        }

        // The answer's body, or null when no answer came.
        internal static byte[] Enviar(HttpRequestMessage mensaje)
        {
            try { return cliente.Send(mensaje).Content.ReadAsByteArrayAsync().GetAwaiter().GetResult(); }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException) { return null; }
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(new HttpRequestMessage(HttpMethod.Post, Destino(uri)) { Content = new FormUrlEncodedContent(formData.campos) });
        }

        public AsyncOperation Send()
        {
            byte[] respuesta = Enviar(mensaje);
            isError = respuesta == null;
            downloadHandler.text = isError ? null : System.Text.Encoding.UTF8.GetString(respuesta);
            return new AsyncOperation();
        }
    }
}
