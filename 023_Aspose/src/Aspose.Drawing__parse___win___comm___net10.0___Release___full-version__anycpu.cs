internal sealed class StubProvider {
    /// <summary>
    /// Always reports unsupported.
    /// </summary>
    internal static bool IsSupported(string name) {
        return false;
    }

    /// <summary>
    /// Always returns an empty default handle.
    /// </summary>
    internal static Handle CreateHandle(string name) {
        return default(Handle);
    }
}
