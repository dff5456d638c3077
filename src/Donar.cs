/*
 * On click, opens a donation page in the browser with the inspector-set amount added to the path.
 */
using UnityEngine;

public class Donar : MonoBehaviour {

        public int donar;

        private void OnMouseUpAsButton() {

            Application.OpenURL("http://www.paypal.me/ExampleDonor/" + donar);

        }

    }
