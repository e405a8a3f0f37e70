/*
 * Reads an uncompressed TIFF strip block by block by copying raw bytes straight from the strip's
 * location. memoryOffset records how far into the current strip the reads have got.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class StripReader : TiffRasterLoader2
{
    #region Fields

    private TiffStripDecoder source;

    private long memoryOffset;

    #endregion

    #region Public Methods

    public override ResultInfo DecodeBlock(byte[] encodedData, int count)
    {
        if (source == null)
        {
            // ProcessHeader must run before the first DecodeBlock call.
            throw new InvalidOperationException();
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312879232));
        }

        if (count == 0)
        {
            // A zero count returns the default result: Code 0 and IsValid false.
            return default(ResultInfo);
        }

        var decodedBytes = GetCurrentStripUncompressedData(encodedData, 0, count);
        bool success = decodedBytes > 0;
        return new ResultInfo
        {
            Code = (int)decodedBytes,
            IsValid = success,
            Message = success ? StringDecoder.DecodeString(312879255) : null,
        };
    }

    public override void ProcessHeader(TiffStripDecoder streamSource)
    {
        this.source = streamSource;
        // Binding a new source restarts reading at the beginning of its strip.
        this.memoryOffset = 0L;
    }

    #endregion

    #region Methods

    private long GetCurrentStripUncompressedData(byte[] buffer, int offset, int count)
    {
        long result;
        {
            var source = this.source;
            var sourceOffset = source.CurrentStripOffset + memoryOffset;

            // With a 1000-byte strip, 900 bytes already read and count 256, only 100 bytes are
            // read. The next call reads 0 bytes and reports the result as not valid.
            var countToRead = Math.Min(source.CurrentStripByteCount - memoryOffset, count);
            var unpackedBytes = this.source.Stream.ReadBytes(buffer, offset, sourceOffset, countToRead);
            memoryOffset += unpackedBytes;
            result = unpackedBytes;
        }

        return result;
    }

    #endregion
}
