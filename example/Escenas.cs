/*
 * The host's part of the game's scenes: builds Fases, Niveles, Nivel, Info and Tutorial in code
 * from the real scripts, with named blank placeholders for sprites and clips, and registers them
 * with the engine stand-in. Shared by the example's Main and the tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Escenas
{
    public static void Registrar()
    {
        Motor.RegistrarEscena("Fases", Fases);
        Motor.RegistrarEscena("Niveles", Niveles);
        Motor.RegistrarEscena("Nivel", NivelEscena);
        Motor.RegistrarEscena("Info", InfoEscena);
        Motor.RegistrarEscena("Tutorial", Estado);
    }

    static GameObject Objeto(string nombre, Transform padre = null, float x = 0, float y = 0)
    {
        GameObject o = new GameObject(nombre);
        o.transform.parent = padre;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Imagen(string nombre, string sprite, Transform padre = null, float x = 0, float y = 0)
    {
        GameObject o = Objeto(nombre, padre, x, y);
        o.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
        return o;
    }

    static T Boton<T>(string nombre, string sprite, Transform padre = null) where T : MonoBehaviour, new()
    {
        GameObject o = Imagen(nombre, sprite, padre);
        o.AddComponent<BoxCollider2D>();
        return o.AddComponent<T>();
    }

    static TextMesh Texto(string nombre, Transform padre = null) { return Objeto(nombre, padre).AddComponent<TextMesh>(); }

    static Sprite[] Sprites(params string[] nombres) { return nombres.Select(n => new Sprite(n)).ToArray(); }

    static void Estado() { Objeto("EstadoJuego").AddComponent<EstadoJuego>(); }

    static GameObject Publicidad() { return Imagen("Publicidad", "banner"); }

    static void Fases()
    {
        Estado();
        GameObject publicidad = Publicidad();
        GameObject login = Imagen("LoginFB", "facebook");
        login.AddComponent<BoxCollider2D>();
        LoginFB l = login.AddComponent<LoginFB>();
        l.imagenes = Sprites("facebook");
        l.marco = Imagen("Marco", "marco");
        l.logueate = Texto("Logueate");
        l.nombre = Texto("Nombre");
        l.userId = Texto("ID");
        l.niveles = Texto("Progreso");
        l.publicidad = publicidad;
        ColocarFases c = Objeto("ColocarFases").AddComponent<ColocarFases>();
        c.imagenes = Sprites("fase abierta", "fase cerrada");
        c.fases = Enumerable.Range(0, 5).Select(i =>
        {
            GameObject f = Imagen("Fase " + "ABCDE"[i], "fase cerrada");
            f.AddComponent<PolygonCollider2D>();
            f.AddComponent<Fase>().fase = i;
            return f;
        }).ToArray();
        Boton<IrTutorial>("Tutorial", "tutorial");
    }

    static void Niveles()
    {
        Estado();
        ColocarNiveles c = Objeto("ColocarNiveles").AddComponent<ColocarNiveles>();
        c.imagenes = Sprites("nivel abierto", "nivel superado", "nivel cerrado");
        c.nombre = Texto("Titulo");
        c.publicidad = Publicidad();
        c.niveles = Enumerable.Range(1, 23).Select(i =>
        {
            GameObject n = Imagen("Nivel " + i, "nivel cerrado");
            n.AddComponent<PolygonCollider2D>();
            n.AddComponent<Nivel>().nivel = i;
            Texto("Texto", n.transform);
            GameObject fondo = Imagen("Fondo", "fondo", n.transform);
            Texto("Dificultad", fondo.transform);
            fondo.SetActive(false);
            return n;
        }).ToArray();
    }

    // Seven points, the centre and six on a unit circle, and a figure line for each pair at
    // distance 1 (inclinada 0) or √3 (by direction: 120° → 1, 60° → 2, 0° → 3).
    static void NivelEscena()
    {
        Estado();
        GameObject colocar = Objeto("COLOCAR NIVEL");
        colocar.AddComponent<BoxCollider2D>();
        ColocarNivel c = colocar.AddComponent<ColocarNivel>();
        AudioClip trazo = new AudioClip("trazo");
        Vector2[] puntos = new Vector2[7];
        for (int i = 0; i < 7; i++)
        {
            double a = (i * 60 - 30) * Math.PI / 180;
            puntos[i] = i == 0 ? new Vector2(0, 0) : new Vector2((float)Math.Cos(a), (float)Math.Sin(a));
            GameObject p = Imagen("P" + i, "punto", null, puntos[i].x, puntos[i].y);
            p.AddComponent<PolygonCollider2D>();
            p.AddComponent<Punto>().sonido = trazo;
        }
        List<GameObject> lineas = new List<GameObject>();
        for (int i = 0; i < 7; i++)
        {
            for (int j = i + 1; j < 7; j++)
            {
                Vector2 d = puntos[j] - puntos[i], medio = (puntos[i] + puntos[j]) / 2;
                double largo = Math.Sqrt(d.x * d.x + d.y * d.y), angulo = Math.Round(Math.Atan2(d.y, d.x) * 180 / Math.PI + 360) % 180;
                if (Math.Abs(largo - 1) > 0.01 && Math.Abs(largo - Math.Sqrt(3)) > 0.01) { continue; }
                GameObject l = Imagen(lineas.Count.ToString(), "linea vacia", null, medio.x, medio.y);
                l.AddComponent<CircleCollider2D>().radius = 0.1f;
                LineaFigura f = l.AddComponent<LineaFigura>();
                f.imagenes = Sprites("linea vacia", "linea marcada");
                f.inclinada = Math.Abs(largo - 1) < 0.01 ? 0 : angulo > 90 ? 1 : angulo > 30 ? 2 : 3;
                lineas.Add(l);
            }
        }
        c.lineasFigura = lineas.ToArray();
        c.lineasAlzado = Vista("Alzado");
        c.lineasPerfil = Vista("Perfil");
        c.lineasPlanta = Vista("Planta");
        c.coloresAlzado = Colores("alzado");
        c.coloresPerfil = Colores("perfil");
        c.coloresPlanta = Colores("planta");
        c.colores = Sprites("color 0", "color 1", "color 2", "color 3");
        c.puntuar = Objeto("Puntuar");
        for (int i = 1; i <= 5; i++) { Boton<Puntuar>("Puntuar " + i, "estrella", c.puntuar.transform).puntuacion = i; }
        c.puntuar.SetActive(false);
        BotonPista pista = Boton<BotonPista>("Pista", "pista");
        pista.sonidos = new[] { new AudioClip("pista"), new AudioClip("sin pista") };
        c.botonPista = pista.gameObject;
        BotonInclinadas modo = Boton<BotonInclinadas>("Modo", "modo 0");
        modo.sonido = new AudioClip("clic");
        modo.imagenes = Sprites("modo 0", "modo 1", "modo 2", "modo 3");
        c.botonModo = modo.gameObject;
        c.botonVolver = Boton<SalirNivel>("Volver", "volver").gameObject;
        c.botonLimpiar = Boton<Limpiar>("Limpiar", "limpiar").gameObject;
        c.publicidad = Publicidad();
        c.sonido = new AudioClip("nivel superado");
        c.textoAlzado = Texto("Texto alzado");
        c.textoPerfil = Texto("Texto perfil");
        c.textoPlanta = Texto("Texto planta");
        c.nombreNivel = Texto("Titulo");
        c.nombre = Texto("Autor");
    }

    static GameObject[] Vista(string vista)
    {
        return Enumerable.Range(0, 4).Select(i =>
        {
            GameObject o = Imagen(vista + " " + i, "vista 0");
            o.AddComponent<LineaVista>().imagenes = Sprites("vista 0", "vista 1", "vista 2", "vista 3");
            return o;
        }).ToArray();
    }

    static GameObject[] Colores(string vista)
    {
        return Enumerable.Range(0, 4).Select(i => Imagen("Color " + vista + " " + i, "color 0")).ToArray();
    }

    static void InfoEscena()
    {
        Estado();
        GameObject texto = Objeto("Info");
        texto.AddComponent<TextMesh>();
        Info info = texto.AddComponent<Info>();
        info.publicidad = Publicidad();
        info.idFacebo = Texto("ID");
        info.textoB = Texto("textoB");
        info.plantilla = Boton<Plantilla>("Plantilla", "plantilla").gameObject.AddComponent<TextMesh>();
        foreach (int d in new[] { 2, 5, 10 }) { Boton<Donar>("Donar " + d, "donar").donar = d; }
    }
}
