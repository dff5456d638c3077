using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine, a fresh server stand-in on a free port, a guest player
// and English.
public abstract class Juego : IDisposable
{
    /// <summary>
    /// Holds everything written to the console, where tests look for lines such as "Anuncio: video"
    /// or "Abrir URL: …".
    /// </summary>
    protected readonly StringWriter salida = new StringWriter();
    Servidor servidor;

    protected Juego()
    {
        Console.SetOut(salida);
        Escenas.Registrar();
        Motor.Reiniciar();
        EstadoJuego.conectado = false;
        EstadoJuego.premium = EstadoJuego.faseActual = EstadoJuego.nivelActual = EstadoJuego.superados = 0;
        ColocarNivel.inclinadas = 0;
        Advertisement.resultado = ShowResult.Finished;
        FB.LogOut();
        // Decimals print with a dot, as in "3.5", until Coma changes the culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Arrancar("niveles.json");
    }

    public void Dispose() { servidor.Detener(); }

    /// <summary>
    /// Port 0 makes the system choose a free port. Tests also point SERVIDOR at such a port, where
    /// nothing listens, so requests get no answer.
    /// </summary>
    protected static int PuertoLibre()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int puerto = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return puerto;
    }

    protected void Arrancar(string archivoNiveles)
    {
        // Stops the constructor's server when a test calls this again with its own levels file.
        servidor?.Detener();
        int puerto = PuertoLibre();
        servidor = new Servidor("http://127.0.0.1:" + puerto + "/", archivoNiveles);
        servidor.Iniciar();
        // With SERVIDOR set, each request keeps only its path and query and goes to this port.
        Environment.SetEnvironmentVariable("SERVIDOR", "http://127.0.0.1:" + puerto);
    }

    // A levels file of n copies of one drawable level.
    protected static string Niveles(int n)
    {
        string archivo = Path.GetTempFileName();
        string nivel = "{\"nombre\":\"Eva\",\"dificultad\":2,\"alzado\":\"1000\",\"perfil\":\"1000\",\"planta\":\"1000\",\"figura\":\"01\"}";
        File.WriteAllText(archivo, "[" + string.Join(",", Enumerable.Repeat(nivel, n)) + "]");
        return archivo;
    }

    protected static void Escena(string nombre)
    {
        SceneManager.LoadScene(nombre);
        Motor.Correr();
    }

    protected static GameObject O(string nombre) { return GameObject.Find(nombre); }

    protected static bool Tocar(string nombre) { return Motor.Tocar(O(nombre)); }

    protected static void Trazar(string a, string b) { Motor.Trazar(O(a), O(b)); }

    protected static string Sprite(GameObject o) { return o.GetComponent<SpriteRenderer>().sprite.name; }

    protected static string Sprite(string nombre) { return Sprite(O(nombre)); }

    protected static string Texto(string nombre) { return O(nombre).GetComponent<TextMesh>().text; }

    protected static string Hijo(string nombre, string hijo) { return O(nombre).transform.Find(hijo).GetComponent<TextMesh>().text; }

    protected static string Dificultad(int nivel)
    {
        return O("Nivel " + nivel).transform.Find("Fondo").Find("Dificultad").GetComponent<TextMesh>().text;
    }

    // A phone set to a language that writes decimals with a comma.
    protected static void Coma()
    {
        CultureInfo coma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        coma.NumberFormat.NumberDecimalSeparator = ",";
        coma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = coma;
    }

    protected static string Marcas() { return ColocarNivel.inicio.TrimEnd('0'); }

    protected string Salida() { return salida.ToString(); }

    protected static void Entrar()
    {
        Escena("Fases");
        Tocar("LoginFB");
    }

    /// <summary>
    /// nivelActual is set before the scene loads, so the level screen shows that level.
    /// </summary>
    protected static void Jugar(int nivel)
    {
        EstadoJuego.nivelActual = nivel;
        Escena("Nivel");
    }
}
