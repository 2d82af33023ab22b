/*
 * Connects the game to Google Play Games and keeps play statistics in PlayerPrefs. LogIn
 * authenticates and shows the achievement and leaderboard buttons only on success.
 * OdblokujOsiagniecie reports the stored top score and achievements, and both show methods call it
 * before opening the platform UI. The counter methods update PlayerPrefs keys, and liczbaGier also
 * decides whether a report is due.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

public class LeaderBoard : MonoBehaviour {

    private int czyJuzBylo = -1;
    public GameObject buttonAchievment;
    public GameObject buttonLeaderboard;
    bool pierwszeLadowanie = true;

    int liczbnikNieudanychLogowan;

    void Awake () {
        buttonAchievment.SetActive(false);
        buttonLeaderboard.SetActive(false);
    }

    // Use this for initialization
    void Start () {
        GooglePlayGames.PlayGamesPlatform.Activate();
        liczbnikNieudanychLogowan = 0;
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts at 0 games.
        czyJuzBylo = PlayerPrefs.GetInt("liczbaGier");
    }

    public void LogIn () {

        if (!PlayGamesPlatform.Instance.localUser.authenticated) {

            buttonAchievment.SetActive(false);
            buttonLeaderboard.SetActive(false);

            try {

                // The callback runs once Authenticate completes and sets both buttons from its
                // result.
                PlayGamesPlatform.Instance.Authenticate(success => {

                    if (success) {

                        buttonAchievment.SetActive(true);
                        buttonLeaderboard.SetActive(true);
                    } else {

                        buttonAchievment.SetActive(false);
                        buttonLeaderboard.SetActive(false);
                    }
                });


            } catch (System.Exception e) {

                Debug.Log("google nie loguje " + e);

            }
        }
    }

    public void OnShowLeaderBoard () {
        OdblokujOsiagniecie();
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    public void OnShowOsiagniecie () {
        OdblokujOsiagniecie();
        ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
    }

    public void OdblokujOsiagniecie () {

        // Reports only when the games counter changed since Start or the last report. Opening
        // either screen twice without a new game sends nothing the second time.
        if (czyJuzBylo == PlayerPrefs.GetInt("liczbaGier")) {
            return;
        } else {
            czyJuzBylo = PlayerPrefs.GetInt("liczbaGier");
        }

        // Counts due reports, and a signed-in report resets the count. After more than five made
        // while signed out, LogIn is retried.
        liczbnikNieudanychLogowan++;

        if (!Social.localUser.authenticated && (liczbnikNieudanychLogowan > 5)) {
            LogIn();
            liczbnikNieudanychLogowan = 0;
        }

        //wyniki gracza
        int result = PlayerPrefs.GetInt("topscore");

        try {
            if (PlayGamesPlatform.Instance.localUser.authenticated) {
                liczbnikNieudanychLogowan = 0;

                {
                    int i = 0;
                    // Sends the score four times, unless a success callback runs before the next
                    // check and pushes i past the bound.
                    while (i < 4) {
                        Social.ReportScore(result, "YOUR_LEADERBOARD_ID", success => {

                            if (success) {
                                i = 100;
                            }

                        });
                        i++;
                    }
                }

                // Each threshold reached is reported, so a score of 60 unlocks the 10, 25 and 50
                // achievements.
                if (result >= 10) {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_10", 100, success => { });
                }

                if (result >= 25) {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_25", 100, success => { });
                }

                if (result >= 50) {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_50", 100, success => { });
                }

                if (result >= 100) {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_100", 100, success => { });
                }

                if (result >= 250) {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_250", 100, success => { });
                }
                if (result >= 500) {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_500", 100, success => { });
                }

                ((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_INCREMENTAL_1", 1, s => { });


                ((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_INCREMENTAL_2", 1, s => { });

                ((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_INCREMENTAL_3", 1, s => { });


                ((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_INCREMENTAL_4", 1, s => { });

            }
        } catch (System.Exception e) {
            Debug.Log("jajebe " + e);
        }
    }

    public void OnLogOut () {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    /// <summary>
    /// Only the first call signs in.
    /// </summary>
    public void LadowanieLiderbordow () {
        if (pierwszeLadowanie) {
            pierwszeLadowanie = false;
            LogIn();
        }
    }

    public void LiczbaGier () {
        int result = PlayerPrefs.GetInt("liczbaGier");
        result++;

        PlayerPrefs.SetInt("liczbaGier", result);
    }

    /// <summary>
    /// Adds dodaj to the stored count and returns the new total; the default 0 only reads it.
    /// </summary>
    public int LiczbaZniszczonychKulek (int dodaj = 0) {
        int result = PlayerPrefs.GetInt("zniszczonoKulkek");
        result += dodaj;
        PlayerPrefs.SetInt("zniszczonoKulkek", result);
        return result;
    }

    public void LiczbaUzycSaveMe (int dodaj = 0) {
        int result = PlayerPrefs.GetInt("uzytoSaveMe");
        result += dodaj;
        PlayerPrefs.SetInt("uzytoSaveMe", result);
    }

    /// <summary>
    /// DayOfYear runs from 1 to 366, so a stored 0 means no date yet, and the first call stores
    /// today without counting. Each later call on a day different from the stored one adds 1 to the
    /// day counter and stores today.
    /// </summary>
    public void IleDniGral () {

        System.DateTime d = System.DateTime.Now;

        int dzisiaj = d.DayOfYear;

        if (PlayerPrefs.GetInt("dataiJuz") == 0) {
            PlayerPrefs.SetInt("dataiJuz", dzisiaj);
        }

        int wcZapisano = PlayerPrefs.GetInt("dataiJuz");

        if (dzisiaj != wcZapisano) {

            int tmp = PlayerPrefs.GetInt("ktoryDzienPodRzad ");

            tmp++;

            PlayerPrefs.SetInt("ktoryDzienPodRzad ", tmp);

            PlayerPrefs.SetInt("dataiJuz", dzisiaj);

        }
    }
}
