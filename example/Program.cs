// The game's start: a console host doing Unity's part. It opens MainMenu, then reads one command a
// line from standard input: scene NAME, click SCRIPT.METHOD [NUMBER], key NAME, wait SECONDS,
// show, prefs. PlayerPrefs are kept in PlayerPrefs.txt in the working folder.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

PlayerPrefs.Load("PlayerPrefs.txt");
Host.Open("MainMenu");
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "scene":
                Host.Open(words[1]);
                break;
            case "click":
                Host.Click(words[1], words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
                Engine.Frame();
                break;
            case "key":
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame();
                break;
            case "wait":
                Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Host.Show();
                break;
            case "prefs":
                foreach (var pair in PlayerPrefs.values)
                    Console.WriteLine(pair.Key + " = " + pair.Value);
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("cannot do '" + line + "': " + (e.InnerException ?? e).Message);
    }
}
