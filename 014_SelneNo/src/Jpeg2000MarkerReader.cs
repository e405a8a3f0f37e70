/*
 * Parses JPEG 2000 codestream marker segments into decoder state held by a
 * CodestreamDecodingContext. CreateMarkerHandler maps each marker value to a RenderState4 that
 * pairs the marker with a mask of decoder states where it is accepted and a ReadBlockHandler that
 * parses its payload. ScanToFirstTilePart uses those masks to accept or reject the next marker it
 * finds. Most segment readers write into the current tile's CodingParameters when Decoder.State is
 * 16, and into Decoder.DefaultTileComponent otherwise. ReadImageAndTileSize allocates the per-tile
 * and per-component arrays that the other readers index, so it has to run before them.
 */
using System;

using SelneNo.FileFormats.Jpeg2000;

internal sealed partial class Jpeg2000MarkerReader
{
    /// <summary>
    /// Shared reader returned by GetInstance; it is created on the first call.
    /// </summary>
    private static Jpeg2000MarkerReader instance;

    /// <summary>
    /// Returns the shared reader, creating it on the first call and returning the same object on
    /// every later call.
    /// </summary>
    public static Jpeg2000MarkerReader GetInstance()
    {
        if (instance == null)
        {
            instance = new Jpeg2000MarkerReader();
        }
        return instance;
    }

