/*
 * Drives the questioning. DialogÖffnen types the opening line into Answer, then
 * DialogElementSetzen shows one DialogElement's two questions on buttons whose sides are swapped
 * at random. A click adds or subtracts one Treuepunkte on Manager, types the matching answer, then
 * calls DialogElementSetzen again with the next index. After the last element both buttons are
 * hidden and Question1 is reused as the button that opens UrteilUI and closes this box. BuildText
 * is the typewriter used for every text here, and steps chain through coroutines on this
 * component, so the next element is set only once the answer has been typed.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class DialogBoxUI : MonoBehaviour
{
    public static DialogBoxUI Instance;

    public GameObject Base;

    public Image Mugshot;
    public TextMeshProUGUI Answer;
    public Button Question1, Question2;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Dialoge needs at least one element, because index 0 is read once the opening line has been
    /// typed; the mugshot comes from Manager's current case, not from a parameter.
    /// </summary>
    public void DialogÖffnen(string AnfangsSpruch, DialogElement[] Dialoge)
    {
        IEnumerator Coroutine()
        {
            Mugshot.sprite = Manager.Instance.AktuellerAngeklagte.Mugshot;

            Question1.gameObject.SetActive(true);
            // Both buttons are shown but locked and blank while the opening line types, so no
            // click can reach listeners left over from the previous case, such as the verdict
            // handler on Question1.
            Question1.interactable = false;
            Question1.GetComponentInChildren<TextMeshProUGUI>().text = "";

            Question2.gameObject.SetActive(true);
            Question2.interactable = false;
            Question2.GetComponentInChildren<TextMeshProUGUI>().text = "";

            Base.SetActive(true);
            // Waits until the whole opening line is typed, at 0.03 s per non-space character and
            // with a typing sound per character.
            yield return StartCoroutine(BuildText(Answer, AnfangsSpruch, 0.03f, true));

            DialogElementSetzen(Dialoge, 0);
        }

        StartCoroutine(Coroutine());
    }

    /// <summary>
    /// Sets up element Index of Dialoge, which must be below Dialoge.Length; the click handlers
    /// call it again with Index + 1, so the array is walked one element per answer.
    /// </summary>
    public void DialogElementSetzen(DialogElement[] Dialoge, int Index)
    {
        IEnumerator Coroutine()
        {
            // The coin flip below puts the positive question on Question1 or on Question2, so its
            // side changes from one element to the next.
            System.Random random = new System.Random();

            Button PositiveButton = null, NegativeButton = null;
            if (random.Next(0, 2) == 0)
            {
                PositiveButton = Question1;
                NegativeButton = Question2;
            }
            else
            {
                PositiveButton = Question2;
                NegativeButton = Question1;
            }

            // Delay is divided by length, so every question finishes in about 0.15 s of waits: a
            // 30-character question waits 0.005 s per non-space character.
            StartCoroutine(BuildText(PositiveButton.GetComponentInChildren<TextMeshProUGUI>(), Dialoge[Index].PositiveFrage, 0.15f / Dialoge[Index].PositiveFrage.Length));
            StartCoroutine(BuildText(NegativeButton.GetComponentInChildren<TextMeshProUGUI>(), Dialoge[Index].NegativeFrage, 0.15f / Dialoge[Index].NegativeFrage.Length));

            // Clearing first is needed because the same two buttons are reused for every element;
            // without it, one click would also fire the handlers of earlier elements and count
            // points several times.
            PositiveButton.onClick.RemoveAllListeners();
            PositiveButton.onClick.AddListener(() =>
            {
                // Counts the click at once; the coroutine below disables or hides both buttons
                // before its first wait, so each pair counts one click.
                Manager.Instance.Treuepunkte++;
                SFXPlayer.Instance.Play(0);

                IEnumerator OnAnswerFinishedPositive()
                {
                    // Not the last element: the buttons stay visible but are locked and blanked
                    // until the next element fills them.
                    if (Index + 1 != Dialoge.Length)
                    {
                        PositiveButton.interactable = false;
                        NegativeButton.interactable = false;
                        PositiveButton.GetComponentInChildren<TextMeshProUGUI>().text = "";
                        NegativeButton.GetComponentInChildren<TextMeshProUGUI>().text = "";
                    }
                    else
                    {
                        // Last element: both question buttons are hidden, then only Question1 is
                        // shown again with its listener replaced by the verdict handler.
                        PositiveButton.gameObject.SetActive(false);
                        NegativeButton.gameObject.SetActive(false);

                        Question1.onClick.RemoveAllListeners();
                        Question1.onClick.AddListener(() =>
                        {
                            SFXPlayer.Instance.Play(0);
                            UrteilUI.Instance.Open(Manager.Instance.AktuellerAngeklagte.PositivesUrteil, Manager.Instance.AktuellerAngeklagte.NegativesUrteil);
                            Base.SetActive(false);
                        });

                        Question1.gameObject.SetActive(true);
                        Question1.GetComponentInChildren<TextMeshProUGUI>().text = "Urteil Entscheiden";
                    }

                    // Awaiting the answer typing keeps the next element from appearing before the
                    // full answer is shown.
                    yield return StartCoroutine(BuildText(Answer, Dialoge[Index].PositiveAntwort, 0.03f, true));

                    // On the last element nothing follows here; the flow continues only through
                    // the verdict button.
                    if (Index + 1 != Dialoge.Length)
                    {
                        DialogElementSetzen(Dialoge, Index + 1);
                    }
                }

                StartCoroutine(OnAnswerFinishedPositive());
            });

            NegativeButton.onClick.RemoveAllListeners();
            NegativeButton.onClick.AddListener(() =>
            {
                // Mirrors the positive handler: one point off, the same button steps, and the
                // answer text from NegativeAntwort.
                Manager.Instance.Treuepunkte--;
                SFXPlayer.Instance.Play(0);

                IEnumerator OnAnswerFinishedNegative()
                {
                    if (Index + 1 != Dialoge.Length)
                    {
                        PositiveButton.interactable = false;
                        NegativeButton.interactable = false;
                        PositiveButton.GetComponentInChildren<TextMeshProUGUI>().text = "";
                        NegativeButton.GetComponentInChildren<TextMeshProUGUI>().text = "";
                    }
                    else
                    {
                        PositiveButton.gameObject.SetActive(false);
                        NegativeButton.gameObject.SetActive(false);

                        Question1.onClick.RemoveAllListeners();
                        Question1.onClick.AddListener(() =>
                        {
                            SFXPlayer.Instance.Play(0);
                            UrteilUI.Instance.Open(Manager.Instance.AktuellerAngeklagte.PositivesUrteil, Manager.Instance.AktuellerAngeklagte.NegativesUrteil);
                            Base.SetActive(false);
                        });

                        Question1.gameObject.SetActive(true);
                        Question1.GetComponentInChildren<TextMeshProUGUI>().text = "Urteil Entscheiden";
                    }

                    yield return StartCoroutine(BuildText(Answer, Dialoge[Index].NegativeAntwort, 0.03f, true));

                    if (Index + 1 != Dialoge.Length)
                    {
                        DialogElementSetzen(Dialoge, Index + 1);
                    }
                }

                StartCoroutine(OnAnswerFinishedNegative());
            });

            // The question BuildText calls above are not awaited, so the questions type while this
            // 0.25 s lock runs, and only then do both buttons unlock.
            yield return new WaitForSeconds(0.25f);
            PositiveButton.interactable = true;
            NegativeButton.interactable = true;
        }

        StartCoroutine(Coroutine());
    }

    /// <summary>
    /// Clears TextObject, then appends Text one character per step. Only non-space characters wait
    /// Delay seconds, so a space shows up together with the next letter; with SFX set, clip 1 plays
    /// for every character, spaces included.
    /// </summary>
    IEnumerator BuildText(TextMeshProUGUI TextObject, string Text, float Delay, bool SFX = false)
    {
        TextObject.text = "";

        for(int i = 0; i < Text.Length; i++)
        {
            if(SFX)
                SFXPlayer.Instance.Play(1);
            
            TextObject.text += Text[i];

            if(Text[i] != ' ')
                yield return new WaitForSeconds(Delay);
        }
    }
}
