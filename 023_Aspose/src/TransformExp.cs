/*
 * Provides small codec pieces: two readers that fill records from fixed-size fields of a
 * BinaryReader, and a writer that forwards one value of a SourceImage to a sink. It also holds a
 * logging class whose output methods do nothing, an exception type, and a provider pairing the
 * TIFF format with a decoder.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

internal sealed class ByteQuadReader : ReaderBase2
{
    internal override Record4 ReadEntry(BinaryReader reader)
    {
        BoundsRecord record = new BoundsRecord();
        // Four single bytes are read in stream order, so these calls must keep this sequence.
        record.d(reader.ReadByte());
        record.v(reader.ReadByte());
        record.c(reader.ReadByte());
        record.t(reader.ReadByte());
        return record;
    }
}

internal sealed class ValueSerializer : WriterBase
{
    protected override void WriteEntry(ReadContext context, ValueSink sink)
    {
        // The cast throws InvalidCastException unless context is actually a SourceImage.
        SourceImage image = (SourceImage)(object)context;
        sink.d(image.d());
        sink.ldc();
    }
}

internal sealed class Log2
{
    private static TextWriter writer;

    public static void SetWriter(TextWriter value)
    {
        writer = value;
    }

    public static string Identity(string value)
    {
        return value;
    }

    public static void ThrowNotImplemented(string message)
    {
        throw new NotImplementedException(Identity(message));
    }

    /// <summary>
    /// Write and Trace ignore their arguments.
    /// </summary>
    public static void Write(string message)
    {
    }

    public static void Trace(string category, string message)
    {
    }
}

internal sealed class IntPairReader : HeaderReaderBase2
{
    internal override Record2 ReadRecord(BinaryReader reader)
    {
        ItemRecord2 record = new ItemRecord2();
        // BinaryReader reads each Int32 as four little-endian bytes, so eight bytes are consumed
        // in all.
        record.d(new PackedFixedPoint(reader.ReadInt32()));
        record.v(new PackedFixedPoint(reader.ReadInt32()));
        return record;
    }
}

internal sealed class ConfigException : CodecException
{
    public ConfigException()
    {
    }

    public ConfigException(string message) : base(message)
    {
    }

    public ConfigException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public ConfigException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

internal sealed class TiffCodec2 : IResourceProvider, IDirectoryProvider
{
    public ImageFormat2 GetDirectory()
    {
        return ImageFormat2.Tiff;
    }

    /// <summary>
    /// Only TiffDirectory instances, subclasses included, are accepted.
    /// </summary>
    public bool CanDecode(DirectoryBase directory)
    {
        return directory is TiffDirectory;
    }

    public FactoryBase GetResource()
    {
        // A new TiffDecoder is created on every call.
        return new TiffDecoder();
    }
}
