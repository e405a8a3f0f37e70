/*
 * Holds an EMF, WMF or PICT image as BlobData, taken either from raw bytes given to the
 * constructor or from a record read from a stream. Reading stores the stream's BinaryReader and
 * offset in a MetafileHeader and then skips past the record. The image bytes are produced from
 * that header the first time ImageBytes is read, and then cached. Writing strips header bytes,
 * writes a size and six image-info fields, and then stores the data either Deflate-compressed or
 * raw.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class MetafileImage : BlobData
{
    private MetafileHeader header;
    private byte[] imageBytes;

    internal MetafileImage()
    {
    }

    /// <summary>
    /// Detects the byte format and stores it through dluq. The bytes are kept only when dlur
    /// reports Emf, Wmf or Pict; any other type throws InvalidOperationException.
    /// </summary>
    internal MetafileImage(ShapeContext2 context, byte[] bytes) : base(context)
    {
        this.dluq(FileFormatUtil.ffpn(ImageCodecHelper.DetectFormat(bytes)));
        ImageType imageType = this.dlur();
        if (imageType == ImageType.Emf || imageType == ImageType.Wmf || imageType == ImageType.Pict)
        {
            imageBytes = bytes;
            return;
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2076329768));
    }

    protected override void ReadContent(BinaryReader reader)
    {
        int start = (int)reader.BaseStream.Position;
        this.dluq(reader);
        // The header keeps this reader and the current position, so the stream must still be open
        // when ImageBytes is first read.
        header = new MetafileHeader(reader, (int)reader.BaseStream.Position);
        // The position is set to start plus cqrs().brar() regardless of how much the header
        // consumed.
        reader.BaseStream.Position = (long)(start + cqrs().brar());
    }

    protected override void WriteContent(RecordWriter6 writer)
    {
        byte[] data = ImageCodecHelper.StripHeaderBytes(ImageBytes);
        this.dluq(writer);
        writer.etbe(data.Length);
        ImageInfo2 info = ImageCodecHelper.LoadFromBytes(ImageBytes);
        writer.etbe(info.beys());
        writer.etbe(info.beyt());
        writer.etbe(info.beyu());
        writer.etbe(info.beyv());
        writer.etbe(info.bezd());
        writer.etbe(info.beze());
        // Data is compressed when the writer's options require it or when it exceeds 16384 bytes.
        // For example, 20000 bytes are compressed, while 10000 bytes are written raw unless the
        // option is set.
        if (writer.etbg() != null && writer.etbg().AlwaysCompressMetafiles || data.Length > 16384)
        {
            MemoryStream source = new MemoryStream(data);
            MemoryStream compressed = new MemoryStream();
            CompressionHelper.CompressStreamTo(source, compressed, BufferMode.Deflate);
            writer.etbe((int)compressed.Length);
            // The two marker bytes differ by branch: 0 then 254 after the compressed length, and
            // 254 then 254 after the raw length.
            writer.etbe((byte)0);
            writer.etbe((byte)254);
            // GetBuffer can be longer than the stream's contents, so only compressed.Length bytes
            // are written.
            writer.etbe(compressed.GetBuffer(), 0, (int)compressed.Length);
            compressed.Close();
            source.Close();
            return;
        }
        writer.etbe(data.Length);
        writer.etbe((byte)254);
        writer.etbe((byte)254);
        writer.etbe(data);
    }

    internal override byte[] ImageBytes
    {
        get
        {
            // Only an image read from a record has a header. Bytes given to the constructor are
            // returned directly.
            if (imageBytes == null && header != null)
            {
                imageBytes = header.cukl();
            }
            return imageBytes;
        }
    }

    internal override ImageFormat2 GetKind()
    {
        return ImageFormat2.Metafile;
    }

    private sealed partial class MetafileHeader
    {
        private readonly BinaryReader reader;
        private readonly int offset;

        internal MetafileHeader(BinaryReader reader, int offset)
        {
            this.reader = reader;
            this.offset = offset;
        }
    }
}
