/*
 * A click opens a fixed web image in the system browser.
 */
using UnityEngine;

public class Plantilla : MonoBehaviour {

	void OnMouseUpAsButton()
    {
        Application.OpenURL("http://www.game-server.example/iSometric.png");
    }
}
