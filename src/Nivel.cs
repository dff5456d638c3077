/*
 * On click, stores nivel plus faseActual times 23 as the current level (5 in phase 2 gives 51),
 * then calls IrANivel.
 */
using UnityEngine;

public class Nivel : MonoBehaviour {

    public int nivel;
    void OnMouseUpAsButton()
    {
        EstadoJuego.nivelActual = nivel + (EstadoJuego.faseActual * 23);
        ColocarNiveles.IrANivel();
    }

}
