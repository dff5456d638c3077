/*
 * Loads the Tutorial scene when this collider is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class IrTutorial : MonoBehaviour {

        private void OnMouseUpAsButton() {

            SceneManager.LoadScene("Tutorial");

        }

    }
