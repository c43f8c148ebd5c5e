/*
 * Runs the example program through its menus and maps, checking character selection, the bonus
 * level's lock, and the signed-in user's name on the main menu.
 */
using Xunit;

/// <summary>
/// The menus and the maps, run through the example program.
/// </summary>
public class MapTests
{
    [Fact]
    public void TheMenusOpenByKeyboardAndOneCharacterIsPickedAtATime()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // Clicking Nulan and then Haim leaves only Haim selected, and the level's token
            // follows the selection. `press next` goes from Haim to the hero, and `press prev`
            // goes back.
            string output = run.Run("wait 250\nselect StartButton\npress yes\nselect PlayButton\npress yes\n"
                + "click NulanButton\nclick HaimButton\nwait 1\nlook\npress next\nlook\npress prev\nlook\n");
            var looks = ExampleRun.Looks(output);

            Assert.Contains("HeroButton <char_hero>\n  NulanButton <char_nulan>\n  HaimButton <char_haim_selected>", looks[0]);
            Assert.Contains("LevelButton1 <lvl_normal>\n    Token <token_haim>", looks[0]);
            Assert.Contains("HeroButton <char_hero_selected>\n  NulanButton <char_nulan>\n  HaimButton <char_haim>", looks[1]);
            Assert.Contains("LevelButton1 <lvl_normal>\n    Token <token_hero>", looks[1]);
            Assert.Contains("HeroButton <char_hero>\n  NulanButton <char_nulan>\n  HaimButton <char_haim_selected>", looks[2]);
        }
    }

    [Fact]
    public void TheBonusLevelShowsItsConditionsAndLoadsOnlyOnceUnlocked()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // The first try at the bonus level shows its unlock condition and builds nothing.
            // After a token is collected the same steps build it, so BUILDING LEVEL appears twice
            // in all, the other time for the first level.
            const string tryBonus = "click MapToBonusButton\nselect BonusLevelButton\nlook\npress yes\nwait 60\n";
            string output = run.Run(ExampleScripts.ToMainMap + tryBonus + "click BonusToMapButton\n"
                + ExampleScripts.PlayFirstLevelWithToken + ExampleScripts.Continue + tryBonus + "look\n");
            var looks = ExampleRun.Looks(output);

            Assert.Contains("LevelName \"Bubble Hell / Collect a token to unlock\"", looks[0]);
            Assert.Equal(2, ExampleRun.Count(output, "BUILDING LEVEL"));
            Assert.Contains("LevelName \"Bubble Hell\"", looks[1]);
            Assert.Contains("Hero @(24, -72)", looks[2]);
        }
    }

    [Fact]
    public void TheMainMenuShowsTheSignedInUsersName()
    {
        using (ExampleRun run = new ExampleRun())
        {
            // The persona name reaches the program through STEAM_PERSONA_NAME and is shown as the
            // gamer name.
            string output = run.Run("wait 250\nclick StartButton\nwait 2\nlook\n", ("STEAM_PERSONA_NAME", "Alice"));

            Assert.Contains("GamerName \"Alice\"", ExampleRun.Looks(output)[0]);
        }
    }
}
