/*
 * Stand-in for the Unity engine's player loop, and the host's handle on it: scene loading with
 * Awake and Start, frames (triggers, mouse, Update, coroutines, destroys, a pending scene load),
 * taps and drags, and UnityEngine.SceneManagement.SceneManager. The scenes themselves are built
 * by the host (example/), which registers one builder a scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Motor
    {
        const float duracionFotograma = 1f / 60f;

        public static readonly List<GameObject> objetos = new List<GameObject>();
        internal static bool construyendo;
        static readonly Dictionary<string, Action> escenas = new Dictionary<string, Action>();
        static string escenaPendiente;
        static readonly List<(MonoBehaviour dueno, IEnumerator rutina, int desde)> corrutinas = new List<(MonoBehaviour, IEnumerator, int)>();
        static readonly List<(GameObject objeto, float cuando)> destrucciones = new List<(GameObject, float)>();
        static HashSet<(BoxCollider2D, CircleCollider2D)> contactos = new HashSet<(BoxCollider2D, CircleCollider2D)>();
        static float tiempo;
        static int fotograma;
        static GameObject bajoPuntero, presionado;
        static int faseRaton; // 0 no pointer, 1 press, 2 held, 3 release

        public static void RegistrarEscena(string nombre, Action construir) { escenas[nombre] = construir; }

        internal static void PedirEscena(string nombre)
        {
            if (!escenas.ContainsKey(nombre)) { throw new ArgumentException("Escena desconocida: " + nombre); }
            escenaPendiente = nombre;
        }

        // Destroys every object, kept ones too: a fresh start for the host or a test.
        public static void Reiniciar()
        {
            foreach (GameObject o in objetos.ToList()) { Quitar(o); }
            corrutinas.Clear();
            destrucciones.Clear();
            escenaPendiente = null;
        }

        static void CargarEscena(string nombre)
        {
            foreach (GameObject o in objetos.Where(o => o.transform.parent == null && !o.conservar).ToList()) { Quitar(o); }
            int desde = objetos.Count;
            construyendo = true;
            try { escenas[nombre](); }
            finally { construyendo = false; }
            foreach (GameObject o in objetos.Skip(desde).ToList())
            {
                if (o.activeInHierarchy) { o.componentes.ToList().ForEach(Despertar); }
            }
        }

        internal static void Despertar(Component c)
        {
            if (c is MonoBehaviour m && !m.despierto)
            {
                m.despierto = true;
                Llamar(m, "Awake");
            }
        }

        internal static void DespertarTodo(GameObject o)
        {
            o.componentes.ToList().ForEach(Despertar);
            foreach (Transform hijo in o.transform.hijos.ToList())
            {
                if (hijo.gameObject.activo) { DespertarTodo(hijo.gameObject); }
            }
        }

        internal static void Llamar(MonoBehaviour m, string nombre, object valor = null)
        {
            MethodInfo metodo = m.GetType().GetMethod(nombre, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (metodo == null) { return; }
            metodo.Invoke(m, metodo.GetParameters().Length == 0 ? null : new[] { valor });
        }

        internal static void IniciarCorrutina(MonoBehaviour dueno, IEnumerator rutina)
        {
            if (rutina.MoveNext()) { corrutinas.Add((dueno, rutina, fotograma)); }
        }

        internal static void Destruir(GameObject o, float t) { destrucciones.Add((o, tiempo + t)); }

        static void Quitar(GameObject o)
        {
            if (!o) { return; }
            foreach (Transform hijo in o.transform.hijos.ToList()) { Quitar(hijo.gameObject); }
            o.destruido = true;
            o.componentes.ForEach(c => c.destruido = true);
            objetos.Remove(o);
        }

        static IEnumerable<MonoBehaviour> Activos()
        {
            return objetos.ToList().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.componentes.OfType<MonoBehaviour>().ToList()).Where(m => m.despierto && m);
        }

        public static void Fotograma()
        {
            foreach (MonoBehaviour m in Activos().Where(m => !m.iniciado).ToList())
            {
                m.iniciado = true;
                Llamar(m, "Start");
            }
            Fisica();
            Raton();
            foreach (MonoBehaviour m in Activos())
            {
                if (m.enabled) { Llamar(m, "Update"); }
            }
            foreach (var c in corrutinas.Where(c => c.desde < fotograma).ToList())
            {
                if (!c.dueno || !c.rutina.MoveNext()) { corrutinas.Remove(c); }
            }
            tiempo += duracionFotograma;
            foreach (var d in destrucciones.Where(d => d.cuando <= tiempo).ToList())
            {
                destrucciones.Remove(d);
                Quitar(d.objeto);
            }
            if (escenaPendiente != null)
            {
                string nombre = escenaPendiente;
                escenaPendiente = null;
                CargarEscena(nombre);
            }
            Input.pulsado = Input.soltado = false;
            faseRaton = 0;
            fotograma++;
        }

        // Runs frames until no coroutine, destroy, scene load or Start is pending.
        public static void Correr()
        {
            for (int i = 0; i < 600 && (corrutinas.Count > 0 || destrucciones.Count > 0 || escenaPendiente != null
                || Activos().Any(m => !m.iniciado)); i++)
            {
                Fotograma();
            }
        }

        public static bool Alcanzable(GameObject o)
        {
            return o && o.activeInHierarchy && o.componentes.OfType<Collider2D>().Any(c => c.enabled);
        }

        static void Raton()
        {
            if (faseRaton == 0) { return; }
            Input.pulsado = faseRaton != 3;
            Input.soltado = faseRaton == 3;
            if (faseRaton == 1)
            {
                presionado = Alcanzable(bajoPuntero) ? bajoPuntero : null;
                if (presionado) { presionado.SendMessage("OnMouseDown"); }
            }
            if (Alcanzable(bajoPuntero)) { bajoPuntero.SendMessage("OnMouseOver"); }
            if (faseRaton == 3 && presionado)
            {
                presionado.SendMessage("OnMouseUp");
                if (presionado == bajoPuntero && Alcanzable(bajoPuntero)) { presionado.SendMessage("OnMouseUpAsButton"); }
            }
        }

        static void FotogramaRaton(int fase, GameObject objeto)
        {
            faseRaton = fase;
            bajoPuntero = objeto;
            Fotograma();
        }

        // A tap on the object: press and release over it. False when it reaches nothing.
        public static bool Tocar(GameObject o)
        {
            bool alcanza = Alcanzable(o);
            FotogramaRaton(1, o);
            FotogramaRaton(3, o);
            Correr();
            return alcanza;
        }

        // A drag from a to b: press over a, a frame held over b, release over b.
        public static void Trazar(GameObject a, GameObject b)
        {
            FotogramaRaton(1, a);
            FotogramaRaton(2, b);
            FotogramaRaton(3, b);
            Correr();
        }

        // Each frame, a trigger box that starts to overlap a circle tells the box's object.
        static void Fisica()
        {
            var ahora = new HashSet<(BoxCollider2D, CircleCollider2D)>();
            var activos = objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes).ToList();
            var cajas = activos.OfType<BoxCollider2D>().Where(c => c.enabled && c.isTrigger).ToList();
            var circulos = activos.OfType<CircleCollider2D>().Where(c => c.enabled).ToList();
            foreach (BoxCollider2D caja in cajas)
            {
                foreach (CircleCollider2D circulo in circulos.Where(c => Solapan(caja, c)))
                {
                    ahora.Add((caja, circulo));
                    if (!contactos.Contains((caja, circulo))) { caja.gameObject.SendMessage("OnTriggerEnter2D", circulo); }
                }
            }
            contactos = ahora;
        }

        static bool Solapan(BoxCollider2D caja, CircleCollider2D circulo)
        {
            Vector3 c = caja.transform.position, p = circulo.transform.position;
            double angulo = -caja.transform.rotacionZ * Math.PI / 180, dx = p.x - c.x, dy = p.y - c.y;
            double lx = dx * Math.Cos(angulo) - dy * Math.Sin(angulo), ly = dx * Math.Sin(angulo) + dy * Math.Cos(angulo);
            double qx = Math.Max(0, Math.Abs(lx) - caja.size.x / 2), qy = Math.Max(0, Math.Abs(ly) - caja.size.y / 2);
            return qx * qx + qy * qy <= circulo.radius * circulo.radius;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the current frame.
        public static void LoadScene(string sceneName)
        {
            Motor.PedirEscena(sceneName);
            Console.WriteLine("Escena: " + sceneName);
        }
    }
}
