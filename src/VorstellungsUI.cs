/*
 * Intro card for the current case: Open copies Name, Grund, Beschreibung and Mugshot from
 * Manager.AktuellerAngeklagte, and its start button hides the card and calls StarteProzess.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VorstellungsUI : MonoBehaviour
{
    public static VorstellungsUI Instance;

    public GameObject Base;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Grund;
    public TextMeshProUGUI Beschreibung;
    public Image Mugshot;
    public Button ProzessStarten;

    void Awake() {
        Instance = this;
    }

    void Start() {
        // The listener is added once in Start, so repeated Open calls for later cases do not stack
        // handlers.
        ProzessStarten.onClick.AddListener(() => { 
            SFXPlayer.Instance.Play(0);
            Manager.Instance.StarteProzess(); 
            Base.SetActive(false); 
        });
    }

    public void Open()
    {
        Base.SetActive(true);
        Name.text = Manager.Instance.AktuellerAngeklagte.Name;
        Grund.text = Manager.Instance.AktuellerAngeklagte.Grund;
        Beschreibung.text = Manager.Instance.AktuellerAngeklagte.Beschreibung;
        Mugshot.sprite = Manager.Instance.AktuellerAngeklagte.Mugshot;
    }
}
