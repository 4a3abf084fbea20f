// The Unity player's console: starts the stage scene, then runs typed commands (frames, input, buttons, state) from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

static class Program
{
    /// <summary>
    /// Starts the scene once, then reads commands until stdin ends, a line says quit or the game
    /// requests quit; returns 2 on bad flags, else 0.
    /// </summary>
    static int Main(string[] args)
    {
        string prefs = "jumper.prefs";
        var platform = RuntimePlatform.Android;
        // Flags come in pairs; a flag with no value, an unknown flag or an unknown platform prints
        // usage, e.g. a lone --prefs fails because i + 1 < 1 is false.
        for (int i = 0; i < args.Length; i += 2)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length)
                prefs = args[i + 1];
            else if (args[i] == "--platform" && i + 1 < args.Length && Enum.TryParse(args[i + 1], true, out RuntimePlatform p))
                platform = p;
            else
            {
                Console.Error.WriteLine("usage: host [--prefs FILE] [--platform Android|IPhonePlayer|WindowsEditor]");
                return 2;
            }
        }
        GameScene.Start(Path.GetFullPath(prefs), platform);
        string line;
        // Quit is tested before each read, so a quit raised by the last command ends the loop at
        // once.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without an echo.
            if (w.Length == 0 || w[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            if (w[0] == "quit")
                break;
            // A failing command, such as one missing a word or with a bad number, prints an error
            // line and the loop goes on.
            try
            {
                Do(w);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        if (Application.quitRequested)
            Console.WriteLine("Application.Quit() called: the player ends");
        return 0;
    }

    static void Do(string[] w)
    {
        switch (w[0])
        {
            case "run":
                // Stops early on quit; N of 0 or less runs no frame but still prints the frame and
                // time line.
                for (int i = int.Parse(w[1]); i > 0 && !Application.quitRequested; i--)
                    EngineHost.Frame();
                Console.WriteLine($"frame {Time.frameCount} time {F(Time.time)}");
                break;
            case "axis":
                Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                // Any word but down means up, here and for button.
                Input.SetKey(Enum.Parse<KeyCode>(w[1], true), w[2] == "down");
                break;
            case "button":
                Input.SetButton(w[1], w[2] == "down");
                break;
            case "touch":
                var pos = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                // Read before clearing: only a touch after none sends OnPointerDown; a further
                // touch just moves it, like a drag.
                bool down = Input.touchCount == 0;
                Input.touches.Clear();
                Input.touches.Add(new Touch { position = pos });
                Input.mousePosition = pos;
                if (down && TouchPad.S != null)
                    TouchPad.S.OnPointerDown(new PointerEventData { position = pos });
                break;
            case "release":
                // The pointer-up uses the last touch position; clearing afterwards makes the next
                // touch a fresh press.
                if (Input.touchCount > 0 && TouchPad.S != null)
                    TouchPad.S.OnPointerUp(new PointerEventData { position = Input.touches[0].position });
                Input.touches.Clear();
                break;
            case "press":
                Press(w[1], w[2], w.Length > 3 ? w[3] : null);
                break;
            case "state":
                State();
                break;
            default:
                throw new Exception("commands: run N | axis NAME V | key NAME down|up | button NAME down|up | touch X Y | release | press OBJECT METHOD [ARG] | state | quit");
        }
    }

    // As a UI button does: a public method of one of the object's components (or of the GameObject, e.g. SetActive);
    // as a toggle does: a public field or property set to ARG (press MusicToggle isOn true).
    static void Press(string name, string method, string arg)
    {
        // Components are tried first and the GameObject last; the first target with a matching
        // member takes the press, a method winning over a field and a field over a property.
        var go = GameScene.Find(name) ?? throw new Exception("no object " + name);
        foreach (object target in go.GetComponents<Component>().Append<object>(go))
        {
            // Matches name and parameter count only (none without ARG, one with it), so among
            // overloads the first that reflection returns wins, whatever its parameter type.
            var m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && !x.IsGenericMethodDefinition && x.GetParameters().Length == (arg == null ? 0 : 1));
            var f = arg == null ? null : target.GetType().GetField(method);
            var p = arg == null ? null : target.GetType().GetProperty(method);
            try
            {
                if (m != null)
                    m.Invoke(target, arg == null ? null : new[] { Arg(m.GetParameters()[0].ParameterType, arg) });
                else if (f != null)
                    f.SetValue(target, Arg(f.FieldType, arg));
                else if (p != null && p.CanWrite)
                    p.SetValue(target, Arg(p.PropertyType, arg));
                else
                    continue;
            }
            catch (TargetInvocationException e)
            {
                // A throw inside the pressed member is logged, not rethrown, so no error line is
                // printed.
                Debug.LogException(e.InnerException);
            }
            return;
        }
        throw new Exception($"no public method {method}({(arg == null ? "" : "arg")}) on {name}");
    }

    static object Arg(Type t, string s)
    {
        // These four types are converted invariantly, e.g. "0.5" to 0.5f; any other type takes ARG
        // as an object name, giving the GameObject or its component of type t.
        if (t == typeof(int) || t == typeof(float) || t == typeof(bool) || t == typeof(string))
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        var g = GameScene.Find(s) ?? throw new Exception("no object " + s);
        return t == typeof(GameObject) ? g : g.GetComponent(t);
    }

    /// <summary>
    /// Two decimals with a dot whatever the culture: 3.14159 gives 3.14.
    /// </summary>
    static string F(float v) { return v.ToString("0.00", CultureInfo.InvariantCulture); }

    static void State()
    {
        // Sections whose singleton is null are skipped, except jumper, which prints none.
        var j = JumperBhr.S;
        if (j != null)
        {
            Vector3 p = j.transform.position;
            Vector2 v = j.selfRigidbody.velocity;
            Console.WriteLine($"jumper x={F(p.x)} y={F(p.y)} vx={F(v.x)} vy={F(v.y)} state={j.jumperState} invincible={F(j.invincibleTimer)} face={j.faceX}");
        }
        else
            Console.WriteLine("jumper none");
        if (StageCamera.S != null)
            Console.WriteLine($"camera y={F(StageCamera.S.transform.position.y)} size={F(StageCamera.S.cameraComponent.orthographicSize)} timeScale={F(Time.timeScale)}");
        // Yields -1 to StageCount - 1: with StageCount 3 it checks Stage-001m, Stage000m,
        // Stage001m and Stage002m.
        var stages = Enumerable.Range(-1, GameScene.StageCount + 1).Where(i => GameObject.Find($"Stage{i:000}m") != null);
        Console.WriteLine("stages " + string.Join(" ", stages));
        var ui = StageUI.S;
        if (ui != null)
            Console.WriteLine($"hud hp={ui.hp.text} star={ui.star.text} bean={ui.bean.text} plus=\"{ui.plus.text}\" level=\"{ui.levelName.text}\"");
        var panels = new List<string>();
        var canvas = GameObject.Find("Canvas");
        if (canvas != null)
            Panels(canvas.transform, panels);
        if (FullScreenMask.S != null && FullScreenMask.S.image.enabled)
            panels.Add("FullScreenMask");
        Console.WriteLine("panels " + string.Join(" ", panels));
        if (PlayerDataManager.S != null)
            Console.WriteLine("data " + JsonUtility.ToJson(PlayerDataManager.S.playerData));
        Console.WriteLine("sounds " + string.Join(" ", AudioSource.played));
        // Cleared after printing, so each state shows only what came since the last; log entries
        // other than exceptions are dropped unseen.
        AudioSource.played.Clear();
        foreach (var l in Debug.logs.Where(l => l.StartsWith("[exception]")))
            Console.WriteLine(l);
        Debug.logs.Clear();
    }

    /// <summary>
    /// Depth-first, parent before children; a child under an inactive parent fails
    /// activeInHierarchy and is not listed.
    /// </summary>
    static void Panels(Transform t, List<string> found)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            if (c.gameObject.activeInHierarchy && c.name.EndsWith("Panel"))
                found.Add(c.name);
            Panels(c, found);
        }
    }
}
