/*
 * Applies one text command to the game. The words after the command are read as invariant-culture
 * numbers. Input commands set Input state and then run one PlayerLoop.Step, so the game reads that
 * input in the frame that follows. wait runs several frames, and show prints the visible objects
 * without advancing time.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game's frames from commands, one a line: wait S, down X Y, move X Y, up X Y,
/// touch X1 Y1 X2 Y2, key NAME, show. Screen pixels have their origin at the bottom left.
/// </summary>
public static class Host
{
    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are ignored and do not advance a frame.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }

        // A word that does not parse as a number becomes 0, so "down a 10" presses at 0,10.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0f).ToArray();
        switch (words[0])
        {
            case "wait":
                // Frames run at 60 per second, so wait 0.5 steps 30 frames and wait 0 steps none,
                // because the return below skips the extra frame. The loop stops early once the
                // game asks to quit.
                for (int frame = 0; frame < Math.Round(numbers[0] * 60f) && !Application.QuitRequested; ++frame)
                {
                    PlayerLoop.Step();
                }
                return;
            case "down":
            case "move":
            case "up":
                // The button counts as held for down and move, and as released only for up.
                Input.SetMouse(numbers[0], numbers[1], words[0] != "up");
                break;
            case "touch":
                Input.SetTouches(new Touch { position = new Vector2(numbers[0], numbers[1]), fingerId = 0 },
                                 new Touch { position = new Vector2(numbers[2], numbers[3]), fingerId = 1 });
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }

        PlayerLoop.Step();
    }

    /// <summary>Each active object with a renderer in view: screen position, text or sprite, colour, material values.</summary>
    private static void Show()
    {
        Camera camera = BlurManager.GetInstance().CurrentCamera;
        foreach (GameObject o in PlayerLoop.Objects.Where(o => o.activeInHierarchy))
        {
            Renderer renderer = o.GetComponent<Renderer>();
            Vector3 screen = camera.WorldToScreenPoint(o.transform.position);
            if (renderer == null || !renderer.enabled || screen.x < 0f || screen.x > Screen.width || screen.y < 0f || screen.y > Screen.height)
            {
                continue;
            }

            string what;
            if (renderer is SpriteRenderer sprite)
            {
                // Pixels per world unit are the screen height over the orthographic view height.
                // With a 600-pixel screen and size 5 that is 60 pixels per unit, so a 2 by 1 unit
                // sprite prints as 120x60.
                Vector3 size = sprite.bounds.size * (Screen.height / (2f * camera.orthographicSize));
                what = string.Format(CultureInfo.InvariantCulture, "sprite {0} {1:0}x{2:0} {3}", sprite.sprite == null ? "none" : sprite.sprite.name, size.x, size.y, sprite.color);
            }
            else
            {
                TextMesh text = o.GetComponent<TextMesh>();
                what = "text \"" + text.text.Replace("\n", "\\n") + "\" " + text.color;
            }

            // Material values print in key order, since Material keeps them in a sorted
            // dictionary, and asset values print by their name.
            string material = renderer.material == null || renderer.material.Values.Count == 0 ? "" : " " + string.Join(" ", renderer.material.Values.Select(v => v.Key + "=" + (v.Value is UnityEngine.Object asset ? asset.name : v.Value)));
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1:0},{2:0}: {3}{4}", o.name, screen.x, screen.y, what, material));
        }
    }
}
