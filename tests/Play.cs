/*
 * Base class whose static helpers drive the headless engine by text commands sent through
 * Host.Command. Each test starts with Enter, which resets the engine, reloads the scenes, sets
 * PlayerPrefs and clicks through the title to a stage. The assembly attribute turns off parallel
 * tests because the engine state is static and shared. Screen turns world points into pointer
 * pixels for the mouse commands.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Command(command);
    }

    protected static int Until(Func<bool> done, int most)
    {
        int frames = 0;
        while (!done() && frames < most)
        {
            Run("frames 1");
            frames++;
        }
        // If the limit is used up, the test fails here instead of carrying on in a wrong state.
        Assert.True(done(), $"not reached in {most} frames");
        return frames;
    }

    protected static void Title(bool flashBackRead)
    {
        Engine.Reset();
        Scenes.Register();
        PlayerPrefs.SetInt("FlashBackRead", flashBackRead ? 1 : 0);
        Engine.Load("StartScene");
    }

    protected static void Enter(int stage)
    {
        Title(true);
        PlayerPrefs.SetInt("Stage", stage);
        // The title is clicked at its centre. Stage numbers are zero-based but the buttons start
        // at Stage1, hence stage + 1.
        Run("frames 1", "mouse down 640 360", "mouse up 640 360", "frames 60", $"ui Stage{stage + 1} Click");
        Until(() => Engine.scene == "IngameScene", 60);
        Run("frames 30");
    }

    protected static void Draw(params float[] points)
    {
        Run($"mouse down {Screen(points[0], points[1])}", "frames 1");
        for (int i = 2; i < points.Length; i += 2) Run($"mouse move {Screen(points[i], points[i + 1])}", "frames 1");
        Run($"mouse up {Screen(points[points.Length - 2], points[points.Length - 1])}", "frames 1");
    }

    protected static string Screen(float x, float y)
    {
        Vector3 camera = Camera.main.transform.position;
        // With 72 pixels per unit around the centre (640, 360), a point (-3, 3) with the camera at
        // the origin becomes "424 576".
        return $"{(x - camera.x) * 72 + 640} {(y - camera.y) * 72 + 360}";
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static Transform At(string name) => GameObject.Find(name).transform;

    protected static PlayerManager Player => Get<PlayerManager>("Player");

    protected static float Gauge => Get<DrawingButton>("DrawingButton").drawingGauge;

    protected static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
}
