/// <summary>
/// Holds static helpers that return a fixed true or false, plus a method that accepts two delegates
/// and ignores both.
/// </summary>
internal sealed class BooleanHelpers
{
    public BooleanHelpers()
    {
    }

    internal static bool AlwaysTrue()
    {
        return true;
    }

    internal static bool AlwaysFalse()
    {
        return false;
    }

    internal static void NoOpCallbacks(
        global::System.Action<StyleElement> handler, global::System.Action<bool> action)
    {
    }
}
