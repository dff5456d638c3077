/*
 * Locks every stage button, then asks the server for the level count and unlocks one stage per
 * block of 23 levels. The count is stored in EstadoJuego.niveles for other screens to use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using UnityEngine.SceneManagement;

public class ColocarFases : MonoBehaviour
{
    public GameObject[] fases;
    public Sprite[] imagenes;

    float totalFases;

    // Use this for initialization
    void Awake()
    {
        // Everything starts locked with the locked sprite, so stages stay closed if the request
        // fails.
        for (int i=0; i<fases.Length; i++)
        {
                fases[i].GetComponent<PolygonCollider2D>().enabled = false;
                fases[i].GetComponent<SpriteRenderer>().sprite = imagenes[1];
        }

        // The request finishes after Awake returns, so the unlocking happens some frames later.
        StartCoroutine(CargarFases());
       


    }

    IEnumerator CargarFases()
    {
        WWWForm parametros = new WWWForm();
        parametros.AddField("funcion", "f03");

        UnityWebRequest solicitud = UnityWebRequest.Post("http://game-server.example/isometric.php", parametros);
        yield return solicitud.Send();

        if (!solicitud.isError)
        {
            JSONNode nodoJSON = JSON.Parse(solicitud.downloadHandler.text);
            EstadoJuego.niveles = int.Parse(nodoJSON["niveles"]);

            // Example: 50 levels gives 50 / 23 = 2.17, rounded up to 3, so stages 0, 1 and 2
            // unlock.
            totalFases = Mathf.Ceil(EstadoJuego.niveles / 23f);

            for (int i = 0; i < fases.Length; i++)
            {
                // Stages beyond the count keep their collider off, so they cannot be tapped.
                if (totalFases > i)
                {
                    fases[i].GetComponent<PolygonCollider2D>().enabled = true;
                    fases[i].GetComponent<SpriteRenderer>().sprite = imagenes[0];
                }

                else
                {
                    fases[i].GetComponent<SpriteRenderer>().sprite = imagenes[1];
                }
            }
        }
    }

    public static void IrAFase()
    {
        SceneManager.LoadScene("Niveles");
    }
   
}
