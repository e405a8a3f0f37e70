/*
 * Holds an embedded raster image, built either from raw bytes or from a binary record, and writes
 * it back out. Reading a record notes where the image data sits and skips past it. The bytes are
 * fetched only when ImageBytes is first read, and are then kept.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class EscherBitmapBlip : BlobData
{
    internal EscherBitmapBlip()
    {
    }

    internal EscherBitmapBlip(ShapeContext2 context, byte[] data, ImageFormat2 format)
        : base(context)
    {
        this.format = format;

        this.dluq(FileFormatUtil.ffpn(ImageCodecHelper.DetectFormat(data)));
        // Only Jpeg, Png and Bmp are accepted. Any other detected type throws
        // InvalidOperationException.
        switch (this.dlur())
        {
            case ImageType.Jpeg:
            case ImageType.Png:
            case ImageType.Bmp:
                this.imageBytes = data;
                return;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076329872));
        }
    }

    protected override void ReadBody(BinaryReader d)
    {
        int start = (int)d.BaseStream.Position;
        this.dluq(d);
        this.format = (ImageFormat2)d.ReadByte();
        int headerSize = (int)d.BaseStream.Position - start;
        // The body size reported by cqrs().brar() includes the header. For example, a 17-byte
        // header in a 1017-byte body leaves 1000 bytes of image data.
        int dataSize = this.cqrs().brar() - headerSize;
        this.readerState = new ImageReaderState(d, (int)d.BaseStream.Position, dataSize, this.dlur());
        // Seeks to the end of the body so reading continues at the next record without loading the
        // image now.
        d.BaseStream.Position = (long)(start + this.cqrs().brar());
    }

    protected override void WriteBody(RecordWriter6 d)
    {
        this.dluq(d);
        d.etbe((byte)this.format);
        if (this.dlur() == ImageType.Bmp)
        {
            // For Bmp, the first 14 bytes, the size of a BMP file header, are left out of the
            // output.
            d.etbe(this.ImageBytes, 14, this.ImageBytes.Length - 14);
            return;
        }
        d.etbe(this.ImageBytes);
    }

    internal override byte[] ImageBytes
    {
        get
        {
            // Loaded on first access and cached. Later reads return the same array.
            if (this.imageBytes == null && this.readerState != null)
            {
                this.imageBytes = this.readerState.ReadImageBytes();
            }
            return this.imageBytes;
        }
    }

    internal override ImageFormat2 GetFormatCode()
    {
        return this.format;
    }

    private ImageReaderState readerState;

    private byte[] imageBytes;

    private ImageFormat2 format;

    private sealed partial class ImageReaderState
    {
        /// <summary>
        /// Keeps the reader, position and size rather than the bytes themselves.
        /// </summary>
        internal ImageReaderState(BinaryReader reader, int offset, int size, ImageType imageType)
        {
            this.reader = reader;
            this.offset = offset;
            this.size = size;
            this.imageType = imageType;
        }

        private readonly BinaryReader reader;

        private readonly int offset;

        private readonly int size;

        private readonly ImageType imageType;
    }
}
