/*
 * Inflates one buffer fetched from an IBufferSource into a caller's byte list. The data is read
 * either as a zlib stream with a two-byte header and Adler-32 trailer or as raw deflate data. Each
 * Decode call wraps the record's bytes in a fresh StreamContainer and InflateEngine that live only
 * for that call. Level carries the produced byte count and IsSet carries success.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelneNo;
using SelneNo.CoreExceptions.Compressors;

internal sealed class ZlibDecoder
{
    private readonly IBufferSource source;

    private readonly bool hasHeader;

    private StreamContainer stream;

    private uint checksum;

    private InflateEngine engine;

    private bool presetDictionary;

    private byte[] headerBuffer = new byte[4];

    private bool presetDictionaryAllowed = true;

    public ZlibDecoder(IBufferSource bufferSource, bool withHeader)
    {
        source = bufferSource;
        hasHeader = withHeader;
    }

    /// <summary>
    /// Reports whether the last parsed header had its preset-dictionary flag set.
    /// </summary>
    public bool IsFinalBlock()
    {
        return presetDictionary;
    }

    public bool AllowsFinalBlock()
    {
        return presetDictionaryAllowed;
    }

    public Flags3 Decode(IList<byte> buffer, int offset, int end, bool verifyChecksum)
    {
        ImageRecord record = source.GetBuffer();
        // A nonzero header field skips decoding and returns a failed result labelled with the
        // record's path.
        if (record.header != 0)
        {
            return new Flags3 { IsSet = false, Label = record.path };
        }

        using (stream = new StreamContainer(new MemoryStream(record.data, 0, record.length), true))
        {
            engine = new InflateEngine(stream);
            engine.bafq();
            if (hasHeader)
                return DecodeWithHeader(buffer, offset, end, verifyChecksum);
            return DecodeRaw(buffer, offset, end);
        }
    }

    private Flags3 DecodeWithHeader(IList<byte> buffer, int offset, int end, bool verifyChecksum)
    {
        checksum = 1;

        if (stream.Read(headerBuffer, 0, 2) != 2)
        {
            throw new EndOfStreamException(StringTable.GetString(1522893072));
        }

        // Byte 0 holds the method in its low four bits and window info in its high four; bit 5 of
        // byte 1 flags a preset dictionary.
        var compressionMethod = (byte)(headerBuffer[0] & 15);
        var compressionInfo = (byte)((headerBuffer[0] & 240) >> 4);
        var flags = headerBuffer[1];
        var dictionaryFlag = (byte)((flags & 32) >> 5);
        // Both bytes read as one big-endian number must be a multiple of 31. For example, 0x78
        // 0x9C is 30876 = 31 × 996, which passes and gives method 8 and info 7.
        if ((headerBuffer[0] << 8 | flags) % 31 != 0)
        {
            throw new DeflateCompressorException(StringTable.GetString(1522893309));
        }

        presetDictionary = dictionaryFlag > 0;
        if (presetDictionary && !presetDictionaryAllowed)
        {
            throw new NotSupportedException(StringTable.GetString(1522893274));
        }

        switch ((CompressionMethod2)compressionMethod)
        {
            case CompressionMethod2.Deflate:

                if (compressionInfo > 7)
                {
                    throw new DeflateCompressorException(StringTable.GetString(1522893219));
                }

                var compressed = engine.bafr(buffer, offset, end - offset);
                if (engine.bafp())
                {
                    // Adler-32 starts from 1 and covers the compressed - offset bytes starting at
                    // offset, the same count reported in Level.
                    checksum = Adler32.Update(checksum, buffer, offset, compressed - offset);

                    var result = new Flags3 { Level = compressed - offset };
                    if (!verifyChecksum)
                    {
                        result.IsSet = true;
                        return result;
                    }

                    if (stream.Read(headerBuffer, 0, 4) != 4)
                    {
                        throw new EndOfStreamException(StringTable.GetString(1522892922));
                    }

                    // The trailer holds the Adler-32 value most significant byte first, so
                    // headerBuffer[0] is compared with bits 24 to 31.
                    if (((checksum & 255) != headerBuffer[3] || (checksum >> 8 & 255) != headerBuffer[2] || (checksum >> 16 & 255) != headerBuffer[1] || (checksum >> 24 & 255) != headerBuffer[0]))
                    {
                        throw new DeflateCompressorException(StringTable.GetString(1522892872));
                    }

                    result.IsSet = true;

                    return result;
                }

                return new Flags3 { IsSet = false };

            case CompressionMethod2.Reserved:

                throw new NotSupportedException(StringTable.GetString(1522892834));

            default:
                throw new DeflateCompressorException(StringTable.GetString(1522893042));
        }
    }

    private Flags3 DecodeRaw(IList<byte> buffer, int offset, int end)
    {
        // Raw mode reports bafr's return value as Level and never checks a checksum.
        return new Flags3 { IsSet = true, Level = engine.bafr(buffer, offset, end - offset) };
    }
}
