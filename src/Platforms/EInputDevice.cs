namespace Platforms
{
    /// <summary>
    /// The input device a UI element is shown with.
    /// </summary>
    public enum EInputDevice
    {
        D_NONE,
        D_ANY,
        D_PAD,
        D_KEYBOARD,
    }
}
