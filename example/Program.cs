using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: starts at MainMenu and plays from commands typed one a line, printing what the
/// screen shows after each.
/// </summary>
public class Program
{
    public static void Main()
    {
        start();
        Console.Write(show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            command(line);
            bool exit = AndroidJavaObject.calls.Contains("exit");
            Console.Write(show());
            if (exit)
            {
                break;
            }
        }
    }

    public static void start()
    {
        Levels.register();
        Application.LoadLevel("MainMenu");
        Application.frame();
    }

    /// <summary>
    /// tap and press act within one frame; gas, brake, lift, hold, release and tilt set the input
    /// for the frames that run next.
    /// </summary>
    public static void command(string line)
    {
        string[] words = line.Trim().Split(' ');
        switch (words[0])
        {
            case "tap":
                if (!UIButton.tap(words[1]))
                {
                    Console.WriteLine("no button shows " + words[1]);
                }
                Application.frame();
                break;
            case "press":
                Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Application.frame();
                break;
            case "gas":
                touch(0.75f);
                break;
            case "brake":
                touch(0.25f);
                break;
            case "lift":
                Input.touches.Clear();
                break;
            case "hold":
                Input.keysHeld.Add(words[1]);
                break;
            case "release":
                Input.keysHeld.Clear();
                break;
            case "tilt":
                Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0);
                break;
            case "run":
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Application.frame();
                }
                break;
            default:
                Console.WriteLine("commands: tap IMAGE, press escape, gas, brake, lift, hold a, hold d, release, tilt X, run N");
                break;
        }
    }

    // One touch held at this fraction of the screen's width.
    private static void touch(float across)
    {
        Input.touches.Clear();
        Input.touches.Add(new Touch { position = new Vector2(Screen.width * across, Screen.height / 2) });
    }

    /// <summary>
    /// The level, the buttons [by image] and texts that show, the car models in view and the
    /// activity's calls since the last time, which it clears.
    /// </summary>
    public static string show()
    {
        List<string> shown = new List<string>();
        foreach (UIElement element in UIElement.all)
        {
            UITextInstance text = element as UITextInstance;
            if (!element.hidden && (text == null || text.color.a > 0.01f))
            {
                shown.Add(text == null ? "[" + ((UIStateSprite)element).image + "]" : text.text);
            }
        }
        List<string> cars = new List<string>(Vehicles.vehicle).FindAll(name => GameObject.Find(name) != null);
        string calls = AndroidJavaObject.calls.Count > 0 ? "activity: " + string.Join(" ", AndroidJavaObject.calls) + "\n" : "";
        AndroidJavaObject.calls.Clear();
        return "level: " + Application.loadedLevelName + "\nshows: " + string.Join(" | ", shown) + "\ncars: " + string.Join(" ", cars) + "\n" + calls;
    }
}
