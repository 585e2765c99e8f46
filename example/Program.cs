// The start: does the engine's part for the scene that Scene.Build makes. It reads one command a line
// from standard input, turns it into what the player does (a click, a control's new value, a key
// press, a collision), runs a frame and prints what the player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.Launch();
        var scene = Scene.Build();
        Print(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // False means the first word is unknown; only a known command prints the state.
                if (Do(scene, line)) Print(scene);
                else Console.WriteLine("unknown command: " + line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is KeyNotFoundException)
            {
                // Caught cases include "music x" (FormatException), "key q" (Enum.Parse is
                // case-sensitive, so ArgumentException) and "bind jump" (KeyNotFoundException);
                // any other exception ends the program.
                Console.WriteLine("cannot do: " + line);
            }
        }
    }

    // Does one command, then runs a frame (wait runs frames for that many seconds); false for a word
    // it does not know.
    public static bool Do(Scene scene, string command)
    {
        // Extra spaces are dropped. A blank line gives no words, so FirstOrDefault is null and the
        // default case reports it as unknown.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument becomes the empty string, which the number parsers reject with
        // FormatException.
        var arg = words.Length > 1 ? words[1] : "";
        var menu = scene.menu;
        switch (words.FirstOrDefault())
        {
            case "open": case "close": case "test": case "reset": case "yes": case "no": case "apply": case "cancel":
                scene.buttons[words[0]].onClick.Invoke();
                break;
            case "bind":
                // The argument is a name from Scene.keys, so "bind forward" clicks the forward
                // binding button.
                scene.buttons[arg].onClick.Invoke();
                break;
            case "music":
                // Invariant culture reads "0.7" the same way in every locale.
                menu.musicslider.value = float.Parse(arg, CultureInfo.InvariantCulture);
                break;
            case "effects":
                menu.effectsslider.value = float.Parse(arg, CultureInfo.InvariantCulture);
                break;
            case "quality":
                menu.qualitydropdown.value = int.Parse(arg);
                break;
            case "resolution":
                menu.resolutiondropdown.value = int.Parse(arg);
                break;
            case "fullscreen":
                // Any argument other than "on", including a missing one, turns it off.
                menu.fullscreentoggle.isOn = arg == "on";
                break;
            case "key":
                Engine.KeyPress(Enum.Parse<KeyCode>(arg));
                break;
            case "touch":
                // Any target other than "player" or "box" throws ArgumentException, which Main
                // reports.
                Engine.Collide(scene.trigger, arg == "player" ? scene.player : arg == "box" ? scene.box : throw new ArgumentException(arg));
                break;
            case "wait":
                // Runs 0.1-second frames until Engine.time reaches the end; from time 0.3, "wait
                // 1" runs about ten frames, and "wait 0" runs none. Returning here skips the extra
                // frame below.
                for (var end = Engine.time + float.Parse(arg, CultureInfo.InvariantCulture); Engine.time < end;) Engine.Frame();
                return true;
            default:
                return false;
        }
        // One frame after the action lets Update, coroutines and any due Invoke calls react before
        // the state is printed.
        Engine.Frame();
        return true;
    }

    static void Print(Scene s)
    {
        var menu = s.menu;
        var screen = Screen.currentResolution;
        // Music is listed first when it plays, then each playing effect; the null put in for
        // silent music is filtered out.
        var playing = s.effects.sounds.Where(x => x.source.isPlaying).Select(x => x.name).Prepend(s.music.isPlaying ? "music" : null).Where(n => n != null);
        Console.WriteLine(Invariant($"menu {On(s.panel.activeSelf)}, popup {On(s.popup.activeSelf)}, message {On(menu.message.enabled)}"));
        Console.WriteLine(Invariant($"music slider {menu.musicslider.value} (volume {s.music.volume}), effects slider {menu.effectsslider.value} (volume {s.effects.sounds[0].source.volume}), quality {QualitySettings.GetQualityLevel()}"));
        Console.WriteLine(Invariant($"fullscreen {On(Screen.fullScreen)}, toggle {On(menu.fullscreentoggle.isOn)}, checkmark {On(menu.fullscreencheckmark.enabled)}, resolution {menu.resolutiondropdown.captionText.text} (screen {screen.width}x{screen.height})"));
        // Each label is the TMP_Text on the key button's child object.
        Console.WriteLine("keys " + string.Join(", ", Scene.keys.Select(k => k + " " + s.buttons[k].GetComponentInChildren<TMP_Text>().text)));
        Console.WriteLine($"playing: {string.Join(", ", playing)}; soundisplaying {s.effects.soundisplaying}");
        Console.WriteLine($"obstacle {On(s.obstacle.activeSelf)}, buttons {On(s.unlocker.buttons[0].activeSelf)}");
    }
    static string On(bool shown) => shown ? "on" : "off";
    static string Invariant(FormattableString text) => text.ToString(CultureInfo.InvariantCulture);
}
