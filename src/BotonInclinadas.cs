/*
 * A button that cycles the shared ColocarNivel.inclinadas mode through 0, 1, 2, 3 and back to 0,
 * shows the matching sprite, plays a quiet click and asks the level object to redraw its lines.
 */
using UnityEngine;

public class BotonInclinadas : MonoBehaviour
{
    public AudioClip sonido;
    public Sprite[] imagenes;

	// Use this for initialization
	void Start ()
     {
        // Mode 0 is assumed at start; imagenes needs at least four sprites, indexed by mode.
        GetComponent<SpriteRenderer>().sprite = imagenes[0];
    }

     void OnMouseUpAsButton()
     {
        // A mode outside 0 to 3 matches no branch, so the sprite stays the same, but the sound and
        // redraw below still run.
        if (ColocarNivel.inclinadas == 0)
        {
            ColocarNivel.inclinadas= 1;
            GetComponent<SpriteRenderer>().sprite = imagenes[1];
        }
        else if (ColocarNivel.inclinadas == 1)
        {
            ColocarNivel.inclinadas = 2;
            GetComponent<SpriteRenderer>().sprite = imagenes[2];
        }
        else if (ColocarNivel.inclinadas == 2)
        {
            ColocarNivel.inclinadas = 3;
            GetComponent<SpriteRenderer>().sprite = imagenes[3];
        }
        else if (ColocarNivel.inclinadas == 3)
        {
            ColocarNivel.inclinadas = 0;
            GetComponent<SpriteRenderer>().sprite = imagenes[0];
        }

      

        AudioSource.PlayClipAtPoint(sonido, Camera.main.transform.position, .1f);
        // Runs after the mode changes, so the redraw sees the new value.
        GameObject.Find("COLOCAR NIVEL").GetComponent<ColocarNivel>().ActivarLineas();
    }
}
