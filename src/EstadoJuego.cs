/*
 * Holds game-wide settings and progress in static fields and keeps a single copy of this object
 * across scene loads. Awake keeps the first instance with DontDestroyOnLoad and destroys any later
 * duplicate. Every Awake also sets idioma, which the screens read to choose Spanish or English
 * text.
 */
using UnityEngine;
using Facebook.Unity;

public class EstadoJuego : MonoBehaviour {

        public static EstadoJuego estadoJuego = null;

        public static int idioma;
        public static bool conectado;
        public static string idFacebo;
        public static string userName;
        public static Texture2D fotoUsuario;
        public static int superados;
        public static int niveles;
        public static int premium;
        public static int faseActual;
        public static int nivelActual;

        private void Awake() {

            if(estadoJuego == null) {

                estadoJuego = this;
                DontDestroyOnLoad(gameObject);

            }
            else if(estadoJuego != this) {

                Destroy(gameObject);

            }

            // idioma is 0 for a Spanish system language and 1 for any other.
            if(Application.systemLanguage.ToString().Equals("Spanish")) { idioma = 0; }
            else { idioma = 1; }

        } 

    }
