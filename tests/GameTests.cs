using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Each call makes a new GUID folder, which keeps every test's saved prefs and data apart.
    /// </summary>
    static string NewSave() => Path.Combine(AppContext.BaseDirectory, "saves", Guid.NewGuid().ToString());

    /// <summary>
    /// Gives the name of the panel on top of the UI stack, or an empty string when no panel is
    /// open, so comparisons never throw on an empty stack.
    /// </summary>
    static string Top => UIManager.Instance.panels.Count > 0 ? UIManager.Instance.panels.Peek().name : "";

    /// <summary>
    /// Two positions match when they differ by less than 0.01 in length, which leaves room for
    /// float rounding in tweens and turns.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;

    static bool Started(GameControl control) => control.GetGameState() == (int)GameStateEnum.START;

    /// <summary>
    /// Compares the current round's arrow colour exactly, component by component, through the
    /// default struct Equals.
    /// </summary>
    static bool Arrow(GameControl control, Color color) =>
        control.track.arrows[control.currentRound].GetComponent<MeshRenderer>().material.color.Equals(color);

    // The scene on this save, the saved level set first when one is given, after its first frame.
    static GameControl Launch(string save, int level = 0)
    {
        GameControl control = Scene.Build(save);
        // The level is written to the save before the first frame, so the scene already sees it
        // when its behaviours start.
        if (level > 0)
        {
            SharedInstance<DataManager>.Instance.LoadData();
            SharedInstance<DataManager>.Instance.GetGameData().Level = level;
            SharedInstance<DataManager>.Instance.SaveData(false);
        }
        Engine.Step(1);
        return control;
    }

    // Presses start, with one seed after another, until the game has started.
    static GameControl Play(int level)
    {
        GameControl control = Launch(NewSave(), level);
        // Each seed gives a repeatable random outcome. While a press of start leaves the game
        // unstarted, the next seed is tried, and the loop would never end if no seed started it.
        for (int seed = 0; !Started(control); seed++)
        {
            Program.Run(control, "seed " + seed);
            Program.Run(control, "start");
        }
        return control;
    }

    static void Until(GameControl control, Func<bool> done, string command = "frames 1")
    {
        // At most 3000 runs, which is 50 s of frames with the default command. A condition that
        // never holds fails the assertion below instead of hanging the test.
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Program.Run(control, command);
        }
        Assert.True(done());
    }

    [Fact]
    public void LaunchShowsTheSaveAndBuildsTheLevel()
    {
        string save = NewSave();
        GameControl control = Scene.Build(save);
        SharedInstance<DataManager>.Instance.LoadData();
        GameData data = SharedInstance<DataManager>.Instance.GetGameData();
        // These values are saved before the first frame, so the launch must show level 3, best
        // score 40 and 25 coins.
        data.Level = 3;
        data.highestScore = 40;
        data.coin = 25;
        SharedInstance<DataManager>.Instance.SaveData(false);
        Engine.Step(1);

        Assert.Equal("3", control.ui.levelText.text);
        Assert.Equal("25", control.coinText.text);
        Assert.Equal(40, control.highestScore);
        // A fresh save has no DailyDate yet, so the daily panel is on top.
        Assert.Equal("DAILY_PANEL", Top);
        Assert.True(Near(control.GetMidPos(-1), control.pao.transform.position));
        Assert.InRange(control.building.units.Count, 5, 8);
        ThemeItem theme = SharedInstance<ThemeManager>.Instance.GetTheme();
        for (int i = 0; i < 2; i++)
        {
            // The two lowest units take the theme's first two target colours, in order.
            Assert.Equal(Utils.TransformHexToRGB(theme.targetColorArr[i]), control.building.units[i].GetComponent<MeshRenderer>().material.color);
        }
        Color water = control.waterOject.GetComponent<MeshRenderer>().material.color;
        // The water takes one of the theme's even-indexed water colours.
        Assert.Contains(water, theme.waterColorArr.Where((c, i) => i % 2 == 0).Select(Utils.TransformHexToRGB));

        // Saving today's date as yyyy-MM-dd makes the next launch on the same save open no panel
        // at all.
        PlayerPrefs.SetString("DailyDate", DateTime.Today.ToString("yyyy-MM-dd"));
        Launch(save);
        Assert.Empty(UIManager.Instance.panels);
    }

    [Fact]
    public void StartOffersATrialSkinSometimesThenMovesTheCamera()
    {
        GameControl control = Play(1);
        // At level 1 the trial-skin panel is open even though the run has started.
        Assert.Contains(UIManager.Instance.panels, p => p.name == "SKIN_PANEL");
        // Forty frames, two thirds of a second, bring the camera to (0, 3, -6) and show the skill
        // UI.
        Engine.Step(40);
        Assert.True(Near(new Vector3(0, 3, -6), control.pao.cameraTrans.localPosition));
        Assert.True(control.ui.skillUI.activeSelf);

        // With Utils.isSandbox set, six seeds in a row never open the skin panel. The finally
        // block clears the static flag so later tests are not affected.
        Utils.isSandbox = true;
        try
        {
            control = Launch(NewSave());
            for (int seed = 0; seed < 6; seed++)
            {
                Program.Run(control, "seed " + seed);
                Program.Run(control, "start");
            }
            Assert.DoesNotContain(UIManager.Instance.panels, p => p.name == "SKIN_PANEL");
            Assert.True(Started(control));
        }
        finally
        {
            Utils.isSandbox = false;
        }
    }

    [Fact]
    public void ABulletKnocksOutTheBottomLayerAndScoresTheLevel()
    {
        GameControl control = Play(2);
        int units = control.building.units.Count;
        // Both are read before firing, because the unit list shrinks when the bottom unit goes.
        GameObject second = control.building.units[1];
        Program.Run(control, "fire 1");
        Assert.NotNull(GameObject.Find("bullet1(Clone)"));
        Until(control, () => control.building.units.Count < units);

        Assert.Equal(units - 1, control.building.units.Count);
        // After one layer at level 2 the score is 2, and the best score is raised to match it.
        Assert.Equal(2, control.score);
        Assert.Equal(2, control.highestScore);
        Assert.Equal((units - 1).ToString(), control.track.plates[0].GetComponent<UnityEngine.UI.Text>().text);
        // The unit that was second now sits at local y 0.25, compared to three decimals, and the
        // bullet is gone.
        Assert.Equal(0.25f, second.transform.localPosition.y, 3);
        Assert.Null(GameObject.Find("bullet1(Clone)"));
    }

    [Fact]
    public void TheArrowIsRedOnlyWhileAnObstacleIsAhead()
    {
        GameControl control = Play(2);
        // After 400 frames at level 2 the arrow is green.
        Program.Run(control, "frames 400");
        Assert.True(Arrow(control, Color.green));

        control = Play(3);
        // At level 3 the arrow turns red and later back to green, each within the 3000-frame
        // limit.
        Until(control, () => Arrow(control, Color.red));
        Until(control, () => Arrow(control, Color.green));
    }

    [Fact]
    public void HittingAnObstacleEndsTheRunAndReliveReplays()
    {
        GameControl control = Play(3);
        // Six shots first, then the run waits for the arrow to warn of an obstacle before the last
        // shot.
        Program.Run(control, "fire 6");
        Until(control, () => Arrow(control, Color.red));
        Program.Run(control, "fire 1");
        Until(control, () => control.GetGameState() == (int)GameStateEnum.END);
        Assert.True(control.pao.paoGameObject.activeSelf);
        // The cannon is still shown at the moment the state becomes END, and it hides some frames
        // later.
        Until(control, () => !control.pao.paoGameObject.activeSelf);
        Assert.NotEqual("RELIVE_PANEL", Top);
        // The relive panel is not on top when the cannon hides, but it is 61 frames later, just
        // over a second.
        Program.Run(control, "frames 61");
        Assert.Equal("RELIVE_PANEL", Top);
        Assert.False(control.track.arrows[0].activeSelf);

        // Again resets the score to 0, restarts the run and shows the cannon.
        Program.Run(control, "again");
        Assert.Equal(0, control.score);
        Assert.True(Started(control));
        Assert.True(control.pao.paoGameObject.activeSelf);
    }

    [Fact]
    public void ThePowerRingFillsDrainsAndAFullRingGivesTheSkill()
    {
        GameControl control = Play(3);
        Circle3D ring = control.building.circle3D.GetComponent<Circle3D>();
        Program.Run(control, "fire 12");
        // Twelve shots fill the ring to 36 degrees, 3 per shot. Five frames then drain 15, 3 per
        // frame, down to 21.
        Assert.Equal(36, ring.angleDegree);
        Program.Run(control, "frames 5");
        Assert.Equal(21, ring.angleDegree);
        // Using the skill while the ring is short of full leaves super mode off.
        Program.Run(control, "skill");
        Assert.False(control.GetComponent<SuperMode>().IsSuperTime());

        Program.Run(control, "fill");
        Program.Run(control, "fire 6");
        Program.Run(control, "frames 6");
        // After fill, six shots and six frames, the ring reads exactly 360.
        Assert.Equal(360, ring.angleDegree);
        Until(control, () => GameObject.Find("bullet1(Clone)") == null);
        Transform obstacle = control.building.GetComponentsInChildren<SphereCollider>().First(c => c.isTrigger).transform;
        Vector3 before = obstacle.position;
        Program.Run(control, "skill");
        Assert.True(control.GetComponent<SuperMode>().IsSuperTime());
        // Using the skill on a full ring empties the ring and starts super mode.
        Assert.Equal(0, ring.angleDegree);
        // In super mode a shot makes no bullet at once; one appears within 7 frames. The trigger
        // obstacle stays where it was before the skill.
        control.Fire(0);
        Assert.Null(GameObject.Find("bullet1(Clone)"));
        Program.Run(control, "frames 7");
        Assert.NotNull(GameObject.Find("bullet1(Clone)"));
        Assert.True(Near(before, obstacle.position));
    }

    [Fact]
    public void InSuperModeAnObstacleHitHidesItAndEndsOnlySuperMode()
    {
        GameControl control = Play(3);
        Until(control, () => Arrow(control, Color.red));
        // The parent of the first trigger sphere is the obstacle expected to hide.
        GameObject obstacle = control.building.GetComponentsInChildren<SphereCollider>().First(c => c.isTrigger).transform.parent.gameObject;
        Program.Run(control, "fill");
        Program.Run(control, "skill");
        // In super mode, an obstacle hit hides it and ends super mode, while the run itself goes
        // on.
        Until(control, () => !obstacle.activeSelf);
        Assert.False(control.GetComponent<SuperMode>().IsSuperTime());
        Program.Run(control, "frames 60");
        Assert.True(Started(control));
    }

    [Fact]
    public void AClearedTowerMovesTheCannonOnAndTheBossPassesTheLevel()
    {
        GameControl control = Play(2);
        // Firing one shot per loop until round 1 moves the cannon to mid position 0 and the next
        // tower, with units, to plate 1.
        Until(control, () => control.currentRound == 1, "fire 1");
        Assert.True(Near(control.GetMidPos(0), control.pao.transform.position));
        Assert.True(Near(control.GetPlatePos(1), control.building.transform.position));
        Assert.NotEmpty(control.building.units);

        Until(control, () => control.GetGameState() == (int)GameStateEnum.END, "fire 1");
        // The pass panel is not on top 85 frames after the end, but it is 5 frames later.
        Program.Run(control, "frames 85");
        Assert.NotEqual("PASS_PANEL", Top);
        Program.Run(control, "frames 5");
        Assert.Equal("PASS_PANEL", Top);

        Program.Run(control, "next");
        // Next moves on to level 3, adds 10 to 19 coins to the fresh save's zero and starts the
        // run.
        Assert.Equal(3, control.Level);
        Assert.InRange(control.Coin, 10, 19);
        Assert.True(Started(control));
    }

    [Fact]
    public void TheLevelTableDecidesRoundsLayersRewardsAndObstacles()
    {
        BuildingManager table = SharedInstance<BuildingManager>.Instance;
        table.LoadData();
        // Level 4 gives 3 rounds, 5 to 8 layers and 15 to 24 coins. Index 0 gives 2 rounds, 40
        // layers and 15 coins.
        Assert.Equal(3, table.GetBuildingNum(4));
        Assert.InRange(table.GetBuildingLayerNum(4), 5, 8);
        Assert.InRange(table.GetRewardNum(4), 15, 24);
        Assert.Equal(2, table.GetBuildingNum(0));
        Assert.Equal(40, table.GetBuildingLayerNum(0));
        Assert.Equal(15, table.GetRewardNum(0));

        table.GenerateObstacle(4);
        // For level 4, all three rounds get obstacles of level 3, and a fourth round has none.
        Assert.All(Enumerable.Range(0, 3), round => Assert.Equal(3, table.GetCurrentObstaceCfg(round).level));
        Assert.Null(table.GetCurrentObstaceCfg(3));
        table.GenerateObstacle(25);
        // For level 25, rounds 0 to 4 have obstacles. The last is level 21, the first four lie in
        // 1 to 15, and all five ascend.
        int[] levels = Enumerable.Range(0, 5).Select(round => table.GetCurrentObstaceCfg(round).level).ToArray();
        Assert.Equal(21, levels[4]);
        Assert.All(levels.Take(4), level => Assert.InRange(level, 1, 15));
        Assert.Equal(levels.OrderBy(level => level), levels);
        Assert.Null(table.GetCurrentObstaceCfg(5));
    }

    [Fact]
    public void ATrialSkinLastsForTheRunOnly()
    {
        GameControl control = Launch(NewSave());
        // Seeds are tried until a press of start leaves the trial-skin panel on top.
        for (int seed = 0; Top != "SKIN_PANEL"; seed++)
        {
            Program.Run(control, "seed " + seed);
            Program.Run(control, "start");
        }
        Program.Run(control, "tryskin");
        // The trial skin is not skin 1, and its id names both the cannon clone and the bullet
        // clone.
        string id = SharedInstance<SkinManager>.Instance.GetUsedSkin().id;
        Assert.NotEqual("1", id);
        Assert.True(Started(control));
        Assert.Equal("pao" + id + "(Clone)", control.pao.paoGameObject.name);
        Program.Run(control, "fire 1");
        Assert.NotNull(GameObject.Find("bullet" + id + "(Clone)"));

        // A new run drops the trial skin and goes back to skin 1.
        control.GameStart();
        Assert.Equal("1", SharedInstance<SkinManager>.Instance.GetUsedSkin().id);
        Assert.Equal("pao1(Clone)", control.pao.paoGameObject.name);
    }

    [Fact]
    public void LevelBestAndCoinsSurviveARestart()
    {
        string save = NewSave();
        GameControl control = Launch(save);
        // Score 30 and 7 coins, then NextLevel. The relaunch on the same save shows these as level
        // 2, best score 30 and 7 coins.
        control.score = 30;
        control.AddCoin(7);
        control.NextLevel();

        control = Launch(save);
        Assert.Equal(2, control.Level);
        Assert.Equal(30, control.highestScore);
        Assert.Equal("7", control.coinText.text);
    }

    [Fact]
    public void EscapeQuits()
    {
        GameControl control = Launch(NewSave());
        // The esc command sets the engine's quit flag.
        Program.Run(control, "esc");
        Assert.True(Engine.quit);
    }
}
