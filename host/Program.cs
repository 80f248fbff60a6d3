// The host: does Unity's part for the game in a console. It builds the scene, reads the player's
// commands from standard input, one a line, steps the frames and prints one state line after each.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // The save folder comes from the GAME_DATA variable, or "save" in the working directory
        // when that variable is unset.
        GameControl control = Scene.Build(Environment.GetEnvironmentVariable("GAME_DATA") ?? "save");
        // One frame runs before the first state line because the scene starts on its first frame,
        // and State indexes the track's arrows, which Track.Born fills.
        Engine.Step(1);
        Console.WriteLine(State(control));
        string line;
        // The loop ends at the end of input or once the engine's quit flag is set, and each input
        // line gives one output line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(control, line));
        }
    }

    // A panel's button closes that panel.
    static bool Close(string panel)
    {
        // Only the top panel can close. On an empty stack, or with another panel on top, nothing
        // happens and the command changes nothing.
        if (UIManager.Instance.panels.Count == 0 || UIManager.Instance.panels.Peek().name != panel)
        {
            return false;
        }
        GameObject.Destroy(UIManager.Instance.panels.Pop());
        return true;
    }

    internal static string Run(GameControl control, string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word is a count, 1 when absent, so "frames 30" steps 30 frames; a second word
        // that is not a number makes int.Parse throw.
        int n = words.Length > 1 ? int.Parse(words[1]) : 1;
        // An empty line gives null here and falls to the unknown branch.
        switch (words.FirstOrDefault())
        {
            case "frames":
                Engine.Step(n);
                break;
            case "seed":
                UnityEngine.Random.InitState(n);
                break;
            case "start":
                control.OnClickStart();
                break;
            case "fire":
                // Holding fire for n frames shoots on every sixth frame, starting at once: "fire
                // 13" shoots at frames 0, 6 and 12 with shot numbers 0, 1 and 2, then releases.
                for (int i = 0; i < n; i++)
                {
                    if (i % 6 == 0)
                    {
                        control.Fire(i / 6);
                    }
                    Engine.Step(1);
                }
                control.StopShot();
                break;
            case "skill":
                if (control.ui.skillUI.activeSelf)
                {
                    control.ui.skillUI.GetComponent<SkillUI>().OnClickSkill();
                }
                break;
            case "fill":
                control.SkillFull();
                break;
            case "next":
                if (Close("PASS_PANEL"))
                {
                    // The reward is read for the level just passed, before NextLevel is called.
                    control.AddCoin(SharedInstance<BuildingManager>.Instance.GetRewardNum(control.Level));
                    control.NextLevel();
                    control.GameStartImmediately();
                }
                break;
            case "again":
                if (Close("RELIVE_PANEL"))
                {
                    control.ResetScore();
                    control.GameStartImmediately();
                }
                break;
            case "tryskin":
                if (Close("SKIN_PANEL"))
                {
                    control.UpateSkin(SharedInstance<SkinManager>.Instance.GetTrySkin().id);
                    control.StartWithNewSkin();
                }
                break;
            case "esc":
                // The key counts as pressed for the one frame stepped after it.
                Engine.Press(KeyCode.Escape);
                Engine.Step(1);
                break;
            default:
                // Unknown commands print no state line.
                return "unknown command: " + line;
        }
        return State(control);
    }

    static string State(GameControl control)
    {
        // The colour is matched exactly against the two colours Track.ChangeArrowColor sets; any
        // other colour, such as the material's starting one, prints as none.
        Color arrow = control.track.arrows[control.currentRound].GetComponent<MeshRenderer>().material.color;
        return $"level {control.Level} round {control.currentRound + 1}/{control.maxRound} score {control.score}"
            + $" best {control.highestScore} coins {control.Coin} state {(GameStateEnum)control.GetGameState()}"
            + $" units {control.building.units.Count} ring {control.building.circle3D.GetComponent<Circle3D>().angleDegree}"
            + $" arrow {(arrow.Equals(Color.green) ? "green" : arrow.Equals(Color.red) ? "red" : "none")}"
            + $" super {control.GetComponent<SuperMode>().IsSuperTime()}"
            + $" panels [{string.Join(",", UIManager.Instance.panels.Select(p => p.name))}]"
            + $" skin {SharedInstance<SkinManager>.Instance.GetUsedSkin().id}";
    }
}
