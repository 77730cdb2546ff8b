// Stand-in for Unity's UI, scene loading and TextMeshPro, not Unity: only the members that the
// scripts in src/ call, written from those calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;

        internal override string Shown => $"[{sprite?.name}]";
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        internal override string Shown => interactable ? "(clickable)" : "(disabled)";

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void RemoveAllListeners() => listeners.Clear();

            /// <summary>Calls the listeners that were there when the click came.</summary>
            internal void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";

        internal override string Shown => $"\"{text}\"";
    }
}
