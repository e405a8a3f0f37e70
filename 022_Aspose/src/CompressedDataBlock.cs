/*
 * Keeps a block's bytes in CompressedData. OnLoad fills it from the block's offset and length,
 * GetData triggers loading before returning it, and ReadData writes it out itself when IsDirect is
 * true, otherwise leaving the work to the base class.
 */
using System.IO;

internal sealed class CompressedDataBlock : LazyBlock
{
    internal byte[] CompressedData;

    internal CompressedDataBlock(ProcessingContext context, FontFile fontFile)
        : base(context, fontFile)
    {
    }

    internal CompressedDataBlock(CodestreamSource source, uint offset, uint length, uint checksum)
        : base(source, offset, length, checksum)
    {
    }

    public static string GetFormatName()
    {
        return StringTable.DecodeString(2109475101);
    }

    public byte[] GetData()
    {
        this.EnsureLoaded();
        return this.CompressedData;
    }

    internal override void OnSave(BigEndianReader2 reader)
    {
        base.OnSave(reader);
    }

    internal override void OnLoad(BigEndianReader2 reader)
    {
        base.OnLoad(reader);
        // Seeks after base.OnLoad so the read starts at this block's offset wherever the base left
        // the reader.
        reader.SetPosition((long)this.GetOffset());
        this.CompressedData = reader.ReadBytes((int)this.GetLength());
    }

    internal override void ReadData(out byte[] data, out uint length, out uint checksum)
    {
        if (this.IsDirect())
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BigEndianWriter writer = new BigEndianWriter(stream, true))
                {
                    // With CompressedData null nothing is written before PadAndFinish fills the
                    // three out values.
                    if (this.CompressedData != null)
                    {
                        writer.yhe(this.CompressedData);
                    }

                    this.PadAndFinish(writer, stream, out data, out length, out checksum);
                    return;
                }
            }
        }

        base.ReadData(out data, out length, out checksum);
    }
}
