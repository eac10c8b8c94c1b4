// A stand-in for the Unity engine's UI, event system and scene manager.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject pointer;

        /// <summary>
        /// Reads only the pointer field and casts no UI ray, unlike Unity's event system.
        /// </summary>
        public bool IsPointerOverGameObject() => pointer && pointer.activeInHierarchy;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.load = sceneName;
            else Console.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }
    }
}
