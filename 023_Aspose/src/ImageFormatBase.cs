/// <summary>
/// Base format description whose virtual members return defaults that subclasses override: 4
/// component bits, 2 alpha bits, block alignment 4, header size 12 and little-endian order.
/// </summary>
internal abstract class ImageFormatBase
{
    protected ImageFormatBase()
    {
    }

    protected internal virtual byte ComponentBits()
    {
        return 4;
    }

    protected internal virtual byte AlphaBits()
    {
        return 2;
    }

    protected internal virtual byte BlockAlignment()
    {
        return 4;
    }

    protected internal virtual byte HeaderSize()
    {
        return 12;
    }

    protected internal virtual ByteOrder GetByteOrder()
    {
        return ByteOrder.LittleEndian;
    }
}
