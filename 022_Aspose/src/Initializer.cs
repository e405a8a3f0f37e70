internal static partial class Initializer
{
    private static bool initialized;
    static Initializer()
    {
        // Runs wvg when the type is first used; a static constructor runs once.
        Initializer.wvg();
    }
}
