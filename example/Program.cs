// The start: it does the engine's part and no more. It builds the scene as the editor would,
// hands the story's JSON (the first argument, if any) to StoryHandler as the launcher does, runs
// frames and prints what the screen shows on the last one.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        BuildScene();
        if (args.Length > 0) StoryHandler.Singleton().LoadJson(args[0]);
        Host.Run(3);
        foreach (GUI.Drawn d in GUI.Shown)
        {
            Console.WriteLine($"{d.Kind,-9} ({d.Rect.x},{d.Rect.y} {d.Rect.width}x{d.Rect.height}) {d.Text}");
        }
    }

    public static void BuildScene()
    {
        Host.Reset();
        new GameObject("StoryHandler").AddComponent<StoryHandler>();

        GameObject bgm = new GameObject("AudioPlayer");
        bgm.AddComponent<AudioSource>();
        bgm.AddComponent<AudioPlayer>();
        GameObject se = new GameObject("AudioEffectPlayer");
        se.AddComponent<AudioSource>();
        se.AddComponent<AudioEffectPlayer>();

        GameObject selector = new GameObject("NSelectorDialog");
        selector.AddComponent<NSelectorDialog>();
        selector.SetActive(false);

        GameObject box = new GameObject("NTextDialog");
        UIGrid grid = Child<UIGrid>(box, "GridText");
        for (int i = 0; i < 3 * 23; i++) Child<UILabel>(grid.gameObject, "Character" + i);
        NTextDialog dialog = box.AddComponent<NTextDialog>();
        dialog.GridText = grid;
        dialog.LabelName = Child<UILabel>(box, "LabelName");
        dialog.SpriteBackground = Child<UISprite>(box, "SpriteBackground");
        dialog.Font = new GameObject("Font").AddComponent<UIFont>();
    }

    private static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g.AddComponent<T>();
    }
}
