/*
 * A click posts puntuacion as the rating for the current level with the player's Facebook ID.
 * After a successful reply it shows a video ad unless the player is premium, then loads the
 * Niveles scene. On a network error the scene stays as it is.
 */
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine;

public class Puntuar : MonoBehaviour {

    public int puntuacion;

    void OnMouseUpAsButton()
    {
        StartCoroutine(enviarPuntuacion());
    }

    IEnumerator enviarPuntuacion(){
        var parametros = new WWWForm();
        parametros.AddField("funcion", "f08");
        parametros.AddField("idFacebo", EstadoJuego.idFacebo);
        parametros.AddField("nivel", EstadoJuego.nivelActual);
        parametros.AddField("puntuar", puntuacion);
        var solicitud = UnityEngine.Networking.UnityWebRequest.Post("https://game-server.example/isometric.php", parametros);
        yield return solicitud.Send();
        if (!solicitud.isError)
        {
            if (EstadoJuego.premium != 1)
            {
                Advertisement.Show("video");
            }
            SceneManager.LoadScene("Niveles");
        }
    }

}
