/// <summary>
/// Provides an empty static method that returns immediately without doing anything.
/// </summary>
internal static class NoOpHelpers {
    public static void NoOp() {
    }
}
