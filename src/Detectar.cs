/*
 * When a figure line enters this trigger while ColocarNivel.linea is enabled, calls that line's
 * Marcar; the entering object must carry a LineaFigura.
 */
using UnityEngine;

public class Detectar : MonoBehaviour {

        private void OnTriggerEnter2D(Collider2D other) {

            if(ColocarNivel.linea.enabled) {

                other.gameObject.GetComponent<LineaFigura>().Marcar();

            }

        }

    }
