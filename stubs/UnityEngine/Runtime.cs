// A stand-in for the Unity engine's runtime services: Time, Input, PlayerPrefs, Debug, Application and Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        public static List<KeyCode> keysDown = new List<KeyCode>(), keysUp = new List<KeyCode>();

        /// <summary>
        /// Only button 0 can report a press or release here; in Unity, buttons 1 and 2 (right and
        /// middle) report too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        internal static void Release()
        {
            mouseDown = mouseUp = false;
            keysDown.Clear();
            keysUp.Clear();
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            // Treats the screen as a fixed 1280 by 720 pixels at 72 pixels per unit and ignores
            // rotation and projection, unlike Unity.
            return new Vector3(at.x + (position.x - 640) / 72f, at.y + (position.y - 360) / 72f, at.z + position.z);
        }
    }
}
