using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

/// <summary>
/// Reads one chunk from the chunk source per call and inflates it into the caller's buffer. It
/// either parses a zlib header and trailer or inflates raw deflate data.
/// </summary>
internal sealed class ZlibReader
{
    private readonly ChunkSource _innerStream;
    private readonly bool _appendAdler32Checksum;
    private DataSource _input;
    private uint _lastAdler32Checksum;
    private DeflateBlockDecoder _decompressor;
    private bool _hasPresetDictionary;
    private byte[] _header = new byte[4];
    private bool _allowsDictionary = true;

    public ZlibReader(ChunkSource innerStream, bool appendAdler32Checksum)
    {
        _innerStream = innerStream;
        _appendAdler32Checksum = appendAdler32Checksum;
    }

    public bool HasPresetDictionary()
    {
        return _hasPresetDictionary;
    }

    public bool AllowsDictionary()
    {
        return _allowsDictionary;
    }

    public ReadResult Inflate(IList<byte> buffer, int offset, int end, bool verifyChecksum)
    {
        // A non-zero context marks a chunk that carries no data. Its label is passed back with d
        // set to false, and the decoder is not touched.
        var chunk = _innerStream.EtiFd();
        if (chunk.Context != 0)
        {
            return new ReadResult { d = false, c = chunk.Label };
        }

        // Only the first Offset bytes of the chunk buffer are valid input. The source is disposed
        // when the call ends, so _input must not be used after Inflate returns.
        using (_input = new DataSource(new MemoryStream(chunk.Buffer, 0, chunk.Offset), true))
        {
            _decompressor = new DeflateBlockDecoder(_input);
            _decompressor.lcb();

            if (_appendAdler32Checksum)
            {
                return InflateZlib(buffer, offset, end, verifyChecksum);
            }
            else
            {
                return InflateRaw(buffer, offset, end);
            }
        }
    }

    /// <summary>
    /// This method allow only for input streams which contain zlib format stream.
    /// It decompression stream with continues adler32 checksum.
    /// If stream ends than check saved continues checksum with real one.
    /// </summary>
    private ReadResult InflateZlib(IList<byte> buffer, int offset, int end, bool verifyChecksum)
    {
        // reset calculation of Adler32
        _lastAdler32Checksum = 1;

        //read the header
        if (_input.oziFd(_header, 0, 2) != 2)
        {
            throw new System.IO.EndOfStreamException(StringTable.d(2013448746));
        }

        byte cmFlags = _header[0];
        byte cmINFO = (byte)(cmFlags & 15);
        byte cmCINFO = (byte)((cmFlags & 240) >> 4);


        int currentByte = _header[1];
        byte dictPresented = (byte)((currentByte & 32) >> 5);

        //a check bits for cmINFO and FLG
        if (((cmFlags << 8) | currentByte) % 31 != 0)
        {
            throw new CorruptDataException(StringTable.d(2013448713));
        }

        // Bit 5 of the second header byte (mask 32) is the preset-dictionary flag.
        _hasPresetDictionary = dictPresented > 0;

        if (_hasPresetDictionary && !_allowsDictionary)
        {
            throw new NotSupportedException(StringTable.d(2013448912));
        }

        var result = new ReadResult();
        switch ((CompressionMethod)cmINFO)
        {
            case CompressionMethod.Deflate:
                //The CINFO value of 0 through 7 corresponds to a window sizes of 256 bytes (2^8) through
                //	32K(2^15), respectively.
                if (cmCINFO > 7)
                {
                    throw new CorruptDataException(StringTable.d(2013448891));
                }

                int decompressedBytesCount = _decompressor.d(buffer, offset, end - offset);

                if (_decompressor.d())
                {
                    _lastAdler32Checksum = Adler32.Update(_lastAdler32Checksum, buffer, offset, decompressedBytesCount - offset);
                    // The decoder returns the end position in buffer, so v is the number of bytes
                    // written from offset on.
                    result.v = decompressedBytesCount - offset;

                    // When the caller skips verification, the 4-byte trailer is left unread in the
                    // input.
                    if (!verifyChecksum)
                    {
                        result.d = true;
                        return result;
                    }

                    //read the Adler32
                    if (_input.oziFd(_header, 0, 4) != 4)
                    {
                        throw new System.IO.EndOfStreamException(StringTable.d(2013448560));
                    }

                    // The Adler-32 trailer is stored big-endian. _header[0] must hold the top byte
                    // of the running checksum, and _header[3] the low byte.
                    if ((_lastAdler32Checksum & 0xff) != _header[3]
                        || ((_lastAdler32Checksum >> 8) & 0xff) != _header[2]
                        || ((_lastAdler32Checksum >> 16) & 0xff) != _header[1]
                        || ((_lastAdler32Checksum >> 24) & 0xff) != _header[0])
                    {
                        throw new CorruptDataException(StringTable.d(2013448514));
                    }

                    result.d = true;
                }
                else
                {
                    result.d = false;
                }

                break;
            case CompressionMethod.Reserved:
                throw new NotSupportedException(StringTable.d(2013448504));
            default:
                throw new CorruptDataException(StringTable.d(2013448456));
        }

        return result;
    }

    /// <summary>
    /// Inflates the data without reading a zlib header.
    /// </summary>
    private ReadResult InflateRaw(IList<byte> buffer, int offset, int end)
    {
        // No header, no trailer and no checksum are handled here. d is always true in this path.
        return new ReadResult { v = _decompressor.d(buffer, offset, end - offset), d = true };
    }
}
