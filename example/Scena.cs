using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// What the game's scene and ball prefab hold, built in code, and the engine's frame with its
/// physics: balls that are not kinematic fall at a steady speed until they rest on the floor.
/// </summary>
public static class Scena {

    public const float krok = 0.02f;
    const float predkosc = 1f;
    static readonly List<Rigidbody> ciala = new List<Rigidbody>();

    public static LosujKulki losuj;
    public static LeaderBoard menu;

    /// <summary>
    /// An empty scene with the spawner and the menu, as the game starts.
    /// </summary>
    public static void Nowa () {
        Engine.Reset();
        ciala.Clear();
        // the project's Tag Manager
        LayerMask.layerNames[8] = "martwaKulka";
        losuj = new GameObject("LosujKulki").AddComponent<LosujKulki>();
        menu = new GameObject("Menu").AddComponent<LeaderBoard>();
        menu.buttonAchievment = new GameObject("buttonAchievment");
        menu.buttonLeaderboard = new GameObject("buttonLeaderboard");
    }

    /// <summary>
    /// The ball prefab at the given height, wired as its inspector is.
    /// </summary>
    public static KulkaDestroy Kulka (float wysokosc) {
        GameObject g = new GameObject("Kulka");
        g.transform.position = new Vector3(0f, wysokosc, 0f);
        ciala.Add(g.AddComponent<Rigidbody>());
        g.AddComponent<Renderer>();
        KulkaDestroy k = g.AddComponent<KulkaDestroy>();
        k.c = g.AddComponent<Collider>();

        k.cRed = new Color(1f, 0f, 0f);
        k.cGreen = new Color(0f, 1f, 0f);
        k.cBlue = new Color(0f, 0f, 1f);
        k.cRG = new Color(1f, 1f, 0f);
        k.cBG = new Color(0f, 1f, 1f);
        k.cBR = new Color(1f, 0f, 1f);
        k.cRGB = Color.white;
        k.wybuchR = new GameObject("wybuchR");
        k.wybuchG = new GameObject("wybuchG");
        k.wybuchB = new GameObject("wybuchB");

        GameObject obrys = Dziecko(g, "Obrys");
        k.ko = obrys.AddComponent<KulkaObrys>();
        k.ko.lr = obrys.AddComponent<LineRenderer>();
        k.lR1 = Dziecko(g, "Pasek1").AddComponent<LineRenderer>();
        k.lR2 = Dziecko(g, "Pasek2").AddComponent<LineRenderer>();
        k.linRenderer1 = k.lR1.transform;
        k.linRenderer2 = k.lR2.transform;

        k.childyRed = Dziecko(g, "childyRed");
        k.childyGreen = Dziecko(g, "childyGreen");
        k.childyBlue = Dziecko(g, "childyBlue");
        k.childyRG = Dziecko(g, "childyRG");
        k.childyGB = Dziecko(g, "childyGB");
        k.childyRB = Dziecko(g, "childyRB");
        k.childyRGB = Dziecko(g, "childyRGB");
        return k;
    }

    /// <summary>
    /// A ball after its first frame, coloured as the spawner colours it.
    /// </summary>
    public static KulkaDestroy Kolorowa (float wysokosc, bool R, bool G, bool B) {
        KulkaDestroy k = Kulka(wysokosc);
        Klatka();
        k.NadajKolor(R, G, B);
        Klatka();
        return k;
    }

    /// <summary>
    /// The ball's colour children.
    /// </summary>
    public static GameObject[] Dzieci (KulkaDestroy k) {
        return new[] { k.childyRed, k.childyGreen, k.childyBlue, k.childyRG, k.childyGB, k.childyRB, k.childyRGB };
    }

    static GameObject Dziecko (GameObject rodzic, string nazwa) {
        GameObject g = new GameObject(nazwa);
        g.transform.parent = rodzic.transform;
        return g;
    }

    public static void Klatka () {
        foreach (Rigidbody rb in ciala.Where(r => !r.isKinematic)) {
            Vector3 p = rb.transform.position;
            p.y = System.Math.Max(0f, p.y - predkosc * krok);
            rb.transform.position = p;
        }
        Engine.Frame(krok);
    }

    /// <summary>
    /// Runs frames for the given time, or until the ball is gone.
    /// </summary>
    public static void Czekaj (float sekundy, KulkaDestroy k = null) {
        float koniec = Time.time + sekundy - krok / 2;
        while (Time.time < koniec && (k == null || Zyje(k))) {
            Klatka();
        }
    }

    public static bool Zyje (KulkaDestroy k) {
        return Object.FindObjectsOfType<KulkaDestroy>().Contains(k);
    }

    /// <summary>
    /// Names of the explosions spawned so far.
    /// </summary>
    public static string[] Wybuchy () {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(n => n.EndsWith("(Clone)")).ToArray();
    }
}
