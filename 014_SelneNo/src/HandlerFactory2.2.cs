internal sealed partial class HandlerFactory2
{
    /// <summary>
    /// Created lazily by GetInstance; the public constructor still allows separate instances.
    /// </summary>
    private static HandlerFactory2 instance;

    public HandlerFactory2()
    {
    }

    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call.
    /// </summary>
    public static HandlerFactory2 GetInstance()
    {
        if (instance == null)
        {
            instance = new HandlerFactory2();
        }

        return instance;
    }

    #region Handlers

    /// <summary>
    /// Pairs a root tag with a reader delegate bound to this instance; every call allocates a new
    /// holder.
    /// </summary>
    internal ReferenceHolder2 CreateRootHandler(RootTag tag)
    {
        switch (tag)
        {
            case RootTag.Signature:
                var signatureHandler = new ReferenceHolder2();
                signatureHandler.SetPrimary(tag);
                signatureHandler.SetSecondary(new ChunkReader2(ReadSignature));
                return signatureHandler;

            case RootTag.FileType:
                var fileTypeHandler = new ReferenceHolder2();
                fileTypeHandler.SetPrimary(tag);
                fileTypeHandler.SetSecondary(new ChunkReader2(ReadFileType));
                return fileTypeHandler;

            case RootTag.Header:
                var headerHandler = new ReferenceHolder2();
                headerHandler.SetPrimary(tag);
                headerHandler.SetSecondary(new ChunkReader2(ReadHeader));
                return headerHandler;

            // Unrecognised root tags yield null, so callers must check before invoking.
            default:
                return null;
        }
    }

    /// <summary>
    /// Builds holders for boxes nested in a header box. ReadHeader treats a null result as an
    /// unknown box rather than as an error.
    /// </summary>
    internal ContextHolder CreateChunkHandler(ChunkTag tag)
    {
        switch (tag)
        {
            case ChunkTag.ImageHeader:
                var imageHeaderHandler = new ContextHolder();
                imageHeaderHandler.SetSource(ChunkTag.ImageHeader);
                imageHeaderHandler.SetTarget(new ChunkReader2(ReadImageHeader));
                return imageHeaderHandler;

            case ChunkTag.ColorSpecification:
                var colorHandler = new ContextHolder();
                colorHandler.SetSource(ChunkTag.ColorSpecification);
                colorHandler.SetTarget(new ChunkReader2(ReadColorSpecification));
                return colorHandler;

            case ChunkTag.BitsPerComponent:
                var bitsHandler = new ContextHolder();
                bitsHandler.SetSource(ChunkTag.BitsPerComponent);
                bitsHandler.SetTarget(new ChunkReader2(ReadBitsPerComponent));
                return bitsHandler;

            case ChunkTag.Palette:
                var paletteHandler = new ContextHolder();
                paletteHandler.SetSource(ChunkTag.Palette);
                paletteHandler.SetTarget(new ChunkReader2(ReadPalette));
                return paletteHandler;

            case ChunkTag.ComponentMapping:
                var mappingHandler = new ContextHolder();
                mappingHandler.SetSource(ChunkTag.ComponentMapping);
                mappingHandler.SetTarget(new ChunkReader2(ReadComponentMapping));
                return mappingHandler;

            case ChunkTag.ChannelDefinition:
                var channelHandler = new ContextHolder();
                channelHandler.SetSource(ChunkTag.ChannelDefinition);
                channelHandler.SetTarget(new ChunkReader2(ReadChannelDefinition));
                return channelHandler;

            case ChunkTag.Resolution:
                var resolutionHandler = new ContextHolder();
                resolutionHandler.SetSource(ChunkTag.Resolution);
                resolutionHandler.SetTarget(new ChunkReader2(ReadResolution));
                return resolutionHandler;

            default:
                return null;
        }
    }

    /// <summary>
    /// Same pattern for boxes nested in a resolution box; ReadResolution treats null as unknown.
    /// </summary>
    internal ReferencePair CreateItemHandler(ItemTag tag)
    {
        switch (tag)
        {
            case ItemTag.CaptureResolution:
                var captureHandler = new ReferencePair();
                captureHandler.SetFirstRef(ItemTag.CaptureResolution);
                captureHandler.SetSecondRef(new ChunkReader2(ReadCaptureResolution));
                return captureHandler;

            case ItemTag.DisplayResolution:
                var displayHandler = new ReferencePair();
                displayHandler.SetFirstRef(ItemTag.DisplayResolution);
                displayHandler.SetSecondRef(new ChunkReader2(ReadDisplayResolution));
                return displayHandler;

            default:
                return null;
        }
    }

    #endregion

    #region Readers

    /// <summary>
    /// Consumes ten bytes from offset: four two-byte big-endian values (X numerator, X denominator,
    /// Y numerator, Y denominator), then one byte each for the X and Y exponents. The caller must
    /// make sure ten bytes are available.
    /// </summary>
    private static ResolutionRational ReadResolutionRational(byte[] buffer, uint offset)
    {
        var resolution = new ResolutionRational();
        uint value = 0;

        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 2);
        offset += 2;
        resolution.SetXNumerator((ushort)value);

        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 2);
        offset += 2;
        resolution.SetXDenominator((ushort)value);

        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 2);
        offset += 2;
        resolution.SetYNumerator((ushort)value);

        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 2);
        offset += 2;
        resolution.SetYDenominator((ushort)value);

        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 1);
        offset++;
        resolution.SetXExponent((byte)value);

        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 1);
        resolution.SetYExponent((byte)value);

        return resolution;
    }

    /// <summary>
    /// Ten content bytes are the amount ReadResolutionRational consumes. Shorter content fails the
    /// enclosing resolution box, and extra bytes are ignored.
    /// </summary>
    private bool ReadDisplayResolution(ImageMetadata2 metadata, byte[] buffer, uint offset, uint length)
    {
        if (length < 10)
            return false;

        ResolutionRational resolution = ReadResolutionRational(buffer, offset);
        metadata.SetVerticalResolutionSetting(resolution);
        return true;
    }

    private bool ReadCaptureResolution(ImageMetadata2 metadata, byte[] buffer, uint offset, uint length)
    {
        if (length < 10)
            return false;

        ResolutionRational resolution = ReadResolutionRational(buffer, offset);
        metadata.SetHorizontalResolutionSetting(resolution);
        return true;
    }

    /// <summary>
    /// Content holds one byte per entry, and GetAlphaMask() serves as the entry count. A count of
    /// 3, for example, needs exactly 3 bytes.
    /// </summary>
    private bool ReadBitsPerComponent(ImageMetadata2 metadata, byte[] buffer, uint offset, uint length)
    {
        if (length != metadata.GetAlphaMask())
            return false;

        for (int index = 0; index < metadata.GetAlphaMask(); index++)
        {
            // Entries missing from GetFrames() are created on demand before the byte is stored in
            // their first value.
            if (metadata.GetFrames()[index] == null)
            {
                metadata.GetFrames()[index] = new ChannelValues2();
            }

            uint bitDepth = (uint)metadata.GetFrames()[index].GetFirstValue();
            BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref bitDepth, 1);
            offset++;
            metadata.GetFrames()[index].SetFirstValue((int)bitDepth);
        }

        return true;
    }

    /// <summary>
    /// Parses a box header at offset: a four-byte big-endian size goes to the first index and a
    /// four-byte type to the second. headerLength reports whether the header used 8 or 16 bytes, so
    /// the caller can find the content. available is the number of bytes left in the enclosing
    /// data.
    /// </summary>
    private bool ReadBoxHeader(ChannelValues box, byte[] buffer, uint offset, ref uint headerLength, uint available)
    {
        uint value = 0;
        if (available < 8)
            return false;

        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 4);
        offset += 4;
        box.SetFirstIndex((int)value);
        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 4);
        offset += 4;
        box.SetSecondIndex((int)value);

        headerLength = 8;

        // A size of 1 means the real size follows as an eight-byte value. It is accepted only when
        // its upper four bytes are zero, and the lower four replace the size.
        if (box.GetFirstIndex() == 1)
        {
            uint highPart = 0;
            if (available < 16)
                return false;

            BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref highPart, 4);
            offset += 4;
            headerLength += 4;
            if (highPart != 0)
                return false;

            BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref value, 4);
            offset += 4;
            headerLength += 4;
            box.SetFirstIndex((int)value);
            // A size of 0 is rejected, whether it is given directly or in the eight-byte form.
            if (box.GetFirstIndex() == 0)
                return false;
        }
        else if (box.GetFirstIndex() == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Valid only as the first step: the RedMask progress bits must still be zero and the content
    /// must be exactly four bytes equal to the fixed value. Success sets bit 1 of RedMask.
    /// </summary>
    private bool ReadSignature(ImageMetadata2 metadata, byte[] buffer, uint offset, uint length)
    {
        uint signature = 0;
        if (metadata.GetRedMask() != 0)
            return false;

        if (length != 4)
            return false;

        BigEndianConverter3.ReadBigEndianUInt32(buffer, offset, ref signature, 4);
        if (signature != 0x0D0A870A)
            return false;

        metadata.SetRedMask(metadata.GetRedMask() | 1u);
        return true;
    }

    /// <summary>
    /// Walks the boxes inside a header box and dispatches each one to its chunk reader. It requires
    /// bit 2 of RedMask from an earlier step and sets bit 4 once every box has parsed. Any reader
    /// failure or inconsistent box size stops the walk with false.
    /// </summary>
    private bool ReadHeader(ImageMetadata2 metadata, byte[] buffer, uint offset, uint length)
    {
        uint headerLength = 0;
        var box = new ChannelValues();

        if ((metadata.GetRedMask() & 2u) != 2u)
            return false;

        // Reset here, then ORed with 0x7FFFFFFF for each box type that has no handler, which marks
        // that such a box was seen.
        metadata.SetColorsImportant(0);

        while (length > 0)
        {
            if (!ReadBoxHeader(box, buffer, offset, ref headerLength, length))
                return false;

            // The size is an int compared with a uint, so both widen to long. A size of 0x80000000
            // or more is read as negative and fails the header-length check below. A box larger
            // than the remaining bytes is rejected.
            if (box.GetFirstIndex() > length)
                return false;

            if (box.GetFirstIndex() < headerLength)
                return false;

            ContextHolder handler = CreateChunkHandler((ChunkTag)box.GetSecondIndex());
            // Example: 22 remaining bytes holding one box of size 22 with an 8-byte header pass 14
            // content bytes to the reader. Length then drops to 0 and the loop ends.
            uint contentLength = (uint)box.GetFirstIndex() - headerLength;
            offset += headerLength;

            if (handler != null)
            {
                if (!handler.GetTarget().Invoke(metadata, buffer, offset, contentLength))
                    return false;
            }
            else
            {
                metadata.SetColorsImportant(metadata.GetColorsImportant() | 0x7FFFFFFF);
            }

            // The content is skipped whether or not it was read, so offset always lands on the
            // next box header.
            offset += contentLength;
            length -= (uint)box.GetFirstIndex();
        }

        metadata.SetRedMask(metadata.GetRedMask() | 4u);
        return true;
    }

    /// <summary>
    /// Same walk as ReadHeader, but for items of a resolution box through CreateItemHandler. It
    /// also needs bit 2 and sets bit 4 of RedMask on success.
    /// </summary>
    private bool ReadResolution(ImageMetadata2 metadata, byte[] buffer, uint offset, uint length)
    {
        uint headerLength = 0;
        var box = new ChannelValues();

        if ((metadata.GetRedMask() & 2u) != 2u)
            return false;

        metadata.SetColorsImportant(0);
        // Set before any item is read, so it stays true even when a nested item fails.
        metadata.SetHasResolution(true);

        while (length > 0)
        {
            if (!ReadBoxHeader(box, buffer, offset, ref headerLength, length))
                return false;

            if (box.GetFirstIndex() > length)
                return false;

            if (box.GetFirstIndex() < headerLength)
                return false;

            ReferencePair handler = CreateItemHandler((ItemTag)box.GetSecondIndex());
            uint contentLength = (uint)box.GetFirstIndex() - headerLength;
            offset += headerLength;

            if (handler != null)
            {
                if (!handler.GetSecondRef().Invoke(metadata, buffer, offset, contentLength))
                    return false;
            }
            else
            {
                metadata.SetColorsImportant(metadata.GetColorsImportant() | 0x7FFFFFFF);
            }

            offset += contentLength;
            length -= (uint)box.GetFirstIndex();
        }

        metadata.SetRedMask(metadata.GetRedMask() | 4u);
        return true;
    }

    #endregion
}
