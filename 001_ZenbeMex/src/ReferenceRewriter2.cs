/// <summary>
/// Adds two filters to a node's filter list: a default image filter and a color filter built from
/// the stored color against the default color. Transform combines that same pair onto a value.
/// </summary>
internal sealed class ReferenceRewriter2 : BinaryWriterBase {
    private readonly ColorValue2 color;
    public ReferenceRewriter2(ColorValue2 handler) {
        color = handler;
    }
    public override void WriteTo(BlockNode document) {
        document.GetFilters().Add(ImageFilters.Create());
        document.GetFilters().Add(ImageFilters.Create(color, ColorValue2.Default));
    }
    public override ColorValue2 Transform(ColorValue2 rel) {
        return Combiner.Combine(rel, Combiner.Combine(ImageFilters.Create(), ImageFilters.Create(color, ColorValue2.Default)));
    }
}
