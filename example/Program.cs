using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// The host's part: builds the scene as Unity would load it, then reads commands from standard
// input until it ends:
//   wait S                  runs S seconds of frames
//   press PATH METHOD [ARG] SendMessage(METHOD[, ARG]) to the object at PATH, as a button would
//   tap X Y                 a mouse press and release at screen point X,Y
//   drag X1 Y1 X2 Y2        a press at X1,Y1, moves to X2,Y2 over a few frames, a release there
//   show [PATH]             prints the active Texts and objects under PATH (the whole scene without)
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Application.isEditor = true;
Scene.Build();
Host.Frame();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    bool done;
    try
    {
        done = Run(words);
    }
    catch (Exception e)
    {
        // What the game's code threw while following the line goes to stderr, as Unity's console.
        Console.Error.WriteLine(e);
        done = false;
    }
    if (!done)
        Console.WriteLine("?");
}

static bool Run(string[] words)
{
    float x, y;
    switch (words[0])
    {
        case "wait":
            if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                return false;
            Host.Run(x);
            return true;
        case "press":
            if (words.Length < 3 || words.Length > 4)
                return false;
            GameObject target = Host.Find(words[1]);
            if (target == null)
                return false;
            if (words.Length == 4)
                target.SendMessage(words[2], words[3]);
            else
                target.SendMessage(words[2]);
            return true;
        case "tap":
            if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return false;
            Host.SetMouse(new Vector3(x, y, 0), true);
            Host.Frame();
            Host.SetMouse(new Vector3(x, y, 0), false);
            Host.Frame();
            return true;
        case "drag":
            float[] p = new float[4];
            if (words.Length != 5)
                return false;
            for (int i = 0; i < 4; i++)
                if (!float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out p[i]))
                    return false;
            for (int i = 0; i <= 4; i++)
            {
                Host.SetMouse(new Vector3(p[0] + (p[2] - p[0]) * i / 4, p[1] + (p[3] - p[1]) * i / 4, 0), true);
                Host.Frame();
            }
            Host.SetMouse(new Vector3(p[2], p[3], 0), false);
            Host.Frame();
            return true;
        case "show":
            if (words.Length > 2)
                return false;
            if (words.Length == 2)
            {
                GameObject root = Host.Find(words[1]);
                if (root == null)
                    return false;
                Show(root, words[1]);
            }
            else
            {
                foreach (GameObject obj in Host.Roots)
                    Show(obj, obj.name);
            }
            return true;
    }
    return false;
}

static void Show(GameObject obj, string path)
{
    if (!obj.activeSelf)
        return;
    Text text = obj.GetComponent<Text>();
    Console.WriteLine(text != null ? path + ": " + text.text : path);
    for (int i = 0; i < obj.transform.childCount; i++)
    {
        Transform child = obj.transform.GetChild(i);
        Show(child.gameObject, path + "/" + child.name);
    }
}
