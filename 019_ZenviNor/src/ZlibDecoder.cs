/*
 * Decodes one zlib or raw deflate chunk. Decompress gets the chunk from the source holder and
 * wraps its payload in a stream. It then either checks the two-byte zlib header and Adler-32
 * trailer or inflates directly. The result is a LayerEntry4 whose Index is the byte count and
 * whose Enabled flag marks success. The stream and inflater fields are replaced on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ZlibDecoder
{
    private readonly IDataSourceHolder _source;
    private readonly bool _hasHeader;
    private ZenviNor.StreamContainer _stream;
    private uint _checksum;
    private Inflater _inflater;
    private bool _dictionaryPresent;
    /// <summary>
    /// Scratch space for the two header bytes and the four trailer bytes.
    /// </summary>
    private byte[] _buffer = new byte[4];
    private bool _dictionarySupported = true;

    public ZlibDecoder(IDataSourceHolder source, bool hasHeader)
    {
        _source = source;
        _hasHeader = hasHeader;
    }

    public bool IsDictionaryPresent()
    {
        return _dictionaryPresent;
    }

    public bool IsDictionarySupported()
    {
        return _dictionarySupported;
    }

    public LayerEntry4 Decompress(IList<byte> output, int offset, int end, bool verifyChecksum)
    {
        ChunkInfo chunk = _source.GetSource();
        // A non-zero chunk kind returns a disabled entry carrying the chunk message, without
        // reading anything.
        if ((int)chunk.Kind != 0)
            return new LayerEntry4 { Enabled = false, Name = chunk.Message };

        ZenviNor.StreamContainer stream;
        _stream = stream = new ZenviNor.StreamContainer(new MemoryStream(chunk.Payload, 0, chunk.PayloadLength), true);
        // The payload stream is disposed when this returns, so _stream must not be used
        // afterwards.
        using (stream)
        {
            _inflater = new Inflater(_stream);
            _inflater.Reset();
            if (_hasHeader)
                return DecompressWithHeader(output, offset, end, verifyChecksum);
            return DecompressRaw(output, offset, end);
        }
    }

    private LayerEntry4 DecompressWithHeader(IList<byte> output, int offset, int end, bool verifyChecksum)
    {
        // Adler-32 starts at 1.
        _checksum = 1u;
        if (_stream.Read(_buffer, 0, 2) != 2)
            throw new EndOfStreamException(ResourceStrings2.GetString(-923317419));

        byte cmf = _buffer[0];
        byte method = (byte)(cmf & 15);
        byte info = (byte)((cmf & 240) >> 4);
        byte flags = _buffer[1];
        byte dictionaryFlag = (byte)((flags & 32) >> 5);
        // Header check: CMF * 256 + FLG must divide by 31; e.g. 0x78 0x9C gives 30876 = 31 * 996.
        if ((cmf << 8 | flags) % 31 != 0)
            throw new ZenviNor.CadExceptions.Compressors.DeflateCompressorException(ResourceStrings2.GetString(-923317454));

        // Bit 5 of FLG says a preset dictionary follows; it is rejected only when unsupported.
        _dictionaryPresent = dictionaryFlag > 0;
        if (_dictionaryPresent && !_dictionarySupported)
            throw new NotSupportedException(ResourceStrings2.GetString(-923317477));

        LayerEntry4 result = default(LayerEntry4);
        switch ((CompressionMethod)method)
        {
            case CompressionMethod.Deflate:
                // A CINFO above 7 would mean a window larger than 32 KB, so it is refused.
                if (info > 7)
                    throw new ZenviNor.CadExceptions.Compressors.DeflateCompressorException(ResourceStrings2.GetString(-923317052));

                int count = _inflater.Inflate(output, offset, end - offset);
                // When HasMoreBlocks is false the entry is disabled, and neither checksum nor
                // trailer is read.
                if (_inflater.HasMoreBlocks())
                {
                    // The checksum and Index both take count - offset as the length, starting at
                    // offset.
                    _checksum = Adler32.UpdateFromList(_checksum, output, offset, count - offset);
                    result.Index = count - offset;
                    if (verifyChecksum)
                    {
                        if (_stream.Read(_buffer, 0, 4) != 4)
                            throw new EndOfStreamException(ResourceStrings2.GetString(-923317061));

                        // The trailer holds Adler-32 big-endian: buffer[0] must equal the top byte
                        // and buffer[3] the bottom byte.
                        bool matches = (_checksum & 255u) == _buffer[3]
                            && (_checksum >> 8 & 255u) == _buffer[2]
                            && (_checksum >> 16 & 255u) == _buffer[1]
                            && (_checksum >> 24 & 255u) == _buffer[0];
                        if (!matches)
                            throw new ZenviNor.CadExceptions.Compressors.DeflateCompressorException(ResourceStrings2.GetString(-923317139));
                    }
                    result.Enabled = true;
                }
                else
                    result.Enabled = false;
                break;
            case CompressionMethod.Reserved:
                throw new NotSupportedException(ResourceStrings2.GetString(-923317181));
            default:
                throw new ZenviNor.CadExceptions.Compressors.DeflateCompressorException(ResourceStrings2.GetString(-923317197));
        }

        return result;
    }

    private LayerEntry4 DecompressRaw(IList<byte> output, int offset, int end)
    {
        // Raw mode has no header or checksum; Index is whatever Inflate returns.
        return new LayerEntry4 { Index = _inflater.Inflate(output, offset, end - offset), Enabled = true };
    }
}
