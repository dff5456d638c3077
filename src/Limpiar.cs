/*
 * On click, calls Limpiar on the ColocarNivel of the object named "COLOCAR NIVEL"; the scene needs
 * an object with exactly that name.
 */
using UnityEngine;

public class Limpiar : MonoBehaviour {

        private void OnMouseUpAsButton() {

            GameObject.Find("COLOCAR NIVEL").GetComponent<ColocarNivel>().Limpiar();

        }

    }
