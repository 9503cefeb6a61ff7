/*
 * Drives the game from text commands. The constructor builds the scene and runs one zero-length
 * frame, so every active script gets Awake, Start and one Update before the first command. Do
 * splits a line into at most four words and acts on the first: click calls a component's method by
 * reflection, key and wait advance EngineLoop in 0.1 s frames, select moves the EventSystem
 * selection, and show prints the active object tree. Find serves both click and select and reports
 * any name it cannot resolve.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the scene, then runs the engine stand-in's frames on commands, one a line.
/// </summary>
public class Host
{
    const float Frame = 0.1f;
    public readonly AllGameArrays game;

    public Host()
    {
        game = Scene.Build();
        // A frame of zero seconds: the scripts wake, start and update once, but no scaled time
        // passes.
        EngineLoop.RunFrame(0f);
    }

    public void Do(string line)
    {
        // At most four parts, so everything after the method name stays one argument: "click
        // GameScreenPanel Submit 7 42 63" gives the argument "7 42 63".
        string[] words = line.Trim().Split(' ', 4);
        string Word(int i) => i < words.Length ? words[i] : "";
        switch (words[0])
        {
            case "click":
                Click(Word(1), Word(2), Word(3));
                break;
            case "key":
                EngineLoop.RunFrame(Frame, Word(1));
                break;
            case "select":
                GameObject selected = Find(Word(1));
                if (selected)
                {
                    EventSystem.current.SetSelectedGameObject(selected);
                }
                break;
            case "wait":
                // Frames are the seconds divided by 0.1, rounded: "wait 2.5" runs 25 frames and
                // "wait 0.02" runs none. A missing or non-numeric time makes double.Parse throw.
                for (long i = (long)Math.Round(double.Parse(Word(1), CultureInfo.InvariantCulture) / Frame); i > 0; i--)
                {
                    EngineLoop.RunFrame(Frame);
                }
                break;
            case "show":
                foreach (GameObject root in EngineLoop.Objects.Where(g => g.transform.parent == null).ToList())
                {
                    Show(root.transform, "");
                }
                break;
            case "":
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    // What a button does: calls that public method on a component of the object, with ARG as its argument.
    void Click(string objectName, string methodName, string arg)
    {
        GameObject target = Find(objectName);
        if (!target)
        {
            return;
        }
        foreach (Component component in target.GetComponents<Component>())
        {
            // GetMethods lists only public methods, inherited ones included. The first one with
            // that name, no type parameters and at most one parameter is taken.
            MethodInfo method = component.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == methodName && !m.IsGenericMethod && m.GetParameters().Length <= 1);
            if (method == null)
            {
                continue;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args;
            try
            {
                // A method without parameters gets an empty array and ARG is ignored. A method
                // with one parameter gets ARG converted with the invariant culture, as "2" to the
                // int that SubmitOption takes.
                args = parameters.Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            }
            catch (Exception)
            {
                Console.WriteLine("Not a " + parameters[0].ParameterType.Name + ": " + arg);
                return;
            }
            // DoNotWrapExceptions lets an exception from the game's code surface as itself, not
            // inside a TargetInvocationException.
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
            return;
        }
        Console.WriteLine("Unknown method: " + methodName + " on " + objectName);
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (!found)
        {
            Console.WriteLine("Unknown object: " + name);
        }
        return found;
    }

    // Prints an active object's name with its text or its image fill, then its active children, indented.
    static void Show(Transform shown, string indent)
    {
        // An inactive object hides its whole subtree, even children whose own flag is on.
        if (!shown.gameObject.activeSelf)
        {
            return;
        }
        Text text = shown.GetComponent<Text>();
        Image image = shown.GetComponent<Image>();
        string value = text ? ": " + text.text.Replace("\n", " | ") : image ? ": fill " + image.fillAmount.ToString("0.00") : "";
        Console.WriteLine(indent + shown.gameObject.name + value);
        foreach (Transform child in shown)
        {
            Show(child, indent + "  ");
        }
    }
}
