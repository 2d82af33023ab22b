/*
 * Draws a hidden circle outline of radius promien, 31 points 12° apart, and Gasic flashes it in a
 * given colour for 0.2 s, holding a fixed world rotation while it shows. promien must be set
 * before Start, which builds the points only once.
 */
using UnityEngine;

public class KulkaObrys : MonoBehaviour {

    //od innego skryptu ustawiane
    public float promien = 0.5f;

    //stałe wartości
    int wierzcholki = 30;
    Renderer rend;
    public LineRenderer lr;
    float zgas;
    bool wstrzymaj;

    private void Start () {
        lr.positionCount = wierzcholki + 1;
        lr.useWorldSpace = false;
        lr.enabled = false;
        rend = GetComponent<Renderer>();
        RobKolko();
    }

    /// <summary>
    /// Also tints this object's material, which keeps the colour after the line hides.
    /// </summary>
    public void Gasic (Color c) {
        lr.enabled = true;
        rend.material.color = c;
        lr.startColor = c;
        lr.endColor = c;
        wstrzymaj = true;

        zgas = 0.2f + Time.time;
    }

    void Update () {

        if (wstrzymaj) {

            if (Time.time > zgas) {
                lr.enabled = false;
                wstrzymaj = false;
            }

            transform.eulerAngles = new Vector3(18.544f, 0f, 0f);
        }
    }

    void RobKolko () {
        float x;
        float y;

        float z = 0f;

        float angle = 0f;

        for (int i = 0; i < (wierzcholki + 1); i++) {

            x = Mathf.Sin(Mathf.Deg2Rad * angle) * promien;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * promien;

            lr.SetPosition(i, new Vector3(x, y, z));

            angle += (360f / wierzcholki);
        }
    }
}
