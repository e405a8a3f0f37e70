/// <summary>
/// Holds one ToggleState, created in the static constructor, and GetInstance returns it to every
/// caller.
/// </summary>
internal static class SharedDefaults
{
    private static IActivable instance;

    static SharedDefaults()
    {
        instance = new ToggleState();
    }

    public static IActivable GetInstance()
    {
        return instance;
    }

}
