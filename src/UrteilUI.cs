/*
 * Verdict choice shown after the last question. Open labels the two buttons with the case's
 * verdict texts, swaps at random which button carries which text, and plays clip 3. A choice hides
 * the panel, moves Treuepunkte by 2.5 either way, slides the defendant to x = -15 over 2.5 s, then
 * opens BegutachtenUI with the matching review.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UrteilUI : MonoBehaviour
{
    public static UrteilUI Instance;

    public GameObject Base;
    public Button PositivesUrteil, NegativesUrteil;

    void Awake()
    {
        Instance = this;
    }

    public void Open(string PositivesUrteilText, string NegativesUrteilText)
    {
        Base.SetActive(true);
        SFXPlayer.Instance.Play(3);

        System.Random random = new System.Random();

        Button PositiveButton = null, NegativeButton = null;
        // PositiveButton may end up as the NegativesUrteil button: the locals follow the verdict
        // text, while the fields only name the two positions.
        if (random.Next(0, 2) == 0)
        {
            PositiveButton = PositivesUrteil;
            NegativeButton = NegativesUrteil;
        }
        else 
        {
            PositiveButton = NegativesUrteil;
            NegativeButton = PositivesUrteil;
        }

        PositiveButton.GetComponentInChildren<TextMeshProUGUI>().text = PositivesUrteilText;
        // Listeners are replaced on each Open because the same buttons serve every case; without
        // this, handlers from earlier cases would also run and change the score again.
        PositiveButton.onClick.RemoveAllListeners();
        PositiveButton.onClick.AddListener(() => {
            SFXPlayer.Instance.Play(0);
            StartCoroutine(OnPositiveClick());
        });

        NegativeButton.GetComponentInChildren<TextMeshProUGUI>().text = NegativesUrteilText;
        NegativeButton.onClick.RemoveAllListeners();
        NegativeButton.onClick.AddListener(() => {
            SFXPlayer.Instance.Play(0);
            StartCoroutine(OnNegativeClick());
        });
    }

    IEnumerator OnPositiveClick()
    {
        Base.SetActive(false);
        Manager.Instance.Treuepunkte += 2.5f;
        // Awaiting the slide keeps the review hidden until the defendant has moved off.
        yield return StartCoroutine(Manager.MoveOverSeconds(Manager.Instance.Angeklagter, new Vector3(-15, -2.1f, 0), 2.5f));

        BegutachtenUI.Instance.Open(Manager.Instance.AktuellerAngeklagte.BegutachterSprite, Manager.Instance.AktuellerAngeklagte.Begutachter, Manager.Instance.AktuellerAngeklagte.PositivesBegutachten);
    }

    IEnumerator OnNegativeClick()
    {
        Base.SetActive(false);
        Manager.Instance.Treuepunkte -= 2.5f;
        yield return StartCoroutine(Manager.MoveOverSeconds(Manager.Instance.Angeklagter, new Vector3(-15, -2.1f, 0), 2.5f));
        
        BegutachtenUI.Instance.Open(Manager.Instance.AktuellerAngeklagte.BegutachterSprite, Manager.Instance.AktuellerAngeklagte.Begutachter, Manager.Instance.AktuellerAngeklagte.NegativesBegutachten);
    }
}
