/*
 * Checks the ball's colours, stripes, ring, explosions and removal. Each test builds balls as the
 * game does and advances time in 0.02 s frames with Klatka, Czekaj or Engine.Frame. It then reads
 * the renderer colour, the active colour children, the line renderers, the "(Clone)" explosion
 * objects and whether the ball is still found in the scene. The scene and clock are static, so the
 * tests share them and must run one after another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in has one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The ball and its ring, in a scene built as the start builds it.
/// </summary>
public class KulkaTesty {

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from an empty scene with the
    /// clock at zero and nothing saved.
    /// </summary>
    public KulkaTesty () {
        Scena.Nowa();
    }

    static KulkaDestroy Kulka (bool R, bool G, bool B, float wysokosc = 3f) {
        return Scena.Kolorowa(wysokosc, R, G, B);
    }

    static Color Kolor (KulkaDestroy k) {
        return k.GetComponent<Renderer>().material.color;
    }

    static string[] AktywneDzieci (KulkaDestroy k) {
        return Scena.Dzieci(k).Where(d => d.activeSelf).Select(d => d.name).ToArray();
    }

    /// <summary>
    /// Gives the vector's length, which is used to check that line points lie on a circle of a
    /// given radius.
    /// </summary>
    static float Promien (Vector3 v) {
        return (float)System.Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
    }

    [Fact]
    public void NadajKolorDajeKolorDzieckoIPaski () {
        KulkaDestroy k = Kulka(true, true, false);
        KulkaDestroy czerwona = Kulka(true, false, false);

        Assert.Equal(k.cRG, Kolor(k));
        Assert.Equal(new[] { "childyRG" }, AktywneDzieci(k));
        Assert.True(k.lR1.enabled && k.lR2.enabled);
        Assert.Equal(k.cGreen, k.lR1.startColor);
        Assert.Equal(k.cRed, k.lR2.endColor);
        Assert.Equal(8, k.lR1.positionCount);
        // All eight stripe points lie at distance promien from the ball's origin, to four decimal
        // places.
        Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(k.promien, Promien(k.lR2.GetPosition(i)), 4));
        // The two stripes lie on opposite sides: the first point of lR1 is to the right and the
        // first point of lR2 to the left.
        Assert.True(k.lR1.GetPosition(0).x > 0 && k.lR2.GetPosition(0).x < 0);

        Assert.Equal(new[] { "childyRed" }, AktywneDzieci(czerwona));
        Assert.False(czerwona.lR1.enabled || czerwona.lR2.enabled);
    }

    [Fact]
    public void TrafienieGasiKolorDoNastepnego () {
        KulkaDestroy k = Kulka(true, true, false);

        Assert.Equal(1, k.Destroy(true, false, false, false));
        Scena.Klatka();
        Assert.Equal(new[] { "wybuchR(Clone)" }, Scena.Wybuchy());
        Assert.True(k.ko.lr.enabled);
        Assert.Equal(k.cRed, k.ko.lr.startColor);
        Assert.Equal(new[] { "childyGreen" }, AktywneDzieci(k));
        // One frame after the hit the colour is mid-fade, with red still between 0.5 and 0.99.
        // After 15 more frames (0.3 s) it is pure green.
        Assert.InRange(Kolor(k).r, 0.5f, 0.99f);

        Scena.Czekaj(0.3f);
        Assert.Equal(k.cGreen, Kolor(k));
        Assert.False(k.ko.lr.enabled);
        Assert.False(k.lR1.enabled || k.lR2.enabled);
    }

    [Fact]
    public void OstatniKolorKonczyKulke () {
        KulkaDestroy k = Kulka(true, false, false);
        KulkaDestroy kinematyczna = Kulka(false, false, true);
        KulkaDestroy zielona = Kulka(false, true, false);

        Assert.Equal(1, k.Destroy(true, false, false, false));
        Scena.Klatka();
        Assert.False(k.GetComponent<Renderer>().enabled);
        // After its last colour is hit, only the ring child is left under the ball.
        Assert.Equal(1, k.transform.childCount);
        Assert.Same(k.ko.transform, k.transform.GetChild(0));
        Assert.True(k.GetComponent<Rigidbody>().isKinematic);
        // Layer 8 is the name Scena.Nowa registers as martwaKulka.
        Assert.Equal(8, k.gameObject.layer);
        // Each wait is five frames, so the ball outlasts the first 0.1 s after the hit and is gone
        // by the end of the second.
        Scena.Czekaj(0.1f);
        Assert.True(Scena.Zyje(k));
        Scena.Czekaj(0.1f);
        Assert.False(Scena.Zyje(k));

        kinematyczna.Destroy(false, false, true, false);
        // A shot at a ball already finished in the same frame returns 0, and one frame later the
        // ball is gone.
        Assert.Equal(0, kinematyczna.Destroy(true, false, false, false));
        Scena.Klatka();
        Assert.False(Scena.Zyje(kinematyczna));

        Assert.Equal(-1, zielona.Destroy(true, false, false, false));
        Assert.Equal(-1, zielona.Destroy(false, true, false, false));
    }

    [Fact]
    public void ZablokowanaKulkaWybucha () {
        // The ball at height 0 rests on the floor at once. The ball at 100 falls at 1 unit per
        // second, so it is still falling 6 s later.
        KulkaDestroy lezaca = Kulka(false, true, false, 0f);
        KulkaDestroy spadajaca = Kulka(true, false, false, 100f);

        // While the game-over flag is set, the resting ball survives; once the flag is cleared, it
        // explodes in green within 3 s.
        Scena.losuj.koniecGry = true;
        Scena.Czekaj(3f);
        Assert.True(Scena.Zyje(lezaca));

        Scena.losuj.koniecGry = false;
        Scena.Czekaj(3f);
        Assert.False(Scena.Zyje(lezaca));
        Assert.True(Scena.Zyje(spadajaca));
        Assert.Equal(new[] { "wybuchG(Clone)" }, Scena.Wybuchy());
    }

    [Fact]
    public void PrzedluzenieZyciaPoPauzie () {
        KulkaDestroy k = Kulka(true, false, false, 10f);

        // paused: the clock stands, the ball does not move, Update still runs
        for (int i = 0; i < 120; i++) {
            // With a zero step the clock stands still and nothing falls, because Klatka, which
            // moves the bodies, is bypassed.
            Engine.Frame(0f);
        }
        k.PrzedluzZycieKulcePoPauzie();
        Scena.Czekaj(1f);
        Assert.True(Scena.Zyje(k));
    }

    [Fact]
    public void WybuchKoncowyWKolorzeKulki () {
        KulkaDestroy zielona = Kulka(false, true, false);
        KulkaDestroy biala = Kulka(true, true, true);
        KulkaDestroy umierajaca = Kulka(false, false, true);
        umierajaca.Destroy(true, false, false, false);

        zielona.WybuchKoncowy();
        biala.WybuchKoncowy();
        umierajaca.WybuchKoncowy();
        Scena.Klatka();

        string[] wybuchy = Scena.Wybuchy();
        // Each of the three calls leaves one explosion clone. Wybuchy lists them in the order they
        // were made, because the scene list keeps insertion order.
        Assert.Equal(3, wybuchy.Length);
        Assert.Equal("wybuchG(Clone)", wybuchy[1]);
        Assert.Contains(wybuchy[2], new[] { "wybuchR(Clone)", "wybuchG(Clone)", "wybuchB(Clone)" });
        Assert.False(Scena.Zyje(zielona) || Scena.Zyje(biala) || Scena.Zyje(umierajaca));
    }

    [Fact]
    public void ObrysKolkoIBlysk () {
        // The ball is taken before its first frame, so the radius set next is already in place
        // when the engine first runs its behaviours.
        KulkaDestroy k = Scena.Kulka(3f);
        k.ko.promien = 0.8f;
        Scena.Klatka();
        LineRenderer lr = k.ko.lr;

        // The 31 points run from the top at index 0, through the bottom at index 15, back to the
        // top at index 30, closing the circle.
        Assert.Equal(31, lr.positionCount);
        Assert.Equal(0.8f, lr.GetPosition(0).y, 4);
        Assert.Equal(-0.8f, lr.GetPosition(15).y, 4);
        Assert.Equal(0.8f, lr.GetPosition(30).y, 4);
        Assert.All(Enumerable.Range(0, 31), i => Assert.Equal(0.8f, Promien(lr.GetPosition(i)), 4));
        Assert.False(lr.enabled);

        k.ko.Gasic(k.cBlue);
        // 0.18 s is nine frames. The flash is lit then, at an x rotation of 18.544, and dark two
        // frames later.
        Scena.Czekaj(0.18f);
        Assert.True(lr.enabled);
        Assert.Equal(k.cBlue, lr.endColor);
        Assert.Equal(k.cBlue, lr.material.color);
        Assert.Equal(18.544f, k.ko.transform.eulerAngles.x);
        Scena.Czekaj(0.04f);
        Assert.False(lr.enabled);
    }
}
