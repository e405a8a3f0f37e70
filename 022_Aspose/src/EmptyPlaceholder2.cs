/// <summary>
/// Declared as an IPixelProcessor, with no fields and a parameterless constructor.
/// </summary>
internal sealed class EmptyPlaceholder2 : IPixelProcessor {
    public EmptyPlaceholder2() {
    }
}
