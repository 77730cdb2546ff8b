/*
 * End screen opened by Manager after the last case: it prints Treuepunkte, picks a headline and
 * message by score band, and its retry button reloads scene 1.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreUI : MonoBehaviour
{
    public static ScoreUI Instance;

    public GameObject Base;
    public TextMeshProUGUI Headline;
    public TextMeshProUGUI Treuepunkte;
    public TextMeshProUGUI Nachricht;
    public Button Nochmal;
    
    void Awake() {
        Instance = this;
        // Added once in Awake; plays clip 2, then reloads scene 1.
        Nochmal.onClick.AddListener(() => { SFXPlayer.Instance.Play(2); SceneManager.LoadScene(1); });
    }

    /// <summary>
    /// The checks below run in ascending order and later ones overwrite earlier ones, so the
    /// highest threshold passed wins.
    /// </summary>
    public void Open()
    {
        Base.SetActive(true);
        // The float prints with default formatting, for example 22.5 or 12.
        Treuepunkte.text = string.Format("Ihre Treuepunkte:<br><b>{0}</b>", Manager.Instance.Treuepunkte);

        // Traced bands: -1 gives the suspension text, 0 through 20 the dismissal text, 20.5
        // through 35 the renewal text and 35.5 the raise. Exactly 20 and exactly 35 stay in the
        // lower band because those checks are strictly greater.
        if (Manager.Instance.Treuepunkte < 0)
        {
            Headline.text = "SUSPENDIERT";
            Nachricht.text = "Das Bunte Ministerium erklaert sie hiermit des Amtes enthoben. Sie treffen die falschen Urteile und sind zu kritisch.";
        }
        if (Manager.Instance.Treuepunkte >= 0)
        {
            Headline.text = "KUENDIGUNG";
            Nachricht.text = "Hiermit erklaeren wir sie offiziell fuer gekuendigt, sie diuerfen bis Vertragsende bei uns arbeiten. Sie sind zu kritisch.";
        }
        if (Manager.Instance.Treuepunkte > 20)
        {
            Headline.text = "GUT GEMACHT!";
            Nachricht.text = "Sie sind ein guter Richter- Sie handeln nach unserer Grundordnung und unseren Werten. Ihr Vertrag wird verlaengert.";
        }
        if (Manager.Instance.Treuepunkte > 35)
        {
            Headline.text = "LOHNSTEIGERUNG";
            Nachricht.text = "Sie sind ein treuer Richter, und dafuer danken wir ihnen mit einer Lohnsteigerung. Hoch lebe die Bunte Republik!";
        }
    }
}
