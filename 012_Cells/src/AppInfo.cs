/// <summary>
/// Returns four fixed text values, each looked up in StringPool by its own integer key on every
/// call.
/// </summary>
internal sealed class AppInfo {
    internal static string GetTextOne() {
        return StringPool.Lookup(-187858363);
    }
    internal static string GetTextTwo() {
        return StringPool.Lookup(-187858354);
    }
    internal static string GetTextThree() {
        return StringPool.Lookup(-187699611);
    }
    internal static string GetTextFour() {
        return StringPool.Lookup(-187858343);
    }
}
