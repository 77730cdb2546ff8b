using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the example's scenes, as a user clicks it.</summary>
public class GameTests
{
    /// <summary>
    /// The array is loaded once for the class, and every test registers this same array, so
    /// Assert.Same compares against the very objects the scenes hold.
    /// </summary>
    static readonly Angeklagter[] Angeklagte = Scenes.Load(Path.Combine(AppContext.BaseDirectory, "Angeklagte.json"));

    /// <summary>
    /// xUnit creates a new instance for each test, so the scenes are re-registered before every
    /// one.
    /// </summary>
    public GameTests() => Scenes.Register(Angeklagte);

    static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(10);
    }

    static void Click(string name)
    {
        // Click returns "Clicked ..." only for a button on an active object that is interactable.
        // Any other message fails the test before time is run.
        Assert.Equal($"Clicked {name}.", Engine.Click(name));
        Engine.Run(10);
    }

    /// <summary>Clicks the visible button with that label, whichever side it is on.</summary>
    static void Press(string label) =>
        Click(new[] { DialogBoxUI.Instance.Question1, DialogBoxUI.Instance.Question2, UrteilUI.Instance.PositivesUrteil, UrteilUI.Instance.NegativesUrteil }
            .Single(b => b.gameObject.activeInHierarchy && b.GetComponentInChildren<TextMeshProUGUI>().text == label).gameObject.name);

    /// <summary>Plays the current defendant through every round, answering each as given, then the verdict.</summary>
    static void Play(bool supportive, bool positiveVerdict)
    {
        Angeklagter angeklagter = Manager.Instance.AktuellerAngeklagte;
        Click("ProzessStarten");
        // One Press per dialogue round picks the positive or negative question by its label text.
        // Press fails unless exactly one active button carries that label.
        foreach (DialogElement round in angeklagter.Dialoge)
            Press(supportive ? round.PositiveFrage : round.NegativeFrage);
        Press("Urteil Entscheiden");
        Press(positiveVerdict ? angeklagter.PositivesUrteil : angeklagter.NegativesUrteil);
    }

    /// <summary>Reads the screen, since the panel of an unloaded scene keeps its texts.</summary>
    static void AssertIntroduced(Angeklagter angeklagter)
    {
        // Screen also clears the recorded sounds and animations, so any checks on them after this
        // call see empty lists.
        string screen = Engine.Screen();
        foreach (string line in new[] { $"Name \"{angeklagter.Name}\"", $"Grund \"{angeklagter.Grund}\"",
            $"Beschreibung \"{angeklagter.Beschreibung}\"", $"Mugshot [{angeklagter.Mugshot.name}]" })
            Assert.Contains(line, screen);
    }

    [Fact]
    public void MenuScrollsAddsTilesAndStartsTheCourt()
    {
        SceneManager.LoadScene(0);
        Engine.Run(3);
        // The camera's x is compared to three decimal places. The screen must show a tile at 43.70
        // (2 × 21.85) but none at 65.55 (3 × 21.85).
        Assert.Equal(15, Camera.main.transform.position.x, 3);
        string screen = Engine.Screen();
        Assert.Contains("Hintergrund [Hintergrund] (43.70, 0.00)", screen);
        Assert.DoesNotContain("(65.55, 0.00)", screen);

        Click("Start");
        AssertIntroduced(Angeklagte[0]);
    }

    [Fact]
    public void TrialWalksInTypesAndScoresQuestions()
    {
        Load(1);
        Click("ProzessStarten");
        DialogElement[] rounds = Angeklagte[0].Dialoge;
        Assert.Equal(new[] { "FadeOut" }, Manager.Instance.HintergrundAnimator.Played);
        // After the walk-in, the defendant has moved from x 15 to 1.85. Index 1 is the Figur
        // child, because the parent's own renderer comes first.
        Assert.Equal("(1.85, -2.10)", Manager.Instance.Angeklagter.transform.position.ToString());
        Assert.Same(Angeklagte[0].Sprite, Manager.Instance.Angeklagter.GetComponentsInChildren<SpriteRenderer>()[1].sprite);
        Assert.Equal(Angeklagte[0].Einleitungssatz, DialogBoxUI.Instance.Answer.text);
        // Ordering by "is the positive question" puts false first, so the check passes whichever
        // button carries which question.
        Assert.Equal(new[] { rounds[0].NegativeFrage, rounds[0].PositiveFrage }, Labels().OrderBy(l => l == rounds[0].PositiveFrage));

        Press(rounds[0].PositiveFrage);
        // The positive question adds one point and the negative one takes it back, traced here as
        // 0 → 1 → 0.
        Assert.Equal(1, Manager.Instance.Treuepunkte);
        Assert.Equal(rounds[0].PositiveAntwort, DialogBoxUI.Instance.Answer.text);
        Press(rounds[1].NegativeFrage);
        Assert.Equal(0, Manager.Instance.Treuepunkte);
        Assert.Equal(rounds[1].NegativeAntwort, DialogBoxUI.Instance.Answer.text);
        Assert.Equal(new[] { "Urteil Entscheiden" }, Labels());
    }

    static string[] Labels() =>
        new[] { DialogBoxUI.Instance.Question1, DialogBoxUI.Instance.Question2 }
            .Where(b => b.gameObject.activeInHierarchy).Select(b => b.GetComponentInChildren<TextMeshProUGUI>().text).ToArray();

    [Theory]
    [InlineData(true, 4.5f)]
    [InlineData(false, -0.5f)]
    public void VerdictScoresWalksOffAndShowsTheReview(bool positive, float points)
    {
        Load(1);
        Play(true, positive);
        Assert.Equal(points, Manager.Instance.Treuepunkte);
        // The defendant ends at x -15, the mirror of its starting x of 15.
        Assert.Equal("(-15.00, -2.10)", Manager.Instance.Angeklagter.transform.position.ToString());
        Assert.Same(Angeklagte[0].BegutachterSprite, BegutachtenUI.Instance.Portrait.sprite);
        Assert.Contains(Angeklagte[0].Begutachter, BegutachtenUI.Instance.Begutachter.text);
        Assert.Equal(positive ? Angeklagte[0].PositivesBegutachten : Angeklagte[0].NegativesBegutachten, BegutachtenUI.Instance.Begutachten.text);
    }

    [Fact]
    public void FortfahrenBringsTheNextDefendantThenTheScore()
    {
        Load(1);
        Play(true, true);
        Click("Fortfahren");
        AssertIntroduced(Angeklagte[1]);
        Play(false, true);
        Click("Fortfahren");
        Assert.Equal("Ihre Treuepunkte:<br><b>5</b>", ScoreUI.Instance.Treuepunkte.text);
        Assert.Equal("KUENDIGUNG", ScoreUI.Instance.Headline.text);
    }

    [Theory]
    [InlineData(-0.5f, "SUSPENDIERT")]
    [InlineData(0, "KUENDIGUNG")]
    [InlineData(1, "KUENDIGUNG")]
    [InlineData(20.5f, "GUT GEMACHT!")]
    [InlineData(35.5f, "LOHNSTEIGERUNG")]
    public void ScoreGivesTheHeadlineOfTheHighestThresholdPassed(float points, string headline)
    {
        Load(1);
        // The points are set directly and Open is called without playing a round, so each
        // threshold can be probed: -0.5 gives SUSPENDIERT while both 0 and 1 give KUENDIGUNG.
        Manager.Instance.Treuepunkte = points;
        ScoreUI.Instance.Open();
        Assert.Equal(headline, ScoreUI.Instance.Headline.text);
        Assert.NotEmpty(ScoreUI.Instance.Nachricht.text);
    }

    [Fact]
    public void NochmalStartsTheCourtAgainAtZero()
    {
        Load(1);
        Play(true, true);
        Click("Fortfahren");
        // Setting a non-zero score before Nochmal shows that restarting the court resets the
        // points to 0.
        Manager.Instance.Treuepunkte = 3;
        ScoreUI.Instance.Open();
        Click("Nochmal");
        Assert.Equal(0, Manager.Instance.Treuepunkte);
        AssertIntroduced(Angeklagte[0]);
    }
}
