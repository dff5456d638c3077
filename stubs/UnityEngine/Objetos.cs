/*
 * Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
 * Transform, MonoBehaviour, renderers, 2D colliders, sprites, textures, clips). Only the members
 * that the scripts and the host call; the player loop that drives them is in Motor.cs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string nombre = "";
        internal bool destruido;

        public virtual string name { get { return nombre; } set { nombre = value; } }

        internal static bool Vivo(Object o) { return !ReferenceEquals(o, null) && !o.destruido; }

        public static implicit operator bool(Object o) { return Vivo(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (!Vivo(a) || !Vivo(b)) { return !Vivo(a) && !Vivo(b); }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object o) { Motor.Destruir((GameObject)o, 0f); }

        public static void Destroy(Object o, float t) { Motor.Destruir((GameObject)o, t); }

        public static void DontDestroyOnLoad(Object o) { ((GameObject)o).conservar = true; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        internal bool activo = true;
        internal bool conservar;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Motor.objetos.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activo && !destruido && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            componentes.Add(c);
            if (!Motor.construyendo && transform != null && activeInHierarchy) { Motor.Despertar(c); }
            return c;
        }

        public T GetComponent<T>() { return componentes.OfType<T>().FirstOrDefault(); }

        public void SetActive(bool valor)
        {
            activo = valor;
            if (activeInHierarchy && !Motor.construyendo) { Motor.DespertarTodo(this); }
        }

        public static GameObject Find(string name)
        {
            return Motor.objetos.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SendMessage(string methodName, object valor = null)
        {
            foreach (MonoBehaviour m in componentes.OfType<MonoBehaviour>().ToList()) { Motor.Llamar(m, methodName, valor); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        Transform padre;
        internal readonly List<Transform> hijos = new List<Transform>();
        internal float rotacionZ;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return padre == null ? localPosition : padre.position + localPosition; }
            set { localPosition = padre == null ? value : value - padre.position; }
        }

        public Transform parent
        {
            get { return padre; }
            set
            {
                if (padre != null) { padre.hijos.Remove(this); }
                padre = value;
                if (padre != null) { padre.hijos.Add(this); }
            }
        }

        public void Rotate(float x, float y, float z) { rotacionZ += z; }

        public Transform Find(string name) { return hijos.FirstOrDefault(h => h.name == name); }

        public Transform FindChild(string name) { return Find(name); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool despierto, iniciado;

        public void StartCoroutine(IEnumerator rutina) { Motor.IniciarCorrutina(this, rutina); }
    }

    public class Camera : Behaviour
    {
        static Camera camara;

        public static Camera main
        {
            get { return camara ? camara : (camara = new GameObject("Main Camera").AddComponent<Camera>()); }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D { }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth;

        // Nothing is drawn, so the line's ends are not kept.
        public void SetPosition(int index, Vector3 position) { }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite(texture ? texture.name : "");
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            System.Console.WriteLine("Sonido: " + clip.name);
        }
    }
}
