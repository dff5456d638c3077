/*
 * Runs one puzzle level. It loads the three target views and the solution figure from the server.
 * It tracks the player's figure as a string of '0'/'1' characters in the static inicio, and ends
 * the level when that string equals the solution. Awake localizes the labels, resets state and
 * starts the premium or the normal load coroutine. A successful load sets activo, which lets
 * Update show or hide the hint button. LineaFigura.Marcar edits inicio and then calls
 * ComprobarFin. ComprobarFin toggles the clear button and, on a match, ends the level, saves
 * progress when connected and enables this object's collider. Clicking that collider then leaves
 * to the level list. Limpiar resets inicio and Pista changes one position of it, both acting
 * through the same figure lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class ColocarNivel : MonoBehaviour {

        /// <summary>
        /// Compared with each LineaFigura.inclinada in ActivarLineas and Pista to decide which
        /// group of figure lines is clickable. As a static field it keeps its value across scene
        /// loads.
        /// </summary>
        public static int inclinadas = 0;
        /// <summary>
        /// The player's current figure, one character per figure line, indexed by the line object's
        /// name: '1' means marked and '0' means unmarked. It is static so LineaFigura can rewrite
        /// it, and it is compared whole with figura.
        /// </summary>
        public static string inicio;

        /// <summary>
        /// Each view array is indexed by the same i as the loaded alzado string, so all three must
        /// hold at least alzado.Length entries with a LineaVista.
        /// </summary>
        public GameObject[] lineasAlzado;
        public GameObject[] lineasPerfil;
        public GameObject[] lineasPlanta;
        /// <summary>
        /// Pista indexes this array with the same position it reads in figura and inicio, while
        /// Marcar writes inicio at the index given by the object's name. Array order and object
        /// names must therefore agree.
        /// </summary>
        public GameObject[] lineasFigura;
        /// <summary>
        /// Colour tiles of the three views, all indexed by the same i. Their sprites come from
        /// colores, chosen by a digit, and colores[0] is the default.
        /// </summary>
        public GameObject[] coloresAlzado;
        public GameObject[] coloresPerfil;
        public GameObject[] coloresPlanta;
        public Sprite[] colores;
        public GameObject puntuar;
        public GameObject botonPista;
        public GameObject botonModo;
        public GameObject botonVolver;
        public GameObject botonLimpiar;
        public GameObject publicidad;
        public AudioClip sonido;
        public TextMesh textoAlzado;
        public TextMesh textoPerfil;
        public TextMesh textoPlanta;
        public TextMesh nombreNivel;
        public TextMesh nombre;
        /// <summary>
        /// The loaded strings hold one digit per view line or figure line. figura is the solution
        /// that inicio must equal.
        /// </summary>
        private string alzado;
        private string perfil;
        private string planta;
        private string calzado;
        private string cperfil;
        private string cplanta;
        private string figura;
        /// <summary>
        /// Set only after a successful load and cleared once the level is solved. While it is
        /// false, Update does nothing.
        /// </summary>
        private bool activo;
        /// <summary>
        /// Stays 0 unless Guardar parses a value. The click handler opens puntuar only while it is
        /// 0.
        /// </summary>
        private int dificultad;

        /// <summary>
        /// Detectar reads this renderer: a figure line is toggled on trigger only while it is
        /// enabled.
        /// </summary>
        public static LineRenderer linea;
        public static bool punto;
        public static Vector2 puntoA;
        public static Vector2 puntoB;
        private void Awake() {

            // The phase index selects a letter, e.g. faseActual 2 gives "C". An index above 25
            // would throw.
            string letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            // EstadoJuego sets idioma to 0 when the system language is Spanish.
            if(EstadoJuego.idioma == 0) {

                nombreNivel.text = "Fase: " + letras[EstadoJuego.faseActual] + ", Nivel: " + EstadoJuego.nivelActual;

                textoAlzado.text = "Alzado";
                textoPerfil.text = "Perfil";
                textoPlanta.text = "Planta";

            }
           else {

                nombreNivel.text = "Phase: " + letras[EstadoJuego.faseActual] + ", Level: " + EstadoJuego.nivelActual;

                textoAlzado.text = "Front";
                textoPerfil.text = "Side";
                textoPlanta.text = "Top";

            }

            // The figure starts empty, so there is nothing to clear.
            botonLimpiar.SetActive(false);

            // Kept off so clicking the board cannot leave the level. ComprobarFin or Guardar turns
            // it on after the level is solved.
            GetComponent<BoxCollider2D>().enabled = false;

            // Must be reset here because the static string keeps the previous level's marks across
            // scene loads.
            inicio = "000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000";

            // Applies the visibility and clickability rules for the current inclinadas before any
            // input.
            ActivarLineas();

            // Start every colour tile at colores[0]. Only the premium load replaces these sprites.
            for(int i = 0; i < coloresAlzado.Length; i++) {
                coloresAlzado[i].GetComponent<SpriteRenderer>().sprite = colores[0];
                coloresPerfil[i].GetComponent<SpriteRenderer>().sprite = colores[0];
                coloresPlanta[i].GetComponent<SpriteRenderer>().sprite = colores[0];
            }

            // Premium players get no banner and a load request that also returns colours.
            if(EstadoJuego.premium == 1) {

                publicidad.SetActive(false);
                StartCoroutine(CargarNivelPremium());

            }
            else {

                publicidad.SetActive(true);
                StartCoroutine(CargarNivel());

            }

        }

        /// <summary>
        /// Posts function "f07" with the level number. It stores the returned strings, pushes each
        /// view digit into its LineaVista and, when colour data is present, paints the colour
        /// tiles.
        /// </summary>
        IEnumerator CargarNivelPremium() {

            WWWForm parametros = new WWWForm();
            parametros.AddField("funcion", "f07");            
            parametros.AddField("nivel", EstadoJuego.nivelActual);

            UnityWebRequest solicitud = UnityWebRequest.Post("http://levels.example/isometric.php", parametros);
            // Waits for the request to finish; the code after this runs in a later frame.
            yield return solicitud.Send();

            // On a request error nothing is assigned, so activo stays false and figura stays
            // unset.
            if(!solicitud.isError) {

                JSONNode nodoJSON = JSON.Parse(solicitud.downloadHandler.text);

                alzado = nodoJSON["alzado"];
                perfil = nodoJSON["perfil"];
                planta = nodoJSON["planta"];
                calzado = nodoJSON["calzado"];
                cperfil = nodoJSON["cperfil"];
                cplanta = nodoJSON["cplanta"];
                figura = nodoJSON["figura"];
                nombre.text = "by " + nodoJSON["nombre"];
                            
                // Each character becomes a LineaVista state, e.g. '2' gives estado 2 and sprite
                // imagenes[2]. perfil and planta are read with the same i, so they must be at
                // least as long as alzado.
                for (int i = 0; i < alzado.Length; i++)  {

                    lineasAlzado[i].GetComponent<LineaVista>().estado = int.Parse(alzado[i].ToString()); 
                    lineasAlzado[i].GetComponent<LineaVista>().Actualizar();

                    lineasPerfil[i].GetComponent<LineaVista>().estado = int.Parse(perfil[i].ToString());
                    lineasPerfil[i].GetComponent<LineaVista>().Actualizar();

                    lineasPlanta[i].GetComponent<LineaVista>().estado = int.Parse(planta[i].ToString());
                    lineasPlanta[i].GetComponent<LineaVista>().Actualizar();

                }

                // Colour strings are applied only when calzado came back. Each digit picks a
                // sprite, e.g. '3' gives colores[3].
                if(calzado != null) {

                    for(int i = 0; i < coloresAlzado.Length; i++) {

                        coloresAlzado[i].GetComponent<SpriteRenderer>().sprite = colores[int.Parse(calzado[i].ToString())];
                        coloresPerfil[i].GetComponent<SpriteRenderer>().sprite = colores[int.Parse(cperfil[i].ToString())];
                        coloresPlanta[i].GetComponent<SpriteRenderer>().sprite = colores[int.Parse(cplanta[i].ToString())];

                    }

                }

                // Level is now playable, which lets Update manage the hint button.
                activo = true;

            }

        }

        /// <summary>
        /// Same flow as the premium load but with function "f06" and no colour fields. The colour
        /// tiles keep colores[0] from Awake.
        /// </summary>
        IEnumerator CargarNivel() {

            WWWForm parametros = new WWWForm();
            parametros.AddField("funcion", "f06");
            parametros.AddField("nivel", EstadoJuego.nivelActual);

            UnityWebRequest solicitud = UnityWebRequest.Post("http://levels.example/isometric.php", parametros);
            yield return solicitud.Send();

            if(!solicitud.isError) {

                JSONNode nodoJSON = JSON.Parse(solicitud.downloadHandler.text);

                alzado = nodoJSON["alzado"];
                perfil = nodoJSON["perfil"];
                planta = nodoJSON["planta"];
                figura = nodoJSON["figura"];
                nombre.text = "by " + nodoJSON["nombre"];

                for(int i = 0; i < alzado.Length; i++) {

                    lineasAlzado[i].GetComponent<LineaVista>().estado = int.Parse(alzado[i].ToString());
                    lineasAlzado[i].GetComponent<LineaVista>().Actualizar();

                    lineasPerfil[i].GetComponent<LineaVista>().estado = int.Parse(perfil[i].ToString());
                    lineasPerfil[i].GetComponent<LineaVista>().Actualizar();

                    lineasPlanta[i].GetComponent<LineaVista>().estado = int.Parse(planta[i].ToString());
                    lineasPlanta[i].GetComponent<LineaVista>().Actualizar();

                }

                activo = true;

            }

        }

        /// <summary>
        /// After loading, checks every frame whether a rewarded video is ready, and shows the hint
        /// button only while one is.
        /// </summary>
        void Update() {

            if(!activo) { return; }

            if(Advertisement.IsReady("rewardedVideo")) { botonPista.SetActive(true); }
            else { botonPista.SetActive(false); }

        }

        /// <summary>
        /// Runs after every change to inicio, from Marcar and from Pista.
        /// </summary>
        public void ComprobarFin() {

            // Shows the clear button as soon as any position holds '1'.
            if(inicio.Equals("000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000")) {
                botonLimpiar.SetActive(false);
            }
            else{
                botonLimpiar.SetActive(true);
            }

            // Solved only on an exact, full string match. The level then stops, plays the sound
            // once and hides every control button.
            if(figura.Equals(inicio)) {

                activo = false;

                AudioSource.PlayClipAtPoint(sonido, Camera.main.transform.position, 0.3f);
                botonPista.SetActive(false);
                botonModo.SetActive(false);
                botonVolver.SetActive(false);
                botonLimpiar.SetActive(false);

                // When connected, the collider is enabled only after Guardar's request returns.
                // When offline, it is enabled at once.
                if(EstadoJuego.conectado) {

                    StartCoroutine(Guardar());

                }
                else {

                    GetComponent<BoxCollider2D>().enabled = true;

                }

            }

        }

        /// <summary>
        /// Posts function "f02" with idFacebo and the level number. It updates
        /// EstadoJuego.superados and dificultad from the reply. The collider is enabled even when
        /// the request fails, so the player can still leave.
        /// </summary>
        IEnumerator Guardar() {

            WWWForm parametros = new WWWForm();
            parametros.AddField("funcion", "f02");
            parametros.AddField("idFacebo", EstadoJuego.idFacebo);
            parametros.AddField("nivel", EstadoJuego.nivelActual);

            UnityWebRequest solicitud = UnityWebRequest.Post("http://levels.example/isometric.php", parametros);
            yield return solicitud.Send();

            if(!solicitud.isError) {

                JSONNode nodoJSON = JSON.Parse(solicitud.downloadHandler.text);

                EstadoJuego.superados = int.Parse(nodoJSON["niveles"]);
                dificultad = int.Parse(nodoJSON["nivel"]);

            }

            GetComponent<BoxCollider2D>().enabled = true;

        }

        /// <summary>
        /// Reachable only after the level is solved, because the collider stays disabled until
        /// then. Non-premium players see a "video" ad before the Niveles scene loads.
        /// </summary>
        private void OnMouseUpAsButton() {

            if(EstadoJuego.conectado) {

                // If the server returned 0 for "nivel", the puntuar object is shown instead of
                // leaving.
                if(dificultad == 0) {
                    puntuar.SetActive(true);
                }
                else {
                    if(EstadoJuego.premium != 1) { Advertisement.Show("video"); }
                    SceneManager.LoadScene("Niveles");
                }

            }
            else {

                if(EstadoJuego.premium != 1) { Advertisement.Show("video"); }
                SceneManager.LoadScene("Niveles");

            }

        }

        /// <summary>
        /// Lines whose inclinada equals inclinadas are visible and clickable. Every other line
        /// loses its collider, but stays visible if marked or if its inclinada is 0. For example,
        /// with inclinadas 1, an unmarked line with inclinada 0 stays visible but cannot be
        /// clicked, and an unmarked line with inclinada 2 is hidden.
        /// </summary>
        public void ActivarLineas() {

            for(int i = 0; i < lineasFigura.Length; i++) {

                if(ColocarNivel.inclinadas == lineasFigura[i].GetComponent<LineaFigura>().inclinada) {

                    lineasFigura[i].GetComponent<CircleCollider2D>().enabled = true;
                    lineasFigura[i].SetActive(true);
                }
                else {

                    lineasFigura[i].GetComponent<CircleCollider2D>().enabled = false;

                    if(lineasFigura[i].GetComponent<LineaFigura>().estado == 0) {

                        if(lineasFigura[i].GetComponent<LineaFigura>().inclinada == 0) {
                            lineasFigura[i].SetActive(true);
                        }
                        else {

                            lineasFigura[i].SetActive(false);
                        }
                       

                    }
                    else {

                        lineasFigura[i].SetActive(true);

                    }

                }
                

            }

        }

        /// <summary>
        /// Resets inicio and every LineaFigura and hides the clear button. It then reapplies the
        /// visibility rules, since freshly unmarked lines of a non-active group may need hiding.
        /// </summary>
        public void Limpiar() {

            ColocarNivel.inicio = "000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000";

            for(int i = 0; i < lineasFigura.Length; i++) {

                lineasFigura[i].GetComponent<LineaFigura>().Limpiar();

            }

            botonLimpiar.SetActive(false);

            ActivarLineas();

        }

        /// <summary>
        /// Scans figura from the start and corrects only the first mismatch, then stops. For
        /// example, with figura "0110" and inicio "0100", position 2 is shown and marked. A marked
        /// line the solution lacks is instead unmarked.
        /// </summary>
        public void Pista() {

            for(int i = 0; i < figura.Length; i++) {

                if(figura[i].ToString().Equals("1")) {
                    if(inicio[i].ToString().Equals("0")) {
                        lineasFigura[i].SetActive(true);
                        lineasFigura[i].GetComponent<LineaFigura>().Marcar();
                        ComprobarFin();
                        break;

                    }
                }

                if(figura[i].ToString().Equals("0")) {
                    if(inicio[i].ToString().Equals("1")) {
                        // An extra line outside the active group is hidden before it is unmarked.
                        if(ColocarNivel.inclinadas != lineasFigura[i].GetComponent<LineaFigura>().inclinada) {
                            lineasFigura[i].SetActive(false);
                        }
                        
                        lineasFigura[i].GetComponent<LineaFigura>().Marcar();
                        ComprobarFin();
                        break;

                    }
                }

            }

        }

    }
