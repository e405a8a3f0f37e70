/*
 * Reads a raster blob from a stream as directed by a text style: first an optional section, then
 * one fixed-size row per width step, with a seek after each row.
 */
using System.IO;

internal sealed class BlockReader4
{
    private readonly TextStyle5 style;

    public BlockReader4(TextStyle5 style)
    {
        this.style = style;
    }

    public PayloadHolder7 ReadBlocks(Stream stream)
    {
        PayloadHolder7 holder = new PayloadHolder7();
        if (PenFormat.HasSection(style.GetPen()))
        {
            holder.SetLayer(SectionSerializer.ReadSection(new BinaryReader(stream)));
        }
        // Row size in bytes is components × spacing / 8, and the seek after each row is start
        // index minus that size; with 3 components, spacing 8, start index 5 and width 4, each
        // 3-byte row is followed by a 2-byte skip and 12 bytes are kept.
        long rowBytes = (long)PenFormat.GetComponentCount(this.style.GetPen()) * this.style.GetSpacing() / 8;
        int width = this.style.GetWidth();
        if (rowBytes < 0 || rowBytes > int.MaxValue || width < 0)
        {
            throw new InvalidDataException("Invalid raster row layout.");
        }
        int srcOffset = (int)rowBytes;
        long stride = (long)this.style.GetStartIndex() - srcOffset;
        long totalBytes = (long)width * srcOffset;
        if (stride < int.MinValue || stride > int.MaxValue || totalBytes > int.MaxValue)
        {
            throw new InvalidDataException("Invalid raster row layout.");
        }
        int num = (int)stride;
        // The length check runs only for seekable streams with a forward skip, and it counts kept
        // bytes, not skipped ones.
        if (stream.CanSeek && num >= 0 && totalBytes > stream.Length - stream.Position)
        {
            throw new InvalidDataException("Raster data exceeds the stream length.");
        }
        byte[] array = new byte[(int)totalBytes];
        int num2 = 0;
        for (int i = 0; i < width; i++)
        {
            stream.Read(array, num2, srcOffset);
            num2 += srcOffset;
            stream.Seek((long)num, SeekOrigin.Current);
        }
        holder.SetBlob(array);
        return holder;
    }
}
