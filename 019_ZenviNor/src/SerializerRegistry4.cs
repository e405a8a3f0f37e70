/*
 * Registers a write delegate and a read delegate with SerializerRegistry3 for each primitive type,
 * for strings and byte arrays, and for the point and rectangle types, all built on BinaryWriter
 * and BinaryReader. Each reader must consume fields in exactly the order its writer emitted them,
 * because the stream carries no tags and no lengths beyond those written here. Writers receive
 * object and cast it to the registered type. Strings and byte arrays get a leading bool so that
 * null survives a round trip, while the point and rectangle handlers write no null marker.
 */
using System.IO;
internal static class SerializerRegistry4
{
    public static void RegisterSerializers()
    {
        // Each primitive writer unboxes to its registered type so that the matching BinaryWriter
        // overload is chosen; a boxed int passed to the long handler fails the cast instead of
        // widening.
        SerializerRegistry3.RegisterHandlers<bool>((value, writer) => writer.Write((bool)value), reader => reader.ReadBoolean());
        // A char is written in the writer's text encoding, so its byte count can vary with the
        // character.
        SerializerRegistry3.RegisterHandlers<char>((value, writer) => writer.Write((char)value), reader => reader.ReadChar());
        SerializerRegistry3.RegisterHandlers<byte>((value, writer) => writer.Write((byte)value), reader => reader.ReadByte());
        SerializerRegistry3.RegisterHandlers<sbyte>((value, writer) => writer.Write((sbyte)value), reader => reader.ReadSByte());
        SerializerRegistry3.RegisterHandlers<short>((value, writer) => writer.Write((short)value), reader => reader.ReadInt16());
        SerializerRegistry3.RegisterHandlers<ushort>((value, writer) => writer.Write((ushort)value), reader => reader.ReadUInt16());
        SerializerRegistry3.RegisterHandlers<int>((value, writer) => writer.Write((int)value), reader => reader.ReadInt32());
        SerializerRegistry3.RegisterHandlers<uint>((value, writer) => writer.Write((uint)value), reader => reader.ReadUInt32());
        SerializerRegistry3.RegisterHandlers<long>((value, writer) => writer.Write((long)value), reader => reader.ReadInt64());
        SerializerRegistry3.RegisterHandlers<ulong>((value, writer) => writer.Write((ulong)value), reader => reader.ReadUInt64());
        SerializerRegistry3.RegisterHandlers<float>((value, writer) => writer.Write((float)value), reader => reader.ReadSingle());
        SerializerRegistry3.RegisterHandlers<double>((value, writer) => writer.Write((double)value), reader => reader.ReadDouble());
        // BinaryWriter writes a decimal as 16 bytes.
        SerializerRegistry3.RegisterHandlers<decimal>((value, writer) => writer.Write((decimal)value), reader => reader.ReadDecimal());
        SerializerRegistry3.RegisterHandlers<string>(WriteString, ReadString);
        SerializerRegistry3.RegisterHandlers<byte[]>(WriteByteArray, ReadByteArray);
        // X then Y, each read back with ReadInt32, so the two getters must yield int values for
        // the layout to line up: 8 bytes per point.
        SerializerRegistry3.RegisterHandlers<IntPoint>((value, writer) =>
        {
            IntPoint point = (IntPoint)value;
            writer.Write(point.GetX());
            writer.Write(point.GetY());
        }, reader =>
        {
            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            return new IntPoint(x, y);
        });
        // Same order as the integer points, but with two 4-byte singles.
        SerializerRegistry3.RegisterHandlers<Offset2D>((value, writer) =>
        {
            Offset2D offset = (Offset2D)value;
            writer.Write(offset.GetX());
            writer.Write(offset.GetY());
        }, reader =>
        {
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            return new Offset2D(x, y);
        });
        // Same byte layout as IntPoint; the registrations are told apart only by their type
        // argument.
        SerializerRegistry3.RegisterHandlers<PixelPoint>((value, writer) =>
        {
            PixelPoint point = (PixelPoint)value;
            writer.Write(point.GetX());
            writer.Write(point.GetY());
        }, reader =>
        {
            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            return new PixelPoint(x, y);
        });
        SerializerRegistry3.RegisterHandlers<FloatPoint>((value, writer) =>
        {
            FloatPoint point = (FloatPoint)value;
            writer.Write(point.GetX());
            writer.Write(point.GetY());
        }, reader =>
        {
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            return new FloatPoint(x, y);
        });
        SerializerRegistry3.RegisterHandlers<IntRectangle>(WriteIntRectangle, ReadIntRectangle);
        SerializerRegistry3.RegisterHandlers<FloatRect>(WriteFloatRect, ReadFloatRect);
    }
    /// <summary>
    /// Null becomes a single false byte. Otherwise a true byte is followed by BinaryWriter's
    /// length-prefixed string; under UTF-8, "ab" gives the bytes 01 02 61 62.
    /// </summary>
    private static void WriteString(object value, BinaryWriter writer)
    {
        if (value == null)
        {
            writer.Write(false);
            return;
        }
        writer.Write(true);
        writer.Write((string)value);
    }
    private static object ReadString(BinaryReader reader)
    {
        // A false flag means the writer saw null, and nothing follows it.
        if (!reader.ReadBoolean())
        {
            return null;
        }
        return reader.ReadString();
    }
    /// <summary>
    /// Layout: the flag, a 4-byte length, then the raw bytes, so a 3-byte array takes 1 + 4 + 3 = 8
    /// bytes.
    /// </summary>
    private static void WriteByteArray(object value, BinaryWriter writer)
    {
        if (value == null)
        {
            writer.Write(false);
            return;
        }
        writer.Write(true);
        byte[] bytes = (byte[])value;
        writer.Write(bytes.Length);
        writer.Write(bytes);
    }
    private static object ReadByteArray(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }
        int length = reader.ReadInt32();
        // If the stream ends early, BinaryReader.ReadBytes returns fewer bytes than the length
        // instead of throwing.
        return reader.ReadBytes(length);
    }
    /// <summary>
    /// Left, top, width and height are written in that order, and ReadIntRectangle must read them
    /// back the same way.
    /// </summary>
    private static void WriteIntRectangle(object value, BinaryWriter writer)
    {
        IntRectangle rectangle = (IntRectangle)value;
        writer.Write(rectangle.GetLeft());
        writer.Write(rectangle.GetTop());
        writer.Write(rectangle.GetWidth());
        writer.Write(rectangle.GetHeight());
    }
    private static object ReadIntRectangle(BinaryReader reader)
    {
        int left = reader.ReadInt32();
        int top = reader.ReadInt32();
        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        return new IntRectangle(left, top, width, height);
    }
    /// <summary>
    /// X, y, width and height are written as four singles, 16 bytes in total, in the order
    /// ReadFloatRect reads them.
    /// </summary>
    private static void WriteFloatRect(object value, BinaryWriter writer)
    {
        FloatRect rectangle = (FloatRect)value;
        writer.Write(rectangle.GetX());
        writer.Write(rectangle.GetY());
        writer.Write(rectangle.GetWidth());
        writer.Write(rectangle.GetHeight());
    }
    private static object ReadFloatRect(BinaryReader reader)
    {
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        float width = reader.ReadSingle();
        float height = reader.ReadSingle();
        return new FloatRect(x, y, width, height);
    }
}
