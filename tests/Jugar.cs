/*
 * Plays levels through the base class helpers. Traces between grid points toggle lines, and the
 * mode button changes which lines show and take touches. The Limpiar, Pista and Volver buttons and
 * the end of a level are checked through marks, sprites and console output.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Playing a level on the seven-point grid: lines 0-5 go from P0 to P1-P6, 7 joins P1 and P3
// (√3, horizontal); level 1's figure is line 1 (P0-P2), level 3's a cube.
public class Jugar : Juego
{
    /// <summary>
    /// Reads the LineaFigura of each object listed in ColocarNivel.lineasFigura.
    /// </summary>
    static LineaFigura[] Lineas()
    {
        return O("COLOCAR NIVEL").GetComponent<ColocarNivel>().lineasFigura.Select(l => l.GetComponent<LineaFigura>()).ToArray();
    }

    [Fact]
    public void J7_UnTrazoMarcaLasLineasQueCubreYOtroLasDesmarca()
    {
        Jugar(3);
        Trazar("P4", "P1");
        // One straight trace from P4 to P1 marks both lines it covers, 3 and 0.
        Assert.Equal("1001", Marcas());
        Assert.Equal("linea marcada", Sprite("3"));
        Assert.NotNull(O("Limpiar"));
        // Tracing a marked line again unmarks it.
        Trazar("P0", "P1");
        Assert.Equal("0001", Marcas());
        Trazar("P1", "P3");
        Tocar("P2");
        Assert.Equal("0001", Marcas());
    }

    [Fact]
    public void J8_ModosDeLineaEnCiclo()
    {
        Jugar(3);
        LineaFigura[] lineas = Lineas();
        foreach (int modo in new[] { 1, 2, 3, 0 })
        {
            Tocar("Modo");
            Assert.Equal(modo, ColocarNivel.inclinadas);
            Assert.Equal("modo " + modo, Sprite("Modo"));
            // Lines of mode 0 stay shown in every mode, but only the current mode's lines have
            // their colliders on.
            Assert.All(lineas, l => Assert.Equal(l.inclinada == modo || l.inclinada == 0, l.gameObject.activeInHierarchy));
            Assert.All(lineas, l => Assert.Equal(l.inclinada == modo, l.GetComponent<CircleCollider2D>().enabled));
            Assert.Equal(lineas.Count(l => l.inclinada == modo), modo == 0 ? 12 : 2);
        }
        // Three more taps from mode 0 reach mode 3.
        Tocar("Modo");
        Tocar("Modo");
        Tocar("Modo");
        Trazar("P1", "P3");
        Trazar("P0", "P2");
        Assert.Equal("00000001", Marcas());
    }

    [Fact]
    public void J9_LimpiarDesmarcaTodo()
    {
        Jugar(3);
        Trazar("P0", "P2");
        Trazar("P5", "P6");
        Tocar("Limpiar");
        Assert.Equal("", Marcas());
        Assert.All(Lineas(), l => Assert.Equal("linea vacia", Sprite(l.gameObject)));
        Assert.Null(O("Limpiar"));
    }

    [Fact]
    public void J10_PistaSoloConElAnuncioTerminado()
    {
        Jugar(3);
        Trazar("P0", "P1");
        Trazar("P0", "P2");
        Advertisement.resultado = ShowResult.Skipped;
        Tocar("Pista");
        Assert.Equal("11", Marcas());
        Assert.Contains("Sonido: sin pista", Salida());
        Advertisement.resultado = ShowResult.Finished;
        Tocar("Pista");
        Assert.Equal("01", Marcas());
        Assert.Contains("Sonido: pista\n", Salida());
    }

    [Fact]
    public void J11_InvitadoTerminaYVuelveConAnuncio()
    {
        Jugar(1);
        // Before the figure is done, the level screen does not answer a touch.
        Assert.False(Tocar("COLOCAR NIVEL"));
        Trazar("P0", "P2");
        Assert.Contains("Sonido: nivel superado", Salida());
        Assert.All(new[] { "Pista", "Modo", "Volver", "Limpiar" }, b => Assert.Null(O(b)));
        Assert.True(Tocar("COLOCAR NIVEL"));
        Assert.Contains("Anuncio: video", Salida());
        Assert.NotNull(O("ColocarNiveles"));
    }

    [Fact]
    public void J11_ConectadoGuardaYPidePuntuar()
    {
        Entrar();
        Jugar(1);
        Trazar("P0", "P2");
        // When signed in, finishing counts the level, but the rating choices appear only after the
        // tap.
        Assert.Equal(1, EstadoJuego.superados);
        Assert.Null(O("Puntuar"));
        Assert.True(Tocar("COLOCAR NIVEL"));
        Assert.NotNull(O("Puntuar 3"));
        Jugar(1);
        // With nothing listening on the new port, the finish still lets the tap through.
        Environment.SetEnvironmentVariable("SERVIDOR", "http://127.0.0.1:" + PuertoLibre());
        Trazar("P0", "P2");
        Assert.True(Tocar("COLOCAR NIVEL"));
    }

    [Fact]
    public void J12_PuntuarCambiaLaDificultadYVuelve()
    {
        Entrar();
        Jugar(1);
        Trazar("P0", "P2");
        Tocar("COLOCAR NIVEL");
        // Clears the output so the ad check sees only what the rating tap prints.
        salida.GetStringBuilder().Clear();
        Assert.True(Tocar("Puntuar 4"));
        Assert.Contains("Anuncio: video", Salida());
        // Rating 4 changes level 1's shown difficulty from 1.0 to 4.0.
        Assert.Equal("4.0", Dificultad(1));
        Jugar(1);
        Trazar("P0", "P2");
        Tocar("COLOCAR NIVEL");
        Assert.NotNull(O("ColocarNiveles"));
    }
}
