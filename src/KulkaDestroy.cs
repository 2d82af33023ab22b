/*
 * Drives one coloured ball whose colour is a mix of red, green and blue flags. Other code colours
 * it with NadajKolor and hits it with Destroy(R, G, B, koniec), then reads the outcome from the
 * return value and GetCzyGasimy. A hit fades one channel away, or dooms the ball so that it ends
 * in an explosion. Each frame Update watches the height for a stalled ball, enforces the
 * czasZyciaKulki deadline, advances any fade, and shows two arc stripes while exactly two channels
 * are lit. Every method treats a channel as lit when its material value is above 0.5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KulkaDestroy : MonoBehaviour {
    private int wierzcholki = 7;
    public float promien = 0.65f;
    public Color cRed;
    public Color cGreen;
    public Color cBlue;
    public Color cRG;
    public Color cBG;
    public Color cBR;
    public Color cRGB;
    public GameObject wybuchR;
    public GameObject wybuchG;
    public GameObject wybuchB;
    Renderer rend;
    Color color;
    bool gasimyR;
    bool gasimyG;
    bool gasimyB;
    bool czyBylAlarm;
    public Collider c;
    Color c1;
    Color c2;
    public LineRenderer lR1;
    public LineRenderer lR2;
    public Transform linRenderer1;
    public Transform linRenderer2;
    Rigidbody rb;
    bool czyNadanoKolory;

    /// <summary>
    /// Time.time after which Update ends the ball. It is set 60 s ahead at Start and after a pause,
    /// czasDoSmierci (0.15 s) ahead once the ball is doomed, and to -1 to end it on the next frame.
    /// </summary>
    float czasZyciaKulki;
    float czasDoSmierci = 0.15f;
    bool koniecGry;

    public KulkaObrys ko;
    bool zgaszonoPaski;

    public GameObject childyRed;
    public GameObject childyGreen;
    public GameObject childyBlue;
    public GameObject childyRG;
    public GameObject childyGB;
    public GameObject childyRB;
    public GameObject childyRGB;

    int nrlayera;

    /// <summary>
    /// Ring buffer of recent y positions, written at index k. Its random length, 10 to 49 samples,
    /// sets how many frames of unchanged height make the ball count as stalled.
    /// </summary>
    float[] y;
    int k;

    LosujKulki ls;
    bool niszcz;

    bool cR;
    bool cG;
    bool cB;

    bool juzUmieram;

    private void Awake() {
        y = new float[Random.Range(10, 50)];
        nrlayera = LayerMask.NameToLayer("martwaKulka");
        czyNadanoKolory = false;
        gasimyB = false;
        gasimyG = false;
        gasimyR = false;
        rb = GetComponent<Rigidbody>();
        rend = GetComponent<Renderer>();
        rend.material.SetColor("_Color", Color.white);

    }

    public void PrzekazLK (LosujKulki l) {
        ls = l;
    }

    void Start () {

        lR1.positionCount = wierzcholki + 1;
        lR2.positionCount = wierzcholki + 1;
        lR1.useWorldSpace = false;
        lR2.useWorldSpace = false;
        lR1.enabled = false;
        lR2.enabled = false;
        zgaszonoPaski = true;
        koniecGry = false;
        czasZyciaKulki = Time.time + 60;

    }

    void ZniszczChildy() {
        if (transform.childCount > 0) {

            // Object.Destroy is deferred to the end of the frame, so childCount and the indices
            // stay stable during the loop. Children carrying KulkaObrys survive.
            for (int i = 0; i < transform.childCount; i++) {
                KulkaObrys s = transform.GetChild(i).GetComponent<KulkaObrys>();

                if (s == null) {
                    Destroy(transform.GetChild(i).gameObject);
                }
            }

        }
    }

    /// <summary>
    /// Fades the flagged channel by 4 per second and snaps the other two channels to the preset
    /// colour left without it. When the fading channel reaches that preset's value, or 0.05 when
    /// neither other channel is lit, it is clamped and its gasimy flag is cleared, and Update stops
    /// calling. Example at 60 fps, fading red on a ball with g and b above 0.5: r drops about 0.067
    /// per frame while g and b are held at cBG, until r reaches cBG.r.
    /// </summary>
    void GasimyKolor (bool R, bool G, bool B) {

        float speed = 4;

        color = rend.material.color;

        if (R) {

            color.r -= speed * Time.deltaTime;

            //R=0 G i B =1
            if (color.g > 0.5f && color.b > 0.5f) {
                if (color.r <= cBG.r) {
                    color.r = cBG.r;
                    gasimyR = false;
                }
                color.g = cBG.g;
                color.b = cBG.b;
            }
            // // R=0 G=0 B=1
            else if (color.g <= 0.5f && color.b > 0.5f) {
                if (color.r <= cBlue.r) {
                    color.r = cBlue.r;
                    gasimyR = false;
                }
                color.g = cBlue.g;
                color.b = cBlue.b;
            }
            // R=0 G=1 B=0
            else if (color.g > 0.5f && color.b <= 0.5f) {
                if (color.r <= cGreen.r) {
                    color.r = cGreen.r;
                    gasimyR = false;
                }
                color.g = cGreen.g;
                color.b = cGreen.b;
            } else {
                if (color.r <= 0.05f) {
                    color.r = 0;
                    gasimyR = false;
                }
                color.g = 0;
                color.b = 0;
            }
        }
        if (G) {
            color.g -= speed * Time.deltaTime;

            //R=1 G=0 B=1
            if (color.r > 0.5f && color.b > 0.5f) {
                if (color.g <= cBR.g) {
                    color.g = cBR.g;
                    gasimyG = false;
                }
                color.r = cBR.r;
                color.b = cBR.b;
            }
            // R=0 G=0 B=1
            else if (color.r <= 0.5f && color.b > 0.5f) {
                if (color.g <= cBlue.g) {
                    color.g = cBlue.g;
                    gasimyG = false;
                }
                color.r = cBlue.r;
                color.b = cBlue.b;
            }
            // R=1 G=0 B=0
            else if (color.r > 0.5f && color.b <= 0.5f) {
                if (color.g <= cRed.g) {
                    color.g = cRed.g;
                    gasimyG = false;
                }
                color.r = cRed.r;
                color.b = cRed.b;
            } else {
                if (color.g <= 0.05f) {
                    color.g = 0;
                    gasimyG = false;
                }
                color.r = 0;
                color.b = 0;
            }
        }
        if (B) {
            color.b -= speed * Time.deltaTime;

            //R=1 G=1 B=0
            if (color.r > 0.5f && color.g > 0.5f) {
                if (color.b <= cRG.b) {
                    color.b = cRG.b;
                    gasimyB = false;
                }
                color.r = cRG.r;
                color.g = cRG.g;
            }
            // R=0 G=1 B=0
            else if (color.r <= 0.5f && color.g > 0.5f) {
                if (color.b <= cGreen.b) {
                    color.b = cGreen.b;
                    gasimyB = false;
                }
                color.r = cGreen.r;
                color.g = cGreen.g;
            }
            // R=1 G=0 B=0
            else if (color.r > 0.5f && color.g <= 0.5f) {
                if (color.b <= cRed.b) {
                    color.b = cRed.b;
                    gasimyB = false;
                }
                color.r = cRed.r;
                color.g = cRed.g;
            } else {
                if (color.b <= 0.05f) {
                    color.b = 0;
                    gasimyB = false;
                }
                color.r = 0;
                color.g = 0;
            }

        }
        rend.material.color = color;
    }

    /// <summary>
    /// Writing 1, 2, 3... into the height buffer makes neighbouring samples differ. The stall check
    /// then cannot pass until a full cycle of real positions has been recorded.
    /// </summary>
    public void PrzedluzZycieKulcePoPauzie () {
        niszcz = false;
        for (int i = 1; i < y.Length; i++) {
            y[i] = i;
        }
        czasZyciaKulki = Time.time + 60;

    }

    void Update () {

        if (ls != null && !ls.CzyKoniec() && !niszcz) {

            k++;

            // k is incremented before the write, so y[0] is first written after the first wrap.
            // Until then it holds 0, and the first check compares that 0 with real heights.
            if (k >= y.Length) {

                k = 0;

            }

            y[k] = transform.position.y;

            // The check runs once per pass through the buffer: with 20 samples, every 20 frames.
            // It passes only when all stored heights are exactly equal.
            if (k == y.Length - 1) {

                bool spr = true;

                for (int i = 1; i < y.Length; i++) {

                    if (y[i] != y[i - 1]) {

                        spr = false;

                        break;

                    }
                }

                if (spr) {

                    niszcz = true;
                    czasZyciaKulki = Time.time + czasDoSmierci;

                }
            }
        } else if (ls == null) {
            ls = FindObjectOfType<LosujKulki>();
        }

        // Past the deadline, a stalled ball explodes through WybuchKoncowy and a kinematic one is
        // destroyed. A ball that is neither stays in the scene.
        if (Time.time > czasZyciaKulki) {
            if (niszcz) {
                WybuchKoncowy();
            }
            if (rb.isKinematic) {
                Destroy(gameObject);
            }
        }

        if (gasimyR && color.r > 0) {
            GasimyKolor(true, false, false);
        }

        if (gasimyG && color.g > 0) {
            GasimyKolor(false, true, false);
        }

        if (gasimyB && color.b > 0) {
            GasimyKolor(false, false, true);
        }

        //ustawiaj i zmieniaj paski
        if (((color.b > 0.5f && color.r > 0.5f && color.g <= 0.5f) || (color.b > 0.5f && color.g > 0.5f && color.r <= 0.5f) || (color.r > 0.5f && color.g > 0.5f && color.b <= 0.5f))) {

            // Stripe colours and points are set once, on the first frame with exactly two lit
            // channels. UtrzymujKatPaskow then runs every frame, so the stripes keep a fixed world
            // angle whatever the ball's rotation.
            if (!czyNadanoKolory) {

                czyNadanoKolory = true;

                bool r = false;
                bool g = false;
                bool b = false;

                if (color.r > 0.5f) {
                    r = true;
                }
                if (color.g > 0.5f) {
                    g = true;
                }
                if (color.b > 0.5f) {
                    b = true;
                }

                NadajKolorPaskom(r, g, b);
            }
            UtrzymujKatPaskow(linRenderer1);
            UtrzymujKatPaskow(linRenderer2);
        } else if (!zgaszonoPaski) {
            lR1.enabled = false;
            lR2.enabled = false;
            zgaszonoPaski = true;
        }
    }
    /// <summary>
    /// Places wierzcholki + 1 local points on a circle of radius promien, with x = sin and y = cos,
    /// so angles run from +y towards +x. The left stripe starts at 40° and adds 100/7 ≈ 14.29° per
    /// point, ending at 140°. The right stripe mirrors it from -40° to -140°. With czyLiczyc false,
    /// all points collapse to the origin.
    /// </summary>
    void CreatePoints (LineRenderer lr, bool lewy, bool czyLiczyc) {

        if (czyLiczyc) {

            float x;
            float y;
            float z = 0f;
            float angle = 0f;
            if (lewy) {
                angle = 40f;
            } else {
                angle = -40f;
            }

            for (int i = 0; i < (wierzcholki + 1); i++) {
                x = Mathf.Sin(Mathf.Deg2Rad * angle) * promien;
                y = Mathf.Cos(Mathf.Deg2Rad * angle) * promien;

                lr.SetPosition(i, new Vector3(x, y, z));

                if (lewy) {
                    angle += (100f / wierzcholki);
                } else {
                    angle -= (100f / wierzcholki);
                }
            }
        } else {
            for (int i = 0; i < (wierzcholki + 1); i++) {

                lr.SetPosition(i, Vector3.zero);

            }
        }
    }
    /// <summary>
    /// Uses the same fixed world rotation as KulkaObrys.
    /// </summary>
    void UtrzymujKatPaskow (Transform tr) {
        tr.eulerAngles = new Vector3(18.544f, 0, 0);
    }

    public void NadajKolor (bool R, bool G, bool B) {

        rend.material.SetColor("_Color", PowiedzJakiKolorKolor(R, G, B));
        color = rend.material.color;
        cR = R;
        cG = G;
        cB = B;
        ZmienChildy(true, true, true);
    }

    /// <summary>
    /// A flag can only be cleared here: a true flag takes the new value and a false one stays
    /// false. Example: with cR and cG set, ZmienChildy(false, true, true) leaves only cG, so
    /// childyGreen alone is active. With no flags left, no child is active.
    /// </summary>
    void ZmienChildy (bool R, bool G, bool B) {

        if (cR) {
            cR = R;
        }
        if (cG) {
            cG = G;
        }
        if (cB) {
            cB = B;
        }


        if (childyRed != null) childyRed.SetActive((cR && !cG && !cB) ? true : false);

        if (childyGreen != null) childyGreen.SetActive((!cR && cG && !cB) ? true : false);

        if (childyBlue != null) childyBlue.SetActive((!cR && !cG && cB) ? true : false);

        if (childyRG != null) childyRG.SetActive((cR && cG && !cB) ? true : false);

        if (childyGB != null) childyGB.SetActive((!cR && cG && cB) ? true : false);

        if (childyRB != null) childyRB.SetActive((cR && !cG && cB) ? true : false);

        if (childyRGB != null) childyRGB.SetActive((cR && cG && cB) ? true : false);

    }

    /// <summary>
    /// Returns 0 for a kinematic ball and forces its end on the next frame. Returns 1 when a hit
    /// colour matches a lit channel and a fade starts. Returns -1 otherwise, including on every
    /// call once the ball is doomed. This signature differs from Object.Destroy, so the
    /// Destroy(gameObject) calls in this class still reach Unity's method.
    /// </summary>
    public int Destroy (bool R, bool G, bool B, bool koniec) {

        if (rb.isKinematic) {
            czasZyciaKulki = -1;
            return 0;
        }
        if (!juzUmieram) {
            ZmienChildy(!R, !G, !B);

            bool czyR, czyG, czyB;

            if (color.r > 0.5f) {
                czyR = true;
            } else {
                czyR = false;
            }

            if (color.g > 0.5f) {
                czyG = true;
            } else {
                czyG = false;
            }

            if (color.b > 0.5f) {
                czyB = true;
            } else {
                czyB = false;
            }

            if (R) {
                Instantiate(wybuchR, transform.position, Quaternion.identity);
            }
            if (G) {
                Instantiate(wybuchG, transform.position, Quaternion.identity);
            }
            if (B) {
                Instantiate(wybuchB, transform.position, Quaternion.identity);
            }
            bool c = true;
            // Any hit dooms a single-colour ball, giving it 0.15 s. If a hit colour matches its
            // colour and not all three were fired, the ball is hidden at once, loses its children
            // and turns kinematic.
            if ((czyR && !czyG && !czyB) || (!czyR && czyG && !czyB) || (!czyR && !czyG && czyB)) {

                czasZyciaKulki = Time.time + czasDoSmierci;

                if ((R && czyR) || (G && czyG) || (B && czyB)) {
                    if (!R || !G || !B) {
                        c = false;
                        ZniszczChildy();
                    }
                }

                juzUmieram = true;

            }

            // The outline flashes in the hit combination's colour, for example cRG for a red and
            // green hit.
            ko.Gasic(PowiedzJakiKolorKolor(R, G, B));

            rend.material.color = color;
            rend.enabled = c;
            if (!c) {
                WlaczKinematikRB();
            }
            // Example: a ball with r and g above 0.5, hit by G alone, starts fading green, returns
            // 1 and ends as cRed. Hit by B alone, no lit channel matches and the call falls
            // through to -1. Only the first match in R, G, B order starts a fade.
            if (!koniec) {
                color = rend.material.color;
                if (R && color.r > 0.5f) {
                    gasimyR = true;
                    return 1;
                }
                if (G && color.g > 0.5f) {
                    gasimyG = true;
                    return 1;
                }
                if (B && color.b > 0.5f) {
                    gasimyB = true;
                    return 1;
                }
            }

            // A miss, or any hit with koniec set, hides the stripes and dooms the ball; koniecGry
            // makes this run once.
            if (!koniecGry) {
                juzUmieram = true;
                lR1.enabled = false;
                lR2.enabled = false;
                koniecGry = true;
            }

        }

        return -1;

    }

    /// <summary>
    /// Gives the ball 0.15 s, stops its physics and moves it to the martwaKulka layer. NameToLayer
    /// returns -1 for a missing layer, which the clamp turns into 0. Update destroys the kinematic
    /// ball once the deadline passes.
    /// </summary>
    public void WlaczKinematikRB () {

        czasZyciaKulki = Time.time + czasDoSmierci;
        rb.isKinematic = true;

        //zmiana laya
        gameObject.layer = Mathf.Clamp(nrlayera, 0, 31);

    }

    public void WylaczCollider () {

        c.enabled = false;

    }

    /// <summary>
    /// Unless the ball is already doomed, removes the non-outline children and spawns one
    /// explosion. A single lit channel gets its matching explosion; two or three lit channels get a
    /// random one, since Random.Range(0, 3) yields 0, 1 or 2. With no lit channel, none spawns. The
    /// object is destroyed in every case.
    /// </summary>
    public void WybuchKoncowy () {

        if (!juzUmieram) {

            ZniszczChildy();

            bool czyR = (color.r > 0.5f) ? (true) : (false);
            bool czyG = (color.g > 0.5f) ? (true) : (false);
            bool czyB = (color.b > 0.5f) ? (true) : (false);

            if (czyR && !czyG && !czyB) {
                Instantiate(wybuchR, transform.position, Quaternion.identity);
            }

            if (!czyR && czyG && !czyB) {
                Instantiate(wybuchG, transform.position, Quaternion.identity);
            }

            if (!czyR && !czyG && czyB) {
                Instantiate(wybuchB, transform.position, Quaternion.identity);
            }
            if ((czyR && czyG && czyB) || (czyR && czyG && !czyB) || (czyR && !czyG && czyB) || (!czyR && czyG && czyB)) {

                switch (Random.Range(0, 3)) {

                    case 0:
                        Instantiate(wybuchR, transform.position, Quaternion.identity);
                        break;

                    case 1:
                        Instantiate(wybuchG, transform.position, Quaternion.identity);
                        break;

                    default:
                        Instantiate(wybuchB, transform.position, Quaternion.identity);
                        break;
                }

            }

        }

        Destroy(gameObject);

    }

    /// <summary>
    /// Reports the fade flag of the first requested channel in R, G, B order, and false when none
    /// is requested.
    /// </summary>
    public bool GetCzyGasimy (bool R, bool G, bool B) {

        if (R) {
            return gasimyR;
        } else if (G) {
            return gasimyG;
        } else if (B) {
            return gasimyB;
        } else {
            return false;
        }
    }

    Color PowiedzJakiKolorKolor (bool R, bool G, bool B) {

        if (R && !G && !B) {
            return cRed;
        } else if (!R && G && !B) {
            return cGreen;
        } else if (!R && !G && B) {
            return cBlue;
        } else if (R && G && !B) {
            return cRG;
        } else if (R && !G && B) {
            return cBR;
        } else if (!R && G && B) {
            return cBG;
        } else if (R && G && B) {
            return cRGB;
        } else
            return Color.black;

    }

    /// <summary>
    /// Colours the stripes with the two lit channels: lR1 gets the later of the pair in R, G, B
    /// order and lR2 the earlier, so a red-green ball gets green and red. Any other combination
    /// keeps the previous c1 and c2.
    /// </summary>
    void NadajKolorPaskom (bool R, bool G, bool B) {

        zgaszonoPaski = false;

        lR1.enabled = true;
        lR2.enabled = true;

        //sprawdzamy i robimy
        if (R && G && !B) {
            c2 = cRed;
            c1 = cGreen;
        }
        if (R && !G && B) {
            c2 = cRed;
            c1 = cBlue;
        }
        if (!R && G && B) {
            c2 = cGreen;
            c1 = cBlue;
        }

        lR1.startColor = c1;
        lR1.endColor = c1;
        lR2.startColor = c2;
        lR2.endColor = c2;

        CreatePoints(lR1, true, true);
        CreatePoints(lR2, false, true);

    }
}
