/*
 * Plays whole sessions of the example program. Each test builds a script from ExampleScripts
 * fragments and raw commands, runs it in a fresh data folder, and checks the log and the screens
 * each `look` captured. The checks cover a failed platform start, level completion and unlocks,
 * tokens, saves across runs, locked levels, deaths and retries, tile step events, character
 * specials, pausing, controller loss and the safe-area overlay.
 */
using System.IO;
using Xunit;

/// <summary>
/// Each job of the game, run through the example program as a player would.
/// </summary>
public class GameJobTests
{
    [Fact]
    public void WithoutThePlatformTheGameStopsAtBoot()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // STEAM_OFF makes the platform fail to start, and boot then stops before the logo and
            // before any scene loads.
            string output = run.Run("wait 250\nlook\n", ("STEAM_OFF", "1"));

            Assert.Contains("Error: GAMEMANAGER: Faild to initialize platform.", output);
            Assert.DoesNotContain("LogoText", output);
            Assert.DoesNotContain("Loaded scene", output);
        }
    }

    [Fact]
    public void FirstLevelPlayedToItsEndUnlocksTheNext()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // looks[0] is the main map before play, looks[1] the end-of-level screen, and looks[2]
            // the map after Continue.
            string output = run.Run(ExampleScripts.ToMainMap + "look\n" + ExampleScripts.PlayFirstLevel + "look\n" + ExampleScripts.Continue + "look\n");
            var looks = ExampleRun.Looks(output);

            Assert.Contains("  LevelButton2 [locked] <lvl_locked>", looks[0]);
            Assert.Contains("CompletedTitle \"Level completed!\"", looks[1]);
            Assert.Contains("SAVESYSTEM: File saved", output);
            Assert.True(File.Exists(Path.Combine(run.DataPath, "SaveFile.sav")));
            Assert.Contains("STEAMACHIEVEMENTS: Achievement '1' unlocked!", output);
            Assert.Contains("  LevelButton2 <lvl_normal>", looks[2]);
        }
    }

    [Fact]
    public void TheTokenIsCountedAndLeavesTheLevelButton()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // PlayFirstLevelWithToken ends without a look, so looks[1] is the map after Continue:
            // the button's Token entry has lost its sprite and the counter reads one.
            string output = run.Run(ExampleScripts.ToMainMap + "look\n" + ExampleScripts.PlayFirstLevelWithToken + ExampleScripts.Continue + "look\n");
            var looks = ExampleRun.Looks(output);

            Assert.Contains("  LevelButton1 <lvl_normal>\n    Token <token_hero>\n", looks[0]);
            Assert.Contains("CollectiblesCounter \"X 0\"", looks[0]);
            Assert.Contains("  LevelButton1 <lvl_normal>\n    Token\n", looks[1]);
            Assert.Contains("CollectiblesCounter \"X 1\"", looks[1]);
        }
    }

    [Fact]
    public void ARestartKeepsTheProgress()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // Both runs share this data folder, so the second process starts from the save the
            // first one wrote.
            run.Run(ExampleScripts.ToMainMap + ExampleScripts.PlayFirstLevelWithToken);
            string output = run.Run(ExampleScripts.ToMainMap + "look\n");
            string map = ExampleRun.Looks(output)[0];

            Assert.Contains("SAVESYSTEM: Save file loaded.", output);
            Assert.Contains("  LevelButton2 <lvl_normal>", map);
            Assert.Contains("CollectiblesCounter \"X 1\"", map);
            Assert.Contains("MapHint \"New paths are open\"", map);
        }
    }

    [Fact]
    public void AClickOnALockedLevelLoadsNothing()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // LevelButton2 is still locked in a fresh save, so the click must not start building a
            // level.
            string output = run.Run(ExampleScripts.ToMainMap + "click LevelButton2\nwait 60\nlook\n");

            Assert.DoesNotContain("BUILDING LEVEL", output);
            Assert.Contains("  LevelButton2 [locked] <lvl_locked>", ExampleRun.Looks(output)[0]);
        }
    }

    [Fact]
    public void ThePlantsProjectileKillsOnceAndRetryLoadsTheLevelAgain()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // Two steps up in level two walk into the plant's sight. The death is logged once, and
            // BUILDING LEVEL appears three times: for the first level, for level two, and for the
            // retry.
            string output = run.Run(ExampleScripts.ToMainMap + ExampleScripts.PlayFirstLevel + ExampleScripts.Continue
                + "click LevelButton2\nwait 60\npress up\npress up\nwait 300\nlook\nclick RetryButton\nwait 60\nlook\n");
            var looks = ExampleRun.Looks(output);

            Assert.Equal(1, ExampleRun.Count(output, "LEVELSTATE: Character death"));
            Assert.DoesNotContain("is empty, nothing is shot", output);
            Assert.Contains("FailedTitle \"Level failed\"", looks[0]);
            // At death the hero stands at (24, 24), two 48-unit steps above the start at (24,
            // -72).
            Assert.Contains("Hero @(24, 24)", looks[0]);
            Assert.Equal(3, ExampleRun.Count(output, "BUILDING LEVEL"));
            Assert.DoesNotContain("FailedPanel", looks[1]);
            // After the retry the failed panel is gone and the hero is back at the start.
            Assert.Contains("Hero @(24, -72)", looks[1]);
        }
    }

    [Fact]
    public void AStepFiresTheTileEventsInOrderAndAPressMidStepIsIgnored()
    {
        using (ExampleRun run = new ExampleRun())
        {
            string output = run.Run(ExampleScripts.ToMainMap + ExampleScripts.PlayFirstLevel + ExampleScripts.Continue
                + "click LevelButton2\nwait 60\npress up 5\npress up 40\nlook\n# into the plant's sight\npress up\npress up\nwait 20\n");
            // The split is only on bare `press up` lines, so `press up 5` and `press up 40` stay
            // in an earlier piece. [^2] takes the output after the first of the two final presses,
            // and the Multiline pattern strips each line's leading timestamp before the text is
            // split into lines.
            string[] events = System.Text.RegularExpressions.Regex.Replace(output.Split("> press up\n")[^2], @"^[0-9.]+: ", "", System.Text.RegularExpressions.RegexOptions.Multiline).Split('\n');

            // After `press up 5` and `press up 40` the hero has moved one tile, from (24, -72) to
            // (24, -24), so the press made during the step was ignored.
            Assert.Contains("Hero @(24, -24)", ExampleRun.Looks(output)[0]);
            Assert.Equal(new[] { "STEPIN for obst in -1,-1", "STEPIN for obst in -2,0", "STEPOUT for obst in -1,-1" }, events[..3]);
            Assert.Contains("ARRIVED for obst in 0,1", output);
        }
    }

    [Fact]
    public void HaimTeleportsTwoTilesAheadAndNulansOrbEndsHidden()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // `press prev` picks Haim. From the start at (24, -72), a step up and the special put
            // Haim 96 units ahead at (24, 72); left plus the special then reaches (-72, 72), which
            // fails the level. Two `press next` go from Haim to Nulan, whose orb is gone 60 waits
            // after the special.
            string output = run.Run(ExampleScripts.ToMainMap + "press prev\nclick LevelButton1\nwait 60\npress up\npress special 10\nwait 30\nlook\n"
                + "press left\npress special 60\nlook\nclick FailedToMapButton\nwait 5\npress next\npress next\nclick LevelButton1\nwait 60\n"
                + "press special 10\nlook\nwait 60\nlook\n");
            var looks = ExampleRun.Looks(output);

            Assert.Contains("Haim @(24, 72)", looks[0]);
            Assert.Contains("Haim @(-72, 72)", looks[1]);
            Assert.Contains("FailedTitle \"Level failed\"", looks[1]);
            Assert.Contains("Nulan @(24, -72)\n  FlameOrb @(", looks[2]);
            Assert.DoesNotContain("FlameOrb", looks[3]);
        }
    }

    [Fact]
    public void PauseFromThePadStopsTheCharactersUntilResumeAndShowsTheDevicesHint()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // Pausing from the pad shows the pad hint, and the press up that follows leaves the
            // hero at the start. After Resume a press moves one tile, and pausing from the
            // keyboard shows the keyboard hint instead.
            string output = run.Run(ExampleScripts.ToMainMap + "click LevelButton1\nwait 60\npad pause\npress up\nlook\nclick ResumeButton\npress up\nlook\n"
                + "press pause\nlook\n");
            var looks = ExampleRun.Looks(output);

            Assert.Contains("PauseTitle \"Paused\"", looks[0]);
            Assert.Contains("PadHint", looks[0]);
            Assert.DoesNotContain("KeyboardHint", looks[0]);
            Assert.Contains("Hero @(24, -72)", looks[0]);
            Assert.DoesNotContain("SharedOverlay", looks[1]);
            Assert.Contains("Hero @(24, -24)", looks[1]);
            Assert.Contains("KeyboardHint", looks[2]);
            Assert.DoesNotContain("PadHint", looks[2]);
        }
    }

    [Fact]
    public void UnpluggingTheJoystickPausesAndShowsTheMessageUntilItIsBack()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // Unplugging mid-level pauses with a message while the hero stays put. Plugging back
            // in removes only the message, and the hero reaches (24, -24) only after Resume.
            string output = run.Run(ExampleScripts.ToMainMap + "click LevelButton1\nwait 60\npress up 5\nunplug\nwait 30\nlook\nplug\nwait 3\nlook\n"
                + "click ResumeButton\nwait 30\nlook\n");
            var looks = ExampleRun.Looks(output);

            Assert.Contains("ControllerMessage \"Controller disconnected", looks[0]);
            Assert.Contains("PausePanel", looks[0]);
            Assert.Contains("Hero @(24, -72)", looks[0]);
            Assert.DoesNotContain("ControllerMessage", looks[1]);
            Assert.Contains("PausePanel", looks[1]);
            Assert.Contains("Hero @(24, -72)", looks[1]);
            Assert.Contains("Hero @(24, -24)", looks[2]);
        }
    }

    [Fact]
    public void TheButtonComboTogglesTheSafeAreaBoxes()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // Holding all four buttons at once turns the safe-area boxes on; releasing them and
            // holding them again turns the boxes off.
            const string combo = "Fire1 Fire2 Fire3 Jump\n";
            string output = run.Run("wait 5\nhold " + combo + "wait 2\nlook\nrelease " + combo + "wait 1\nhold " + combo + "wait 2\nlook\n");
            var looks = ExampleRun.Looks(output);

            Assert.Contains("GUI box \"Action Safe Area\" (64, 32, 1792, 1016)", looks[0]);
            Assert.Contains("GUI box \"Title Safe Area\" (100, 40, 1720, 1000)", looks[0]);
            Assert.DoesNotContain("GUI box", looks[1]);
        }
    }
}
