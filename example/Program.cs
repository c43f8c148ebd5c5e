// The start: the engine's player, stood in for. It registers the scenes, loads the boot scene and
// runs frames, reading one command a line from standard input or from the file given as argument.
using System;
using System.Collections.Generic;
using System.IO;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>
    /// The action words that press and pad accept, each mapped to an action id; the unknown-action
    /// reply lists exactly these keys.
    /// </summary>
    private static readonly Dictionary<string, int> ms_dicActions = new Dictionary<string, int>
    {
        { "up", InputActions.ButtonActions.C_JUMP_UP },
        { "down", InputActions.ButtonActions.C_JUMP_DOWN },
        { "right", InputActions.ButtonActions.C_JUMP_RIGHT },
        { "left", InputActions.ButtonActions.C_JUMP_LEFT },
        { "special", InputActions.ButtonActions.C_JUMP_SPECIAL },
        { "pause", InputActions.ButtonActions.A_MENU_PAUSE },
        { "no", 8 },
        { "yes", 9 },
        { "next", 13 },
        { "prev", 14 },
    };

    public static int Main(string[] args)
    {
        // Register has to run first: it adds the Boot builder that the next line asks the host to
        // load.
        Scenes.Register();
        Host.LoadScene("Boot");

        // Only the first argument counts, as a script path; without one, commands come from
        // standard input, and either way reading stops at its end.
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string sLine;
        while ((sLine = input.ReadLine()) != null)
        {
            // Spaces and tabs both split words and empty entries are dropped; blank lines and
            // lines whose first word starts with # are skipped without an echo.
            string[] aWords = sLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (aWords.Length == 0 || aWords[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + sLine.Trim());
            if (aWords[0] == "quit")
                break;
            Run(aWords);
        }
        return 0;
    }

    /// <summary>
    /// Advances iFrames frames, one Host.Step each; zero or a negative count steps nothing.
    /// </summary>
    private static void Steps(int iFrames)
    {
        for (int i = 0; i < iFrames; i++)
            Host.Step();
    }

    /// <summary>
    /// The last word is the count when there are more words than the command needs, one for wait
    /// and two for the rest: wait gives 1, wait 5 gives 5, press up gives 30, press up 10 gives 10.
    /// A word that isn't a number makes int.Parse throw, and nothing here catches it.
    /// </summary>
    private static int Count(string[] aWords, int iDefault)
    {
        return aWords.Length > (aWords[0] == "wait" ? 1 : 2) ? int.Parse(aWords[aWords.Length - 1]) : iDefault;
    }

    private static void Run(string[] aWords)
    {
        switch (aWords[0])
        {
            case "wait":
                Steps(Count(aWords, 1));
                break;
            case "press":
            case "pad":
                if (aWords.Length < 2 || !ms_dicActions.TryGetValue(aWords[1], out int iAction))
                {
                    Console.WriteLine("Unknown action; one of: " + string.Join(", ", ms_dicActions.Keys));
                    break;
                }
                ControllerType eFrom = aWords[0] == "pad" ? ControllerType.Joystick : ControllerType.Keyboard;
                // The button is down for exactly one frame and then released, so the game sees one
                // press; the wait after it defaults to 30 frames.
                ReInput.SetButton(iAction, true, eFrom);
                Steps(1);
                ReInput.SetButton(iAction, false, eFrom);
                Steps(Count(aWords, 30));
                break;
            case "hold":
            case "release":
                // Every word after the command is a name, each held or released in turn; with
                // none, nothing happens.
                for (int i = 1; i < aWords.Length; i++)
                    Host.HoldButton(aWords[i], aWords[0] == "hold");
                break;
            case "click":
                GameObject goClicked = Find(aWords);
                if (goClicked)
                {
                    // Marks the mouse as last active, then sends down, up and click in that order
                    // to this object alone, not to its parents.
                    ReInput.SetLastActive(ControllerType.Mouse);
                    PointerEventData pointer = new PointerEventData(EventSystem.current);
                    ExecuteEvents.Execute(goClicked, pointer, ExecuteEvents.pointerDownHandler);
                    ExecuteEvents.Execute(goClicked, pointer, ExecuteEvents.pointerUpHandler);
                    ExecuteEvents.Execute(goClicked, pointer, ExecuteEvents.pointerClickHandler);
                }
                break;
            case "select":
                GameObject goSelected = Find(aWords);
                if (goSelected)
                    EventSystem.current.SetSelectedGameObject(goSelected);
                break;
            case "unplug":
                ReInput.UnplugJoystick();
                break;
            case "plug":
                ReInput.PlugJoystick();
                break;
            case "look":
                Console.Write(Host.Screen());
                break;
            default:
                Console.WriteLine("Unknown command; one of: wait [N], press ACTION [N], pad ACTION [N], hold NAME..., release NAME..., click NAME, select NAME, unplug, plug, look, quit");
                break;
        }
    }

    /// <summary>
    /// The live active object of that name.
    /// </summary>
    private static GameObject Find(string[] aWords)
    {
        GameObject go = GameObject.Find(aWords.Length > 1 ? aWords[1] : string.Empty);
        // The object's bool test is false for null, so the callers' if checks skip the command
        // after this message.
        if (!go)
            Console.WriteLine("No active object named " + (aWords.Length > 1 ? aWords[1] : string.Empty));
        return go;
    }
}
