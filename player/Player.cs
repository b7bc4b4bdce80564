// The start: does Unity's part as host. It holds each scene's objects, scripts and inspector
// values, starts at black as the phone does, and turns typed commands into what a user does.
// Usage: player [--screen WIDTHxHEIGHT], then one command a line (see README.md).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using LORMETRO.Widgets.Table;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static void Main(string[] args)
    {
        // Only a --screen flag given first is read: "--screen 720x1280" splits into 720 and 1280,
        // and any other arguments keep 1080x1920.
        string[] screen = (args.Length > 1 && args[0] == "--screen" ? args[1] : "1080x1920").Split('x');
        Boot(int.Parse(screen[0]), int.Parse(screen[1]));
        string line;
        // Input ends at Host.quit, which Application.Quit sets, at the end of input, or at a line
        // reading quit.
        while (!Host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Do(line);
        }
    }

    /// <summary>
    /// A scene's place in this list is its level number for Application.LoadLevel and loadedLevel:
    /// black is 0, login 2 and brok 11. Loading by name takes the first match.
    /// </summary>
    public static void Boot(int width, int height)
    {
        Screen.currentResolution = new Resolution { width = width, height = height };
        Host.scenes.Clear();
        // Each builder looks up its objects with GameObject.Find, which in the stub makes any
        // missing object, so a scene's objects come into being here.
        Scene("black", () => Script<black>("black"));
        Scene("start", () => Script<strat>("start"));
        Scene("login", () =>
        {
            // Script returns the object, not the script, so nesting puts both scripts on one
            // object: login and then iap go on the login object.
            Script<iap>(Script<login>("login"));
            GameObject.Find("incorrect").GetComponent<Text>().text = "Incorrect email or password";
        });
        Scene("signup", () => Script<signup>("signup"));
        Scene("daily", () =>
        {
            Script<Simple>(Script<Table>("table"));
            Dropdown currencies = GameObject.Find("Dropdown").GetComponent<Dropdown>();
            // Options keep this order, so value 0 is usd/eur and "choose Dropdown 2" picks
            // usd/jpy.
            currencies.options.AddRange(new[] { "usd/eur", "gbp/usd", "usd/jpy" }.Select(c => new Dropdown.OptionData(c)));
            // The chained GetComponent fetches the Daily just added, so its d field gets the
            // filled dropdown before any frame runs.
            Script<Daily>("daily").GetComponent<Daily>().d = currencies;
            Dated();
            Script<noti>("noti");
        });
        Scene("history", () => { Script<history>(Script<Table>("table")); Dated(); });
        Scene("per", () => { Script<performance>(Script<Table>("table")); Dated(); });
        Scene("updates", () => Script<update>(Script<Table>("table")));
        Scene("about", () => Script<video>("about"));
        Scene("brokers", () => Script<brokers>("brokers"));
        Scene("brok", () => Script<brokers>("brokers"));
        Scene("renewl", () => Script<renewl>("renewl"));
        Host.Boot();
        Settle();
    }

    static void Scene(string name, Action build)
    {
        Host.scenes.Add(new KeyValuePair<string, Action>(name, build));
    }

    // The date button and the loading spinner of the daily, history and per scenes.
    static void Dated()
    {
        Script(GameObject.Find("datebtn"), typeof(black).Assembly.GetType("date"));
        Script<Spinner>("loading");
    }

    static GameObject Script<T>(string name) where T : MonoBehaviour
    {
        return Script<T>(GameObject.Find(name));
    }

    static GameObject Script<T>(GameObject o) where T : MonoBehaviour
    {
        return Script(o, typeof(T));
    }

    // Adds the script; its public Sprite fields get blank placeholders named after the field.
    static GameObject Script(GameObject o, Type script)
    {
        // Attach hands a MonoBehaviour to Host.Awake inside AddComponent, so the placeholders
        // below are set only after that call.
        Component c = o.AddComponent(script);
        // GetFields with no flags covers public instance and static fields; only fields typed
        // exactly Sprite get a placeholder, which Show prints as sprite and the field name.
        foreach (FieldInfo f in script.GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            f.SetValue(c, new Sprite { name = f.Name });
        }
        return o;
    }

    // Runs frames at the phone's pace until no request is in flight, and one more to show the answer.
    static void Settle()
    {
        Stopwatch time = Stopwatch.StartNew();
        // The counter updates after each frame: a busy frame resets it, and two idle frames in a
        // row end the loop, so requests busy through frame 3 stop it after frame 5. Twenty seconds
        // end it anyway.
        for (int idle = 0; idle < 2 && !Host.quit && time.Elapsed.TotalSeconds < 20; idle = Host.Busy ? 0 : idle + 1)
        {
            Thread.Sleep(33);
            Host.Frame();
        }
    }

    static GameObject Find(string name)
    {
        // Unlike GameObject.Find, this skips inactive objects, takes the latest object of that
        // name and makes nothing, so a mistyped name fails.
        GameObject o = Host.objects.LastOrDefault(g => g.name == name && g.activeSelf);
        if (o == null) throw new ArgumentException("no object " + name);
        return o;
    }

    public static void Do(string line)
    {
        // The split makes at most three parts, so text keeps its spaces: "type email a b" sets
        // email to "a b".
        string[] w = line.Trim().Split(' ', 3);
        try
        {
            switch (w[0])
            {
                case "show": Show(); return;
                case "type": Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : ""; break;
                case "call": Call(w[1], w.Length > 2 ? Find(w[2]) : null); break;
                case "click":
                    // The button is selected first, so handlers that read
                    // currentSelectedGameObject see it.
                    EventSystem.current.currentSelectedGameObject = Find(w[1]);
                    EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
                    break;
                // This only sets the field and runs no dropdown handler; follow with call for
                // that.
                case "choose": Find(w[1]).GetComponent<Dropdown>().value = int.Parse(w[2]); break;
                case "key": Host.PressEscape(); break;
                case "pick": Host.PickDate(DateTime.Parse(w[1])); break;
                case "drag":
                    GameObject o = Find(w[1]);
                    PointerEventData pointer = new PointerEventData(EventSystem.current);
                    foreach (IBeginDragHandler h in o.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(pointer);
                    // Each scrollbar jumps to the other end, so 0.25 becomes 0.75, and its setter
                    // calls onValueChanged.
                    foreach (Scrollbar s in o.GetComponents<Scrollbar>()) s.value = 1 - s.value;
                    foreach (IEndDragHandler h in o.GetComponents<IEndDragHandler>()) h.OnEndDrag(pointer);
                    break;
                case "wait":
                    // Thirty frames a second, with no sleep: "wait 1.5" runs 45 frames.
                    for (int i = 0; i < float.Parse(w[1]) * 30 && !Host.quit; i++) Host.Frame();
                    break;
                // Show, unknown commands and errors return before Settle; every other command is
                // followed by frames until the app is idle.
                default: Console.WriteLine("commands: show, type, call, click, choose, key escape, pick, drag, wait, quit"); return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return;
        }
        Settle();
    }

    // Calls the handler that a button or dropdown of the scene would call, with OBJECT selected.
    static void Call(string method, GameObject selected)
    {
        EventSystem.current.currentSelectedGameObject = selected;
        // The call goes to the first script, in the order the objects were made, that has a public
        // method of that name with no parameters.
        MonoBehaviour script = Host.objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(b => b.GetType().GetMethod(method, Type.EmptyTypes) != null);
        if (script == null) throw new ArgumentException("no handler " + method);
        Host.Call(script, method);
    }

    // The scene, then each active object with what it shows.
    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName + " (" + Screen.currentResolution.width + "x" + Screen.currentResolution.height + ")");
        foreach (GameObject o in Host.objects.Where(g => g.activeSelf))
        {
            List<string> shown = new List<string>();
            foreach (Component c in o.GetComponents<Component>())
            {
                if (c is Text) shown.Add("\"" + ((Text)c).text + "\"");
                if (c is InputField) shown.Add("input \"" + ((InputField)c).text + "\"");
                if (c is Image && ((Image)c).sprite != null) shown.Add("sprite " + ((Image)c).sprite.name);
                if (c is SpriteRenderer && ((SpriteRenderer)c).sprite != null) shown.Add("sprite " + ((SpriteRenderer)c).sprite.name);
                if (c is Dropdown) shown.Add("choice " + ((Dropdown)c).options[((Dropdown)c).value].text);
                if (c is Cell && ((Cell)c).table.inputCell == c) shown.Add("(focused)");
                // The stub's Rotate adds to the angle without wrapping, so this can pass 360.
                if (c is Spinner) shown.Add("turned " + Math.Round(o.transform.rotation.eulerAngles.z) + " degrees");
                // x and y are summed, so an Image at (3, -3, 0) shows no place, just as one at the
                // origin.
                if (c is Image && o.transform.position.x + o.transform.position.y != 0) shown.Add("at " + o.transform.position);
            }
            if (shown.Count > 0) Console.WriteLine("  " + o.name + ": " + string.Join(" ", shown));
        }
    }
}
