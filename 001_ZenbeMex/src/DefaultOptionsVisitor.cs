/// <summary>
/// Both overrides use ImageFilters.djce(): WriteTo passes it to the node, and Transform combines it
/// with the color value.
/// </summary>
internal sealed class DefaultOptionsVisitor : BinaryWriterBase
{
    public override void WriteTo(BlockNode node)
    {
        node.dzqj().ecco(ImageFilters.djce());
    }

    public override ColorValue2 Transform(ColorValue2 value)
    {
        return Combiner.crcc(value, ImageFilters.djce());
    }
}
