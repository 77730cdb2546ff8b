/*
 * Review panel shown after a verdict: Open fills in the portrait and texts, and the continue
 * button hides the panel and asks Manager for the next case or the score screen.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class BegutachtenUI : MonoBehaviour
{
    public static BegutachtenUI Instance;

    public GameObject Base;
    public Image Portrait;
    public TextMeshProUGUI Begutachter;
    public TextMeshProUGUI Begutachten;
    public Button Fortfahren;

    void Awake() {
        Instance = this;
        // The listener is added once in Awake, so it is never stacked across Open calls.
        Fortfahren.onClick.AddListener(() => { 
            SFXPlayer.Instance.Play(0);
            Base.SetActive(false);
            Manager.Instance.NächsterAngeklagte();
        });
    }

    public void Open(Sprite BegutachterSprite, string Begutachter, string Begutachten)
    {
        Base.SetActive(true);
        Portrait.sprite = BegutachterSprite;
        // The name goes on its own line in bold through TextMeshPro rich-text tags.
        this.Begutachter.text = "Begutachten von:<br><b>"+Begutachter+"</b>";
        this.Begutachten.text = Begutachten;
    }
}
