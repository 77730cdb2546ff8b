using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public int CameraSpeed;
    public GameObject LetzterHintergrund;
    private Transform CameraTransform;
    /// <summary>
    /// X of the newest background tile, first LetzterHintergrund's; each new tile is placed one tile's
    /// width, 21.85 units, right of it.
    /// </summary>
    private float LastBackgroundX = 21.85f;

    void Start() {
        CameraTransform = Camera.main.transform;
        StartCoroutine(AddNewBackground());
    }

    void Update()
    {
        CameraTransform.Translate(new Vector3(CameraSpeed * Time.deltaTime, 0, 0));
    }

    public void StartGame() {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Spawns one tile every 2.5 s for the whole time the menu is open, so CameraSpeed must not
    /// outrun 21.85 units per 2.5 s.
    /// </summary>
    IEnumerator AddNewBackground() {
        yield return new WaitForSeconds(2.5f);
        Transform NewBackground = Instantiate(LetzterHintergrund, new Vector3(LastBackgroundX + 21.85f, 0, 0), Quaternion.identity).transform;
        LastBackgroundX = NewBackground.position.x;
        StartCoroutine(AddNewBackground());
    }
}
