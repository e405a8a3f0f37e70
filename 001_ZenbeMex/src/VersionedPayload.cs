/*
 * Pairs a version number with a theme bundle payload and writes both to a stream: a big-endian
 * 16-bit version, then the payload bytes through BigEndianWriter.WriteBytes. Read reverses this,
 * and each direction accepts only versions 1 and 2, throwing error codes 80 on write and 50 on
 * read for any other.
 */
using System;
using System.IO;

internal sealed class VersionedPayload
{
    private readonly short version;
    private readonly object payload;

    public VersionedPayload(short version, object payload)
    {
        // Versions other than 1 and 2 throw inside IsSupported; a supported version with a payload
        // that is not a ThemeBundle throws here instead.
        if (!IsSupported(version, payload))
            throw new ArgumentException(StringTable.GetString(1246221848), StringTable.GetString(1246221594));

        this.version = version;
        this.payload = payload;
    }

    public short GetVersion()
    {
        return version;
    }

    public object GetPayload()
    {
        return payload;
    }

    public ThemeBundle GetDocumentPayload()
    {
        if (!(payload is ThemeBundle))
            throw new InvalidOperationException(StringTable.GetString(1246221591));

        return (ThemeBundle)payload;
    }

    public void WriteTo(Stream stream)
    {
        BigEndianWriter.WriteInt16(version, stream);

        // The payload is serialized into a buffer first so it can be written as one byte block
        // after the version.
        MemoryStream buffer = new MemoryStream();

        switch (version)
        {
            case 1:
            case 2:
                ((ThemeBundle) payload).WriteTo(buffer);
                break;
            default:
                throw new ErrorCodeException((short)80);
        }

        BigEndianWriter.WriteBytes(buffer.ToArray(), stream);
    }

    public static VersionedPayload Read(Stream stream)
    {
        short version = BigEndianWriter.ReadInt16(stream);

        MemoryStream buffer =
                new MemoryStream(BigEndianWriter.ReadBytes(stream), false);

        object payload;
        switch (version)
        {
            case 1:
            case 2:
                payload = ThemeBundle.ReadFrom(buffer);
                break;
            default:
                throw new ErrorCodeException((short)50);
        }

        // The buffer is closed once the payload has been parsed from it.
        DictionaryFactory.CloseStream(buffer);

        return new VersionedPayload(version, payload);
    }

    private static bool IsSupported(short version, object payload)
    {
        switch (version)
        {
            case 1:
            case 2:
                return payload is ThemeBundle;
            default:
                throw new ArgumentException(StringTable.GetString(1246221719),
                    StringTable.GetString(1246221539));
        }
    }
}
