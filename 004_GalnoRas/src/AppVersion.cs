/// <summary>
/// Supplies the application's version as a fixed string literal.
/// </summary>
internal sealed class AppVersion
{
    public static string GetVersion() {
        return "1.0.7";
    }
}
