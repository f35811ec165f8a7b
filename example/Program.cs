/*
 * Reads commands from standard input, one per line, and plays them against a single Scene built
 * before the first read. Main splits each line into words and hands them to Run, which dispatches
 * on the first word. wait steps the frame loop, press, move and release set the shared Input
 * state, and show prints a summary read from the Scene's fields. click and set both go through
 * Find, which picks a component and a public member by reflection, and Convert then turns the text
 * argument into the member's type. An exception from a command is printed and the loop goes on.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the scene, then plays it from typed commands, one a line (see README.md).
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The Scene constructor ends by switching its roots on, so the scene is already running
        // when the first command is read.
        var scene = new Scene();
        Console.WriteLine("scene built; commands: click, press, move, release, wait, set, show, quit");
        string line;
        // ReadLine gives null at the end of input, which ends the loop just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so repeated spaces do not shift the words; a blank line
            // yields no words and is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // A missing word, a bad number or an unknown member throws and is reported here
            // without ending the loop. An exception raised inside a method called through Invoke
            // arrives wrapped in TargetInvocationException, so the inner message is the one shown.
            try { Console.WriteLine(Run(scene, words)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    static string Run(Scene scene, string[] words)
    {
        // An unknown first word returns an error line rather than throwing.
        switch (words[0])
        {
            case "wait":
                // For example, wait 0.5 runs 30 frames of 1/60 s.
                Scene.Wait(float.Parse(words[1]));
                return "waited " + words[1] + " s";
            case "press":
            case "move":
                // press and move do the same thing, so move alone also holds the pointer; z is
                // always 0.
                Input.held = true;
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                return "pointer held at " + Input.mousePosition;
            case "release":
                Input.held = false;
                return "pointer released";
            case "click":
                // The optional third word is the single argument given to every parameter of the
                // method.
                return Click(words[1], words.Length > 2 ? words[2] : null);
            case "set":
                return Set(words[1], words[2]);
            case "show":
                return Show(scene);
            default:
                return "error: unknown command " + words[0];
        }
    }

    // "target.member": the target is an object's name or a component's type.
    static (Component, MemberInfo) Find(string path, Func<Type, string, MemberInfo> member)
    {
        // The last dot splits the path, so a.b.c gives target a.b and member c. A path with no dot
        // makes Substring throw, which Main reports.
        int dot = path.LastIndexOf('.');
        string target = path.Substring(0, dot), name = path.Substring(dot + 1);
        // An object of that name wins. Only when none is found are all components whose type name
        // equals the target searched, as in gameManager.startGame.
        var go = GameObject.Find(target);
        var candidates = go != null
            ? go.GetComponents<Component>()
            : Object.FindObjectsOfType<Component>().Where(c => c.GetType().Name == target).ToArray();
        // The first component, in the order returned, whose type has the member is used; the
        // selector gives null when the type lacks it.
        foreach (var component in candidates)
            if (member(component.GetType(), name) is MemberInfo found) return (component, found);
        throw new Exception("no " + name + " on " + target);
    }

    static string Click(string path, string argument)
    {
        // GetMethod by name alone finds public methods only and throws when the name is
        // overloaded.
        var (component, member) = Find(path, (t, n) => t.GetMethod(n));
        var method = (MethodInfo)member;
        // Every parameter receives the same argument converted to its type; a method without
        // parameters gets an empty array and the argument is ignored.
        var args = method.GetParameters().Select(p => Convert(p.ParameterType, argument)).ToArray();
        method.Invoke(component, args);
        return "clicked " + path + (argument == null ? "" : " " + argument);
    }

    static string Set(string path, string value)
    {
        // GetField by name finds public fields only, so a private field such as gameManager's
        // feverMultiplier cannot be set.
        var (component, member) = Find(path, (t, n) => t.GetField(n));
        var field = (FieldInfo)member;
        field.SetValue(component, Convert(field.FieldType, value));
        return path + " = " + value;
    }

    static object Convert(Type type, string value)
    {
        // Any PointerEventData parameter gets a new empty event, whatever the text.
        if (type == typeof(PointerEventData)) return new PointerEventData();
        // GameObject parameters are looked up by object name, and the object must exist.
        if (type == typeof(GameObject)) return GameObject.Find(value) ?? throw new Exception("no object " + value);
        // A missing argument becomes an empty string for string parameters. For other types
        // ChangeType is given null, which throws for value types such as int or float.
        return type == typeof(string) ? value ?? "" : System.Convert.ChangeType(value, type);
    }

    static string Show(Scene s)
    {
        // A setting button counts as on when its first child is active; Scene.Button names that
        // child State0.
        string On(GameObject button) => button.transform.GetChild(0).gameObject.activeSelf ? "on" : "off";
        // Counts the live clones in the pool named after a spawner prefab. Scene fills copPrefab
        // as cop, swat, helicopter, tank, so indices 0 to 3 follow that order.
        string Alive(int copPrefab) => PoolBoss.PoolItemInfoByName(s.spawner.copPrefab[copPrefab].name).SpawnedClones.Count.ToString();
        var panels = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("Panel") || t.name.EndsWith("Popup")).Select(t => t.name);
        // Scene adds the click source first on the music object, so Skip(1) leaves the three track
        // sources.
        var speakers = s.music.GetComponents<AudioSource>();
        var sounds = Object.FindObjectsOfType<AudioSource>().Where(a => a.lastPlayed != null).Select(a => a.name + ": " + a.lastPlayed.name);
        // A store button that is still interactable is reported as buyable, otherwise as bought.
        var storeButtons = new[] { s.store.noAdBuyBtn, s.store._noAdBuyBtn }.Select(b => b.name + (b.interactable ? " buyable" : " bought"));
        return string.Join("\n",
            "panels: " + string.Join(", ", panels) + (s.loading.gameObject.activeSelf ? $", loading {s.loading.bar.fillAmount:0.00}" : ""),
            $"score {s.manager.score} ({s.manager.scoreText.text}), coins {s.manager.coinText.text}, health {s.player.health}, player at {s.player.transform.position}",
            $"challenge: {s.challenges.numberText.text}: {s.challenges.desc.text}, bar {s.challenges.bar.fillAmount:0.00}, skip {(s.challenges.skip.activeSelf ? "shown" : "hidden")}",
            $"settings: sound {On(s.menu.soundBtn)}, music {On(s.menu.musicBtn)}, haptic {On(s.menu.hapticBtn)}, control {(s.player.usingJoystick ? "joystick" : "touch")}",
            $"alive: cops {Alive(0)}, swat {Alive(1)}, helicopter {Alive(2)}, tank {Alive(3)}, missiles {PoolBoss.PoolItemInfoByName("missile").SpawnedClones.Count}, coins {PoolBoss.PoolItemInfoByName("coin").SpawnedClones.Count}",
            $"fever: meter {s.fever.barImage.fillAmount:0.00}, {(s.fever.isFever ? "on" : "off")}, cops in range {s.fever.carsInProximity.Count}, bloom {s.bloom.intensity:0.00}",
            $"sound: listener {AudioListener.volume}, music speakers {string.Join("/", speakers.Skip(1).Select(a => a.enabled ? "on" : "off"))}, last: {string.Join(", ", sounds)}",
            $"haptic pulses {s.haptics.pulses.Count}, banner {(AdNetwork.bannerShown ? "shown" : "hidden")}, store: {string.Join(", ", storeButtons)}");
    }
}
