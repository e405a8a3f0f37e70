/// <summary>
/// Supplies a new DwgPropertyObject as the transformer on each call.
/// </summary>
[Tag]
internal sealed class ExporterFactory : IHasTransformer {
    public StyledElement GetTransformer() {
        return new DwgPropertyObject();
    }
}
