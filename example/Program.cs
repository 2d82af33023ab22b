/*
 * Runs one round of the game from the command line and prints what happens. It builds the scene
 * with Scena, colours a ball by which of R, G and B the first argument holds, and fires each R, G
 * or B of the second argument at it, one shot per simulated second, printing the ball's state
 * around each shot. It then runs up to 30 more seconds and drives the menu, with the third
 * argument saved as the top score, printing the buttons and the saved counters.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- RG RG 120
/// A ball in the first argument's colours, the second's shots one a second, then the menu with
/// the third as the saved top score.
/// </summary>
public static class Program {

    public static void Main (string[] args) {
        // With fewer than three arguments it only prints the usage; any arguments after the third
        // are ignored.
        if (args.Length < 3) {
            Console.WriteLine("usage: dotnet run --project example -- KOLORY STRZALY WYNIK   (e.g. RG RG 120)");
            return;
        }
        string kolory = args[0];
        // Only the capital letters R, G and B are kept, in order: "RxgB" gives "RB".
        string strzaly = new string(args[1].Where(s => "RGB".Contains(s)).ToArray());
        // int.Parse throws a FormatException when the third argument is not a whole number.
        int wynik = int.Parse(args[2]);

        Scena.Nowa();
        // Only the presence of each letter counts, so "GRR" gives a red and green ball.
        KulkaDestroy kulka = Scena.Kolorowa(3f, kolory.Contains('R'), kolory.Contains('G'), kolory.Contains('B'));
        Pokaz("colour " + kolory, kulka);

        int zniszczone = 0;
        foreach (char s in strzaly) {
            // The wait is one frame short because Klatka after the shot adds that frame: 0.98 s is
            // 49 frames, plus 1 makes 50 frames, or 1 s. The wait also stops early if the ball is
            // gone.
            Scena.Czekaj(1f - Scena.krok, kulka);
            if (!Scena.Zyje(kulka)) {
                break;
            }
            Pokaz("before shot", kulka);
            int trafienie = kulka.Destroy(s == 'R', s == 'G', s == 'B', false);
            Scena.Klatka();
            Pokaz("shot " + s + " -> " + trafienie, kulka);
            // This is a flag rather than a count: it becomes 1 once the ball turns kinematic,
            // which KulkaTesty shows happens when its last colour is hit.
            if (kulka.GetComponent<Rigidbody>().isKinematic) {
                zniszczone = 1;
            }
        }
        Scena.Czekaj(30f, kulka);
        Console.WriteLine($"t={Time.time:0.00} ball {(Scena.Zyje(kulka) ? "still there" : "gone")}, explosions: {string.Join(" ", Scena.Wybuchy())}");

        // the menu after the game, as the game and its buttons call it
        LeaderBoard menu = Scena.menu;
        PlayerPrefs.SetInt("topscore", wynik);
        menu.LiczbaGier();
        menu.LiczbaZniszczonychKulek(zniszczone);
        menu.IleDniGral();
        Console.WriteLine("buttons before sign-in: " + Przyciski(menu));
        menu.LadowanieLiderbordow();
        Console.WriteLine("buttons after sign-in: " + Przyciski(menu));
        menu.OnShowLeaderBoard();
        menu.OnShowOsiagniecie();
        menu.OnLogOut();
        Console.WriteLine($"counters: games {PlayerPrefs.GetInt("liczbaGier")}, balls destroyed {menu.LiczbaZniszczonychKulek()}, save-me {PlayerPrefs.GetInt("uzytoSaveMe")}, days {PlayerPrefs.GetInt("ktoryDzienPodRzad ")}");
    }

    static void Pokaz (string krok, KulkaDestroy k) {
        Renderer r = k.GetComponent<Renderer>();
        // The result is null when no colour child is active, and then the line prints "none".
        GameObject dziecko = Scena.Dzieci(k).FirstOrDefault(d => d.activeSelf);
        Console.WriteLine($"t={Time.time:0.00} {krok}: colour {Kolor(r.material.color)}{(r.enabled ? "" : " hidden")}"
            + $", child {dziecko?.name ?? "none"}"
            + $", stripes {(k.lR1.enabled ? Kolor(k.lR1.startColor) + " " + Kolor(k.lR2.startColor) : "off")}"
            + $", ring {(k.ko.lr.enabled ? Kolor(k.ko.lr.startColor) : "off")}"
            + $", explosions {Scena.Wybuchy().Length}"
            + $", kinematic {k.GetComponent<Rigidbody>().isKinematic}, layer {k.gameObject.layer}");
    }

    /// <summary>
    /// Prints up to two decimals per channel; yellow prints as (1 1 0).
    /// </summary>
    static string Kolor (Color c) {
        return $"({c.r:0.##} {c.g:0.##} {c.b:0.##})";
    }

    static string Przyciski (LeaderBoard menu) {
        return $"achievements {(menu.buttonAchievment.activeSelf ? "shown" : "hidden")}, leaderboard {(menu.buttonLeaderboard.activeSelf ? "shown" : "hidden")}";
    }
}
