// Stand-in player: does the host's part for the game's scripts. It registers the scenes and prefabs,
// keeps PlayerPrefs in a file, loads Splash and runs the game on the commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.KeepPrefs(args.Length > 0 ? args[0] : "playerprefs.txt");
        SceneManager.LoadScene("Splash");
        // Time moves only while a command runs frames, unlike the Unity player, which runs frames
        // continuously. This call loads Splash before the first command is read.
        Host.EndFrame();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) Do(line);
    }

    /// <summary>Runs one typed command; see the README.</summary>
    public static void Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Seconds(int i) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : Host.FrameTime;
        GameObject Named(int i) => GameObject.Find(w[i]) ?? throw new ArgumentException("no active object " + w[i]);
        try
        {
            switch (w.FirstOrDefault())
            {
                case "wait":
                    Host.Run(Seconds(1));
                    break;
                case "key":
                    var key = Enum.Parse<KeyCode>(w[1]);
                    Host.keys.Add(key);
                    Host.Run(Seconds(2));
                    Host.keys.Remove(key);
                    break;
                case "touch":
                    var control = Named(1).GetComponent<RCC_UIController>();
                    Input.mousePosition = control.transform.position;
                    control.pressing = true;
                    Host.Run(Seconds(2));
                    control.pressing = false;
                    break;
                case "call":
                    object[] arg = w.Length > 3 ? new object[] { int.TryParse(w[3], out var n) ? n : w[3] } : new object[0];
                    var script = Named(1).GetComponents<MonoBehaviour>().First(s => s.GetType().GetMethod(w[2]) != null);
                    script.GetType().GetMethod(w[2]).Invoke(script, arg);
                    Host.EndFrame();
                    break;
                case "click":
                    Named(1).GetComponent<Button>().onClick.Invoke();
                    Host.EndFrame();
                    break;
                case "enter":
                    Host.Trigger(Named(1), Named(2));
                    break;
                case "show":
                    Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
                    foreach (var g in Host.Objects())
                        if ((g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text) is string text)
                            Console.WriteLine(g.name + ": " + text.Replace("\n", " / "));
                    break;
                case "gizmos":
                    Host.DrawGizmos();
                    foreach (var cube in Gizmos.cubes)
                        Console.WriteLine("cube at " + cube.matrix.position + " turned " + cube.matrix.rotation + " size " + cube.size + " scaled " + cube.matrix.scale + " colour " + cube.color);
                    break;
                case null:
                    break;
                default:
                    Console.WriteLine("error: unknown command " + w[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + ((e as System.Reflection.TargetInvocationException)?.InnerException ?? e).Message);
        }
    }
}
