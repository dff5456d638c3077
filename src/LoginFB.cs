/*
 * Runs the Facebook login on the profile panel and shows the result. Awake either redraws a
 * session cached in EstadoJuego or starts the SDK. Login then runs as a chain of callbacks: login
 * or init, the Graph "me" query in FacebookDatos, the picture query in FacebookFotoPerfil, and
 * then two coroutines that download the photo and register the player with the game server.
 * LoginBD is the only step that sets EstadoJuego.conectado to true, and OnMouseUp uses that flag
 * to pick between logging in and logging out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Facebook.Unity;

public class LoginFB : MonoBehaviour
{

    /// <summary>
    /// Profile values from the Graph API, kept between callbacks until LoginBD posts them to the
    /// server.
    /// </summary>
    private string idFacebo;
    private string userName;
    private string genero;
    private string email;
    private string userPicture;

    public Sprite[] imagenes;
    public GameObject marco;
    public TextMesh logueate, nombre, userId, niveles;
    public GameObject publicidad;

    /// <summary>
    /// Sent unchanged as the movil form field in LoginBD.
    /// </summary>
    public string movil = "ios";

    void Awake()
    {
        if (EstadoJuego.idioma == 0){
            logueate.text = "Logueate con Facebook\npara guardar tu progreso";
        }
        else{
            logueate.text = "Log in with Facebook\nto save your progress";
        }

        // A session already cached in EstadoJuego is redrawn without calling Facebook again.
        if (EstadoJuego.conectado)
        {
            marco.SetActive(true);
            nombre.text = EstadoJuego.userName;
            userId.text = "ID: " + EstadoJuego.idFacebo;
            if (EstadoJuego.idioma == 0){
                niveles.text = "Niveles: " + EstadoJuego.superados + " / " + EstadoJuego.niveles;
            }
            else{
                niveles.text = "Levels: " + EstadoJuego.superados + " / " + EstadoJuego.niveles;
            }
            logueate.gameObject.SetActive(false);
            nombre.gameObject.SetActive(true);
            userId.gameObject.SetActive(true);
            niveles.gameObject.SetActive(true);
            // Cuts a 118x118 region from the bottom-left of the cached texture with a centred
            // pivot, so the texture must be at least 118 pixels on each side; the picture is
            // requested at 120x120.
            GetComponent<SpriteRenderer>().sprite = Sprite.Create(EstadoJuego.fotoUsuario, new Rect(0f, 0f, 118f, 118f), Vector2.one / 2f);
            // Only a premium value of exactly 1 hides the advertising object; 0 or any other value
            // shows it.
            if (EstadoJuego.premium == 1)
            {
                publicidad.SetActive(false);
            }
            else
            {
                publicidad.SetActive(true);
            }
        }
        else
        {
            marco.SetActive(false);
            logueate.gameObject.SetActive(true);
            nombre.gameObject.SetActive(false);
            userId.gameObject.SetActive(false);
            niveles.gameObject.SetActive(false);
            GetComponent<SpriteRenderer>().sprite = imagenes[0];
            publicidad.SetActive(true);
            // FacebookLogin runs once the SDK has finished starting, and OcultarUnity is called
            // whenever the SDK hides or shows the game.
            if (!FB.IsInitialized)
            {
                marco.SetActive(false);
                GetComponent<SpriteRenderer>().sprite = imagenes[0];
                FB.Init(FacebookLogin, OcultarUnity);
            }
            else
            {
                FB.ActivateApp();

                // The SDK still holds a session but the server login has not run, so the profile
                // chain is started again.
                if (FB.IsLoggedIn)
                {
                    marco.SetActive(true);
                    GetComponent<SpriteRenderer>().sprite = Sprite.Create(EstadoJuego.fotoUsuario, new Rect(0f, 0f, 118f, 118f), Vector2.one / 2f);
                    var pagina = new Dictionary<string, string>();
                    FB.API("me?fields=id,name,gender,email", HttpMethod.GET, FacebookDatos, pagina);
                }
                else
                {
                    marco.SetActive(false);
                    GetComponent<SpriteRenderer>().sprite = imagenes[0];
                    EstadoJuego.conectado = false;
                }
            }
        }
    }

    void OnMouseUp()
    {
        if (!EstadoJuego.conectado)
        {
            // Asks for the public profile and email, which FacebookDatos reads afterwards.
            var permisos = new List<string>() { "public_profile", "email" };
            FB.LogInWithReadPermissions(permisos, FacebookPermisos);
        }
        else
        {
            FacebookLogout();
        }
    }

    void FacebookLogin()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();

            if (FB.IsLoggedIn)
            {
                marco.SetActive(true);
                GetComponent<SpriteRenderer>().sprite = Sprite.Create(EstadoJuego.fotoUsuario, new Rect(0f, 0f, 118f, 118f), Vector2.one / 2f);
                var pagina = new Dictionary<string, string>();
                FB.API("me?fields=id,name,gender,email", HttpMethod.GET, FacebookDatos, pagina);
            }
            else
            {
                marco.SetActive(false);
                GetComponent<SpriteRenderer>().sprite = imagenes[0];
                EstadoJuego.conectado = false;
            }
        }
    }

    /// <summary>
    /// While the SDK covers the game, timeScale 0 freezes time-based updates, and 1 resumes them.
    /// </summary>
    void OcultarUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// A cancelled or failed login leaves FB.IsLoggedIn false, so the panel is reset and conectado
    /// stays false.
    /// </summary>
    void FacebookPermisos(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            marco.SetActive(true);
            GetComponent<SpriteRenderer>().sprite = Sprite.Create(EstadoJuego.fotoUsuario, new Rect(0f, 0f, 118f, 118f), Vector2.one / 2f);
            var pagina = new Dictionary<string, string>();
            FB.API("me?fields=id,name,gender,email", HttpMethod.GET, FacebookDatos, pagina);
        }
        else
        {
            marco.SetActive(false);
            GetComponent<SpriteRenderer>().sprite = imagenes[0];
            EstadoJuego.conectado = false;
        }
    }

    /// <summary>
    /// Expects id, name, gender and email in the result, then asks for the profile picture as the
    /// next step of the chain.
    /// </summary>
    void FacebookDatos(IGraphResult resultado)
    {
        var dato = resultado.ResultDictionary;
        idFacebo = dato["id"].ToString();
        userName = dato["name"].ToString();
        genero = dato["gender"].ToString();
        email = dato["email"].ToString();
        var pagina = new Dictionary<string, string>();
        FB.API("/me/picture?redirect=false&height=120&width=120", HttpMethod.GET, FacebookFotoPerfil, pagina);
    }

    void FacebookFotoPerfil(IGraphResult resultado)
    {
        // With redirect=false the response is JSON whose data.url holds the image address, not the
        // image bytes.
        IDictionary graphDetails = resultado.ResultDictionary["data"] as IDictionary;
        userPicture = graphDetails["url"].ToString();
        // Both coroutines start in the same frame and run independently, so the server login does
        // not wait for the photo.
        StartCoroutine(mostrarFotoUsuario());
        StartCoroutine(LoginBD());
    }

    IEnumerator mostrarFotoUsuario()
    {
        WWW www = new WWW(userPicture);
        yield return www;
        // An empty response leaves the earlier sprite and texture in place.
        if (!string.IsNullOrEmpty(www.text))
        {
            // The 1x1 texture is only a holder, because LoadImageIntoTexture resizes it to the
            // downloaded image.
            EstadoJuego.fotoUsuario = new Texture2D(1, 1);
            www.LoadImageIntoTexture(EstadoJuego.fotoUsuario);
            GetComponent<SpriteRenderer>().sprite = Sprite.Create(EstadoJuego.fotoUsuario, new Rect(0f, 0f, 118f, 118f), Vector2.one / 2f);
        }
    }

    /// <summary>
    /// Clears the identity and premium flag in EstadoJuego, so the next click starts a fresh login.
    /// </summary>
    void FacebookLogout()
    {
        FB.LogOut();
        marco.SetActive(false);
        logueate.gameObject.SetActive(true);
        nombre.gameObject.SetActive(false);
        userId.gameObject.SetActive(false);
        niveles.gameObject.SetActive(false);
        GetComponent<SpriteRenderer>().sprite = imagenes[0];
        EstadoJuego.conectado = false;
        EstadoJuego.idFacebo = string.Empty;
        EstadoJuego.userName = string.Empty;
        EstadoJuego.premium = 0;
    }

    /// <summary>
    /// Posts the Facebook profile to the server and stores the returned identity, premium flag and
    /// count of passed levels in EstadoJuego.
    /// </summary>
    IEnumerator LoginBD()
    {
        var parametros = new WWWForm();
        parametros.AddField("funcion", "f01");
        parametros.AddField("idFacebo", idFacebo);
        parametros.AddField("userName", userName);
        parametros.AddField("genero", genero);
        parametros.AddField("email", email);
        parametros.AddField("userFoto", userPicture);
        parametros.AddField("movil", movil);
        var solicitud = UnityEngine.Networking.UnityWebRequest.Post("https://game-server.example/isometric.php", parametros);
        yield return solicitud.Send();
        // On a network error nothing changes and conectado stays false, so a later click asks for
        // a Facebook login again.
        if (!solicitud.isError)
        {
            JSONNode datos = JSON.Parse(solicitud.downloadHandler.text);
            EstadoJuego.idFacebo = datos["usuario"]["IDFACEBO"];
            EstadoJuego.userName = datos["usuario"]["USERNAME"];
            // int.Parse throws if PREMIUM or niveles is missing or not numeric, and then the steps
            // below do not run.
            EstadoJuego.premium = int.Parse(datos["usuario"]["PREMIUM"]);
            EstadoJuego.superados = int.Parse(datos["niveles"]);
            nombre.text = EstadoJuego.userName;
            userId.text = "ID: " + EstadoJuego.idFacebo;
            if (EstadoJuego.idioma == 0)
            {
                niveles.text = "Niveles: " + EstadoJuego.superados + " / " + EstadoJuego.niveles;
            }
            else
            {
                niveles.text = "Levels: " + EstadoJuego.superados + " / " + EstadoJuego.niveles;
            }
            logueate.gameObject.SetActive(false);
            nombre.gameObject.SetActive(true);
            userId.gameObject.SetActive(true);
            niveles.gameObject.SetActive(true);
            if (EstadoJuego.premium == 1)
            {
                publicidad.SetActive(false);
            }
            else
            {
                publicidad.SetActive(true);
            }
            // Set last, so conectado is only true after the panel shows the server's data.
            EstadoJuego.conectado = true;
        }
    }

}
