/*
 * Reads values one after another from the container's shared stream, so each call advances the
 * position and callers must follow the record layout. The entity decides the stored width of the
 * three real-valued readers: when IsEnabled() is true they read an eight-byte double, otherwise a
 * compact integer converted by the entity's scale, by 65536 or by 1000000.
 */
using System.Text;

internal sealed class BinaryStreamReader4
{
    private ZenviNor.StreamContainer container;
    private CadEntityRecord entity;

    public BinaryStreamReader4(ZenviNor.StreamContainer container, CadEntityRecord entity)
    {
        this.container = container;
        this.entity = entity;
    }

    internal short ReadShort()
    {
        return ByteConverter.ReadInt162(container.Stream, 2);
    }

    internal double ReadDouble()
    {
        return ByteConverter.ReadDoubleAt(ByteConverter.ReadBytes(container.Stream, 8), 0);
    }

    internal int ReadInt()
    {
        return ByteConverter.ReadInt32(container.Stream, 4);
    }

    internal string ReadNullTerminatedString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        char c;
        do
        {
            // Each byte becomes the char with the same code, 0–255; the zero terminator is
            // consumed but not appended, so a leading zero byte yields an empty string.
            c = (char)ByteConverter.ReadBytes(container.Stream, 1)[0];
            if (c != 0)
            {
                stringBuilder.Append(c);
            }
        }
        while (c != 0);
        return stringBuilder.ToString();
    }

    internal double ReadScaledDouble()
    {
        if (entity.IsEnabled())
        {
            return ByteConverter.ReadDoubleAt(ByteConverter.ReadBytes(container.Stream, 8), 0);
        }
        // A two-byte integer times the entity's scale, e.g. 250 with scale 0.01 gives 2.5.
        return ByteConverter.ReadInt162(container.Stream, 2) * entity.GetScale();
    }

    internal double ReadFixedPoint()
    {
        if (entity.IsEnabled())
        {
            return ByteConverter.ReadDoubleAt(ByteConverter.ReadBytes(container.Stream, 8), 0);
        }
        // The integer form is 16.16 fixed point; 32768 gives 0.5.
        return (double)ReadInt() / 65536.0;
    }

    internal double ReadMicroScaled()
    {
        if (entity.IsEnabled())
        {
            return ByteConverter.ReadDoubleAt(ByteConverter.ReadBytes(container.Stream, 8), 0);
        }
        // E.g. a stored 2500000 gives 2.5.
        return (double)ReadInt() / 1000000.0;
    }
}
