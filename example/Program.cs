using System;

/// <summary>
/// The start: builds the scene, then reads "tap NAME [N]", "swipe left|right" and "heading DEG" from
/// standard input, runs one second of frames after each and prints the screen.
/// </summary>
public static class Program {
    public static void Main() {
        var scene = new CompassScene();
        Console.Write(scene.Render());
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2) continue;
            Console.WriteLine("> " + line);
            bool done = false;
            if (words[0] == "tap") {
                done = scene.Tap(words[1], words.Length > 2 && int.TryParse(words[2], out int index) ? index : 0);
            } else if (words[0] == "swipe") {
                done = scene.Swipe(words[1] == "left");
            } else if (words[0] == "heading" && float.TryParse(words[1], out float degrees)) {
                scene.Heading(degrees);
                done = true;
            }
            if (!done) Console.WriteLine("nothing on the screen takes that: tap NAME [N] | swipe left|right | heading DEG");
            scene.Run(1);
            Console.Write(scene.Render());
        }
    }
}
