/// <summary>
/// Trace ignores its message, because the method body is empty.
/// </summary>
internal sealed class TraceHelper {
    internal static void Trace(
        string message) {
    }
}
