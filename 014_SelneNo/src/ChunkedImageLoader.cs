/*
 * Recognises and parses a big-endian block made of header fields followed by a run of layer
 * records. CanLoad reads eight bytes and tests them against fixed values. Load then seeks past the
 * first four bytes and reads the block through ReadRecord, which calls ReadChannel for each
 * channel, the mask and a trailing channel. Every field goes through BigEndianConverter over bytes
 * from PsdStrings.ReadBytes, so the read order in these methods must match the stream layout byte
 * for byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo;
using SelneNo.FileFormats.Psd;

/// <summary>
/// Defines <see cref="ChunkedImageLoader" />
/// </summary>
internal sealed class ChunkedImageLoader : ImageLoaderBase
{
    /// <summary>
    /// The CanLoad
    /// </summary>
    /// <param name="streamContainer">The streamContainer<see cref="StreamContainer"/></param>
    /// <param name="resourceLength">The resourceLength<see cref="int"/></param>
    /// <returns>The <see cref="bool"/></returns>
    public bool CanLoad(StreamContainer streamContainer, int resourceLength)
    {
        bool result = false;
        byte[] header = new byte[8];
        // A short read leaves result false, so a stream under eight bytes is rejected without an
        // exception.
        if (streamContainer.Read(header) == 8)
        {
            int firstUIntValue = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int secondUIntValue = BigEndianConverter.ReadBigEndianInt32(header, 4);
            // The first value must equal one fixed constant and the second must equal either of
            // two others; anything else yields false.
            result = firstUIntValue == 0x3842494D && (0x46456964 == secondUIntValue || 0x46586964 == secondUIntValue);
        }

        return result;
    }
    /// <summary>
    /// The Load
    /// </summary>
    /// <param name="streamContainer">The streamContainer<see cref="StreamContainer"/></param>
    /// <param name="resourceLength">The resourceLength<see cref="int"/></param>
    /// <returns>The <see cref="ImageHeaderBase"/></returns>
    public ImageHeaderBase Load(StreamContainer streamContainer, int resourceLength)
    {
        // Position 4 skips the first value CanLoad checked, so format receives the second value,
        // the one that may take either of two forms.
        streamContainer.Seek(4, SeekOrigin.Begin);
        int format = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        int resourceSize = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        // The loop bound is this position plus resourceSize, so the size counts from just after
        // the size field and covers the version field read next.
        long positionBeforeRead = streamContainer.Position;
        int version = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        List<LayerRecord3> records = new List<LayerRecord3>();
        while (streamContainer.Position < resourceSize + positionBeforeRead)
        {
            LayerRecord3 record = ReadRecord(streamContainer);
            records.Add(record);
            // each record is padded to a multiple of 4 bytes
            int result = record.GetRecordSize() % 4;
            // Example: a record size of 13 leaves remainder 1 and 3 padding bytes, while a size of
            // 16 needs none.
            int padding = result == 0 ? 0 : (4 - result);
            streamContainer.Seek(streamContainer.Position + padding, SeekOrigin.Begin);
        }

        return new NestedRecordBlock(format, version, records.ToArray());
    }
    /// <summary>
    /// The ReadRecord
    /// </summary>
    /// <param name="streamContainer">The streamContainer<see cref="StreamContainer"/></param>
    /// <returns>The <see cref="LayerRecord3"/></returns>
    private static LayerRecord3 ReadRecord(StreamContainer streamContainer)
    {
        // The leading eight-byte value and the single byte after the identifier are read only to
        // advance the stream, and neither is stored in the record.
        BigEndianConverter.ReadBigEndianInt64(PsdStrings.ReadBytes(streamContainer, 8), 0);
        string identifier = PsdStrings.ReadPascalString(streamContainer);
        _ = PsdStrings.ReadBytes(streamContainer, 1)[0];
        BigEndianConverter.ReadBigEndianInt64(PsdStrings.ReadBytes(streamContainer, 8), 0);
        int top = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        int left = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        int bottom = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        int right = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        // Edges arrive as top, left, bottom, right; for example top 10, left 20, bottom 110 and
        // right 70 become a rectangle at (20, 10) with width 50 and height 100.
        Rectangle bounds = new Rectangle(left, top, right - left, bottom - top);
        int depth = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        int maxChannels = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        List<PsdChannelData> channels = new List<PsdChannelData>();
        // Each channel is preceded by a four-byte flag, and reading continues while that flag is
        // 1; channels receive ids 0, 1, 2 in the order read.
        bool hasChannel = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0) == 1;
        while (hasChannel)
        {
            PsdChannelData channel = ReadChannel(streamContainer, (short)channels.Count);
            channels.Add(channel);
            hasChannel = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0) == 1;
        }

        // Each unused channel slot still takes four bytes, so with maxChannels 4 and 3 channels
        // read, 4 bytes are skipped.
        int skippedLength = maxChannels * 4 - channels.Count * 4;
        PsdStrings.ReadBytes(streamContainer, skippedLength);
        PsdChannelData mask = null;
        bool hasMask = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0) == 1;
        if (hasMask)
        {
            mask = ReadChannel(streamContainer, 0);
        }

        _ = PsdStrings.ReadBytes(streamContainer, 1)[0];
        top = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        left = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        bottom = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        right = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        Rectangle extraBounds = new Rectangle(left, top, right - left, bottom - top);
        // Unlike the mask, this trailing channel has no flag and is always read, with id 0.
        PsdChannelData extraChannel = ReadChannel(streamContainer, 0);
        return new LayerRecord3(identifier, bounds, depth, maxChannels, channels.ToArray(), mask, extraBounds, extraChannel);
    }
    /// <summary>
    /// The ReadChannel
    /// </summary>
    /// <param name="streamContainer">The streamContainer<see cref="StreamContainer"/></param>
    /// <param name="channelId">The channelId<see cref="short"/></param>
    /// <returns>The <see cref="PsdChannelData"/></returns>
    private static PsdChannelData ReadChannel(StreamContainer streamContainer, short channelId)
    {
        // The eight-byte size covers the two-byte compression field as well as the data that
        // follows it.
        long channelDataSize = BigEndianConverter.ReadBigEndianInt64(PsdStrings.ReadBytes(streamContainer, 8), 0);
        CompressionMethod compression = (CompressionMethod)BigEndianConverter.ReadBigEndianInt16(PsdStrings.ReadBytes(streamContainer, 2), 0);
        long remaining = streamContainer.Length - streamContainer.Position;
        // A size under 2 cannot hold the compression field, a size above int.MaxValue cannot fit
        // the int passed to SetLength, and data longer than what is left in the stream would run
        // past its end.
        if (channelDataSize < 2 || channelDataSize > int.MaxValue || channelDataSize - 2 > remaining)
        {
            throw new InvalidOperationException("Invalid channel data size.");
        }

        // Example: a size of 102 reads 100 data bytes, while SetLength below keeps the full 102.
        byte[] channelData = PsdStrings.ReadBytes(streamContainer, channelDataSize - 2);
        PsdChannelData channel = new PsdChannelData();
        channel.SetChannelId(channelId);
        channel.SetLength((int)channelDataSize);
        channel.SetCompression(compression);
        channel.SetCompressedData(channelData);
        return channel;
    }
}
