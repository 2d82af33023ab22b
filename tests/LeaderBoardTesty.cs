using System;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's sign-in, reports and saved counters, in a scene built as the start builds it.
/// </summary>
public class LeaderBoardTesty {

    readonly LeaderBoard menu;

    public LeaderBoardTesty () {
        Scena.Nowa();
        menu = Scena.menu;
        Scena.Klatka();
    }

    [Fact]
    public void LogowanieIWylogowanie () {
        Assert.False(menu.buttonAchievment.activeSelf || menu.buttonLeaderboard.activeSelf);

        menu.LadowanieLiderbordow();
        Assert.True(Social.localUser.authenticated);
        Assert.True(menu.buttonAchievment.activeSelf && menu.buttonLeaderboard.activeSelf);

        menu.OnLogOut();
        Assert.False(Social.localUser.authenticated);
        // After signing out, loading the leaderboards does not sign the user in again.
        menu.LadowanieLiderbordow();
        Assert.False(Social.localUser.authenticated);
    }

    [Fact]
    public void RaportRazNaNowaGre () {
        PlayerPrefs.SetInt("topscore", 120);
        menu.LiczbaGier();
        menu.LadowanieLiderbordow();
        menu.OnShowLeaderBoard();
        menu.OnShowOsiagniecie();

        PlayGamesPlatform gra = PlayGamesPlatform.Instance;
        Assert.Equal(120, gra.scores["YOUR_LEADERBOARD_ID"]);
        string[] progi = { "YOUR_ACHIEVEMENT_ID_SCORE_10", "YOUR_ACHIEVEMENT_ID_SCORE_25", "YOUR_ACHIEVEMENT_ID_SCORE_50", "YOUR_ACHIEVEMENT_ID_SCORE_100" };
        // Each of the four score-threshold achievements gets progress, and each incremental
        // achievement gets one step.
        Assert.Equal(progi, gra.progress.Keys);
        Assert.Equal(4, gra.steps.Count);
        Assert.All(gra.steps.Values, s => Assert.Equal(1, s));

        menu.LiczbaGier();
        menu.OnShowOsiagniecie();
        // A second game followed by showing achievements adds one more step to each, for 2.
        Assert.All(gra.steps.Values, s => Assert.Equal(2, s));
    }

    [Fact]
    public void PoPieciuRaportachBezLogowaniaLogujeZnowu () {
        for (int i = 0; i < 5; i++) {
            menu.LiczbaGier();
            menu.OnShowLeaderBoard();
        }
        // Five games shown without signing in leave the user signed out and record no score. The
        // sixth signs in and records one.
        Assert.False(Social.localUser.authenticated);
        Assert.Empty(PlayGamesPlatform.Instance.scores);

        menu.LiczbaGier();
        menu.OnShowLeaderBoard();
        Assert.True(Social.localUser.authenticated);
        Assert.Single(PlayGamesPlatform.Instance.scores);
    }

    [Fact]
    public void ZapisaneLiczniki () {
        menu.LiczbaGier();
        menu.LiczbaGier();
        Assert.Equal(2, PlayerPrefs.GetInt("liczbaGier"));
        menu.LiczbaZniszczonychKulek(3);
        Assert.Equal(5, menu.LiczbaZniszczonychKulek(2));
        Assert.Equal(5, menu.LiczbaZniszczonychKulek());
        menu.LiczbaUzycSaveMe(1);
        menu.LiczbaUzycSaveMe(1);
        Assert.Equal(2, PlayerPrefs.GetInt("uzytoSaveMe"));

        menu.IleDniGral();
        // The last-played date is stored as the day of the year.
        Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("dataiJuz"));
        Assert.Equal(0, PlayerPrefs.GetInt("ktoryDzienPodRzad "));
        // last played on another day: counted once
        PlayerPrefs.SetInt("dataiJuz", 400);
        menu.IleDniGral();
        menu.IleDniGral();
        Assert.Equal(1, PlayerPrefs.GetInt("ktoryDzienPodRzad "));
    }
}
