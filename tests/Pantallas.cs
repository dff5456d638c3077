/*
 * Checks each screen through scene loads and touches, then reads the text and sprite names that
 * come out, changing the levels file or server address where a case needs it. Touches return
 * whether anything happened, so closed phases and levels assert false. Language comes from LANG
 * and decimal style from the current culture, so tests set them and load the scene again.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Screens and navigation: state, stages, levels, the level screen, sign-in, info, tutorial.
public class Pantallas : Juego
{
    [Fact]
    public void J1_UnEstadoSobreviveYElIdiomaVieneDelSistema()
    {
        Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
        Escena("Fases");
        EstadoJuego primero = EstadoJuego.estadoJuego;
        Assert.Equal("Logueate con Facebook\npara guardar tu progreso", Texto("Logueate"));
        Environment.SetEnvironmentVariable("LANG", "en_GB.UTF-8");
        Escena("Tutorial");
        // The same EstadoJuego object survives scene changes, and only one object with that name
        // exists.
        Assert.Same(primero, EstadoJuego.estadoJuego);
        Assert.Single(Motor.objetos, o => o.name == "EstadoJuego");
        Escena("Fases");
        // The text follows the new LANG as soon as the scene loads again.
        Assert.Equal("Log in with Facebook\nto save your progress", Texto("Logueate"));
    }

    [Fact]
    public void J2_SeAbreUnaFasePorCada23Niveles()
    {
        Arrancar(Niveles(30));
        Escena("Fases");
        // At 23 levels per phase (the second phase starts at level 24, as J5 shows), 30 levels
        // open phases A and B.
        Assert.Equal(30, EstadoJuego.niveles);
        Assert.Equal(new[] { "fase abierta", "fase abierta", "fase cerrada", "fase cerrada", "fase cerrada" },
            "ABCDE".Select(l => Sprite("Fase " + l)));
    }

    [Fact]
    public void J2_SinRespuestaTodasLasFasesCerradas()
    {
        // Nothing listens on this port, so the level count gets no answer and every phase stays
        // closed.
        Environment.SetEnvironmentVariable("SERVIDOR", "http://127.0.0.1:" + PuertoLibre());
        Escena("Fases");
        Assert.All("ABCDE", l => Assert.Equal("fase cerrada", Sprite("Fase " + l)));
        Assert.False(Tocar("Fase A"));
    }

    [Fact]
    public void J3_ElegirFaseAbiertaYNoCerrada()
    {
        Arrancar(Niveles(30));
        Escena("Fases");
        // A closed phase ignores the touch, and the screen stays.
        Assert.False(Tocar("Fase C"));
        Assert.NotNull(O("Fase C"));
        Assert.True(Tocar("Fase B"));
        Assert.Equal(1, EstadoJuego.faseActual);
        Assert.Equal("Phase B", Texto("Titulo"));
    }

    [Fact]
    public void J4_ComoInvitadoCadaNivelListadoEstaAbierto()
    {
        Escena("Niveles");
        Assert.Equal("Phase A", Texto("Titulo"));
        Assert.Equal(new[] { "1.0", "2.0", "3.5", "4.0" }, new[] { 1, 2, 3, 4 }.Select(i => Dificultad(i)));
        Assert.All(new[] { 1, 2, 3, 4 }, i => Assert.Equal(i.ToString(), Hijo("Nivel " + i, "Texto")));
        Assert.All(new[] { 1, 2, 3, 4 }, i => Assert.Equal("nivel abierto", Sprite("Nivel " + i)));
        // The default levels file has four levels, so level 5 shows closed.
        Assert.Equal("nivel cerrado", Sprite("Nivel 5"));
        Assert.False(Tocar("Nivel 5"));
        Coma();
        Escena("Niveles");
        // After Coma, the same difficulty reads "3,5".
        Assert.Equal("3,5", Dificultad(3));
    }

    [Fact]
    public void J4_ConectadoSuperadoAbiertoYCerrado()
    {
        Entrar();
        Jugar(1);
        Trazar("P0", "P2");
        Escena("Niveles");
        // When signed in, only the finished level and the one after it are open.
        Assert.Equal(new[] { "nivel superado", "nivel abierto", "nivel cerrado" }, new[] { 1, 2, 3 }.Select(i => Sprite("Nivel " + i)));
        Assert.False(Tocar("Nivel 3"));
        Coma();
        Escena("Niveles");
        Assert.Equal("3,5", Dificultad(3));
        Assert.True(Tocar("Nivel 2"));
    }

    [Fact]
    public void J5_ElegirNivelSumaLaFase()
    {
        Arrancar(Niveles(30));
        EstadoJuego.faseActual = 1;
        Escena("Niveles");
        // Phase B starts at 23 + 1, so its second level is 25.
        Assert.Equal("24", Hijo("Nivel 1", "Texto"));
        Assert.True(Tocar("Nivel 2"));
        Assert.Equal(25, EstadoJuego.nivelActual);
        Assert.Equal("Phase: B, Level: 25", Texto("Titulo"));
    }

    [Fact]
    public void J6_PantallaDeNivelConSusVistas()
    {
        Jugar(3);
        Assert.Equal("Phase: A, Level: 3", Texto("Titulo"));
        Assert.Equal("by Marta", Texto("Autor"));
        Assert.Equal("Front", Texto("Texto alzado"));
        Assert.Equal("vista 1,vista 1,vista 2,vista 0", Vista("Alzado"));
        Assert.Equal("vista 2,vista 1,vista 1,vista 0", Vista("Perfil"));
        Assert.Equal("vista 3,vista 3,vista 3,vista 3", Vista("Planta"));
        Assert.Equal(-2.1f, O("Alzado 2").transform.position.z);
        // Without premium, every color square shows color 0.
        Assert.Equal("color 0,color 0,color 0,color 0", Vista("Color alzado"));
        Assert.NotNull(O("Publicidad"));
    }

    [Fact]
    public void J6_PremiumSinPublicidadYConColores()
    {
        // Premium is set before the scene loads, which hides the ad banner and shows colors.
        EstadoJuego.premium = 1;
        Jugar(3);
        Assert.Null(O("Publicidad"));
        Assert.Equal("color 1,color 2,color 3,color 0", Vista("Color alzado"));
        Assert.Equal("color 1,color 1,color 1,color 1", Vista("Color planta"));
        Assert.Equal("vista 1,vista 1,vista 2,vista 0", Vista("Alzado"));
    }

    /// <summary>
    /// Joins the sprite names of the four objects named nombre 0 to 3, as "vista 1,vista 1,vista
    /// 2,vista 0".
    /// </summary>
    static string Vista(string nombre) { return string.Join(",", Enumerable.Range(0, 4).Select(i => Sprite(nombre + " " + i))); }

    [Fact]
    public void J13_SalirDelNivelConAnuncioSalvoPremium()
    {
        Jugar(1);
        Assert.True(Tocar("Volver"));
        Assert.Contains("Anuncio: video", Salida());
        Assert.NotNull(O("ColocarNiveles"));
        EstadoJuego.premium = 1;
        // Clears the output so the premium check sees nothing from the first exit.
        salida.GetStringBuilder().Clear();
        Jugar(1);
        Tocar("Volver");
        Assert.DoesNotContain("Anuncio", Salida());
        Assert.NotNull(O("ColocarNiveles"));
    }

    [Fact]
    public void J14_EntrarYSalirConFacebook()
    {
        Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
        Entrar();
        Assert.True(EstadoJuego.conectado);
        Assert.Equal("Ana Prueba", Texto("Nombre"));
        Assert.Equal("ID: 1020304050", Texto("ID"));
        Assert.Equal("Niveles: 0 / 4", Texto("Progreso"));
        Assert.NotNull(EstadoJuego.fotoUsuario);
        Assert.NotEqual("facebook", Sprite("LoginFB"));
        // The sign-in request's form data is printed with the space in the name encoded as +.
        Assert.Contains("funcion=f01&idFacebo=1020304050&userName=Ana+Prueba", Salida());
        Escena("Fases");
        Assert.Equal("Niveles: 0 / 4", Texto("Progreso"));
        // A second touch on the same button signs out and removes the profile objects.
        Tocar("LoginFB");
        Assert.False(EstadoJuego.conectado);
        Assert.Null(O("Nombre"));
        Assert.Null(O("Marco"));
        Assert.Equal("facebook", Sprite("LoginFB"));
        Assert.NotNull(O("Logueate"));
    }

    [Fact]
    public void J15_InfoDonacionesYPlantilla()
    {
        Environment.SetEnvironmentVariable("LANG", "es_ES.UTF-8");
        Escena("Info");
        Assert.StartsWith("iSometric es un juego gratuito", Texto("Info"));
        Assert.Equal("Conectate con Facebook para ver tu ID", Texto("ID"));
        Assert.Equal("Descargar Plantilla", Texto("Plantilla"));
        Assert.NotNull(O("Publicidad"));
        Tocar("Donar 5");
        Tocar("Plantilla");
        // Links are only printed by the OpenURL stub, so the tests read them from the output.
        Assert.Contains("Abrir URL: http://www.paypal.me/ExampleDonor/5\n", Salida());
        Assert.Contains("Abrir URL: http://www.game-server.example/iSometric.png", Salida());
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        // A signed-in premium player sees the ID and no ad banner.
        EstadoJuego.conectado = true;
        EstadoJuego.idFacebo = "77";
        EstadoJuego.premium = 1;
        Escena("Info");
        Assert.Equal("Your ID: 77", Texto("ID"));
        Assert.Equal("Download Template", Texto("Plantilla"));
        Assert.Null(O("Publicidad"));
    }

    [Fact]
    public void J16_Tutorial()
    {
        Escena("Fases");
        Assert.True(Tocar("Tutorial"));
        // Touching Tutorial prints the scene change; the sign-in button is gone while EstadoJuego
        // stays.
        Assert.Contains("Escena: Tutorial", Salida());
        Assert.Null(O("LoginFB"));
        Assert.NotNull(O("EstadoJuego"));
    }
}
