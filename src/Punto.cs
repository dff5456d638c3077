/*
 * Lets the player draw a line by dragging between grid points, using static state in ColocarNivel:
 * linea, puntoA, puntoB, the punto dragging flag and the inclinadas mode. OnMouseDown on a point
 * starts the line, and OnMouseOver on other points moves its end. Update, which runs in every
 * Punto, hides the line unless its angle fits the mode. When the button is released, Update either
 * discards the line or adds a trigger collider with Detectar along it, then destroys the line
 * object.
 */
using UnityEngine;

public class Punto : MonoBehaviour {

    public AudioClip sonido;

    /// <summary>
    /// True only in the instance whose OnMouseDown created the current line, so the release sound
    /// plays once and not from every point.
    /// </summary>
    bool activo;

    /// <summary>
    /// A destroyed line compares equal to null in Unity, so each new drag makes a fresh red
    /// LineRenderer.
    /// </summary>
    public void OnMouseDown()
    {
        if (ColocarNivel.linea == null)
        {
            ColocarNivel.linea = new GameObject("Line").AddComponent<LineRenderer>();
            ColocarNivel.linea.material.color = Color.red;
            ColocarNivel.linea.startWidth = 0.03f;
            ColocarNivel.linea.endWidth = 0.03f;
            activo = true;
        }
        ColocarNivel.puntoA = transform.localPosition;
        ColocarNivel.linea.SetPosition(0, ColocarNivel.puntoA);
        ColocarNivel.linea.SetPosition(1, ColocarNivel.puntoA);
        ColocarNivel.punto = true;
    }

    /// <summary>
    /// Only moves the end while a drag is in progress, so the line snaps from point to point.
    /// </summary>
    void OnMouseOver()
    {
        if (ColocarNivel.punto)
        {
            ColocarNivel.puntoB = transform.localPosition;
            ColocarNivel.linea.SetPosition(1, ColocarNivel.puntoB);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0) && ColocarNivel.linea)
        {
            ColocarNivel.linea.SetPosition(1, ColocarNivel.puntoB);
            ColocarNivel.punto = false;
            // Releasing on the starting point makes a zero-length line, which is removed with no
            // collider.
            if (ColocarNivel.puntoA == ColocarNivel.puntoB)
            {
                Destroy(GameObject.Find("Line"));
            }
            else
            {
                addCollider();
                if (activo && ColocarNivel.linea.enabled)
                {
                    AudioSource.PlayClipAtPoint(sonido, Camera.main.transform.position, 0.5f);
                }
                // The short delay keeps the line visible briefly after release.
                Destroy(GameObject.Find("Line"), 0.05f);
            }
            activo = false;
        }
        else if ((Input.GetMouseButton(0)) && (ColocarNivel.linea))
        {
            ColocarNivel.linea.SetPosition(1, ColocarNivel.puntoB);

            //Angulo
            Vector2 direccion = ColocarNivel.puntoA - ColocarNivel.puntoB;
            float angulo = Mathf.Atan2(direccion.y, direccion.x) * Mathf.Rad2Deg;
            if (angulo < 0)
            {
                angulo += 360.0f;
            }
            // Each mode accepts only a window of plus or minus 2 degrees around its directions;
            // mode 0 accepts 30, 90, 150, 210, 270 and 330.
            if (ColocarNivel.inclinadas == 0) //Todas las líneas
            {
                if ((angulo > 28f && angulo < 32f) ||
                    (angulo > 88f && angulo < 92f) ||
                    (angulo > 148f && angulo < 152f) ||
                    (angulo > 208f && angulo < 212f) ||
                    (angulo > 268f && angulo < 272f) ||
                    (angulo > 328f && angulo < 332f))
                {
                    ColocarNivel.linea.enabled = true;
                }
                else
                {
                    ColocarNivel.linea.enabled = false;
                }
            }
            else if (ColocarNivel.inclinadas == 1)
            {
                if ((angulo > 118f && angulo < 122f) ||
                    (angulo > 298f && angulo < 302f))
                {
                    ColocarNivel.linea.enabled = true;
                }
                else
                {
                    ColocarNivel.linea.enabled = false;
                }
            }
            else if (ColocarNivel.inclinadas == 2)
            {
                if ((angulo > 58f && angulo < 62f) ||
                    (angulo > 238f && angulo < 242f))
                {
                    ColocarNivel.linea.enabled = true;
                }
                else
                {
                    ColocarNivel.linea.enabled = false;
                }
            }
            else if (ColocarNivel.inclinadas == 3)
            {
                // Around 0 degrees the window wraps, so it uses OR: above 358 or below 2.
                if ((angulo > 358f || angulo < 2f) ||
                    (angulo > 178f && angulo < 182f))
                {
                    ColocarNivel.linea.enabled = true;
                }
                else
                {
                    ColocarNivel.linea.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Builds a thin box as long as A to B, centred on its midpoint, and turns it to the line's
    /// angle; it is attached under the line object.
    /// </summary>
    private void addCollider()
    {
        BoxCollider2D col = new GameObject("Collider").AddComponent<BoxCollider2D>();
        col.isTrigger = true;
        GameObject.Find("Collider").AddComponent<Detectar>();
        col.transform.parent = ColocarNivel.linea.transform;
        float lineLength = Vector3.Distance(ColocarNivel.puntoA, ColocarNivel.puntoB);
        col.size = new Vector3(lineLength, 0.1f, 1f);
        Vector3 midPoint = (ColocarNivel.puntoA + ColocarNivel.puntoB) / 2;
        col.transform.position = midPoint;
        // A=(0,0), B=(1,1) gives slope 1, so 45 degrees; A=(1,0), B=(0,1) is negated to -45; a
        // vertical line divides by zero, and atan of infinity gives 90.
        float pendiente = Mathf.Abs(ColocarNivel.puntoA.y - ColocarNivel.puntoB.y) / Mathf.Abs(ColocarNivel.puntoA.x - ColocarNivel.puntoB.x);
        if ((ColocarNivel.puntoA.y < ColocarNivel.puntoB.y && ColocarNivel.puntoA.x > ColocarNivel.puntoB.x) || (ColocarNivel.puntoB.y < ColocarNivel.puntoA.y && ColocarNivel.puntoB.x > ColocarNivel.puntoA.x))
        {
            pendiente *= -1f;
        }
        pendiente = Mathf.Rad2Deg * Mathf.Atan(pendiente);
        col.transform.Rotate(0f, 0f, pendiente);
    }

}
