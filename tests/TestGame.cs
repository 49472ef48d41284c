using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host example does: Awake, then frames of Update and OnGUI with the
/// engine stand-in's input. Each start gets its own empty folder for saves and logs.
/// </summary>
public static class TestGame
{
    public static MainCameraLogic Camera;

    public static void Start()
    {
        Configuration.CurrentDirectory = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(Configuration.CurrentDirectory + "Save/");
        foreach (AbstractZenmevelWindow window in ZenmevelGUIManager.Instance.Windows)
            window.Hide();
        ZenmevelGUIManager.Instance.LocalMessages.Clear();
        ZenmevelGUIManager.Instance.ExpandedDropdown = null;
        Input.EndFrame();
        GUI.BeginFrame();
        Camera = new MainCameraLogic();
        Camera.Awake();
    }

    public static void Frames(int Count)
    {
        for (int i = 0; i < Count; i++)
        {
            Camera.Update();
            GUI.BeginFrame();
            Camera.OnGUI();
            Input.EndFrame();
        }
    }

    /// <summary>
    /// Clicks (button 0 left, 1 right) at the point and runs one frame.
    /// </summary>
    public static void Click(float X, float Y, int Button = 0)
    {
        Input.SetMousePosition(X, Y);
        Input.ReleaseMouseButton(Button);
        Frames(1);
    }

    /// <summary>
    /// Clicks the middle of the first thing drawn last frame whose text holds the given text.
    /// </summary>
    public static void ClickOn(string Text, int Button = 0)
    {
        Rect rect = Find(Text).Value.Rect;
        Click(rect.x + rect.width / 2, rect.y + rect.height / 2, Button);
    }

    public static DrawnItem? Find(string Text)
    {
        foreach (DrawnItem item in GUI.Drawn)
            if (item.Text.Contains(Text))
                return item;
        return null;
    }

    /// <summary>
    /// Writes a save the way the game reads it: the header line, then the body's lines as gzip
    /// in base64. Returns the file's path.
    /// </summary>
    public static string WriteSave(string Name, params string[] BodyLines)
    {
        MemoryStream buffer = new MemoryStream();
        using (GZipStream gzip = new GZipStream(buffer, CompressionLevel.Optimal))
        {
            byte[] body = Encoding.UTF8.GetBytes(string.Join("\n", BodyLines));
            gzip.Write(body, 0, body.Length);
        }
        string path = Configuration.CurrentDirectory + "Save/" + Name + ".sav";
        File.WriteAllText(path, "COMP test save\n" + Convert.ToBase64String(buffer.ToArray()) + "\n");
        return path;
    }
}
