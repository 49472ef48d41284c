/*
 * Drives the game from standard input: one MainCameraLogic is created and woken, then each line is
 * split on spaces and its first word picks an action: run a number of frames, move the mouse,
 * release button 0 or 1 at a point and run one frame, hold a key, print what GUI drew with line
 * breaks shown as " / ", or quit. Move and key lines only change Input state, and nothing is seen
 * by the game until a later frame runs.
 */
using System;
using UnityEngine;

// Does the engine's part for the game, and no more: creates the game's MainCameraLogic, calls
// Awake, then reads input lines and runs frames (Update, then OnGUI). See README.md for the lines.
public static class Program
{
    private static MainCameraLogic camera;

    /// <summary>
    /// Input.EndFrame comes last, so input set by the lines before a frame is still in place for
    /// both Update and OnGUI.
    /// </summary>
    private static void RunFrame()
    {
        camera.Update();
        GUI.BeginFrame();
        camera.OnGUI();
        Input.EndFrame();
    }

    public static void Main()
    {
        camera = new MainCameraLogic();
        camera.Awake();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                continue;
            switch (parts[0])
            {
                case "frames":
                    // A missing or non-numeric count throws and ends the program; a count of zero
                    // or less runs no frames.
                    int count = int.Parse(parts[1]);
                    for (int i = 0; i < count; i++)
                        RunFrame();
                    break;
                case "move":
                    Input.SetMousePosition(float.Parse(parts[1]), float.Parse(parts[2]));
                    break;
                case "click":
                case "rightclick":
                    Input.SetMousePosition(float.Parse(parts[1]), float.Parse(parts[2]));
                    Input.ReleaseMouseButton(parts[0] == "click" ? 0 : 1);
                    RunFrame();
                    break;
                case "key":
                    Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
                    break;
                case "screen":
                    foreach (DrawnItem item in GUI.Drawn)
                        Console.WriteLine(item.ToString().Replace("\n", " / "));
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown line: " + line);
                    break;
            }
        }
    }
}
