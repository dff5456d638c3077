/*
 * Plays a rewarded video ad when tapped. The result callback grants a hint on ColocarNivel only
 * when the ad is watched to the end, and plays a success or failure sound.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class BotonPista : MonoBehaviour
{
    public AudioClip[] sonidos;

    void OnMouseUpAsButton()
    {

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;
        // The result arrives later in AdCallbackhandler, not as a return value.
        Advertisement.Show("rewardedVideo", options);

        

    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GameObject.Find("COLOCAR NIVEL").GetComponent<ColocarNivel>().Pista();
                AudioSource.PlayClipAtPoint(sonidos[0], Camera.main.transform.position, 1);
                break;

            // Skipped and failed ads give no hint and share the second sound, so sonidos needs two
            // clips.
            case ShowResult.Skipped:
                AudioSource.PlayClipAtPoint(sonidos[1], Camera.main.transform.position, 1);          
                break;

            case ShowResult.Failed:
                AudioSource.PlayClipAtPoint(sonidos[1], Camera.main.transform.position, 1);
                break;
                
        }
    }
}
