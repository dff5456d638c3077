/*
 * One clickable line of the player's figure that toggles between unmarked (0) and marked (1).
 * Marcar flips estado, writes the matching character of ColocarNivel.inicio, swaps the sprite and
 * z, and then asks ColocarNivel to check completion. Limpiar resets only the look and estado,
 * because ColocarNivel.Limpiar resets inicio itself.
 */
using System.Text;
using UnityEngine;

public class LineaFigura : MonoBehaviour {

        public Sprite[] imagenes;
        /// <summary>
        /// Takes only 0 or 1 here; any other value makes Marcar change nothing in inicio.
        /// </summary>
        public int estado;
        public int inclinada;

        public void Marcar() {

            StringBuilder inicioS = new StringBuilder(ColocarNivel.inicio);

            if(estado == 0) {

                // The object's name must parse as an int index into inicio, e.g. a line named "17"
                // writes inicio[17].
                inicioS[int.Parse(gameObject.name)] = '1';

                GetComponent<SpriteRenderer>().sprite = imagenes[1];

                // A marked line sits at z 0.1 and an unmarked one at z 0.
                transform.position = new Vector3(transform.position.x, transform.position.y, 0.1f);


                estado = 1;

            }
            else if(estado == 1) {

                inicioS[int.Parse(gameObject.name)] = '0';

                GetComponent<SpriteRenderer>().sprite = imagenes[0];

                transform.position = new Vector3(transform.position.x, transform.position.y, 0);

                estado = 0;

            }

            // Strings are immutable, so the edited copy replaces the static string.
            ColocarNivel.inicio = inicioS.ToString();

            GameObject.Find("COLOCAR NIVEL").GetComponent<ColocarNivel>().ComprobarFin();

        }

        public void Limpiar() {

            estado = 0;
            GetComponent<SpriteRenderer>().sprite = imagenes[0];
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        }

    }
