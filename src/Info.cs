/*
 * Fills the info screen in Spanish or English, depending on EstadoJuego.idioma. It hides the
 * banner for premium players. It sets this object's TextMesh and the second text block. The id
 * label shows the player's idFacebo when connected and otherwise asks the player to connect.
 */
using UnityEngine;

public class Info : MonoBehaviour {

        public GameObject publicidad;
        public TextMesh idFacebo;
        public TextMesh textoB;
        public TextMesh plantilla;

        private void Awake() {

            // Premium players see no banner.
            if(EstadoJuego.premium == 1) {

                publicidad.SetActive(false);

            }
            else {

                publicidad.SetActive(true);

            }

            if(EstadoJuego.idioma == 0) {

                GetComponent<TextMesh>().text = "iSometric es un juego gratuito, con\npublicidad como únicos ingresos.\n\nComo no es suficiente para su\nmantenimiento, pido a quien le guste\nel juego, que haga una aportación\npara continuar con su desarrollo.\n\nCon una aportación mediante paypal\nsuperior a 2€, se eliminara la\npublicidad, ademas de conseguir\notras mejoras, como mostrar los\ncolores en las vistas de las figuras.\n\nIndicar ID al hacer la donación.";

                // An id exists only after connecting, so otherwise the label asks the player to
                // connect.
                if(EstadoJuego.conectado) {
                    idFacebo.text = "Tu ID: " + EstadoJuego.idFacebo;
                }
                else {
                    idFacebo.text = "Conectate con Facebook para ver tu ID";
                }

                textoB.text = "¿Quieres colaborar con iSometric?\nenvianos tus niveles con tu nombre\na levels@studio.example\ncon vistas y figura resuelta,\ny apareceran en el juego\n";

                plantilla.text = "Descargar Plantilla";

            }
            else {

                GetComponent<TextMesh>().text = "iSometric is a free game, with\nadvertising as unique revenue.\n\nAs it isn't enough for its\nmaintenance, I ask who likes\nthe game, to make a contribution\nto continue its development.\n\nWith a contribution via paypal\nof more than € 2, advertising will be\neliminated, as well as other improvements, such as showing\nthe colors in the pictures.\n\nIndicate ID when making the donation.";

                if(EstadoJuego.conectado) {
                    idFacebo.text = "Your ID: " + EstadoJuego.idFacebo;
                }
                else {
                    idFacebo.text = "Connect with Facebook to see your ID";
                }

                textoB.text = "Want to collaborate with iSometric?\nsend us your levels with your name\nto levels@studio.example\nwith views and figure resolved,\nand they will appear in the game\n";

                plantilla.text = "Download Template";

            }

        }

    }
