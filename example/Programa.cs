/*
 * The example program: the host's part. Builds a scene (Fases unless named) and reads commands,
 * one a line: tocar NOMBRE, trazar A B, escena NOMBRE, ver. After each it runs frames until
 * nothing is pending.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Programa
{
    public static void Main(string[] args)
    {
        Escenas.Registrar();
        Ejecutar("escena " + (args.Length > 0 ? args[0] : "Fases"));
        string linea;
        while ((linea = Console.ReadLine()) != null) { Ejecutar(linea.Trim()); }
    }

    static void Ejecutar(string orden)
    {
        string[] partes = orden.Split(' ', 2);
        string resto = partes.Length > 1 ? partes[1] : "";
        Console.WriteLine("> " + orden);
        try
        {
            switch (partes[0])
            {
                case "tocar":
                    if (!Motor.Tocar(GameObject.Find(resto))) { Console.WriteLine("El toque no llega a nada: " + resto); }
                    break;
                case "trazar":
                    string[] puntos = resto.Split(' ');
                    Motor.Trazar(GameObject.Find(puntos[0]), GameObject.Find(puntos[puntos.Length - 1]));
                    break;
                case "escena":
                    SceneManager.LoadScene(resto);
                    Motor.Correr();
                    break;
                case "ver":
                    foreach (GameObject o in Motor.objetos.Where(o => o.activeInHierarchy))
                    {
                        SpriteRenderer s = o.GetComponent<SpriteRenderer>();
                        TextMesh t = o.GetComponent<TextMesh>();
                        if ((s == null || s.sprite == null) && (t == null || t.text == null)) { continue; }
                        Console.WriteLine("  " + o.name + (s != null && s.sprite != null ? " [" + s.sprite.name + "]" : "")
                            + (t != null && t.text != null ? " \"" + t.text.Replace("\n", "\\n") + "\"" : ""));
                    }
                    break;
                default:
                    Console.WriteLine("Órdenes: tocar NOMBRE, trazar A B, escena NOMBRE, ver");
                    break;
            }
        }
        catch (Exception e) { Console.WriteLine("Error: " + (e.InnerException ?? e).Message); }
    }
}
