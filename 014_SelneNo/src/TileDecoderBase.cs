using Newtonsoft.Json;
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Jpeg2000;

/// <summary>
/// The Decoder base class.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract partial class TileDecoderBase : MemoryManagedItem
{
    /// <summary>
    /// Decoding start time
    /// </summary>
    [JsonProperty]
    protected DateTime time;

    /// <summary>
    /// The codec.
    /// </summary>
    [JsonProperty]
    protected CodestreamDecodingContext codec;

    /// <summary>
    /// Maximum decoding time for tile
    /// </summary>
    [JsonProperty]
    readonly int maximumDecodingTimeForTile;

    /// <summary>
    /// Prepares the decoding of a codestream.
    /// </summary>
    /// <param name="codec">Codec</param>
    /// <param name="stream">Stream</param>
    /// <returns>Error status</returns>
    public abstract bool PrepareDecoding(CodestreamDecodingContext codec, BufferedStreamReader stream);

    /// <summary>
    /// Decodes the image of a given codestream.
    /// </summary>
    /// <param name="stream">Input stream.</param>
    /// <param name="codec">The codec that will decode the image.</param>
    /// <param name="outputImage">Used to output image</param>
    /// <returns>Error status</returns>
    public abstract bool TryDecodeImage(BufferedStreamReader stream, CodestreamDecodingContext codec, ref Jpeg2000Tile outputImage);

    /// <summary>
    /// Constructor of a decoder.
    /// </summary>
    /// <param name="maximumDecodingTimeForTile">Maximum decoding time for one tile</param>
    [JsonConstructorAttribute]
    public TileDecoderBase(int maximumDecodingTimeForTile)
    {
        // The limit is in seconds, because CheckDecodingTimeout compares it with the TotalSeconds
        // of elapsed wall-clock time.
        this.maximumDecodingTimeForTile = maximumDecodingTimeForTile;
    }

    /// <summary>
    /// Gets the Codec
    /// </summary>
    public CodestreamDecodingContext GetCodec()
    {
        // The codec is created on first use and the same instance is returned on later calls, so
        // its memory is allocated only once.
        return this.codec = this.codec ?? (this.codec = this.CreateCodec());
    }

    /// <summary>
    /// Time checker. Stops decoding when time is elapsed too much
    /// </summary>
    public void CheckDecodingTimeout()
    {
        // The timeout applies only when MemoryMgr reports no buffer limit. With a buffer limit
        // set, this check never throws.
        if (!MemoryMgr.HasBufferLimit())
        {
            DateTime currentTime = DateTime.Now;
            // Elapsed time counts from this.time, which DecodeTiles sets at its start, so every
            // check in one DecodeTiles call measures from the same moment. For example, with a
            // limit of 30, an elapsed 30.5 s throws and exactly 30 s does not.
            double decodingTime = currentTime.Subtract(this.time).TotalSeconds;
            if (decodingTime > maximumDecodingTimeForTile)
            {
                // Throwing rather than returning false unwinds the whole decode, including callers
                // that ignore the boolean result.
                throw new Jpeg2000Exception("TIMEOUT");
            }
        }
    }

    /// <summary>
    /// Create a codec that will decompress with a given decoder.
    /// </summary>
    public virtual CodestreamDecodingContext CreateCodec()
    {
        CodestreamDecodingContext codec = new CodestreamDecodingContext();
        // Memory is attached before the codec is returned, so callers never see an unallocated
        // codec.
        this.AllocateMemoryForCodec(codec);
        return codec;
    }

    /// <summary>
    /// Decodes the tiles of a given codestream into the output image.
    /// </summary>
    /// <param name="codec">The codec that decodes the tiles.</param>
    /// <param name="stream">Input stream.</param>
    /// <param name="outputImage">Used to output image</param>
    /// <param name="manager">Buffer pool</param>
    /// <returns>Error status</returns>
    public virtual bool DecodeTiles(CodestreamDecodingContext codec, BufferedStreamReader stream, ref Jpeg2000Tile outputImage, BufferPool2 manager)
    {
        // The start time is reset here so that earlier decodes do not count against this run.
        this.time = DateTime.Now;

        // Tiles decode into a separate image that carries a copy of the header, so outputImage
        // keeps its samples until every tile is done.
        Jpeg2000Tile decodedImage = new Jpeg2000Tile();
        this.CopyImageHeader(outputImage, ref decodedImage);
        codec.OutputImage = decodedImage;

        this.DecodeRemainingTiles(codec, stream, manager);

        ImageRecord2[] outputComponents = outputImage.GetComponents();
        ImageRecord2[] decodedComponents = codec.OutputImage.GetComponents();
        // This final check runs before anything is copied, so a timed-out decode leaves
        // outputImage's samples untouched.
        this.CheckDecodingTimeout();
        // decodedComponents must have at least as many entries as outputImage reports components.
        for (int i = 0; i < outputImage.GetComponentCount(); i++)
        {
            outputComponents[i].SetTenthValue(decodedComponents[i].GetTenthValue());
            outputComponents[i].SetSamples(decodedComponents[i].GetSamples());
        }

        // Always true; failures in this path surface as exceptions.
        return true;
    }

    /// <summary>
    /// Reads that data for the argument tile and fills the given buffer.
    /// </summary>
    /// <param name="codec">The codec that will read the header.</param>
    /// <param name="tileIndex">Reading is done for that tile of the codestream. Data of other tiles are not read.</param>
    /// <param name="data">The buffer file that will be filled with  the codestream.</param>
    /// <param name="dataSize">If this parameter is zero then the data in the codestream can not
    /// be written to the buffer. In that case the dataSize is
    /// modified to indicate the space necessary (bytes)to write the data in main buffer of the codestream.</param>
    /// <param name="stream">Input stream.</param>
    /// <returns>Error status</returns>
    public virtual bool TryDecodeTile(CodestreamDecodingContext codec, uint tileIndex, ref byte[] data, uint dataSize, BufferedStreamReader stream)
    {
        uint markerSegmentLength = 0;
        byte[] tmp = new byte[2];

        BinaryReadHelpers.CheckStreamArgs(codec, stream);

        // Bit 128 is set by TryReadNextTile after a tile header is read. Decoding is allowed only
        // for the tile whose header was just read.
        if (((codec.Decoder.State & 128u) == 0) || tileIndex != codec.CurrentTile)
        {
            return false;
        }

        CodingParameters tileCodingParams = codec.CodingParameters.TileCodingParameters[tileIndex];
        // Initialize data in the decoder before decoding the tile
        if (tileCodingParams.Data == null)
        {
            tileCodingParams = null;
            return false;
        }
        if (!Jpeg2000TileDecoder.DecodeTile(codec.TileCoderDecoder, tileCodingParams.Data, tileCodingParams.DataSize, tileIndex, codec.CodeStreamIndex, this))
        {
            // Bit 32768 stays set, so later exact comparisons with state 8 fail and
            // TryReadNextTile and TrySetTileRegion return false.
            codec.Decoder.State |= 32768u;
            return false;
        }

        this.CheckDecodingTimeout();
        // On failure, bit 128 and CurrentTile are left as they are.
        if (!codec.TileCoderDecoder.UpdateTileData(data, dataSize))
        {
            return false;
        }

        this.CheckDecodingTimeout();
        // Clearing CanDecode and bit 128 forces a new tile header read before the next
        // TryDecodeTile succeeds.
        codec.Decoder.CanDecode = false;
        codec.Decoder.State &= ~128u;

        // Per-tile resources are released only after the decoded data has been handed to the
        // caller's buffer.
        tileCodingParams.Dispose();
        codec.TileCoderDecoder.Dispose();

        // State 64 with an empty stream means the codestream ended without EOC; there is nothing
        // more to read.
        if (BinaryReadHelpers.GetAvailableLength(stream) == 0 && codec.Decoder.State == 64u)
        {
            return true;
        }

        // check if a marker is present.
        // if not then either error or old index from previous tile-part
        if (codec.Decoder.State != 256u)
        {
            uint position = 0;

            /* assume all is OK */
            if (BinaryReadHelpers.ReadStreamBytes(stream, tmp, ref position, 2) != 2)
            {
                return false;
            }
            // The two bytes read are the next marker code, and only that code is inspected.
            BinaryReadHelpers.ReadUInt32(tmp, position, ref markerSegmentLength, 2);
            position = position + 2;

            // EOC rewinds CurrentTile and sets state 256, so the next TryReadNextTile takes its
            // end-of-codestream path.
            if (markerSegmentLength == (uint)Jpeg2000Marker.Eoc) /* EOC */
            {
                codec.CurrentTile = 0;
                codec.Decoder.State = 256u;
            }
            else if (markerSegmentLength != (uint)Jpeg2000Marker.Sot)
            {
                // A marker other than SOT or EOC is tolerated only at the very end of the stream,
                // where it becomes state 64. With data still left, it is an error.
                if (BinaryReadHelpers.GetAvailableLength(stream) == 0)
                {
                    codec.Decoder.State = 64u;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // On SOT, the state is kept so the next tile-part header can be read.
        return true;
    }

    /// <summary>
    /// Builds the tile options from the coding parameters of the codec.
    /// </summary>
    /// <param name="codec">Codec</param>
    /// <returns>
    /// The tile options built from the codec's coding parameters
    /// </returns>
    public ViewportState BuildTileOptions(CodestreamDecodingContext codec)
    {
        CodingParameters2 tileCoderCodingParameters;
        // Decoder.DefaultTileComponent.TileComponentCodingParams must hold at least this many
        // entries.
        uint numberOfComponents = codec.PrivateImage.GetComponentCount();
        ViewportState image = new ViewportState();
        image.SetDepth((int)codec.PrivateImage.GetComponentCount());
        image.SetOffsetX((int)codec.CodingParameters.Tx0);
        image.SetOffsetY((int)codec.CodingParameters.Ty0);
        image.SetWidth((int)codec.CodingParameters.Tdx);
        image.SetHeight((int)codec.CodingParameters.Tdy);
        image.SetStrideX(codec.CodingParameters.Tw);
        image.SetStrideY(codec.CodingParameters.Th);
        image.SetSecondary(null);

        CodingParameters decoderDefaultTileCoderCodingParameters = codec.Decoder.DefaultTileComponent;

        image.GetPrimary().SetCodingStyle(decoderDefaultTileCoderCodingParameters.CodingStyle);
        image.GetPrimary().SetProgressionOrder(decoderDefaultTileCoderCodingParameters.ProgressionOrder);
        image.GetPrimary().SetNumberOfLayers(decoderDefaultTileCoderCodingParameters.NumberLayers);
        image.GetPrimary().SetMultiComponentTransformIdentifier(decoderDefaultTileCoderCodingParameters.MultiComponentTransforIdentifier);

        /* set the number of tcps */
        image.GetPrimary().SetTileCodingParameters(new ImageHeaderInfo3[numberOfComponents]);

        for (uint componentId = 0; componentId < numberOfComponents; componentId++)
        {
            // Every component takes the decoder's default tile parameters, not the parameters of
            // any particular tile.
            tileCoderCodingParameters = decoderDefaultTileCoderCodingParameters.TileComponentCodingParams[componentId];

            ImageHeaderInfo3 newTileCoderCodingParameters = image.GetPrimary().GetTileCodingParameters()[componentId];

            newTileCoderCodingParameters.SetEndOffset(tileCoderCodingParameters.CodingStyle);
            newTileCoderCodingParameters.SetDataSize(tileCoderCodingParameters.NumResolutions);
            newTileCoderCodingParameters.SetRecordCount(tileCoderCodingParameters.CodeBlocksWidth);
            newTileCoderCodingParameters.SetChecksum(tileCoderCodingParameters.CodeBlocksHeight);
            newTileCoderCodingParameters.SetStride(tileCoderCodingParameters.CodeBlockCodingStyle);
            newTileCoderCodingParameters.SetHeight(tileCoderCodingParameters.WavelettTransformationIdentifier);

            // Arrays allocation, initialization
            if (tileCoderCodingParameters.NumResolutions < 33)
            {
                // Buffer.BlockCopy counts bytes, so four bytes are copied per resolution; 6
                // resolutions copy 24 bytes. With 33 or more resolutions, nothing is copied.
                int offset = (int)(tileCoderCodingParameters.NumResolutions * 4);
                Buffer.BlockCopy(tileCoderCodingParameters.PrecintHeight, 0, newTileCoderCodingParameters.GetLengths(), 0, offset);
                Buffer.BlockCopy(tileCoderCodingParameters.PrecintWidth, 0, newTileCoderCodingParameters.GetOffsets(), 0, offset);
            }

            newTileCoderCodingParameters.SetWidth(tileCoderCodingParameters.QuantizationStyle);
            newTileCoderCodingParameters.SetFlags(tileCoderCodingParameters.NumGuardBits);

            // Quantization style 1 carries one step size; otherwise there are 3 per resolution
            // minus 2. For example, 6 resolutions give 16 step sizes.
            int numberStepSizes = (int)((tileCoderCodingParameters.QuantizationStyle == 1u) ? 1U : (tileCoderCodingParameters.NumResolutions * 3) - 2);
            // Counts of 97 or more skip the step-size arrays entirely; 33 resolutions would give
            // exactly 97.
            if (numberStepSizes < 97)
            {
                newTileCoderCodingParameters.SetSamples(new uint[numberStepSizes]);
                newTileCoderCodingParameters.SetWeights(new uint[numberStepSizes]);
                int i;
                uint[] stepSizeMantissa, stepSizeExponent;
                stepSizeMantissa = newTileCoderCodingParameters.GetSamples();
                stepSizeExponent = newTileCoderCodingParameters.GetWeights();
                FloatComponents[] TmpStepSize = tileCoderCodingParameters.StepSizes;
                for (i = 0; i < numberStepSizes; i++)
                {
                    // StepSizes must hold at least numberStepSizes entries.
                    stepSizeMantissa[i] = (uint)TmpStepSize[i].Mantissa;
                    stepSizeExponent[i] = (uint)TmpStepSize[i].Exponent;
                }
            }

            newTileCoderCodingParameters.SetMode((int)tileCoderCodingParameters.RoiShift);
        }

        return image;
    }

    /// <summary>
    /// Read a tile header.
    /// </summary>
    /// <param name="codec">Codec</param>
    /// <param name="tileIndex">The index of the tile decoded.</param>
    /// <param name="tilePartDataLength">Length of the data of the tile decoded.</param>
    /// <param name="tileX0">Left coordinate of the tile.</param>
    /// <param name="tileY0">Top coordinate of the tile.</param>
    /// <param name="tileX1">Right coordinate of the tile.</param>
    /// <param name="tileY1">Bottom coordinate of the tile.</param>
    /// <param name="numberOfComponents">Number of components of the tile.</param>
    /// <param name="isTilePartDecoded">False if we have to skip the decoding of the tile.</param>
    /// <param name="stream">Input stream</param>
    /// <param name="manager">Buffer pool</param>
    /// <returns>Error status</returns>
    public virtual bool TryReadNextTile(
        CodestreamDecodingContext codec,
        ref uint tileIndex,
        ref uint tilePartDataLength,
        ref int tileX0,
        ref int tileY0,
        ref int tileX1,
        ref int tileY1,
        ref uint numberOfComponents,
        ref bool isTilePartDecoded,
        BufferedStreamReader stream,
        BufferPool2 manager)
    {
        byte[] tileHeaderData;
        Jpeg2000Marker markerId = Jpeg2000Marker.Sot;

        uint markerSegmentLength = 0;
        uint markerLength = 0;

        BinaryReadHelpers.CheckStreamArgs(codec, stream);

        // State 256 (end of codestream) goes straight to EOC handling; any state other than 8
        // (main header read) is rejected.
        if (codec.Decoder.State == 256u)
        {
            markerId = Jpeg2000Marker.Eoc;
        }
        else if (codec.Decoder.State != 8u)
        {
            return false;
        }

        #region Step 1: decoding From the Stream
        // Marker segments are read until a tile can be decoded or EOC is reached.
        while (!codec.Decoder.CanDecode && markerId != Jpeg2000Marker.Eoc)
        {
            if (!this.ReadMarkerWithoutRootValue(codec, stream, markerId, markerSegmentLength, ref markerLength))
            {
                return false;
            }

            // An exhausted stream in state 64 ends the loop without an EOC marker.
            if (BinaryReadHelpers.GetAvailableLength(stream) == 0 && codec.Decoder.State == 64u)
            {
                break;
            }

            // If we didn't skip data before, we need to read the SOT marker
            if (!codec.Decoder.SkipData)
            {
                // We should be reading the next Tile-part
                if (!Jpeg2000MarkerReader.GetInstance().ReadStartOfData(codec, stream))
                {
                    return false;
                }

                if (!codec.Decoder.CanDecode)
                {
                    tileHeaderData = codec.Decoder.HeaderData;
                    uint decoderHeaderPosition = codec.Decoder.HeaderPosition;

                    // ReadStreamBytes advances the position by reference, so both the buffer and
                    // the new position are stored back into the decoder.
                    uint numBytesRead = BinaryReadHelpers.ReadStreamBytes(stream, tileHeaderData, ref decoderHeaderPosition, 2);
                    codec.Decoder.HeaderData = tileHeaderData;
                    codec.Decoder.HeaderPosition = decoderHeaderPosition;
                    if (numBytesRead != 2)
                    {
                        return false;
                    }

                    BinaryReadHelpers.ReadUInt32(tileHeaderData, codec.Decoder.HeaderPosition, ref markerSegmentLength, 2);
                    codec.Decoder.HeaderPosition += 2;
                    markerId = (Jpeg2000Marker)markerSegmentLength;
                }
            }
            else // In the case we don't decode data we skip this part.
            {
                // After skipped tile data, the flags are cleared and the state returns to 8 before
                // the next marker code is read.
                codec.Decoder.SkipData = false;
                codec.Decoder.CanDecode = false;
                codec.Decoder.State = 8u;

                tileHeaderData = codec.Decoder.HeaderData;
                uint decoderHeaderPosition = codec.Decoder.HeaderPosition;

                uint numBytesRead = BinaryReadHelpers.ReadStreamBytes(stream, tileHeaderData, ref decoderHeaderPosition, 2);
                codec.Decoder.HeaderData = tileHeaderData;
                codec.Decoder.HeaderPosition = decoderHeaderPosition;
                if (numBytesRead != 2)
                {
                    return false;
                }

                BinaryReadHelpers.ReadUInt32(tileHeaderData, codec.Decoder.HeaderPosition, ref markerSegmentLength, 2);
                codec.Decoder.HeaderPosition += 2;
                markerId = (Jpeg2000Marker)markerSegmentLength;
            }
        }
        #endregion

        // EOC found by the loop gets the same reset that TryDecodeTile applies: tile 0 and state
        // 256.
        if (markerId == Jpeg2000Marker.Eoc && codec.Decoder.State != 256u)
        {
            codec.CurrentTile = 0;
            codec.Decoder.State = 256u;
        }
        if (!codec.Decoder.CanDecode)
        {
            CodingParameters[] tileProcessingInfo = codec.CodingParameters.TileCodingParameters;
            // Total tile count is the tile grid's width times its height.
            int numberOfIterations = codec.CodingParameters.Th * codec.CodingParameters.Tw;

            // Tiles with no stored data are skipped. i and CurrentTile advance together, so both
            // index the same tile.
            for (uint i = (uint)codec.CurrentTile; codec.CurrentTile < numberOfIterations && (tileProcessingInfo[i].Data == null || tileProcessingInfo[i].Data.Length == 0); i++)
            {
                codec.CurrentTile++;
            }

            // Passing the last tile is not an error: the method returns true with
            // isTilePartDecoded false to signal completion.
            if (codec.CurrentTile == numberOfIterations)
            {
                /* All the tiles have been read, exit*/
                isTilePartDecoded = false;
                return true;
            }
        }

        if (!Jpeg2000TileDecoder.InitDecodeTile(codec.TileCoderDecoder, (uint)codec.CurrentTile, manager))
        {
            return false;
        }
        tileIndex = (uint)codec.CurrentTile;
        isTilePartDecoded = true;
        // This is the byte size of the tile's decoded samples as computed by CalculateSampleBytes.
        tilePartDataLength = Jpeg2000TileDecoder.CalculateSampleBytes(codec.TileCoderDecoder);

        /* tileDecoding parameters x0,x1,y0,y1,ncomps */
        int startOffset = 0;
        // Tile bounds and component count are taken from the first entry of TileImage.Tiles.
        tileX0 = codec.TileCoderDecoder.TileImage.Tiles[startOffset].X0;
        tileY0 = codec.TileCoderDecoder.TileImage.Tiles[startOffset].Y0;
        tileX1 = codec.TileCoderDecoder.TileImage.Tiles[startOffset].X1;
        tileY1 = codec.TileCoderDecoder.TileImage.Tiles[startOffset].Y1;
        numberOfComponents = codec.TileCoderDecoder.TileImage.Tiles[startOffset].NumberComponents;
        // Bit 128 is what TryDecodeTile requires before it will decode this tile.
        codec.Decoder.State |= 128u;
        return true;
    }

    /// <summary>
    /// Sets the given area to be decoded. This function should be called right after read_header and before any tile header reading.
    /// </summary>
    /// <param name="codec">Codec</param>
    /// <param name="outputImage">Input image</param>
    /// <param name="startX">Start x.</param>
    /// <param name="startY">Start y.</param>
    /// <param name="endX">End x.</param>
    /// <param name="endY">End y.</param>
    /// <returns>Error status</returns>
    public virtual bool TrySetTileRegion(CodestreamDecodingContext codec, Jpeg2000Tile outputImage, int startX, int startY, int endX, int endY)
    {
        Jpeg2000Header parameters = codec.CodingParameters;
        Jpeg2000Tile privateImage = codec.PrivateImage;

        /* Check if the global header is correct */
        if (codec.Decoder.State != 8u)
        {
            // The region can be set only once the main header has been read (state 8).
            return false;
        }

        /* Reset the tile offset*/
        if (startX == 0 && startY == 0 && endX == 0 && endY == 0)
        {
            codec.Decoder.StartTileX = 0;
            codec.Decoder.StartTileY = 0;
            codec.Decoder.EndTileX = (uint)parameters.Tw;
            codec.Decoder.EndTileY = (uint)parameters.Th;
            return true;
        }

        /* Check if the positions provided by the user are correct */

        /* Left */
        if (startX < 0 || startY < 0)
        {
            // Negatives are rejected before the uint casts below, where they would become very
            // large values.
            throw new Jpeg2000CustomException("Left upper corner coordinates should be whole numbers");
        }
        if ((uint)startX > privateImage.GetEndX())
        {
            return false;
        }
        else if ((uint)startX < privateImage.GetOffsetX())
        {
            // A start left of the image origin is clamped to the origin and the first tile.
            codec.Decoder.StartTileX = 0;
            outputImage.SetOffsetX(privateImage.GetOffsetX());
        }
        else
        {
            // The start tile rounds down. With Tx0 0 and Tdx 256, startX 600 gives tile 2.
            codec.Decoder.StartTileX = (uint)(startX - (int)parameters.Tx0) / parameters.Tdx;
            outputImage.SetOffsetX((uint)startX);
        }

        if ((uint)startY > privateImage.GetEndY())
        {
            return false;
        }
        else if ((uint)startY < privateImage.GetOffsetY())
        {
            codec.Decoder.StartTileY = 0;
            outputImage.SetOffsetY(privateImage.GetOffsetY());
        }
        else
        {
            codec.Decoder.StartTileY = (uint)(startY - (int)parameters.Ty0) / parameters.Tdy;
            outputImage.SetOffsetY((uint)startY);
        }

        /* Right */
        if (endX < 0 || endY < 0)
        {
            throw new Jpeg2000CustomException("Left bottom corner coordinates should be whole numbers");
        }
        // An end before the image origin leaves no area to decode.
        if ((uint)endX < privateImage.GetOffsetX())
        {
            return false;
        }
        else if ((uint)endX > privateImage.GetEndX())
        {
            codec.Decoder.EndTileX = (uint)parameters.Tw;
            outputImage.SetEndX(privateImage.GetEndX());
        }
        else
        {
            // The end tile rounds up and is exclusive. endX 600 with Tdx 256 gives 3, so only tile
            // 2 (pixels 512 to 767) is decoded in x.
            codec.Decoder.EndTileX = (uint)BitMath2.CeilDivide(endX - (int)parameters.Tx0, (int)parameters.Tdx);
            outputImage.SetEndX((uint)endX);
        }

        if ((uint)endY < privateImage.GetOffsetY())
        {
            return false;
        }
        else if ((uint)endY > privateImage.GetEndY())
        {
            codec.Decoder.EndTileY = (uint)parameters.Th;
            outputImage.SetEndY(privateImage.GetEndY());
        }
        else
        {
            codec.Decoder.EndTileY = (uint)BitMath2.CeilDivide(endY - (int)parameters.Ty0, (int)parameters.Tdy);
            outputImage.SetEndY((uint)endY);
        }

        // It indicates that the tiles that are outside the area must be skipped in the following call to read_tile_header.
        codec.Decoder.DiscardTiles = true;
        // Each component's bounds are derived from the region. A false return partway through
        // leaves earlier components already updated.
        ImageRecord2[] component = outputImage.GetComponents();
        for (int i = 0; i < outputImage.GetComponentCount(); i++)
        {
            // The region origin is divided by the component's factor, rounding up; 601 with a
            // factor of 2 gives 301.
            component[i].SetFifthValue((uint)BitMath2.CeilDivide((int)outputImage.GetOffsetX(), (int)component[i].GetFirstValue()));
            component[i].SetSixthValue((uint)BitMath2.CeilDivide((int)outputImage.GetOffsetY(), (int)component[i].GetSecondValue()));

            int imageX1 = BitMath2.CeilDivide((int)outputImage.GetEndX(), (int)component[i].GetFirstValue());
            int imageY1 = BitMath2.CeilDivide((int)outputImage.GetEndY(), (int)component[i].GetSecondValue());

            // The width is the difference of both edges divided by 2 to the power of the eleventh
            // value, each rounded up. With x0 301, x1 400 and exponent 1, this gives 200 minus
            // 151, or 49.
            int width = BitMath2.CeilDivideByPowerOfTwo(imageX1, (int)component[i].GetEleventhValue()) -
                BitMath2.CeilDivideByPowerOfTwo((int)component[i].GetFifthValue(), (int)component[i].GetEleventhValue());

            // A negative width or height means the end precedes the start after scaling.
            if (width < 0)
            { 
                return false; 
            }
            component[i].SetThirdValue((uint)width);

            int height = BitMath2.CeilDivideByPowerOfTwo(imageY1, (int)component[i].GetEleventhValue()) -
                BitMath2.CeilDivideByPowerOfTwo((int)component[i].GetSixthValue(), (int)component[i].GetEleventhValue());

            if (height < 0)
            {
                return false; 
            }
            component[i].SetFourthValue((uint)height);
        }

        return true;
    }

    /// <summary>
    /// The JP2 file structure.
    /// This function reads the normal header 'marker segments' after  the 'jp marker segment'.
    /// </summary>
    /// <param name="codec">Codec</param>
    /// <param name="stream">Input stream</param>
    /// <param name="outputImage">The output image</param>
    /// <returns>Error status</returns>
    protected bool TryLoadImage(BufferedStreamReader stream, CodestreamDecodingContext codec, ref Jpeg2000Tile outputImage)
    {
        BinaryReadHelpers.CheckStreamArgs(codec, stream);

        // Only a codec in the initial state 0 is accepted, so a codec whose header was already
        // read cannot be loaded again.
        if (codec.Decoder.State != 0u)
        {
            throw new Jpeg2000CustomException("Wrong codec state, expected UNKONWN");
        }

        // Each load starts from a fresh PrivateImage.
        codec.PrivateImage = new Jpeg2000Tile();

        if (!this.TryReadMainHeader(codec, stream))
        {
            return false;
        }

        this.SetupOutputImage(codec, stream);

        // outputImage is always replaced, so the caller's previous value is dropped.
        outputImage = new Jpeg2000Tile();
        this.CopyImageHeader(codec.PrivateImage, ref outputImage);

        if (!this.CheckDecoderState(codec))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Read the Main Header Segment.
    /// </summary>
    /// <param name="codec">Codec</param>
    /// <param name="stream">Input stream.</param>
    /// <returns>Error status</returns>
    protected bool TryReadMainHeader(CodestreamDecodingContext codec, BufferedStreamReader stream)
    {
        uint m = 0;

        BinaryReadHelpers.CheckStreamArgs(codec, stream);

        /* We enter in the main header */

        codec.Decoder.State = 1u;

        // Try to read the SOC marker, the codestream must begin with SOC marker segment;
        if (!Jpeg2000MarkerReader.GetInstance().ReadStartOfCodestream(codec, stream))
        {
            return false;
        }

        // Read the next marker value into the decoder header data
        byte[] headerData = codec.Decoder.HeaderData;
        // The marker code is read into the start of HeaderData.
        uint position = 0;
        if (BinaryReadHelpers.ReadStreamBytes(stream, headerData, ref position, 2) != 2)
        {
            return false;
        }
        BinaryReadHelpers.ReadUInt32(codec.Decoder.HeaderData, 0, ref m, 2); // read value

        if (!this.MarkerError(codec, stream, m, 0))
        {
            return false;
        }

        // Subtracting 2 excludes the last two bytes read from the recorded main-header end.
        codec.CodeStreamIndex.MainHeadEnd = stream.GetPosition() - 2;
        // State 8 is what TrySetTileRegion and TryReadNextTile require before they run.
        codec.Decoder.State = 8u;

        return true;
    }
}
