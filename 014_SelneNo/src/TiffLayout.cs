/// <summary>
/// Supplies overridable byte sizes and the byte order used to lay out a little-endian TIFF file.
/// </summary>
public abstract class TiffLayout
{
    protected internal virtual byte InitialOffset
    {
        get
        {
            return 4;
        }
    }

    protected internal virtual byte SizeOfIfdTagLength
    {
        get
        {
            return 2;
        }
    }

    protected internal virtual byte SizeOfTagValue
    {
        get
        {
            return 4;
        }
    }

    protected internal virtual byte TagSize
    {
        get
        {
            // Each IFD entry takes 12 bytes: 2 for the tag, 2 for the type, 4 for the count and 4
            // for the value or offset.
            return 12;
        }
    }

    protected internal virtual SelneNo.FileFormats.Tiff.Enums.TiffByteOrder ByteOrder
    {
        get
        {
            return SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
        }
    }
}
