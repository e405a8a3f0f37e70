/// <summary>
/// Throws ChainedException with the given message when check is non-null and its RViFd() returns
/// true.
/// </summary>
[MarkerAttribute2]
internal static class ThrowHelper {
    [MarkerAttribute2]
    public static void ThrowIfDisposed(ICancelCheck check, string message) {
        if (check != null && check.RViFd()) {
            throw new ChainedException(message);
        }
    }
}
