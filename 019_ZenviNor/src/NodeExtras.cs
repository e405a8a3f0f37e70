/*
 * GLB extra-properties type for nodes that adds no fields of its own, so writing and reading both
 * defer wholly to ExtraProperties.
 */
using ZenviNor.FileFormats.GLB;

internal sealed class NodeExtras : ExtraProperties
{
    internal override void WriteProperties(ValueWriter5 writer)
    {
        base.WriteProperties(writer);
    }

    internal override void ReadProperty(string name, ref JsonReader reader)
    {
        base.ReadProperty(name, ref reader);
    }
}
