using System.IO;

/// <summary>
/// Writes a bitmap data block.
/// </summary>
internal sealed class StructuredBlockWriter : BinaryWritableBase
{
    /// <summary>
    /// The bitmap record.
    /// </summary>
    private readonly BitmapDataRecord image;

    /// <summary>
    /// The block length.
    /// </summary>
    private readonly int length;

    /// <summary>
    /// The block size.
    /// </summary>
    private readonly int size;

    /// <summary>
    /// Initializes a new instance of the <see cref="StructuredBlockWriter"/> class.
    /// </summary>
    /// <param name="a">The image<see cref="BitmapDataRecord"/>.</param>
    /// <param name="b">The length<see cref="int"/>.</param>
    /// <param name="c">The size<see cref="int"/>.</param>
    internal StructuredBlockWriter(BitmapDataRecord a, int b, int c)
    {
        this.image = a;
        this.length = b;
        this.size = c;
    }

    /// <summary>
    /// Writes the block.
    /// </summary>
    /// <param name="a">The obj<see cref="KindedBase"/>.</param>
    /// <param name="b">The writer<see cref="BinaryWriter"/>.</param>
    internal override void WriteTo(KindedBase a, System.IO.BinaryWriter b)
    {
        BitmapDataRecord image;
        int sizeBits;
        // When no image was given, a 20-byte header is written from the passed object, which is
        // why 20 is subtracted from the block length.
        if (this.image == null)
        {
            image = (BitmapDataRecord)a;
            b.Write(image.GetStructureSize());
            b.Write(image.GetWidth());
            b.Write(image.GetHeight());
            b.Write((uint)image.GetPixelFormat());
            b.Write((uint)image.GetDataType());
            // Five 4-byte fields make 20 bytes; the rest of the block length is left for the
            // bitmap data.
            sizeBits = this.length - 20;
        }
        else
        {
            image = this.image;
            this.image.GetBitmapData();

            sizeBits = this.length;
        }

        CodecBase2 bitmapData = image.GetBitmapData();

        BitmapDataType bitMapDataType;
        // The start is recorded after the header so that only the data part is checked against
        // sizeBits.
        long startPosition = b.BaseStream.Position;

        bitMapDataType = image.GetDataType();

        switch (bitMapDataType)
        {
            case BitmapDataType.BitmapDataTypePixel:
                new ImageDataWriter(image).WriteTo(bitmapData, b);
                break;

            case BitmapDataType.BitmapDataTypeCompressed:
                new FsfWriter().WriteTo(bitmapData, b);
                break;
            default:
                throw new CorruptDataException(ResourceStrings2.GetString(-923685925) + image.GetDataType());
        }

        // The payload must fill exactly the declared size; a writer that writes too much or too
        // little causes this throw after its bytes are already written.
        if (startPosition + sizeBits != b.BaseStream.Position)
        {
            throw new CorruptDataException(ResourceStrings2.GetString(-922812148));
        }
    }
}
