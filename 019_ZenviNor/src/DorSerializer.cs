/*
 * Writes an ItemGroup2 as its handle cast to uint, then its flags, then its items through
 * ArrayWriters2.WriteSections.
 */
using System.IO;

internal sealed class DorSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase item, BinaryWriter writer)
    {
        ItemGroup2 group = (ItemGroup2)item;
        writer.Write((uint)group.GetHandle());
        writer.Write(group.GetFlags());
        ArrayWriters2.WriteSections(group.GetItems(), writer);
    }
}
