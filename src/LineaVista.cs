/*
 * Shows one line of a target view: Actualizar sets the sprite to imagenes[estado] and a z depth
 * that depends on the state.
 */
using UnityEngine;

public class LineaVista : MonoBehaviour {

        public Sprite[] imagenes;
        public int estado;

        public void Actualizar() {

            GetComponent<SpriteRenderer>().sprite = imagenes[estado];

            // Depths are 0 to -2, 1 to -2.2, 2 to -2.1 and 3 to 0. Any other estado keeps the old
            // z, but imagenes must still hold that index.
            if(estado == 0) {

                transform.position = new Vector3(transform.position.x, transform.position.y, -2);
            }
            else if(estado == 1) {

                transform.position = new Vector3(transform.position.x, transform.position.y, -2.2f);

            }
            else if(estado == 2) {

                transform.position = new Vector3(transform.position.x, transform.position.y, -2.1f);

            }
            else if(estado == 3) {

                transform.position = new Vector3(transform.position.x, transform.position.y, 0);

            }

        }

    }
