/// <summary>
/// Answers every path with false from IsAvailable and default(NodeItem) from GetDefault.
/// </summary>
internal sealed class NullResolver {

    public NullResolver() {
    }

    internal static bool IsAvailable(string path) {
        return false;
    }

    internal static NodeItem GetDefault(string path) {
        return default(NodeItem);
    }
}
