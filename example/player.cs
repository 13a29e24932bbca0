// Does Unity's part for the login scene and no more: loads the scene (creates mainscenecode1 and sends Awake),
// then runs OnGUI frames with the player's typing and click.
// Usage: dotnet run --project example -- EMAIL PASSWORD BUTTON
using System;
using System.Collections.Generic;
using UnityEngine;

public static class player
{
    public static mainscenecode1 LoadScene()
    {
        // Unity would also build the scene's other objects; only mainscenecode1 takes part in this
        // login scene.
        mainscenecode1 scene = new mainscenecode1();
        scene.SendMessage("Awake");
        return scene;
    }

    // one OnGUI frame in which the player types into the fields, in order, and clicks the button with that text; returns what it shows
    public static string Frame(mainscenecode1 scene, string click, params string[] typing)
    {
        // GUI's lists are static, so the last frame's lines are dropped first.
        GUI.shown.Clear();
        // Typing left unread from an earlier frame is dropped.
        GUI.typed = new Queue<string>(typing);
        GUI.click = click;
        scene.SendMessage("OnGUI");
        return string.Join("\n", GUI.shown);
    }

    static void Main(string[] args)
    {
        mainscenecode1 scene = LoadScene();
        // Typing and click come in separate frames. A field with nothing typed returns the text it
        // was given, so the typed text is still there at the click.
        Frame(scene, null, args[0], args[1]);
        Frame(scene, args[2]);
        // A third frame, with no click, shows the message the login left.
        Console.WriteLine(Frame(scene, null));
        Console.WriteLine("Loaded level: " + Application.loadedLevelName);
    }
}
