using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Psd;

/// <summary>
///     Image Resource Handler for PSD patterns
/// </summary>
[Tag]
internal sealed class PsdPatternResourceLoader : IStreamProbe
{
    #region Methods

    /// <summary>
    /// Determines whether this instance can read the specified stream.
    /// </summary>
    /// <param name="stream">StreamContainer to read from.</param>
    /// <param name="resourceBlockDataSize">The size of the resource data block.</param>
    /// <returns>
    /// true if stream can be read; otherwise, false.
    /// </returns>
    public bool IsValidHeader(StreamContainer stream, int resourceBlockDataSize)
    {
        bool result = false;
        var byteArr = new byte[8];
        if (stream.Read(byteArr) == 8)
        {
            // validate signature {8BIM}
            int signature = ByteOrderConverter.ReadInt32BigEndian(byteArr, 0);
            int resInt = ByteOrderConverter.ReadInt32BigEndian(byteArr, 4);
            result = (signature == 0x3842494D) && (resInt == 0x50617474 || resInt == 0x50617432
                                                    || resInt == 0x50617433);
        }

        return result;
    }

    /// <summary>
    /// Reads image resource block from the stream.
    /// </summary>
    /// <param name="stream">StreamContainer to read resource block from.</param>
    /// <param name="resourceBlockDataSize">The size of the resource data block.</param>
    /// <returns>
    /// ResourceBase instance.
    /// </returns>
    public ResourceBase ReadHeader(StreamContainer stream, int resourceBlockDataSize)
    {
        // skip signature
        stream.Seek(4, SeekOrigin.Begin);

        var key = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);

        // read data block size (int 32bit)
        var size = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);
        if (size < 0)
        {
            throw new InvalidDataException();
        }

        var patterns = new List<PatternResource>();

        var endPosition = stream.Position + size;
        while (stream.Position < endPosition)
        {
            // offset, record size
            var position = stream.Position;
            var blockSize = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);
            if (blockSize < 0 || blockSize > endPosition - stream.Position)
            {
                throw new InvalidDataException();
            }

            var pattern = ReadPattern(PsdIoHelpers.ReadBytes(stream, blockSize));
            patterns.Add(pattern);
            PaddingHelper.PadStream(stream, position);
        }

        return new PatternSet(key, patterns.ToArray());
    }

    private static PatternResource ReadPattern(byte[] data)
    {
        if (data == null || data.Length < 12)
        {
            throw new InvalidDataException();
        }

        int version = ByteOrderConverter.ReadInt32BigEndian(data, 0);
        var imageMode = (ColorModes)(short)ByteOrderConverter.ReadInt32BigEndian(data, 4);
        short height = ByteOrderConverter.ReadInt16BigEndian(data, 8);
        short width = ByteOrderConverter.ReadInt16BigEndian(data, 10);

        int offset = 12;
        string rawName = PsdIoHelpers.ReadSwappedUnicodeAt(data, offset);
        string name = rawName.Trim('\0');
        offset += PsdIoHelpers.GetUnicodeStringSize(rawName);
        if (offset < 0 || offset > data.Length)
        {
            throw new InvalidDataException();
        }

        string patternId = PsdIoHelpers.ReadCountedStringAt(data, offset).Trim('\0');
        int idSize = PsdIoHelpers.GetPascalStringSize(patternId);
        idSize += idSize % 2;
        offset += idSize;
        if (offset < 0 || offset > data.Length)
        {
            throw new InvalidDataException();
        }

        var imageData = new byte[data.Length - offset];
        Array.Copy(data, offset, imageData, 0, imageData.Length);
        var patternData = new PsdImageData(imageData, imageMode);

        var pattern = new PatternResource
        {
            Version = version,
            ImageMode = imageMode,
            Height = height,
            Width = width
        };
        pattern.SetName(name);
        pattern.SetPatternId(patternId);
        pattern.PatternDataArrayList = patternData;
        return pattern;
    }

    #endregion
}
