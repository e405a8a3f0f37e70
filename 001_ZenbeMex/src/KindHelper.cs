internal abstract class KindHelper
{
    /// <summary>
    /// Returns true only for kind values 11, 12 and 20.
    /// </summary>
    public static bool IsListKind(int kind) { return kind == 11 || kind == 12 || kind == 20; }
}
