namespace Platforms
{
    /// <summary>
    /// The platforms the game runs on. P_NONE (0) selects none.
    /// </summary>
    public enum EPlatforms
    {
        P_NONE = 0,
        P_ANY,
        P_EDITORONLY,
        P_PC,
    }
}
