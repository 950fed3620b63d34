// The start: plays Unity's part for the game. It loads the menu, then reads one command a line from
// standard input and turns it into a player's button press, driving, wait or look (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Host
{
    public const float FrameTime = 0.05f;

    public static void Main()
    {
        Start();
        string line;
        // The session ends when a script calls Application.Quit, which sets Engine.quit, or when
        // standard input runs out.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start()
    {
        Engine.quit = false;
        // BuildScene has to be set before any frame runs, since Engine.Load calls it to make each
        // scene's objects.
        Engine.BuildScene = Scenes.Build;
        // LoadScene only records the index. The menu is built and woken at the end of the first
        // waited frame, and the second frame runs its scripts' Start and Update, so the first
        // command finds the menu ready.
        SceneManager.LoadScene(0);
        Wait(2 * FrameTime);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the command is read as a number, with NaN where it is not one. For
        // click, numbers[0] is the name itself, which is why the arguments skip it: click NAME 3
        // gives numbers [NaN, 3] and arguments [3].
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        // A blank line has no words, so FirstOrDefault is null and the usage line is printed; the
        // same happens for a known command whose guard fails, such as wait with two numbers.
        switch (words.FirstOrDefault())
        {
            case "click" when words.Length > 1:
                Click(words[1], numbers.Skip(1).Select(n => (object)(int)n).ToArray());
                break;
            case "wait" when numbers.Length == 1:
                Wait(numbers[0]);
                break;
            case "drive" when numbers.Length >= 3:
                Drive(numbers);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("commands: click NAME [N] | wait S | drive X Y Z [YAW] | show");
                break;
        }
    }

    public static void Wait(float seconds)
    {
        // Starting half a frame in rounds the frame count to the nearest whole one, so float drift
        // cannot add a frame: Wait(1) runs 20 frames, Wait(0.06) runs one and Wait(0.08) runs two.
        // Zero, negative or NaN seconds run none.
        for (float t = FrameTime / 2; t < seconds; t += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
    }

    // Presses the button that calls NAME on the live script that has it, in the next frame.
    static void Click(string name, object[] arguments)
    {
        Engine.Frame(FrameTime, () =>
        {
            // The first enabled script on an active object whose type has a public instance method
            // of that name, with as many parameters as there are arguments, wins; parameter types
            // are not compared.
            var button = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled)
                .Select(s => (script: s, method: Button(s, name, arguments))).FirstOrDefault(b => b.method != null);
            if (button.method == null)
            {
                Console.WriteLine("no button " + name);
                return;
            }
            try
            {
                button.method.Invoke(button.script, arguments);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the pressed method arrives wrapped; printing its
                // inner exception keeps the session going.
                Console.Error.WriteLine(e.InnerException);
            }
        });
    }

    static MethodInfo Button(MonoBehaviour script, string name, object[] arguments)
    {
        MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
        return method?.GetParameters().Length == arguments.Length ? method : null;
    }

    // Drives the player's bus to a place and heading in the next frame, if its controller lets the driver drive.
    static void Drive(float[] place)
    {
        Engine.Frame(FrameTime, () =>
        {
            RCC_CarControllerV3 bus = UnityEngine.Object.FindObjectOfType<RCC_CarControllerV3>();
            if (bus == null || !bus.canControl || bus.GetComponent<Rigidbody>().isKinematic)
            {
                Console.WriteLine("the bus can't be driven now");
                return;
            }
            // The bus is placed, not driven. The controller stub measures speed from the jump in
            // that frame's Update, so a 100 m move in one 0.05 s frame reads 100 / 0.05 * 3.6 =
            // 7200 km/h until the next frame.
            bus.transform.position = new Vector3(place[0], place[1], place[2]);
            if (place.Length > 3) bus.transform.localEulerAngles = new Vector3(0, place[3], 0);
        });
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Text text = t.GetComponent<Text>();
            Console.WriteLine($"  {t.gameObject.name} {t.position}{(text == null ? "" : ": " + text.text)}");
        }
        parking bus = UnityEngine.Object.FindObjectOfType<parking>();
        if (bus != null)
        {
            // The door counts as open only while its clip plays forwards and the bus is parked.
            bool doorOpen = bus.GetComponent<Animation>()[bus.animationName].speed > 0 && bus.parked;
            bool outside = UnityEngine.Object.FindObjectOfType<RCC_Camera>().outsideView;
            Console.WriteLine($"bus speed {bus.GetComponent<RCC_CarControllerV3>().speed:0.#} km/h, door {(doorOpen ? "open" : "shut")}, camera {(outside ? "outside" : "inside")}");
        }
        // The prefs file holds one key and value per line, split by a tab, shown here as
        // key=value.
        if (File.Exists(PlayerPrefs.path)) Console.WriteLine("prefs: " + string.Join(", ", File.ReadAllLines(PlayerPrefs.path).Select(l => l.Replace('\t', '='))));
        Console.WriteLine("ads: " + string.Join(", ", adstest.calls));
        // Clearing the recorded ad calls makes each show list only the calls made since the
        // previous show.
        adstest.calls.Clear();
    }
}
