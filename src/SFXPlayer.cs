/*
 * Plays clips from SFX by index through one AudioSource; other components call Instance.Play.
 */
using UnityEngine;

public class SFXPlayer : MonoBehaviour
{
    public static SFXPlayer Instance;

    public AudioClip[] SFX;
    public AudioSource Player;

    void Awake() {
        Instance = this;
    }

    public void Play(int index) {
        Player.PlayOneShot(SFX[index]);
    }
}
