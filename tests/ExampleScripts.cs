/// <summary>
/// Command scripts shared by the tests of the example program.
/// </summary>
public static class ExampleScripts
{
    /// <summary>
    /// Boot, logos, title screen, main menu, then the main map.
    /// </summary>
    public const string ToMainMap = "wait 250\nclick StartButton\nclick PlayButton\n";

    /// <summary>
    /// The first level, straight from the start door to the end.
    /// </summary>
    public const string PlayFirstLevel = "click LevelButton1\nwait 60\npress up\npress up\npress up\npress up\nwait 150\n";

    /// <summary>
    /// The first level with the detour to the token at (1,0).
    /// </summary>
    public const string PlayFirstLevelWithToken = "click LevelButton1\nwait 60\npress up\npress up\npress right\npress left\npress up\npress up\nwait 150\n";

    public const string Continue = "click ContinueButton\nwait 5\n";
}
