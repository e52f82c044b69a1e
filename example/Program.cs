using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using TMPro;

//Plays the game from the console: it does Unity's part, loading the main menu, turning each typed command into input
//and printing the screen
Scenes.Register();
Engine.Load("MainMenu");
// Awake ran in Load; this frame runs Start, so the first screen shows what Start sets.
Engine.Frame();
Console.Write(Player.Screen());
string line;
// Ends on Application.Quit or at the end of input.
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Console.Write(Player.Command(line) ? Player.Screen() : "unknown command: " + line + "\n");
}

public static class Player
{
    //click METHOD [NUMBER], wait SECONDS, drag X1 Y1 X2 Y2, scroll N, key NAME
    public static bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A word that is not a number becomes NaN; the invariant culture reads "0.4" whatever the
        // locale.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        bool Takes(int count) => words.Length == count + 1 && !numbers.Any(float.IsNaN);
        switch (words.FirstOrDefault())
        {
            // && binds tighter than ||: the bare method, or the method and one number; numbers[0]
            // is the name's NaN, skipped.
            case "click" when words.Length == 2 || words.Length == 3 && !float.IsNaN(numbers[1]):
                return Click(words[1], numbers.Skip(1).Cast<object>().ToArray());
            case "wait" when Takes(1):
                Engine.Run(numbers[0]);
                return true;
            // Press, move held, release: OnMouseDown, OnMouseDrag and OnMouseUp over three frames;
            // with no main camera the command is unknown.
            case "drag" when Takes(4) && Camera.main:
                Mouse(numbers[0], numbers[1], true);
                Mouse(numbers[2], numbers[3], true);
                Mouse(numbers[2], numbers[3], false);
                return true;
            case "scroll" when Takes(1):
                Input.scrollWheel = numbers[0];
                Engine.Frame();
                return true;
            // Enum.TryParse also takes a number, so "key 127" acts as "key Delete".
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Input.keyDown = key;
                Engine.Frame();
                return true;
        }
        return false;
    }

    //A button or the slider: the public method of that name on the loaded scene's behaviour that has it
    private static bool Click(string method, object[] arguments)
    {
        // Only each active object's first MonoBehaviour is searched, in creation order.
        foreach (MonoBehaviour behaviour in Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<MonoBehaviour>()).Where(b => b != null))
        {
            MethodInfo found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (found != null && found.GetParameters().Length == arguments.Length)
            {
                // The numbers are boxed floats, so the parameter must take a float.
                found.Invoke(behaviour, arguments);
                return true;
            }
        }
        return false;
    }

    //The pointer at a world point, the button held or not, for one frame
    public static void Mouse(float x, float y, bool held)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        Input.mouseButton = held;
        Engine.Frame();
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + Engine.scene + " ==\n");
        foreach (GameObject o in Engine.objects.Where(o => o.activeSelf))
        {
            TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
            Camera cam = o.GetComponent<Camera>();
            screen.Append(FormattableString.Invariant($"{o.name} ({o.transform.position.x:0.00}, {o.transform.position.y:0.00})"))
                .Append(text != null ? " \"" + text.text + "\"" : "").Append(cam != null ? " size " + cam.orthographicSize : "").Append('\n');
        }
        screen.Append(FormattableString.Invariant($"volume {AudioListener.volume:0.0}\n"));
        foreach (string mark in Engine.marks)
        {
            screen.Append(mark).Append('\n');
        }
        Engine.marks.Clear();
        return screen.ToString();
    }
}
