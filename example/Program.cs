// The start: does the engine's part. It makes what the scene would hold, then reads typed commands,
// one a line, and after each prints what the screen shows:
//   tap X Y   a touch at screen pixel X, Y (origin bottom left): one frame beginning, one ending
//   wait S    S seconds of frames
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

    // The camera (orthographic, 1920 px are 19.2 units) and the game's objects, IAPHandler first:
    // its Start loads the saved data that Main.Start reads.
    public static global::Main Scene() {

        Engine.Reset();

        Camera camera = new GameObject().AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 9.6f;
        camera.nearClipPlane = 0.3f;
        camera.farClipPlane = 45f;

        new GameObject().AddComponent<IAPHandler>();
        new GameObject().AddComponent<AdsHandler>();
        new GameObject().AddComponent<FacebookHandler>();
        return new GameObject().AddComponent<global::Main>();
    }

    public static string Run(string command) {

        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = new float[words.Length];
        for (int n = 1; n < words.Length; n++) {

            if (!float.TryParse(words[n], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[n])) { words = new string[0]; break; }
        }

        if (words.Length == 3 && words[0] == "tap") {

            Vector2 position = new Vector2(numbers[1], numbers[2]);
            Engine.Frame(new Touch { position = position, phase = TouchPhase.Began });
            Engine.Frame(new Touch { position = position, phase = TouchPhase.Ended });
        }
        else if (words.Length == 2 && words[0] == "wait") {

            for (int frame = 0; frame < Math.Round(numbers[1] * 60f); frame++) { Engine.Frame(); }
        }
        else {

            return "commands: tap X Y | wait S";
        }
        return Engine.Show();
    }

    public static void Main() {

        Scene();
        string line;
        while ((line = Console.ReadLine()) != null) {

            if (line.Trim() != string.Empty) { Console.WriteLine(Run(line)); }
        }
    }
}
