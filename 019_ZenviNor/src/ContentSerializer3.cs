/*
 * Writes a ValueNode3 as its depth followed by its child, which goes through a new BodySerializer;
 * any other item type fails the cast.
 */
using System.IO;

internal sealed class ContentSerializer3 : BinaryWritableBase
{
    internal override void WriteTo(KindedBase item, BinaryWriter writer)
    {
        ValueNode3 node = (ValueNode3)item;
        writer.Write(node.GetDepth());
        new BodySerializer().WriteTo(node.GetChild(), writer);
    }
}
