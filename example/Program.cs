// The start: does Unity's part of the game on the stand-in in stubs/. It builds the two scenes as
// the Unity project lists them and wires them as its inspector would, then lets the user click
// buttons by typing their names.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Loads the menu, then for each line read clicks the button of that name (an empty line only lets time run).</summary>
    public static void Main(string[] args)
    {
        // Reads the defendants from the path in the first argument, or else from Angeklagte.json
        // beside the executable, and registers both scene builders. LoadScene only marks index 0
        // as pending, so the menu is actually built on the first frame that Engine.Run executes.
        Scenes.Register(Scenes.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Angeklagte.json")));
        SceneManager.LoadScene(0);
        // The loop starts with an empty line, so its first pass only runs time and prints the menu
        // that has just been built. The loop ends when ReadLine returns null at the end of input.
        for (string line = ""; line != null; line = Console.ReadLine())
        {
            if (line.Trim() != "")
                Console.WriteLine(Engine.Click(line.Trim()));
            // Run(10) always runs one frame, then keeps running while coroutines remain, for at
            // most 640 frames (10 seconds at 1/64 s per frame).
            Engine.Run(10);
            Console.Write(Engine.Screen());
        }
    }
}

public static class Scenes
{
    /// <summary>The defendants, as the Angeklagter assets that Manager.Angeklagte lists.</summary>
    public static Angeklagter[] Load(string path) =>
        JsonSerializer.Deserialize<Angeklagter[]>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });

    /// <summary>Registers the scenes by build index: 0 the menu, 1 the court.</summary>
    public static void Register(Angeklagter[] angeklagte)
    {
        // The keys are the build indices that SceneManager.LoadScene receives. The court builder
        // captures the array, so every reload of scene 1 wires in the same defendant assets.
        Engine.Scenes[0] = Menu;
        Engine.Scenes[1] = () => Court(angeklagte);
    }

    static void Menu()
    {
        // Camera.main returns the first active Camera in hierarchy order, and this is the only one
        // the menu creates.
        new GameObject("Main Camera").AddComponent<Camera>();
        Renderer(null, "Hintergrund", "Hintergrund", 0, 0);
        MenuManager menu = Add<MenuManager>(null, "MenuManager");
        menu.CameraSpeed = 5;
        // This second tile sits 21.85 to the right of the first. The menu test expects a tile at
        // 43.70 (twice that offset) after three simulated seconds.
        menu.LetzterHintergrund = Renderer(null, "Hintergrund", "Hintergrund", 21.85f, 0).gameObject;
        Button(null, "Start", "Start").onClick.AddListener(menu.StartGame);
    }

    static void Court(Angeklagter[] angeklagte)
    {
        Manager manager = Add<Manager>(null, "Manager");
        manager.Angeklagte = angeklagte;
        // The Animator only records each Play call in Played, which the tests and the screen's
        // Animations line read.
        manager.HintergrundAnimator = Renderer(null, "Hintergrund", "Gerichtssaal", 0, 0).gameObject.AddComponent<Animator>();
        manager.Richter = Renderer(null, "Richter", "Richter", 0, 1.5f).gameObject;
        // The Angeklagter object starts at (15, -2.1). Its child Figur starts with no sprite and
        // is the second SpriteRenderer in that hierarchy, which is the one the trial test checks.
        manager.Angeklagter = Renderer(null, "Angeklagter", "Schatten", 15, -2.1f).gameObject;
        Renderer(manager.Angeklagter, "Figur", null, 0, 0);

        SFXPlayer sfx = Add<SFXPlayer>(null, "SFXPlayer");
        sfx.Player = sfx.gameObject.AddComponent<AudioSource>();
        // Each clip is a placeholder named after its string, and Screen tallies plays by that
        // name, as in "Klick x2".
        sfx.SFX = new[] { "Klick", "Tippen", "Neustart", "Urteil" }.Select(clip => new AudioClip { name = clip }).ToArray();

        VorstellungsUI vorstellung = Add<VorstellungsUI>(null, "VorstellungsUI");
        // The widgets go under an inactive child, so Click, Screen and GetComponentsInChildren
        // skip them until the Base is activated. The chained assignment sets Base and keeps a
        // local copy for the children.
        GameObject vorstellungBase = vorstellung.Base = HiddenBase(vorstellung);
        vorstellung.Name = Add<TextMeshProUGUI>(vorstellungBase, "Name");
        vorstellung.Grund = Add<TextMeshProUGUI>(vorstellungBase, "Grund");
        vorstellung.Beschreibung = Add<TextMeshProUGUI>(vorstellungBase, "Beschreibung");
        vorstellung.Mugshot = Add<Image>(vorstellungBase, "Mugshot");
        vorstellung.ProzessStarten = Button(vorstellungBase, "ProzessStarten", "Prozess starten");

        DialogBoxUI dialog = Add<DialogBoxUI>(null, "DialogBoxUI");
        GameObject dialogBase = dialog.Base = HiddenBase(dialog);
        dialog.Mugshot = Add<Image>(dialogBase, "Mugshot");
        dialog.Answer = Add<TextMeshProUGUI>(dialogBase, "Answer");
        // Both question buttons start with empty labels. The tests find them by the text of their
        // Label child, not by their object names.
        dialog.Question1 = Button(dialogBase, "Question1", "");
        dialog.Question2 = Button(dialogBase, "Question2", "");

        UrteilUI urteil = Add<UrteilUI>(null, "UrteilUI");
        GameObject urteilBase = urteil.Base = HiddenBase(urteil);
        urteil.PositivesUrteil = Button(urteilBase, "PositivesUrteil", "");
        urteil.NegativesUrteil = Button(urteilBase, "NegativesUrteil", "");

        BegutachtenUI begutachten = Add<BegutachtenUI>(null, "BegutachtenUI");
        GameObject begutachtenBase = begutachten.Base = HiddenBase(begutachten);
        begutachten.Portrait = Add<Image>(begutachtenBase, "Portrait");
        begutachten.Begutachter = Add<TextMeshProUGUI>(begutachtenBase, "Begutachter");
        begutachten.Begutachten = Add<TextMeshProUGUI>(begutachtenBase, "Begutachten");
        begutachten.Fortfahren = Button(begutachtenBase, "Fortfahren", "Fortfahren");

        ScoreUI score = Add<ScoreUI>(null, "ScoreUI");
        GameObject scoreBase = score.Base = HiddenBase(score);
        score.Headline = Add<TextMeshProUGUI>(scoreBase, "Headline");
        score.Treuepunkte = Add<TextMeshProUGUI>(scoreBase, "Treuepunkte");
        score.Nachricht = Add<TextMeshProUGUI>(scoreBase, "Nachricht");
        score.Nochmal = Button(scoreBase, "Nochmal", "Nochmal");
    }

    /// <summary>
    /// The GameObject constructor adds the new object to the parent's children, or to Engine.roots
    /// when the parent is null, so everything built here belongs to the scene being loaded.
    /// </summary>
    static T Add<T>(GameObject parent, string name) where T : Component, new() => new GameObject(name, parent).AddComponent<T>();

    static SpriteRenderer Renderer(GameObject parent, string name, string sprite, float x, float y)
    {
        SpriteRenderer renderer = Add<SpriteRenderer>(parent, name);
        // With a null name the renderer has no sprite, and Screen then shows "[]" followed by the
        // position.
        renderer.sprite = sprite == null ? null : new Sprite { name = sprite };
        // localPosition is relative to the parent's position, so for a root object it equals the
        // world position.
        renderer.transform.localPosition = new Vector3(x, y, 0);
        return renderer;
    }

    static Button Button(GameObject parent, string name, string label)
    {
        Button button = Add<Button>(parent, name);
        // The label lives on a child named Label, where GetComponentInChildren finds it. Clicks,
        // by contrast, match the button object's own name.
        Add<TextMeshProUGUI>(button.gameObject, "Label").text = label;
        return button;
    }

    /// <summary>A hidden child of the script's object, for the texts, images and buttons that the script shows.</summary>
    static GameObject HiddenBase(Component script)
    {
        GameObject panelBase = new GameObject("Base", script.gameObject);
        // This runs before any frame, so Engine's Awake, Start and Update passes skip the panel's
        // components until the Base is activated.
        panelBase.SetActive(false);
        return panelBase;
    }
}
