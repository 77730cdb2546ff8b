/*
 * One question pair, each question with its own answer text.
 */
using UnityEngine;

[System.Serializable]
public class DialogElement
{
    public string PositiveFrage;
    public string PositiveAntwort;
    public string NegativeFrage;
    public string NegativeAntwort;
}
