using System.IO;

/// <summary>
/// Writes a header of a ushort target, followed by a sort key only when GetSize() is above 4.
/// </summary>
internal sealed class ImageHeaderWriter2 : BinarySerializer
{
    public ImageHeaderWriter2()
    {
    }

    internal override bool WriteHeader(ParentState state, Stream stream)
    {
        IndexedLink link = (IndexedLink)state;
        BinaryWriter br = new BinaryWriter(stream);
        // The target is narrowed to 16 bits, so any higher bits are dropped.
        br.Write((ushort)link.Target());
        // With GetSize() of 4 or less the header is only the 2-byte target, so the reader must apply
        // the same test.
        if (link.GetSize() > 4u)
        {
            br.Write(link.SortKey());
        }

        return true;
    }
}
