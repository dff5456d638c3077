/*
 * A click leaves the level: non-premium players get a video ad, then the Niveles scene loads.
 */
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine;

public class SalirNivel : MonoBehaviour {

	void OnMouseUpAsButton()
    {
        if (EstadoJuego.premium != 1)
        {
            Advertisement.Show("video");
        }
        SceneManager.LoadScene("Niveles");
    }
}
