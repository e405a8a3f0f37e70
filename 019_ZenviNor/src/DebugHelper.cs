/// <summary>
/// Debug-only assertion hook; because of Conditional("DEBUG"), calls to it are compiled out unless
/// DEBUG is defined.
/// </summary>
internal sealed class DebugHelper
{
    // Methods
    [System.Diagnostics.Conditional("DEBUG")]
    public static void AssertDebug(bool condition)
    {
    }
}
