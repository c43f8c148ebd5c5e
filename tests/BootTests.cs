/*
 * Boots the example program in an empty save folder and checks the log for a newly created save,
 * loaded localization data and the start button's text.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesTheTitleScreenWithAFreshSave()
    {
        using (ExampleRun run = new ExampleRun())
        {
            string output = run.Run("wait 250\nlook\n");

            Assert.Contains("SAVESYSTEM: Save file not found, creating new one.", output);
            Assert.Contains("LOCALIZATIONMANAGER: Data loaded", output);
            Assert.Contains("  StartButton \"Press start\"", output);
        }
    }
}
