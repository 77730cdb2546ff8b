/*
 * Asset holding one case: the intro card texts and mugshot, the courtroom sprite, the opening line
 * and question pairs, the two verdict button texts, and the reviewer's portrait, name and two
 * reviews.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Angeklagter", order = 1)]
public class Angeklagter : ScriptableObject
{
    [Header("Generell")]
    public string Name;
    public string Grund;
    public string Beschreibung;

    [Header("Sources")]
    public Sprite Sprite;
    public Sprite Mugshot;

    [Header("Dialoge")]
    public string Einleitungssatz;
    public DialogElement[] Dialoge;
    public string PositivesUrteil;
    public string NegativesUrteil;

    [Header("Begutachter")]
    public Sprite BegutachterSprite;
    public string Begutachter;
    public string PositivesBegutachten;
    public string NegativesBegutachten;
}
