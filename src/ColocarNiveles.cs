/*
 * Fills the level-selection grid for the current phase from the server. Awake hides the banner for
 * premium players and shows the phase letter. It then greys out and disables every slot with
 * imagenes[2]. Next it loads either per-user level states, when connected, or the plain level
 * list. Each returned entry fills the slot at the same index with its level number, its difficulty
 * to one decimal and a sprite and collider chosen by state. Slots beyond the returned count stay
 * greyed and disabled. IrANivel loads the Nivel scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class ColocarNiveles : MonoBehaviour {

        public GameObject[] niveles;
        public Sprite[] imagenes;
        public TextMesh nombre;
        public GameObject publicidad;

        private void Awake() {

            if(EstadoJuego.premium == 1) {

                publicidad.SetActive(false);

            }
            else {

                publicidad.SetActive(true);
                
            }

            // Phase index to letter, e.g. 0 gives "A".
            string letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            if(EstadoJuego.idioma == 0) {

                nombre.text = "Fase " + letras[EstadoJuego.faseActual];

            }
            else {

                nombre.text = "Phase " + letras[EstadoJuego.faseActual];

            }

            // Default every slot to locked, so slots without data cannot be clicked.
            for(int i = 0; i < niveles.Length; i++) {

                niveles[i].GetComponent<PolygonCollider2D>().enabled = false;
                niveles[i].GetComponent<SpriteRenderer>().sprite = imagenes[2];

            }

            if(EstadoJuego.conectado) {

                StartCoroutine(CargarNivelesConectado());

            }
            else {

                StartCoroutine(CargarNiveles());

            }

        }

        /// <summary>
        /// Posts function "f04" with idFacebo and a start value of faseActual times 23, e.g. phase
        /// 2 sends 46.
        /// </summary>
        IEnumerator CargarNivelesConectado() {

            WWWForm parametros = new WWWForm();
            parametros.AddField("funcion", "f04");
            parametros.AddField("idFacebo", EstadoJuego.idFacebo);
            parametros.AddField("inicio", EstadoJuego.faseActual * 23);

            UnityWebRequest solicitud = UnityWebRequest.Post("http://levels.example/isometric.php", parametros);
            yield return solicitud.Send();

            if(!solicitud.isError) {

                JSONNode nodoJSON = JSON.Parse(solicitud.downloadHandler.text);

                JSONArray nivelesJSON = nodoJSON["niveles"].AsArray;

                // The loop is bounded by the returned count, so niveles must have at least that
                // many slots.
                for(int i = 0; i < nivelesJSON.Count; i++) {

                    niveles[i].transform.FindChild("Fondo").gameObject.SetActive(true);
                    niveles[i].transform.FindChild("Texto").GetComponent<TextMesh>().text = nodoJSON["niveles"][i]["NIVEL"];
                    // The invariant culture makes "4.56" parse the same on any device locale, and
                    // the F1 format turns it into "4.6".
                    niveles[i].transform.FindChild("Fondo").FindChild("Dificultad").GetComponent<TextMesh>().text = float.Parse(nodoJSON["niveles"][i]["DIFICULTAD"], System.Globalization.CultureInfo.InvariantCulture).ToString("F1");

                    // Numbers above 99, e.g. 120, get a narrower x scale (0.0045 instead of 0.005)
                    // for the extra digit.
                    if(int.Parse(nodoJSON["niveles"][i]["NIVEL"]) > 99) {
                        niveles[i].transform.FindChild("Texto").localScale = new Vector3(0.0045f, 0.005f, 1);
                    }
                    else {
                        niveles[i].transform.FindChild("Texto").localScale = new Vector3(0.005f, 0.005f, 1);
                    }

                    // ESTADO 0 gives imagenes[0] and a clickable slot, ESTADO 1 gives imagenes[1]
                    // and a clickable slot, and any other value keeps the slot locked.
                    if(int.Parse(nodoJSON["niveles"][i]["ESTADO"]) == 0) {

                        niveles[i].GetComponent<SpriteRenderer>().sprite = imagenes[0];
                        niveles[i].GetComponent<PolygonCollider2D>().enabled = true;
                    }
                    else if(int.Parse(nodoJSON["niveles"][i]["ESTADO"]) == 1) {

                        niveles[i].GetComponent<SpriteRenderer>().sprite = imagenes[1];
                        niveles[i].GetComponent<PolygonCollider2D>().enabled = true;
                    }
                    else {

                        niveles[i].GetComponent<SpriteRenderer>().sprite = imagenes[2];
                        niveles[i].GetComponent<PolygonCollider2D>().enabled = false;

                    }

                }

            }

        }

        /// <summary>
        /// Posts function "f05" with no user id. Every returned slot gets imagenes[0] and becomes
        /// clickable.
        /// </summary>
        IEnumerator CargarNiveles() {

            WWWForm parametros = new WWWForm();
            parametros.AddField("funcion", "f05");
            parametros.AddField("inicio", EstadoJuego.faseActual * 23);

            UnityWebRequest solicitud = UnityWebRequest.Post("http://levels.example/isometric.php", parametros);
            yield return solicitud.Send();

            if(!solicitud.isError) {

                JSONNode nodoJSON = JSON.Parse(solicitud.downloadHandler.text);

                JSONArray nivelesJSON = nodoJSON["niveles"].AsArray;

                for(int i = 0; i < nivelesJSON.Count; i++) {

                    niveles[i].transform.FindChild("Fondo").gameObject.SetActive(true);
                    niveles[i].transform.FindChild("Texto").GetComponent<TextMesh>().text = nodoJSON["niveles"][i]["NIVEL"];
                    niveles[i].transform.FindChild("Fondo").FindChild("Dificultad").GetComponent<TextMesh>().text = float.Parse(nodoJSON["niveles"][i]["DIFICULTAD"], System.Globalization.CultureInfo.InvariantCulture).ToString("F1");

                    if(int.Parse(nodoJSON["niveles"][i]["NIVEL"]) > 99) {
                        niveles[i].transform.FindChild("Texto").localScale = new Vector3(0.0045f, 0.005f, 1);
                    }
                    else {
                        niveles[i].transform.FindChild("Texto").localScale = new Vector3(0.005f, 0.005f, 1);
                    }
                    
                    niveles[i].GetComponent<SpriteRenderer>().sprite = imagenes[0];
                    niveles[i].GetComponent<PolygonCollider2D>().enabled = true;

                }

            }

        }

        public static void IrANivel() {
            SceneManager.LoadScene("Nivel");
        }

    }
