/// <summary>
/// Exposes ApplyMarker, whose body is empty, so calling it changes no state.
/// </summary>
internal static class CodecInitializer {
    public static void ApplyMarker(CodecId2 marker) {
    }
}
