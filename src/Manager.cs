/*
 * Holds the game state and the case sequence. NächsterAngeklagte moves AktuellerAngeklagtenIndex
 * on and opens the intro card, or the score screen once the cases run out; StarteProzess slides
 * the defendant in and then opens the dialog. Treuepunkte gathers points from the dialog and
 * verdict screens, and other components reach all of this through Instance, set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager : MonoBehaviour
{
    public static Manager Instance;

    public Angeklagter[] Angeklagte;

    [HideInInspector]
    public Angeklagter AktuellerAngeklagte;
    [HideInInspector]
    public int AktuellerAngeklagtenIndex = -1;
    [HideInInspector]
    public float Treuepunkte = 0;
    public Animator HintergrundAnimator;
    public GameObject Richter, Angeklagter;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        NächsterAngeklagte();
    }

    public void NächsterAngeklagte()
    {
        if (AktuellerAngeklagtenIndex + 1 < Angeklagte.Length)
        {
            AktuellerAngeklagtenIndex += 1;

            AktuellerAngeklagte = Angeklagte[AktuellerAngeklagtenIndex];
            VorstellungsUI.Instance.Open();
        }
        else
        {
            ScoreUI.Instance.Open();
        }
    }

    public void StarteProzess()
    {
        IEnumerator Coroutine()
        {
            HintergrundAnimator.Play("FadeOut");

            // Index 1 takes the second SpriteRenderer under Angeklagter, so that object needs at
            // least two.
            Angeklagter.GetComponentsInChildren<SpriteRenderer>()[1].sprite = AktuellerAngeklagte.Sprite;
            yield return StartCoroutine(MoveOverSeconds(Angeklagter, new Vector3(1.85f, -2.1f, 0), 2.5f));
            DialogBoxUI.Instance.DialogÖffnen(AktuellerAngeklagte.Einleitungssatz, AktuellerAngeklagte.Dialoge);
        }

        StartCoroutine(Coroutine());
    }

    public static IEnumerator MoveOverSeconds(GameObject objectToMove, Vector3 end, float seconds)
    {
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        while (elapsedTime < seconds)
        {
            // The Lerp fraction elapsed/seconds runs from 0 toward 1; the loop exits before it
            // reaches 1, so the position is set to end after the loop.
            objectToMove.transform.position = Vector3.Lerp(startingPos, end, (elapsedTime / seconds));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        objectToMove.transform.position = end;
    }
}
