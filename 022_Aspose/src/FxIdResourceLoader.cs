/*
 * Recognises and parses a layer resource that holds filter-effect mask records. CanLoad checks an
 * eight-byte header for the expected signature and key. Load then reads its header fields from
 * absolute stream positions and calls LoadMaskData repeatedly until the declared length is
 * consumed, aligning each record to four bytes. LoadMaskData reads one record's name, compression
 * code, bounds, depth and channel slots, and passes each channel payload to LoadMaskDataChannel,
 * which checks the payload size and hands the bytes to ChannelInformation. All multi-byte integers
 * are big-endian.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.CoreExceptions.ImageFormats;
using System.Collections.Generic;

/// <summary>
/// Loader for the 'FXid' resource.
/// </summary>
internal sealed class FxIdResourceLoader : ILayerResourceLoader
{
    public FxIdResourceLoader()
    {
    }

    /// <summary>
    /// Determines whether this instance can load the specified stream.
    /// </summary>
    /// <param name="streamContainer">The stream.</param>
    /// <param name="length">The length.</param>
    /// <returns>
    /// 	<c>true</c> if this instance can load the specified stream; otherwise, <c>false</c>.
    /// </returns>
    public bool CanLoad(StreamContainer streamContainer, int length)
    {
        // Consumes up to eight bytes; a short read gives false without comparing anything.
        bool result = false;
        byte[] bytes = new byte[8];
        if (streamContainer.Read(bytes) == 8)
        {
            int signature = BigEndianConverter.ReadInt32(bytes, 0);
            int key = BigEndianConverter.ReadInt32(bytes, 4);
            // '8BIM' signature, 'FXId' or 'FXid' key
            result = signature == 943868237 && (key == 1178954084 || key == 1180199268);
        }
        return result;
    }

    /// <summary>
    /// Loads resource data from the specified stream.
    /// </summary>
    /// <param name="streamContainer">Stream containing resource block.</param>
    /// <param name="length">The length of resource.</param>
    /// <returns>
    /// The loaded resource.
    /// </returns>
    public LayerResource Load(StreamContainer streamContainer, int length)
    {
        // Seeking from the beginning resets the position regardless of what CanLoad consumed; the
        // next three ints come from positions 4, 8 and 12.
        streamContainer.Seek(4, SeekOrigin.Begin);
        byte[] bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        int fxidConterLayerId = BigEndianConverter.ReadInt32(bytes, 0);
        bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        int resourceLength = BigEndianConverter.ReadInt32(bytes, 0);
        // start is taken before objectId is read, so the four object-id bytes count toward
        // resourceLength; with start 12 and resourceLength 60 the record loop stops at position
        // 72.
        long start = streamContainer.Position;
        bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        int objectId = BigEndianConverter.ReadInt32(bytes, 0);

        List<FilterEffectMaskData> maskData = new List<FilterEffectMaskData>();
        while (streamContainer.Position < resourceLength + start)
        {
            FilterEffectMaskData filterItem = LoadMaskData(streamContainer);
            maskData.Add(filterItem);
            // Records are padded to a multiple of four using the record's Length: Length 37 leaves
            // remainder 1 and skips 3 bytes, while Length 40 skips none.
            long padding = filterItem.Length % 4;
            padding = padding > 0 ? (4 - padding) : 0;

            streamContainer.Seek(streamContainer.Position + padding, SeekOrigin.Begin);
        }

        var resource = new FXidResource(fxidConterLayerId, objectId, maskData.ToArray());

        return resource;
    }

    private static FilterEffectMaskData LoadMaskData(StreamContainer streamContainer)
    {
        // Both eight-byte size fields in a record are read and discarded; parsing is driven by the
        // fields that follow them.
        byte[] dataSize = PsdStringIO.ReadBytes(streamContainer, 8);
        BigEndianConverter.ReadInt64(dataSize, 0);
        byte[] bytes;

        var compName = PsdStringIO.ReadPascalString(streamContainer);
        bytes = PsdStringIO.ReadBytes(streamContainer, 1);
        int compCode = bytes[0];
        dataSize = PsdStringIO.ReadBytes(streamContainer, 8);
        BigEndianConverter.ReadInt64(dataSize, 0);
        bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        // Bounds are stored as top, left, bottom, right and become width right - left and height
        // bottom - top, so 10, 20, 110, 220 gives 200 by 100.
        int top = BigEndianConverter.ReadInt32(bytes, 0);
        bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        int left = BigEndianConverter.ReadInt32(bytes, 0);
        bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        int bottom = BigEndianConverter.ReadInt32(bytes, 0);
        bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        int right = BigEndianConverter.ReadInt32(bytes, 0);

        var rect = new Rectangle(left, top, right - left, bottom - top);
        bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        int depth = BigEndianConverter.ReadInt32(bytes, 0);

        bytes = PsdStringIO.ReadBytes(streamContainer, 4);
        int maxChannels = BigEndianConverter.ReadInt32(bytes, 0);
        int width = right - left;
        int height = bottom - top;

        var channels = new List<ChannelInformation>();

        // Each channel is preceded by a four-byte flag: 1 means another channel follows, and any
        // other value ends the list. Channel ids are assigned 0, 1, 2 in reading order.
        bool hasNextChannel = BigEndianConverter.ReadInt32(PsdStringIO.ReadBytes(streamContainer, 4), 0) == 1;
        while (hasNextChannel)
        {
            var channel = LoadMaskDataChannel(streamContainer, (short)channels.Count, width, height, depth, compCode);
            channels.Add(channel);

            hasNextChannel = BigEndianConverter.ReadInt32(PsdStringIO.ReadBytes(streamContainer, 4), 0) == 1;
        }

        //Skipping the slots of absent channels
        int maxLoadedChannels = maxChannels * 4;
        // Each declared slot takes four bytes, so maxChannels 5 with 3 loaded channels skips 20 -
        // 12 = 8 bytes.
        int emptyChannels = maxLoadedChannels - channels.Count * 4;
        PsdStringIO.ReadBytes(streamContainer, emptyChannels);

        ChannelInformation userMask = null;
        // The user mask, like the real mask below, is decoded with channel id 0 and the first
        // rectangle's width and height.
        bool hasUserMask = BigEndianConverter.ReadInt32(PsdStringIO.ReadBytes(streamContainer, 4), 0) == 1;
        if (hasUserMask)
        {
            userMask = LoadMaskDataChannel(streamContainer, 0, width, height, depth, compCode);
        }

        // When this one-byte flag is not 1, one further byte is read and discarded, and realRect
        // stays Empty with no real mask.
        bool hasMask = PsdStringIO.ReadBytes(streamContainer, 1)[0] == 1;
        var realRect = Rectangle.Empty;
        ChannelInformation realUserMask = null;
        if (hasMask)
        {
            bytes = PsdStringIO.ReadBytes(streamContainer, 4);
            top = BigEndianConverter.ReadInt32(bytes, 0);
            bytes = PsdStringIO.ReadBytes(streamContainer, 4);
            left = BigEndianConverter.ReadInt32(bytes, 0);
            bytes = PsdStringIO.ReadBytes(streamContainer, 4);
            bottom = BigEndianConverter.ReadInt32(bytes, 0);
            bytes = PsdStringIO.ReadBytes(streamContainer, 4);
            right = BigEndianConverter.ReadInt32(bytes, 0);

            realRect = new Rectangle(left, top, right - left, bottom - top);
            realUserMask = LoadMaskDataChannel(streamContainer, 0, width, height, depth, compCode);
        }
        else
        {
            var realInfo = PsdStringIO.ReadBytes(streamContainer, 1)[0];
        }

        var item = new FilterEffectMaskData(compName, rect, depth, maxChannels, channels.ToArray(), userMask, realRect, realUserMask);

        return item;
    }

    /// <summary>
    /// Loads the mask data channel.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="channelId">The channel id.</param>
    /// <param name="maskWidth">Width of the mask.</param>
    /// <param name="maskHeight">Height of the mask.</param>
    /// <param name="depth">The depth.</param>
    /// <param name="version">The version.</param>
    /// <returns>Information about loaded channel.</returns>
    private static ChannelInformation LoadMaskDataChannel(StreamContainer streamContainer, short channelId, int maskWidth, int maskHeight, int depth, int version)
    {
        //First 8 bytes - size
        //Next 2 bytes - compression method
        //Rest - data

        long size = BigEndianConverter.ReadInt64(PsdStringIO.ReadBytes(streamContainer, 8), 0);
        // size also counts the two-byte compression field, so it must be at least 2 and fit in the
        // bytes left; size 10 leaves 8 data bytes.
        if (size < 2 || size > streamContainer.Length - streamContainer.Position)
            throw new PsdImageException(StringTable.DecodeString(2109657961));

        CompressionMethod compMethod = (CompressionMethod)BigEndianConverter.ReadInt16(PsdStringIO.ReadBytes(streamContainer, 2), 0);
        var compBytes = new ChunkedByteArray(PsdStringIO.ReadBytes(streamContainer, size - 2));

        // RLE channels always get 2 here; every other method passes through the record's
        // compression code, which arrives as version.
        int versionComp = compMethod == CompressionMethod.RLE ? 2 : version;

        var channel = new ChannelInformation(compMethod, depth, versionComp);
        channel.ChannelID = channelId;
        channel.amja(compBytes, maskWidth, maskHeight);

        return channel;
    }
}
