/*
 * On click, stores this button's phase number in EstadoJuego.faseActual and then calls
 * ColocarFases.IrAFase.
 */
using UnityEngine;

public class Fase : MonoBehaviour {

        public int fase;

        private void OnMouseUpAsButton() {

            EstadoJuego.faseActual = fase;

            ColocarFases.IrAFase();

        }

    }
