/*
 * Writes an object header's seven fields to a stream in fixed order: owner and style narrowed to
 * ushort, the rest at their own widths.
 */
using System.IO;

internal sealed class HeaderWriter15
{
    public bool WriteRecord(ObjectHeaderData2 a, System.IO.Stream b)
    {
        var writer = new System.IO.BinaryWriter(b);

        writer.Write((ushort)a.GetOwner());

        writer.Write(a.GetFlags());

        writer.Write((ushort)a.GetStyle());

        writer.Write(a.GetCount());

        writer.Write(a.GetWidth());

        writer.Write(a.GetSize());

        writer.Write(a.GetReserved());

        return true;
    }
}