    /// <summary>
    /// Builds a fresh RenderState4 on each call: Primary is the recognized marker, Secondary is the
    /// bit mask of decoder states in which the marker is accepted, and Tertiary is the payload
    /// parser, which may be null. ScanToFirstTilePart tests the mask against context.Decoder.State.
    /// </summary>
    public RenderState4 CreateMarkerHandler(Jpeg2000Marker marker)
    {
        switch (marker)
        {
            case Jpeg2000Marker.Cod:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadCodingStyleDefault));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Cod);
                    return handler;
                }

            case Jpeg2000Marker.Coc:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadCodingStyleComponent));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Coc);
                    return handler;
                }

            case Jpeg2000Marker.Rgn:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadRegionOfInterest));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Rgn);
                    return handler;
                }

            case Jpeg2000Marker.Qcd:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadQuantizationDefault));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Qcd);
                    return handler;
                }

            case Jpeg2000Marker.Qcc:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadQuantizationComponent));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Qcc);
                    return handler;
                }

            case Jpeg2000Marker.Poc:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadProgressionOrderChange));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Poc);
                    return handler;
                }

            case Jpeg2000Marker.Siz:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadImageAndTileSize));
                    // Accepted only in the MainHeaderSiz state, so this segment is allowed only
                    // where that state bit is set in Decoder.State.
                    handler.SetSecondary(SecondaryState.MainHeaderSiz);
                    handler.SetPrimary(Jpeg2000Marker.Siz);
                    return handler;
                }

            case Jpeg2000Marker.Tlm:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadTileLengths));
                    handler.SetSecondary(SecondaryState.MainHeader);
                    handler.SetPrimary(Jpeg2000Marker.Tlm);
                    return handler;
                }

            case Jpeg2000Marker.Plm:
                {
                    RenderState4 handler = new RenderState4();
                    // Checks only that the payload has at least one byte. It stores nothing and
                    // does no further parsing.
                    handler.SetTertiary(new ReadBlockHandler(delegate (CodestreamDecodingContext context, byte[] data, int offset, int length)
                    {
                        this.ValidateArguments(context, data);
                        if (length < 1)
                        {
                            return false;
                        }
                        return true;
                    }));
                    handler.SetSecondary(SecondaryState.MainHeader);
                    handler.SetPrimary(Jpeg2000Marker.Plm);
                    return handler;
                }

            case Jpeg2000Marker.Plt:
                {
                    RenderState4 handler = new RenderState4();
                    // Skips the first payload byte, then walks the rest as 7-bit groups. A byte
                    // with the high bit set shifts the accumulator left so the next group can be
                    // added. A byte without it clears the accumulator. The handler returns true
                    // only when the accumulator is zero at the end, which a final byte with a
                    // clear high bit always guarantees.
                    handler.SetTertiary(new ReadBlockHandler(delegate (CodestreamDecodingContext context, byte[] data, int offset, int length)
                    {
                        this.ValidateArguments(context, data);
                        if (length < 1)
                        {
                            return false;
                        }
                        uint position = (uint)offset;
                        uint index = 0U;
                        uint packetLength = 0U;
                        BinaryReadHelpers.ReadUInt32(data, position, ref index, 1U);
                        position += 1U;
                        length--;
                        uint counter = 0U;
                        uint value = 0U;
                        while ((long)((ulong)counter) < (long)((ulong)length))
                        {
                            BinaryReadHelpers.ReadUInt32(data, position, ref value, 1U);
                            position += 1U;
                            packetLength |= (value & 127U);
                            if ((value & 128U) > 0U)
                            {
                                packetLength <<= 7;
                            }
                            else
                            {
                                packetLength = 0U;
                            }
                            counter += 1U;
                        }
                        return packetLength == 0U;
                    }));
                    handler.SetSecondary(SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Plt);
                    return handler;
                }

            case Jpeg2000Marker.Ppm:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadPackedHeadersMain));
                    handler.SetSecondary(SecondaryState.MainHeader);
                    handler.SetPrimary(Jpeg2000Marker.Ppm);
                    return handler;
                }

            case Jpeg2000Marker.Ppt:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadPackedHeadersTile));
                    handler.SetSecondary(SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Ppt);
                    return handler;
                }

            case Jpeg2000Marker.Crg:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadComponentRegistration));
                    handler.SetSecondary(SecondaryState.MainHeader);
                    handler.SetPrimary(Jpeg2000Marker.Crg);
                    return handler;
                }

            case Jpeg2000Marker.Com:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadComment));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Com);
                    return handler;
                }

            case Jpeg2000Marker.Sot:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadStartOfTile));
                    // Also accepted in TilePartHeaderSot, which is a separate state bit from
                    // TilePartHeader.
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeaderSot);
                    handler.SetPrimary(Jpeg2000Marker.Sot);
                    return handler;
                }

            case Jpeg2000Marker.Sop:
                {
                    RenderState4 handler = new RenderState4();
                    // Gets no parser and the None mask, so the state check in ScanToFirstTilePart
                    // rejects this marker in every state.
                    handler.SetTertiary(null);
                    handler.SetSecondary(SecondaryState.None);
                    handler.SetPrimary(Jpeg2000Marker.Sop);
                    return handler;
                }

            case Jpeg2000Marker.Mct:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadMultiComponentTransform));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Mct);
                    return handler;
                }

            case Jpeg2000Marker.Cbd:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadComponentBitDepth));
                    handler.SetSecondary(SecondaryState.MainHeader);
                    handler.SetPrimary(Jpeg2000Marker.Cbd);
                    return handler;
                }

            case Jpeg2000Marker.Mcc:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadMultiComponentCollection));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Mcc);
                    return handler;
                }

            case Jpeg2000Marker.Mco:
                {
                    RenderState4 handler = new RenderState4();
                    handler.SetTertiary(new ReadBlockHandler(this.ReadComponentOrdering));
                    handler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
                    handler.SetPrimary(Jpeg2000Marker.Mco);
                    return handler;
                }

            default:
                break;
        }
        // Any unrecognized marker falls through to here. It becomes Unknown with no parser and is
        // accepted in both header states, so the scan can step past it.
        RenderState4 defaultHandler = new RenderState4();
        defaultHandler.SetTertiary((ReadBlockHandler)null);
        defaultHandler.SetSecondary(SecondaryState.MainHeader | SecondaryState.TilePartHeader);
        defaultHandler.SetPrimary(Jpeg2000Marker.Unknown);
        return defaultHandler;
    }

    /// <summary>
    /// Reads two bytes at a time until it finds a recognized marker. Values below 65280 (0xFF00)
    /// are skipped. A marker whose mask does not match the current Decoder.State ends the scan with
    /// false. The first recognized marker stops the scan, and its id is returned through markerId.
    /// A recognized marker other than Sot is first recorded in the code-stream index at its
    /// position minus markerSize.
    /// </summary>
    public bool ScanToFirstTilePart(CodestreamDecodingContext context, BufferedStreamReader reader, ref uint markerId)
    {
        // Starts at 2 and grows by 2 for each Unknown marker passed over. It is the size passed to
        // AddMarkerToIndex and is subtracted from the reader position to get the recorded start.
        uint markerSize = 2u;
        uint markerValue = 0u;
        RenderState4 handler;
        BinaryReadHelpers.CheckStreamArgs(context, reader);
        for (; ; )
        {
            byte[] buffer = new byte[2];
            uint bytesRead = 0u;
            // A short read means end of stream, so the scan ends without a marker.
            if (BinaryReadHelpers.ReadStreamBytes(reader, buffer, ref bytesRead, 2u) != 2u)
            {
                return false;
            }
            BinaryReadHelpers.ReadUInt32(buffer, 0u, ref markerValue, 2u);
            if (markerValue < 65280u)
            {
                continue;
            }
            handler = this.CreateMarkerHandler((Jpeg2000Marker)markerValue);
            // Mask check example: if Decoder.State is 2 and the handler's Secondary has no bit 2,
            // the AND is zero and the scan fails.
            if ((context.Decoder.State & (uint)handler.GetSecondary()) == 0u)
            {
                return false;
            }
            if (handler.GetPrimary() != Jpeg2000Marker.Unknown)
            {
                // Sot breaks out without being indexed. Every other recognized marker breaks only
                // if AddMarkerToIndex succeeds, and otherwise the scan fails.
                if (handler.GetPrimary() == Jpeg2000Marker.Sot || this.AddMarkerToIndex(context.CodeStreamIndex, 0u, reader.GetPosition() - (long)((ulong)markerSize), markerSize))
                {
                    break;
                }
                return false;
            }
            markerSize += 2u;
        }
        markerId = (uint)handler.GetPrimary();
        return true;
    }

    /// <summary>
    /// Requires the first two bytes of the stream to equal 65359 (0xFF4F). If they do, it sets
    /// Decoder.State to 2, records the main header start two bytes before the current position, and
    /// indexes that two-byte marker.
    /// </summary>
    public bool ReadStartOfCodestream(CodestreamDecodingContext context, BufferedStreamReader reader)
    {
        byte[] buffer = new byte[2];
        uint markerValue = 0u;
        uint bytesRead = 0u;
        if (BinaryReadHelpers.ReadStreamBytes(reader, buffer, ref bytesRead, 2u) != 2u)
        {
            return false;
        }
        BinaryReadHelpers.ReadUInt32(buffer, 0u, ref markerValue, 2u);
        if (markerValue != 65359u)
        {
            return false;
        }
        context.Decoder.State = 2u;
        context.CodeStreamIndex.MainHeadStart = reader.GetPosition() - 2L;
        return this.AddMarkerToIndex(context.CodeStreamIndex, 65359u, context.CodeStreamIndex.MainHeadStart, 2u);
    }

    /// <summary>
    /// Fills componentParams.StepSizes from count encoded entries starting at position. Style 0
    /// uses one byte per entry, with Exponent = byte &gt;&gt; 3 and Mantissa 0. Any other style
    /// uses two bytes per entry, with Exponent in the top bits (&gt;&gt; 11) and Mantissa in the
    /// low 11 bits. Only entries below index 97 are stored, but every entry's bytes are charged to
    /// remaining. The value parameter is only scratch space for reads.
    /// </summary>
    private static void ReadStepSizes(byte[] data, ref int remaining, CodingParameters2 componentParams, uint count, uint position, uint value)
    {
        FloatComponents[] stepSizes = componentParams.StepSizes;
        if (componentParams.QuantizationStyle == 0u)
        {
            for (uint i = 0u; i < count; i += 1u)
            {
                BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
                position += 1u;
                if (i < 97u)
                {
                    stepSizes[(int)i].Exponent = (int)(value >> 3);
                    stepSizes[(int)i].Mantissa = 0;
                }
            }
            remaining -= (int)count;
        }
        else
        {
            for (uint i = 0u; i < count; i += 1u)
            {
                BinaryReadHelpers.ReadUInt32(data, position, ref value, 2u);
                position += 2u;
                if (i < 97u)
                {
                    stepSizes[(int)i].Exponent = (int)(value >> 11);
                    stepSizes[(int)i].Mantissa = (int)(value & 2047u);
                }
            }
            remaining -= 2 * (int)count;
        }
        // For style 1 a single entry is read. Entries 1..96 are then derived from entry 0: the
        // exponent drops by one every three entries and is floored at 0, and the mantissa is
        // copied. For example, if entry 0 has exponent 10, entries 1-3 get 10, entries 4-6 get 9,
        // and entry 31 onward gets 0.
        if (componentParams.QuantizationStyle == 1u)
        {
            for (uint i = 1u; i < 97u; i += 1u)
            {
                // Entries above index 0 are created here, because ReadQuantizationValues allocates
                // only as many entries as were read.
                if (stepSizes[(int)i] == null)
                {
                    stepSizes[(int)i] = new FloatComponents();
                }
                stepSizes[(int)i].Exponent = ((stepSizes[0].Exponent - (int)((i - 1u) / 3u) > 0) ? (stepSizes[0].Exponent - (int)((i - 1u) / 3u)) : 0);
                stepSizes[(int)i].Mantissa = stepSizes[0].Mantissa;
            }
        }
    }

    /// <summary>
    /// Parses one component-collection record into MccRecords[recordIndex] and advances position
    /// and remaining. It returns false when the record parsed fully. It returns true to stop, and
    /// unsupported says why: true means the content is a form this reader does not handle, and
    /// false means the data ran short or a referenced MCT record was not found.
    /// </summary>
    private static bool ReadMccComponentRecord(byte[] data, ref int remaining, CodingParameters parameters, uint recordIndex, ref uint position, ref uint value, ref uint header, out bool unsupported)
    {
        unsupported = false;
        if (remaining < 3)
        {
            unsupported = false;
            return true;
        }
        BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
        position += 1u;
        // The first byte must be 1. Any other value stops with unsupported set.
        if (value != 1u)
        {
            unsupported = true;
            return true;
        }
        BinaryReadHelpers.ReadUInt32(data, position, ref header, 2u);
        position += 2u;
        remaining -= 3;
        // In the 2-byte header, the top bit selects 1- or 2-byte component indices and the low 15
        // bits give the component count. For example, 0x8003 gives 2-byte indices for 3
        // components.
        uint indexSize = 1u + (header >> 15);
        parameters.MccRecords[(int)recordIndex].NumberComponents = (long)((ulong)(header & 32767u));
        // The input indices must fit in the payload, plus the 2-byte output header that follows
        // them. That is why 2 is added here and subtracted with them below.
        if ((long)remaining < (long)((ulong)indexSize) * parameters.MccRecords[(int)recordIndex].NumberComponents + 2L)
        {
            unsupported = false;
            return true;
        }
        remaining -= (int)((long)((ulong)indexSize) * parameters.MccRecords[(int)recordIndex].NumberComponents + 2L);
        for (uint i = 0u; i < parameters.MccRecords[(int)recordIndex].NumberComponents; i += 1u)
        {
            BinaryReadHelpers.ReadUInt32(data, position, ref value, indexSize);
            position += indexSize;
            // Input indices must be exactly 0, 1, 2, ... in order. Any other mapping is treated as
            // unsupported.
            if (value != i)
            {
                unsupported = true;
                return true;
            }
        }
        BinaryReadHelpers.ReadUInt32(data, position, ref header, 2u);
        position += 2u;
        indexSize = 1u + (header >> 15);
        header &= 32767u;
        // The output component count must equal the input count.
        if ((long)header != parameters.MccRecords[(int)recordIndex].NumberComponents)
        {
            unsupported = true;
            return true;
        }
        // The output indices must fit, plus the 3-byte trailer read after them.
        if ((long)remaining < (long)((ulong)indexSize) * parameters.MccRecords[(int)recordIndex].NumberComponents + 3L)
        {
            unsupported = false;
            return true;
        }
        remaining -= (int)((long)((ulong)indexSize) * parameters.MccRecords[(int)recordIndex].NumberComponents + 3L);
        for (uint i = 0u; i < parameters.MccRecords[(int)recordIndex].NumberComponents; i += 1u)
        {
            BinaryReadHelpers.ReadUInt32(data, position, ref value, indexSize);
            position += indexSize;
            if (value != i)
            {
                unsupported = true;
                return true;
            }
        }
        BinaryReadHelpers.ReadUInt32(data, position, ref value, 3u);
        position += 3u;
        // In the 3-byte trailer, bit 16 clear marks the record as irreversible. The low byte names
        // a decorrelation MCT record and bits 8-15 name an offset MCT record. Zero means none, and
        // both array references are cleared first.
        parameters.MccRecords[(int)recordIndex].IsIrreversible = ((value >> 16 & 1u) == 0u);
        parameters.MccRecords[(int)recordIndex].DecorellationArray = null;
        parameters.MccRecords[(int)recordIndex].OffsetArray = null;
        uint recordId = value & 255u;
        if (recordId != 0u)
        {
            ArrayInfo[] mctRecords = parameters.MctRecords;
            // Looks the id up by ArrayInfo.Index among the first MctRecordsNumber records. The
            // first match wins.
            for (uint i = 0u; i < parameters.MctRecordsNumber; i += 1u)
            {
                if (mctRecords[(int)i].Index == recordId)
                {
                    parameters.MccRecords[(int)recordIndex].DecorellationArray = new ArrayInfo[] { mctRecords[(int)i] };
                    break;
                }
            }
            if (parameters.MccRecords[(int)recordIndex].DecorellationArray == null)
            {
                unsupported = false;
                return true;
            }
        }
        recordId = (value >> 8 & 255u);
        if (recordId != 0u)
        {
            ArrayInfo[] mctRecords2 = parameters.MctRecords;
            for (uint i = 0u; i < parameters.MctRecordsNumber; i += 1u)
            {
                if (mctRecords2[(int)i].Index == recordId)
                {
                    parameters.MccRecords[(int)recordIndex].OffsetArray = new ArrayInfo[] { mctRecords2[(int)i] };
                    break;
                }
            }
            if (parameters.MccRecords[(int)recordIndex].OffsetArray == null)
            {
                unsupported = false;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads an ordering segment: a 1-byte stage count followed by one 1-byte MCT index per stage.
    /// It resets every component's LevelShift to 0 and clears the decoding matrix, then applies
    /// each stage through TileGeometryHelper.AddMultiComponentTransform.
    /// </summary>
    private bool ReadComponentOrdering(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        Jpeg2000Tile privateImage = context.PrivateImage;
        CodingParameters tileParameters = (context.Decoder.State == 16u) ? context.CodingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent;
        if (length < 1)
        {
            return false;
        }
        uint position = (uint)offset;
        uint stageCount = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref stageCount, 1u);
        position += 1u;
        // More than one stage is accepted but left unparsed: the method returns true before
        // changing any state.
        if (stageCount > 1u)
        {
            return true;
        }
        // The payload must be exactly the count byte plus one byte per stage. For example, 1 stage
        // needs a length of 2.
        if (length != (long)((ulong)(stageCount + 1u)))
        {
            return false;
        }
        CodingParameters2[] tileComponentCodingParams = tileParameters.TileComponentCodingParams;
        for (uint i = 0u; i < privateImage.GetComponentCount(); i += 1u)
        {
            tileComponentCodingParams[(int)i].LevelShift = 0u;
        }
        tileParameters.MctDecodingMatrix = null;
        uint stage = 0u;
        while ((ulong)stage < (ulong)stageCount)
        {
            uint index = 0u;
            BinaryReadHelpers.ReadUInt32(data, position, ref index, 1u);
            position += 1u;
            if (!TileGeometryHelper.AddMultiComponentTransform(tileParameters, context.PrivateImage, index))
            {
                return false;
            }
            stage += 1u;
        }
        return true;
    }

    /// <summary>
    /// The payload must be a 2-byte component count equal to the image's count, followed by one
    /// byte per component. In each byte, bit 7 goes to the component's ninth value and the low 7
    /// bits plus 1 go to its seventh value. For example, 0x87 gives ninth 1 and seventh 8.
    /// </summary>
    private bool ReadComponentBitDepth(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        uint componentCount = context.PrivateImage.GetComponentCount();
        if (length != (long)((ulong)(context.PrivateImage.GetComponentCount() + 2u)))
        {
            return false;
        }
        uint position = (uint)offset;
        uint count = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref count, 2u);
        position += 2u;
        if (count != componentCount)
        {
            return false;
        }
        ImageRecord2[] tileCompoents = context.PrivateImage.GetComponents();
        for (int i = 0; i < (long)((ulong)componentCount); i += 1)
        {
            ImageRecord2 tileComponent = tileCompoents[i];
            uint value = 0u;
            BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
            position += 1u;
            tileComponent.SetNinthValue(value >> 7 & 1u);
            tileComponent.SetSeventhValue((value & 127u) + 1u);
        }
        return true;
    }

    /// <summary>
    /// Only checks that the payload holds 4 bytes per component. Nothing is stored.
    /// </summary>
    private bool ReadComponentRegistration(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        uint componentCount = context.PrivateImage.GetComponentCount();
        return length == (long)((ulong)(componentCount * 4u));
    }

    /// <summary>
    /// Validates the segment's size without storing anything. After the 2 header bytes, bits 4-5 of
    /// the second byte give the tile-index field size (0-3 bytes) and bit 6 selects 2- or 4-byte
    /// length fields. The rest must be a whole number of entries. For example, flags 0x50 give
    /// entries of 1 + 4 = 5 bytes.
    /// </summary>
    private bool ReadTileLengths(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        if (length < 2)
        {
            return false;
        }
        length -= 2;
        uint position = (uint)offset;
        uint index = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref index, 1u);
        position += 1u;
        uint flags = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref flags, 1u);
        position += 1u;
        uint tileIndexSize = flags >> 4 & 3u;
        uint entrySize = ((flags >> 6 & 1u) + 1u) * 2u + tileIndexSize;
        return (uint)length % entrySize == 0u;
    }

    /// <summary>
    /// Parses the image and tile geometry and allocates all per-tile and per-component parameter
    /// arrays. It then moves Decoder.State to 4 and computes tile blocks. The payload is 36 fixed
    /// bytes followed by 3 bytes per component.
    /// </summary>
    private bool ReadImageAndTileSize(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        Jpeg2000Tile privateImage = context.PrivateImage;
        Jpeg2000Header codingParameters = context.CodingParameters;
        if (length < 36)
        {
            return false;
        }
        int remaining = length - 36;
        // The component count is implied by the length. For example, length 45 gives 3 components,
        // and it must match the explicit 2-byte count read below.
        uint componentCount = (uint)(length - 36) / 3u;
        if (remaining % 3 != 0)
        {
            return false;
        }
        uint position = (uint)offset;
        uint value = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref value, 2u);
        position += 2u;
        codingParameters.Rsiz = (short)value;
        value = privateImage.GetEndX();
        privateImage.SetEndX(BinaryReadHelpers.ReadUInt32(data, position, ref value, 4u));
        position += 4u;
        value = privateImage.GetEndY();
        privateImage.SetEndY(BinaryReadHelpers.ReadUInt32(data, position, ref value, 4u));
        position += 4u;
        value = privateImage.GetOffsetX();
        privateImage.SetOffsetX(BinaryReadHelpers.ReadUInt32(data, position, ref value, 4u));
        position += 4u;
        value = privateImage.GetOffsetY();
        privateImage.SetOffsetY(BinaryReadHelpers.ReadUInt32(data, position, ref value, 4u));
        position += 4u;
        value = codingParameters.Tdx;
        codingParameters.Tdx = BinaryReadHelpers.ReadUInt32(data, position, ref value, 4u);
        position += 4u;
        value = codingParameters.Tdy;
        codingParameters.Tdy = BinaryReadHelpers.ReadUInt32(data, position, ref value, 4u);
        position += 4u;
        value = codingParameters.Tx0;
        codingParameters.Tx0 = BinaryReadHelpers.ReadUInt32(data, position, ref value, 4u);
        position += 4u;
        value = codingParameters.Ty0;
        codingParameters.Ty0 = BinaryReadHelpers.ReadUInt32(data, position, ref value, 4u);
        position += 4u;
        BinaryReadHelpers.ReadUInt32(data, position, ref value, 2u);
        position += 2u;
        // Counts of 16385 or more are rejected before the count is stored.
        if (value >= 16385u)
        {
            return false;
        }
        privateImage.SetComponentCount(value);
        if (privateImage.GetComponentCount() != componentCount)
        {
            return false;
        }
        if (privateImage.GetOffsetX() > privateImage.GetEndX() || privateImage.GetOffsetY() > privateImage.GetEndY())
        {
            return false;
        }
        // Zero tile width or height would make the CeilDivide calls below divide by zero.
        if (codingParameters.Tdx * codingParameters.Tdy == 0u)
        {
            return false;
        }
        privateImage.SetComponents(new ImageRecord2[(int)privateImage.GetComponentCount()]);
        ImageRecord2[] tileCompoents = privateImage.GetComponents();
        for (int i = 0; i < (long)((ulong)privateImage.GetComponentCount()); i += 1)
        {
            tileCompoents[i] = new ImageRecord2();
            value = 0u;
            ImageRecord2 tileComponent = tileCompoents[i];
            BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
            position += 1u;
            // Same byte layout as in ReadComponentBitDepth. The next two bytes, stored as first
            // and second values, must each lie in 1..255.
            tileComponent.SetSeventhValue((value & 127u) + 1u);
            tileComponent.SetNinthValue(value >> 7);
            BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
            position += 1u;
            tileComponent.SetFirstValue(value);
            BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
            position += 1u;
            tileComponent.SetSecondValue(value);
            if (tileComponent.GetFirstValue() < 1u || tileComponent.GetFirstValue() > 255u || tileComponent.GetSecondValue() < 1u || tileComponent.GetSecondValue() > 255u)
            {
                return false;
            }
            tileComponent.SetTenthValue(0u);
            // Every component carries the reduce factor from the decoding parameters.
            tileComponent.SetEleventhValue((uint)codingParameters.DecodingParameters.Reduce);
        }
        // The tile grid size is the ceiling of the image extent beyond the tile origin divided by
        // the tile size. For example, EndX 1000, Tx0 0 and Tdx 256 give Tw 4.
        codingParameters.Tw = BitMath2.CeilDivide((int)(privateImage.GetEndX() - codingParameters.Tx0), (int)codingParameters.Tdx);
        codingParameters.Th = BitMath2.CeilDivide((int)(privateImage.GetEndY() - codingParameters.Ty0), (int)codingParameters.Tdy);
        // The comparison Tw > 65535 / Th limits Tw * Th to 65535 without computing the product, so
        // it cannot overflow.
        if (codingParameters.Tw == 0 || codingParameters.Th == 0 || codingParameters.Tw > 65535 / codingParameters.Th)
        {
            return false;
        }
        int tileCount = codingParameters.Tw * codingParameters.Th;
        if (context.Decoder.DiscardTiles)
        {
            // Turns the requested pixel window into tile indices. Start bounds round down and end
            // bounds round up, so a partially covered tile is kept.
            context.Decoder.StartTileX = (context.Decoder.StartTileX - codingParameters.Tx0) / codingParameters.Tdx;
            context.Decoder.StartTileY = (context.Decoder.StartTileY - codingParameters.Ty0) / codingParameters.Tdy;
            context.Decoder.EndTileX = (uint)BitMath2.CeilDivide((int)(context.Decoder.EndTileX - codingParameters.Tx0), (int)codingParameters.Tdx);
            context.Decoder.EndTileY = (uint)BitMath2.CeilDivide((int)(context.Decoder.EndTileY - codingParameters.Ty0), (int)codingParameters.Tdy);
        }
        else
        {
            context.Decoder.StartTileX = 0u;
            context.Decoder.StartTileY = 0u;
            context.Decoder.EndTileX = (uint)codingParameters.Tw;
            context.Decoder.EndTileY = (uint)codingParameters.Th;
        }
        codingParameters.TileCodingParameters = new CodingParameters[tileCount];
        context.Decoder.DefaultTileComponent.TileComponentCodingParams = new CodingParameters2[(int)privateImage.GetComponentCount()];
        // The defaults start with room for 10 MCT and 10 MCC records.
        context.Decoder.DefaultTileComponent.MctRecords = new ArrayInfo[10];
        context.Decoder.DefaultTileComponent.MaxMctRecords = 10u;
        context.Decoder.DefaultTileComponent.MccRecords = new ComponentTransform[10];
        context.Decoder.DefaultTileComponent.MaxMccRecords = 10u;
        CodingParameters2[] tileComponentCodingParams = context.Decoder.DefaultTileComponent.TileComponentCodingParams;
        for (int i = 0; i < (long)((ulong)privateImage.GetComponentCount()); i += 1)
        {
            if (tileComponentCodingParams[i] == null)
            {
                tileComponentCodingParams[i] = new CodingParameters2();
            }
            // A zero ninth value gives a level shift of 2^(seventh - 1). For example, seventh 8
            // gives 128.
            if (tileCompoents[i].GetNinthValue() == 0u)
            {
                tileComponentCodingParams[i].LevelShift = 1u << (int)(tileCompoents[i].GetSeventhValue() - 1);
            }
        }
        CodingParameters[] tileCodingParameters = codingParameters.TileCodingParameters;
        // Every tile receives its own reset CodingParameters and fresh, reset component
        // parameters, replacing anything held there before.
        for (int i = 0; i < tileCount; i += 1)
        {
            if (tileCodingParameters[i] == null)
            {
                tileCodingParameters[i] = new CodingParameters();
                tileCodingParameters[i].ResetDefaults();
            }
            CodingParameters tileParameters = tileCodingParameters[i];
            tileParameters.TileComponentCodingParams = new CodingParameters2[(int)privateImage.GetComponentCount()];
            int j = 0;
            while ((long)j < (long)((ulong)privateImage.GetComponentCount()))
            {
                tileParameters.TileComponentCodingParams[j] = new CodingParameters2();
                tileParameters.TileComponentCodingParams[j].Reset();
                j++;
            }
        }
        context.Decoder.State = 4u;
        TileGeometryHelper.ComputeTileBlocks(privateImage, codingParameters);
        return true;
    }

    /// <summary>
    /// Appends progression-order changes to the target parameters. Each entry is 7 bytes when there
    /// are 256 or fewer components and 9 bytes otherwise, since component fields widen from 1 to 2
    /// bytes. NumberProgressionOrderChanges holds the total minus one.
    /// </summary>
    private bool ReadProgressionOrderChange(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        uint componentCount = context.PrivateImage.GetComponentCount();
        uint componentSize;
        if (componentCount <= 256u)
        {
            componentSize = 1u;
        }
        else
        {
            componentSize = 2u;
        }
        uint entrySize = 5u + 2u * componentSize;
        uint changeCount = (uint)length / entrySize;
        uint rest = (uint)length % entrySize;
        if (changeCount <= 0u || rest != 0u)
        {
            return false;
        }
        Jpeg2000Header codingParameters = context.CodingParameters;
        CodingParameters tileParameters = (context.Decoder.State == 16u) ? codingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent;
        // A repeated segment continues after the existing entries. For example, with 2 stored
        // entries (Number = 1) and a 14-byte, 7-byte-entry segment, entries 2-3 are filled and
        // Number becomes 3. A total of 32 or more is rejected.
        uint firstChange = (uint)(tileParameters.IsPoc ? ((int)tileParameters.NumberProgressionOrderChanges + 1) : 0);
        changeCount += firstChange;
        if (changeCount >= 32u)
        {
            return false;
        }
        tileParameters.IsPoc = true;
        uint position = (uint)offset;
        TileProgressionInfo[] progressionOrderChanges = tileParameters.ProgressionOrderChanges;
        for (uint i = firstChange; i < changeCount; i += 1u)
        {
            TileProgressionInfo change = progressionOrderChanges[(int)i];
            if (change == null)
            {
                progressionOrderChanges[(int)i] = new TileProgressionInfo();
                change = progressionOrderChanges[(int)i];
            }
            uint resNumStart = change.ResNumStart;
            change.ResNumStart = BinaryReadHelpers.ReadUInt32(data, position, ref resNumStart, 1u);
            position += 1u;
            uint comNumStart = change.ComNumStart;
            change.ComNumStart = BinaryReadHelpers.ReadUInt32(data, position, ref comNumStart, componentSize);
            position += componentSize;
            uint layerNumEnd = change.LayerNumEnd;
            change.LayerNumEnd = BinaryReadHelpers.ReadUInt32(data, position, ref layerNumEnd, 2u);
            position += 2u;
            // An end layer beyond the parameters' NumberLayers is clamped to it.
            if (change.LayerNumEnd > tileParameters.NumberLayers)
            {
                change.LayerNumEnd = tileParameters.NumberLayers;
            }
            uint resolutionNumEnd = change.ResolutionNumEnd;
            change.ResolutionNumEnd = BinaryReadHelpers.ReadUInt32(data, position, ref resolutionNumEnd, 1u);
            position += 1u;
            uint componentNumEnd = change.ComponentNumEnd;
            change.ComponentNumEnd = BinaryReadHelpers.ReadUInt32(data, position, ref componentNumEnd, componentSize);
            position += componentSize;
            uint progression = (uint)change.Progression;
            BinaryReadHelpers.ReadUInt32(data, position, ref progression, 1u);
            position += 1u;
            // Progression values outside ScanMode throw an exception rather than returning false.
            if (!Enum.IsDefined(typeof(ScanMode), (int)progression))
            {
                throw new Jpeg2000CustomException("Not enum value");
            }
            change.Progression = (ScanMode)progression;
            if (change.ComponentNumEnd > componentCount)
            {
                change.ComponentNumEnd = componentCount;
            }
        }
        tileParameters.NumberProgressionOrderChanges = changeCount - 1u;
        return true;
    }

    /// <summary>
    /// Reads a component index of 1 byte, or 2 bytes when there are more than 256 components, then
    /// that component's quantization values. The index must be in range and the values must consume
    /// the payload exactly.
    /// </summary>
    private bool ReadQuantizationComponent(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        uint componentCount = context.PrivateImage.GetComponentCount();
        uint componentIndex = 0u;
        if (componentCount <= 256u)
        {
            if (length < 1)
            {
                return false;
            }
            BinaryReadHelpers.ReadUInt32(data, (uint)offset, ref componentIndex, 1u);
            offset++;
            length--;
        }
        else
        {
            if (length < 2)
            {
                return false;
            }
            BinaryReadHelpers.ReadUInt32(data, (uint)offset, ref componentIndex, 2u);
            offset += 2;
            length -= 2;
        }
        return componentIndex < context.PrivateImage.GetComponentCount() && this.ReadQuantizationValues(context, componentIndex, data, offset, ref length) && length == 0;
    }

    /// <summary>
    /// Reads quantization values into component 0, requiring the payload to be consumed exactly,
    /// then calls TileGeometryHelper.CopyQuantizationParams.
    /// </summary>
    private bool ReadQuantizationDefault(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        if (!(this.ReadQuantizationValues(context, 0u, data, offset, ref length) && length == 0))
        {
            return false;
        }
        TileGeometryHelper.CopyQuantizationParams(context);
        return true;
    }

    /// <summary>
    /// The payload must be exactly a component index of 1 or 2 bytes, a style byte, and a shift
    /// byte. Only the shift byte is stored, as the component's RoiShift.
    /// </summary>
    private bool ReadRegionOfInterest(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        uint componentCount = context.PrivateImage.GetComponentCount();
        uint componentSize;
        if (componentCount <= 256u)
        {
            componentSize = 1u;
        }
        else
        {
            componentSize = 2u;
        }
        if (length != (long)((ulong)(2u + componentSize)))
        {
            return false;
        }
        Jpeg2000Header codingParameters = context.CodingParameters;
        CodingParameters tileParameters = (context.Decoder.State == 16u) ? codingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent;
        uint position = (uint)offset;
        uint componentIndex = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref componentIndex, componentSize);
        position += componentSize;
        uint roiStyle = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref roiStyle, 1u);
        position += 1u;
        // The index is range-checked only after both leading fields are read, but before the
        // component array is indexed.
        if (componentIndex >= componentCount)
        {
            return false;
        }
        uint roiShift = tileParameters.TileComponentCodingParams[(int)componentIndex].RoiShift;
        tileParameters.TileComponentCodingParams[(int)componentIndex].RoiShift = BinaryReadHelpers.ReadUInt32(data, position, ref roiShift, 1u);
        return true;
    }

    /// <summary>
    /// Throws ArgumentNullException when either argument is null and returns true otherwise, so
    /// callers use it as a guard and ignore the result.
    /// </summary>
    private bool ValidateArguments(CodestreamDecodingContext context, byte[] data)
    {
        if (context == null)
        {
            throw new ArgumentNullException("Source");
        }
        if (data == null)
        {
            throw new ArgumentNullException("Payload");
        }
        return true;
    }

    /// <summary>
    /// Reads the 5 fixed bytes: the coding style byte, the progression order, a 2-byte layer count,
    /// and an MCT byte. It then copies bit 0 of the style byte into every component, reads
    /// component 0's coding values, which must consume the rest exactly, and calls
    /// TileGeometryHelper.CopyComponentParams.
    /// </summary>
    private bool ReadCodingStyleDefault(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        Jpeg2000Tile privateImage = context.PrivateImage;
        Jpeg2000Header codingParameters = context.CodingParameters;
        CodingParameters tileCodingParameter = (context.Decoder.State == 16u) ? codingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent;
        if (length < 5)
        {
            return false;
        }
        uint position = (uint)offset;
        uint codingStyle = tileCodingParameter.CodingStyle;
        tileCodingParameter.CodingStyle = BinaryReadHelpers.ReadUInt32(data, position, ref codingStyle, 1u);
        position += 1u;
        uint progression = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref progression, 1u);
        position += 1u;
        if (!Enum.IsDefined(typeof(ScanMode), (int)progression))
        {
            throw new Jpeg2000CustomException("Not enum value");
        }
        tileCodingParameter.ProgressionOrder = (ScanMode)progression;
        uint numberLayers = tileCodingParameter.NumberLayers;
        tileCodingParameter.NumberLayers = BinaryReadHelpers.ReadUInt32(data, position, ref numberLayers, 2u);
        position += 2u;
        // A positive Layer setting in the decoding parameters caps the layers to decode. Zero or
        // less decodes all layers.
        if (codingParameters.DecodingParameters.Layer > 0)
        {
            tileCodingParameter.NumberLayersToDecode = (uint)codingParameters.DecodingParameters.Layer;
        }
        else
        {
            tileCodingParameter.NumberLayersToDecode = tileCodingParameter.NumberLayers;
        }
        uint multiComponentTransforIdentifier = tileCodingParameter.MultiComponentTransforIdentifier;
        tileCodingParameter.MultiComponentTransforIdentifier = BinaryReadHelpers.ReadUInt32(data, position, ref multiComponentTransforIdentifier, 1u);
        position += 1u;
        length -= 5;
        CodingParameters2[] tileComponentCodingParams = tileCodingParameter.TileComponentCodingParams;
        for (uint i = 0u; i < privateImage.GetComponentCount(); i += 1u)
        {
            // Only bit 0 of the style byte is propagated, and ReadCodingStyleValues tests that bit
            // to decide whether precinct sizes follow.
            tileComponentCodingParams[(int)i].CodingStyle = (tileCodingParameter.CodingStyle & 1u);
        }
        if (!(this.ReadCodingStyleValues(context, 0u, data, (int)position, ref length) && length == 0))
        {
            return false;
        }
        TileGeometryHelper.CopyComponentParams(context);
        return true;
    }

    /// <summary>
    /// Per-component override of the coding style. It reads a 1- or 2-byte component index and that
    /// component's full style byte, without masking, then the same coding values as the default
    /// segment. The payload must be consumed exactly.
    /// </summary>
    private bool ReadCodingStyleComponent(CodestreamDecodingContext context, byte[] data, int offset, int length)
    {
        this.ValidateArguments(context, data);
        Jpeg2000Header codingParameters = context.CodingParameters;
        CodingParameters tileCodingParameter = (context.Decoder.State == 16u) ? codingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent;
        Jpeg2000Tile privateImage = context.PrivateImage;
        int componentSize = (privateImage.GetComponentCount() <= 256u) ? 1 : 2;
        if (length < componentSize + 1)
        {
            return false;
        }
        length -= componentSize + 1;
        uint position = (uint)offset;
        uint componentIndex = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref componentIndex, (uint)componentSize);
        position += (uint)componentSize;
        if (componentIndex >= privateImage.GetComponentCount())
        {
            return false;
        }
        uint codingStyle = tileCodingParameter.TileComponentCodingParams[(int)componentIndex].CodingStyle;
        tileCodingParameter.TileComponentCodingParams[(int)componentIndex].CodingStyle = BinaryReadHelpers.ReadUInt32(data, position, ref codingStyle, 1u);
        position += 1u;
        return this.ReadCodingStyleValues(context, componentIndex, data, (int)position, ref length) && length == 0;
    }

    /// <summary>
    /// Reads a quantization style byte and step sizes into one component, decrementing remaining
    /// for every byte used. It returns false only when not even the style byte is present. An
    /// out-of-range index throws.
    /// </summary>
    private bool ReadQuantizationValues(CodestreamDecodingContext context, uint componentIndex, byte[] data, int offset, ref int remaining)
    {
        this.ValidateArguments(context, data);
        Jpeg2000Header codingParameters = context.CodingParameters;
        CodingParameters tileCodingParameter = (context.Decoder.State == 16u) ? codingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent;
        uint position = (uint)offset;
        if (componentIndex >= context.PrivateImage.GetComponentCount())
        {
            throw new ArgumentOutOfRangeException("CurrentCompIndex must be less than siz.numcomps");
        }
        CodingParameters2 tileComponentCodingParam = tileCodingParameter.TileComponentCodingParams[(int)componentIndex];
        if (remaining < 1)
        {
            return false;
        }
        remaining--;
        uint quantization = 0u;
        BinaryReadHelpers.ReadUInt32(data, position, ref quantization, 1u);
        position += 1u;
        // The low 5 bits give the quantization style and the top 3 bits give the guard bits. For
        // example, 0x42 gives style 2 with 2 guard bits.
        tileComponentCodingParam.QuantizationStyle = (quantization & 31u);
        tileComponentCodingParam.NumGuardBits = quantization >> 5;
        uint bandCount;
        // Style 1 carries a single 2-byte entry, style 0 uses 1 byte per band, and any other style
        // uses 2 bytes per band. An odd leftover byte under the last case stays in remaining, so
        // callers that require zero remaining will fail.
        if (tileComponentCodingParam.QuantizationStyle == 1u)
        {
            bandCount = 1u;
        }
        else if (tileComponentCodingParam.QuantizationStyle == 0u)
        {
            bandCount = (uint)remaining;
        }
        else
        {
            bandCount = (uint)(remaining / 2);
        }
        FloatComponents[] stepSizes = tileComponentCodingParam.StepSizes;
        // Allocates step-size objects only for the bands to be read, bounded by the array length.
        for (uint i = 0u; i < bandCount && (long)i < stepSizes.Length; i += 1u)
        {
            if (stepSizes[(int)i] == null)
            {
                stepSizes[(int)i] = new FloatComponents();
            }
        }
        Jpeg2000MarkerReader.ReadStepSizes(data, ref remaining, tileComponentCodingParam, bandCount, position, quantization);
        return true;
    }

    /// <summary>
    /// Reads the 5 fixed per-component coding bytes and the optional precinct sizes, decrementing
    /// remaining by the bytes used. Callers check afterwards that remaining reaches zero.
    /// </summary>
    private bool ReadCodingStyleValues(CodestreamDecodingContext context, uint componentIndex, byte[] data, int offset, ref int remaining)
    {
        this.ValidateArguments(context, data);
        Jpeg2000Header codingParameters = context.CodingParameters;
        CodingParameters tileCodingParameter = (context.Decoder.State == 16u) ? codingParameters.TileCodingParameters[context.CurrentTile] : context.Decoder.DefaultTileComponent;
        if (componentIndex >= context.PrivateImage.GetComponentCount())
        {
            throw new Jpeg2000CustomException("The current component is out of Component count.");
        }
        CodingParameters2 tileComponentCodingParam = tileCodingParameter.TileComponentCodingParams[(int)componentIndex];
        if (remaining < 5)
        {
            return false;
        }
        uint position = (uint)offset;
        uint value = tileComponentCodingParam.NumResolutions;
        tileComponentCodingParam.NumResolutions = BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
        // The stored byte is one less than the resolution count, and counts above 33 are rejected.
        tileComponentCodingParam.NumResolutions += 1u;
        if (tileComponentCodingParam.NumResolutions > 33u)
        {
            return false;
        }
        position += 1u;
        // If the reduce factor would discard every resolution, the method sets bit 32768 of
        // Decoder.State and fails.
        if (codingParameters.DecodingParameters.Reduce >= (long)((ulong)tileComponentCodingParam.NumResolutions))
        {
            context.Decoder.State |= 32768u;
            return false;
        }
        value = tileComponentCodingParam.CodeBlocksWidth;
        tileComponentCodingParam.CodeBlocksWidth = BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
        position += 1u;
        // Code-block width and height are stored with 2 added to the encoded byte.
        tileComponentCodingParam.CodeBlocksWidth += 2u;
        value = tileComponentCodingParam.CodeBlocksHeight;
        tileComponentCodingParam.CodeBlocksHeight = BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
        position += 1u;
        tileComponentCodingParam.CodeBlocksHeight += 2u;
        value = tileComponentCodingParam.CodeBlockCodingStyle;
        tileComponentCodingParam.CodeBlockCodingStyle = BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
        position += 1u;
        value = tileComponentCodingParam.WavelettTransformationIdentifier;
        tileComponentCodingParam.WavelettTransformationIdentifier = BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
        position += 1u;
        remaining -= 5;
        uint[] precintWidth = tileComponentCodingParam.PrecintWidth;
        uint[] precintHeight = tileComponentCodingParam.PrecintHeight;
        // Bit 0 of the component's coding style means one precinct byte per resolution follows:
        // the low nibble is width and the high nibble is height, so 0x87 gives width 7 and height
        // 8. Without that bit, every resolution gets 15 for both.
        if ((tileComponentCodingParam.CodingStyle & 1u) > 0u)
        {
            if (remaining < (long)((ulong)tileComponentCodingParam.NumResolutions))
            {
                return false;
            }
            for (uint i = 0u; i < tileComponentCodingParam.NumResolutions; i += 1u)
            {
                BinaryReadHelpers.ReadUInt32(data, position, ref value, 1u);
                position += 1u;
                precintWidth[(int)i] = (value & 15u);
                precintHeight[(int)i] = value >> 4;
            }
            remaining -= (int)tileComponentCodingParam.NumResolutions;
        }
        else
        {
            for (uint i = 0u; i < tileComponentCodingParam.NumResolutions; i += 1u)
            {
                precintWidth[(int)i] = 15u;
                precintHeight[(int)i] = 15u;
            }
        }
        return true;
    }
}
