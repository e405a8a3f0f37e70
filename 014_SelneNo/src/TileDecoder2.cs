/*
 * Parses the uncompressed header of an AV1 frame inside an AVIF image, reading bit by bit into a
 * FrameHeader that is kept as node.Owner. DecodeFrame uses a state block to decide whether to
 * parse at all. ReadUncompressedHeader then walks the header fields in bitstream order and hands
 * each sub-section to a Read helper. Every helper pulls bits from BitReader and reads or writes
 * node.Owner, so the header is attached to node before any helper runs, and the helpers must run
 * in the order shown because later ones test fields set by earlier ones. Sequence-header switches
 * decide which fields are present. Per-slot validity flags in refState are cleared as frame ids
 * and order hints are checked, and stateCache supplies saved data to the Load calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo.FileFormats.Avif;

/// <summary>
/// Builds one frame header per DecodeFrame call. It keeps no parsing state of its own besides the
/// objects held in its fields. BitReader and Options are used here without being declared in this
/// class. All reads consume bits in a fixed order, so moving or skipping a read shifts every later
/// field.
/// </summary>
internal sealed class TileDecoder2 : TileDecodingContext
{
    /// <summary>
    /// Supplies the sequence header, the per-slot frame data and sizes, and the state block that
    /// DecodeFrame reads and writes.
    /// </summary>
    private readonly AvifImage image;

    /// <summary>
    /// Carries the header under construction as Owner and is what DecodeFrame returns. Helpers read
    /// fields that earlier steps stored there, for example FrameDimensions, CodedLossless and
    /// DeltaQParams.
    /// </summary>
    private readonly LinkedNode node;

    /// <summary>
    /// Passed to the Load, LoadCdfs and film-grain Load calls, each time with a fresh position
    /// starting at 0.
    /// </summary>
    private readonly Dictionary<int, short> stateCache;

    /// <summary>
    /// GetFlags holds one flag for each of the 8 reference slots; this class only ever clears them.
    /// GetColorTable holds the per-slot ids that MarkRefFrames compares with CurrentFrameId.
    /// </summary>
    private readonly DecoderState4 refState;

    /// <summary>
    /// Indexed by the 2-bit code read in ReadLrParams, so it needs at least four entries; each
    /// entry is cast to StreamState2.
    /// </summary>
    private readonly byte[] remapLrType;

    /// <summary>
    /// Bit count read for each segmentation feature, indexed by feature 0 to 7.
    /// </summary>
    private readonly byte[] segmentationFeatureBits;

    /// <summary>
    /// Largest magnitude allowed for each segmentation feature value; the read value is clamped
    /// against it.
    /// </summary>
    private readonly byte[] segmentationFeatureMax;

    /// <summary>
    /// An entry of 1 marks a feature whose value is read as signed with one extra bit; any other
    /// value reads it as unsigned.
    /// </summary>
    private readonly byte[] segmentationFeatureSigned;

    /// <summary>
    /// Provides GetWrappedDifference, whose sign orders two order hints (positive means the first
    /// is later), and DecodeSymbolInRange for global-motion parameters.
    /// </summary>
    private readonly AvifDecodeContext decodeContext;

    /// <summary>
    /// Returns node either untouched apart from Duplicate, or with a freshly parsed header. A state
    /// value of 1 on entry means a header is already pending, so no bits are read in that case.
    /// </summary>
    public LinkedNode DecodeFrame()
    {
        // The state block may be null. In that case isPending is false and parsing proceeds.
        StateBlock2 state = image.GetImageInfo().GetStateBlock();
        bool isPending;
        if (state == null)
        {
            isPending = false;
        }
        else
        {
            isPending = state.GetStateValue() == 1u;
        }
        if (isPending)
        {
            // Reuses the existing node content instead of reading a new header.
            node.Duplicate();
        }
        else
        {
            // Marks the state as pending before parsing, so a re-entrant call would take the
            // Duplicate branch.
            image.GetImageInfo().GetStateBlock().SetStateValue(1u);
            // ReadUncompressedHeader has already stored the same header in node.Owner. This
            // assignment keeps the two consistent.
            node.Owner = ReadUncompressedHeader();
            if (node.Owner.ShowExistingFrame)
            {
                // A shown existing frame carries no new coded data. The referenced frame is loaded
                // instead, and the state is reset to 0 so the next call parses a new header.
                Options.LoadReferenceFrame(image.GetImageInfo().GetSequenceHeader(), image.GetImageInfo().GetReferenceFrames(), image.GetImageInfo().GetCurrentNode().Owner, refState);
                image.GetImageInfo().GetStateBlock().SetStateValue(0u);
            }
            else
            {
                // Normal frames keep the state at 1 and start at depth 0.
                node.Depth = 0;
                image.GetImageInfo().GetStateBlock().SetStateValue(1u);
            }
        }
        return node;
    }

    /// <summary>
    /// Reads the fields in bitstream order and fills one FrameHeader. A shown-existing-frame header
    /// returns early after a few fields. Every other header continues through sizes, references,
    /// CDF setup, tiles, quantization, segmentation, filters and film grain.
    /// </summary>
    private FrameHeader ReadUncompressedHeader()
    {
        FrameHeader header = new FrameHeader();
        // Attached before any read because every helper below accesses the header through
        // node.Owner, not through this local.
        node.Owner = header;
        // All arithmetic and narrowing casts in this block throw OverflowException instead of
        // wrapping, including the (short) and (byte) casts of read values.
        checked
        {
            // Length of frame ids in bits when ids are present. For example, 1 and 5 in the two
            // sequence fields give 1 + 5 + 3 = 9 bits.
            int idLen = 0;
            if (image.GetImageInfo().GetSequenceHeader().FrameIdNumbersPresent)
            {
                idLen = image.GetImageInfo().GetSequenceHeader().AdditionalFrameIdLengthMinus1 + image.GetImageInfo().GetSequenceHeader().DeltaFrameIdLengthMinus2 + 3;
            }
            // All eight bits set, matching the 8-bit refresh mask read later, so every reference
            // slot is refreshed.
            uint allFrames = 255u;
            // A reduced still-picture sequence signals none of these flags. The frame is fixed as
            // a shown key frame that cannot be shown again.
            if (image.GetImageInfo().GetSequenceHeader().ReducedStillPictureHeader)
            {
                header.ShowExistingFrame = false;
                header.FrameType = FrameDataBlock.KeyFrame;
                header.FrameIsIntra = true;
                header.ShowFrame = true;
                header.ShowableFrame = false;
            }
            else
            {
                // When set, the frame only re-displays stored slot FrameToShowMapIdx (3 bits, so 0
                // to 7).
                header.ShowExistingFrame = BitReader.ReadBits(1) != 0;
                if (header.ShowExistingFrame)
                {
                    header.FrameToShowMapIdx = (byte)BitReader.ReadBits(3);
                    if (image.GetImageInfo().GetSequenceHeader().DecoderModelInfoPresent && !image.GetImageInfo().GetSequenceHeader().TimingInfo.EqualPictureInterval)
                    {
                        header.TemporalPointInfo = ReadTemporalPointInfo();
                    }
                    header.RefreshFrameFlags = 0;
                    if (image.GetImageInfo().GetSequenceHeader().FrameIdNumbersPresent)
                    {
                        header.DisplayFrameId = BitReader.ReadBits(idLen);
                    }
                    // The frame type is taken from the stored slot rather than read, and a key
                    // frame refreshes every slot.
                    header.FrameType = image.GetFrameData(header.FrameToShowMapIdx);
                    if (header.FrameType == FrameDataBlock.KeyFrame)
                    {
                        header.RefreshFrameFlags = (byte)allFrames;
                    }
                    if (image.GetImageInfo().GetSequenceHeader().FilmGrainParamsPresent)
                    {
                        int position = 0;
                        // Film grain for a re-shown frame comes from stateCache for that slot, not
                        // from the bitstream.
                        header.FilmGrainParams.Load(header.FrameToShowMapIdx, ref position, stateCache);
                    }
                    // No further fields exist for a re-shown frame, so sizes, tiles and the rest
                    // stay at their defaults.
                    return header;
                }
                header.FrameType = (FrameDataBlock)BitReader.ReadBits(2);
                // Only intra-only and key frames count as intra. This flag later forces integer
                // motion vectors and selects the intra size path.
                header.FrameIsIntra = header.FrameType == FrameDataBlock.IntraOnlyFrame || header.FrameType == FrameDataBlock.KeyFrame;
                header.ShowFrame = BitReader.ReadBits(1) != 0;
                if (header.ShowFrame && image.GetImageInfo().GetSequenceHeader().DecoderModelInfoPresent && !image.GetImageInfo().GetSequenceHeader().TimingInfo.EqualPictureInterval)
                {
                    header.TemporalPointInfo = ReadTemporalPointInfo();
                }
                if (header.ShowFrame)
                {
                    // A shown key frame cannot be shown again. For frames that are not shown, the
                    // bit decides whether they may be displayed later.
                    header.ShowableFrame = header.FrameType != FrameDataBlock.KeyFrame;
                }
                else
                {
                    header.ShowableFrame = BitReader.ReadBits(1) != 0;
                }
                // Switch frames and shown key frames are always error resilient and read no bit.
                // Other frames read one.
                if (header.FrameType == FrameDataBlock.SwitchFrame || (header.FrameType == FrameDataBlock.KeyFrame && header.ShowFrame))
                {
                    header.ErrorResilientMode = true;
                }
                else
                {
                    header.ErrorResilientMode = BitReader.ReadBits(1) != 0;
                }
            }
            // A shown key frame invalidates all 8 reference slots and clears their order hints,
            // along with OrderHints for references 1 to 7.
            if (header.FrameType == FrameDataBlock.KeyFrame && header.ShowFrame)
            {
                for (int i = 0; i < 8; i++)
                {
                    refState.GetFlags()[i] = false;
                    header.RefOrderHint[i] = 0;
                }
                for (int i = 0; i < 7; i++)
                {
                    header.OrderHints[1 + i] = 0;
                }
            }
            header.DisableCdfUpdate = BitReader.ReadBits(1) != 0;
            // A sequence value of 2 means the choice is made per frame by one bit. Otherwise any
            // nonzero value turns the tools on without reading.
            header.AllowScreenContentTools = ((image.GetImageInfo().GetSequenceHeader().SeqForceScreenContentTools == 2) ? (BitReader.ReadBits(1) != 0) : (image.GetImageInfo().GetSequenceHeader().SeqForceScreenContentTools > 0));
            if (header.AllowScreenContentTools)
            {
                header.ForceIntegerMv = ((image.GetImageInfo().GetSequenceHeader().SeqForceIntegerMv == 2) ? (BitReader.ReadBits(1) != 0) : (image.GetImageInfo().GetSequenceHeader().SeqForceIntegerMv > 0));
            }
            else
            {
                header.ForceIntegerMv = false;
            }
            // Intra frames always use integer motion vectors, even if the previous step set false.
            if (header.FrameIsIntra)
            {
                header.ForceIntegerMv = true;
            }
            if (image.GetImageInfo().GetSequenceHeader().FrameIdNumbersPresent)
            {
                image.SetStoredBitDepth((int)header.CurrentFrameId);
                // MarkRefFrames reads node.Owner.CurrentFrameId, so the id must be read before
                // that call.
                header.CurrentFrameId = BitReader.ReadBits(idLen);
                MarkRefFrames((uint)idLen);
            }
            else
            {
                header.CurrentFrameId = 0u;
            }
            // Switch frames always override the frame size, and reduced still pictures never do.
            // Otherwise one bit decides.
            if (header.FrameType == FrameDataBlock.SwitchFrame)
            {
                header.FrameSizeOverrideFlag = true;
            }
            else if (image.GetImageInfo().GetSequenceHeader().ReducedStillPictureHeader)
            {
                header.FrameSizeOverrideFlag = false;
            }
            else
            {
                header.FrameSizeOverrideFlag = BitReader.ReadBits(1) != 0;
            }
            // With zero order-hint bits nothing is read, and OrderHint keeps whatever value the
            // header was created with.
            if (image.GetImageInfo().GetSequenceHeader().OrderHintBits > 0)
            {
                header.OrderHint = (byte)BitReader.ReadBits(image.GetImageInfo().GetSequenceHeader().OrderHintBits);
            }
            header.CurrentOrderHint = header.OrderHint;
            // The value 7 is what later tests treat as having no primary reference. It selects
            // default CDF setup, default coefficient CDFs and a forced segmentation update.
            if (header.FrameIsIntra || header.ErrorResilientMode)
            {
                header.PrimaryRefFrame = 7;
            }
            else
            {
                header.PrimaryRefFrame = (byte)BitReader.ReadBits(3);
            }
            if (image.GetImageInfo().GetSequenceHeader().DecoderModelInfoPresent)
            {
                header.BufferRemovalTimePresent = BitReader.ReadBits(1) != 0;
                if (header.BufferRemovalTimePresent)
                {
                    // One slot per operating point. Entries for points without a decoder model, or
                    // whose layer test fails, stay 0.
                    header.BufferRemovalTime = new uint[image.GetImageInfo().GetSequenceHeader().OperatingPointsCntMinus1 + 1];
                    for (int opNum = 0; opNum <= image.GetImageInfo().GetSequenceHeader().OperatingPointsCntMinus1; opNum++)
                    {
                        if (image.GetImageInfo().GetSequenceHeader().DecoderModelPresentForThisOp[opNum])
                        {
                            short opPtIdc = image.GetImageInfo().GetSequenceHeader().OperatingPointIdc[opNum];
                            // Bit (temporal id) and bit (spatial id + 8) of the operating point's
                            // idc must both be set. For temporal id 1 and spatial id 0 that means
                            // bits 1 and 8. An idc of 0 always reads.
                            int inTemporalLayer = opPtIdc >> node.GetTransform().Extension.GetTemporalId() & 1;
                            int inSpatialLayer = opPtIdc >> node.GetTransform().Extension.GetSpatialId() + 8 & 1;
                            if (opPtIdc == 0 || (inTemporalLayer > 0 && inSpatialLayer > 0))
                            {
                                int length = image.GetImageInfo().GetSequenceHeader().DecoderModelInfo.BufferRemovalTimeLengthMinus1 + 1;
                                header.BufferRemovalTime[opNum] = BitReader.ReadBits(length);
                            }
                        }
                    }
                }
            }
            header.AllowHighPrecisionMv = false;
            header.UseRefFrameMvs = false;
            header.AllowIntrabc = false;
            // The same two frame kinds that force error resilience also refresh every slot without
            // reading the 8-bit mask.
            if (header.FrameType == FrameDataBlock.SwitchFrame || (header.FrameType == FrameDataBlock.KeyFrame && header.ShowFrame))
            {
                header.RefreshFrameFlags = (byte)allFrames;
            }
            else
            {
                header.RefreshFrameFlags = (byte)BitReader.ReadBits(8);
            }
            // Expected hints are skipped only for an intra frame that refreshes all slots.
            // Elsewhere, in error-resilient mode with order hints on, each slot whose stored hint
            // differs from the expected one is invalidated.
            if (!header.FrameIsIntra || header.RefreshFrameFlags != allFrames)
            {
                if (header.ErrorResilientMode && image.GetImageInfo().GetSequenceHeader().EnableOrderHint)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        header.ExpectedRefOrderHint[i] = (byte)BitReader.ReadBits(image.GetImageInfo().GetSequenceHeader().OrderHintBits);
                        if (header.ExpectedRefOrderHint[i] != header.RefOrderHint[i])
                        {
                            refState.GetFlags()[i] = false;
                        }
                    }
                }
            }
            // Intra frames read their size directly. Intra block copy is possible only with screen
            // content tools and no superres downscale, meaning the upscaled width equals the coded
            // width.
            if (header.FrameIsIntra)
            {
                header.FrameDimensions = ReadFrameSize();
                header.RenderSize = ReadRenderSize();
                if (header.AllowScreenContentTools && header.FrameDimensions.UpscaledWidth == header.FrameDimensions.FrameWidth)
                {
                    header.AllowIntrabc = BitReader.ReadBits(1) != 0;
                }
            }
            else
            {
                // Short signaling reads only the last and gold indices, and SetFrameRefs derives
                // RefFrameIdx from them. Without order hints it is never used.
                if (!image.GetImageInfo().GetSequenceHeader().EnableOrderHint)
                {
                    header.FrameRefsShortSignaling = false;
                }
                else
                {
                    header.FrameRefsShortSignaling = BitReader.ReadBits(1) != 0;
                    if (header.FrameRefsShortSignaling)
                    {
                        header.LastFrameIdx = (byte)BitReader.ReadBits(3);
                        header.GoldFrameIdx = (byte)BitReader.ReadBits(3);
                        header.SetFrameRefs();
                    }
                }
                // Each of the 7 references reads a 3-bit slot index unless short signaling filled
                // them. With frame ids on, each also reads its own delta.
                for (int i = 0; i < 7; i++)
                {
                    if (!header.FrameRefsShortSignaling)
                    {
                        header.RefFrameIdx[i] = (byte)BitReader.ReadBits(3);
                    }
                    if (image.GetImageInfo().GetSequenceHeader().FrameIdNumbersPresent)
                    {
                        int diffLen = image.GetImageInfo().GetSequenceHeader().DeltaFrameIdLengthMinus2 + 2;
                        header.DeltaFrameIdMinus1 = BitReader.ReadBits(diffLen);
                        header.DeltaFrameId = header.DeltaFrameIdMinus1 + 1;
                        // The expected id wraps modulo 2^idLen. For example, with idLen 9, current
                        // id 5 and delta 10, the result is (5 + 512 - 10) % 512 = 507.
                        header.ExpectedFrameId[i] = (uint)(((long)header.CurrentFrameId + (1 << idLen) - (long)header.DeltaFrameId) % (1 << idLen));
                    }
                }
                // Copying the size from a reference is allowed only when the size is overridden
                // and the frame is not error resilient. Otherwise the size is read or taken from
                // the sequence maximum.
                if (header.FrameSizeOverrideFlag && !header.ErrorResilientMode)
                {
                    header.FrameDimensions = ReadFrameSizeWithRefs();
                }
                else
                {
                    header.FrameDimensions = ReadFrameSize();
                    header.RenderSize = ReadRenderSize();
                }
                // The && short-circuits, so no bit is consumed when integer motion vectors are
                // forced.
                header.AllowHighPrecisionMv = !header.ForceIntegerMv && BitReader.ReadBits(1) != 0;
                header.InterpolationFilter = ReadInterpolationFilter();
                header.IsMotionModeSwitchable = BitReader.ReadBits(1) != 0;
                if (header.ErrorResilientMode || !image.GetImageInfo().GetSequenceHeader().EnableRefFrameMvs)
                {
                    header.UseRefFrameMvs = false;
                }
                else
                {
                    header.UseRefFrameMvs = BitReader.ReadBits(1) != 0;
                }
                // OrderHints[1..7] are copied from the slot each reference points at. Sign bias is
                // 1 only for references whose hint comes after the current frame's hint.
                for (int i = 0; i < 7; i++)
                {
                    int refFrame = 1 + i;
                    byte hint = header.RefOrderHint[header.RefFrameIdx[i]];
                    header.OrderHints[refFrame] = hint;
                    if (!image.GetImageInfo().GetSequenceHeader().EnableOrderHint)
                    {
                        header.RefFrameSignBias[refFrame] = 0u;
                    }
                    else
                    {
                        header.RefFrameSignBias[refFrame] = (uint)(decodeContext.GetWrappedDifference(hint, header.CurrentOrderHint) > 0L ? 1 : 0);
                    }
                }
            }
            // The end-of-frame CDF update is forced off for reduced still pictures and when CDF
            // updates are disabled. Otherwise one bit decides.
            if (image.GetImageInfo().GetSequenceHeader().ReducedStillPictureHeader || header.DisableCdfUpdate)
            {
                header.DisableFrameEndUpdateCdf = true;
            }
            else
            {
                header.DisableFrameEndUpdateCdf = BitReader.ReadBits(1) != 0;
            }
            // With no primary reference, CDFs and past state start from defaults. Otherwise they
            // are loaded for the slot that reference points to.
            if (header.PrimaryRefFrame == 7)
            {
                header.InitNonCoeffCdfs();
                header.SetupPastIndependence();
            }
            else
            {
                int position = 0;
                header.LoadCdfs(header.RefFrameIdx[header.PrimaryRefFrame], ref position, stateCache);
                header.LoadPrevious();
            }
            // Prepare runs for every parsed frame, while Estimate needs refState and runs only
            // when reference motion vectors are used.
            Options.GetMotionFieldEstimator().Prepare(header);
            if (header.UseRefFrameMvs)
            {
                Options.GetMotionFieldEstimator().Estimate(header, refState);
            }
            // Tile layout depends on MiCols and MiRows, which the frame-size readers set through
            // ComputeImageSize. It must therefore come after them.
            header.TileInfo = ReadTileInfo();
            header.QuantizationParams = ReadQuantizationParams();
            // Allocated with 32 spare rows and columns beyond MiRows by MiCols.
            header.BlockMap = new byte[header.MiRows + 32][];
            for (int row = 0; row < header.BlockMap.Length; row++)
            {
                header.BlockMap[row] = new byte[header.MiCols + 32];
            }
            // Delta-LF reading tests node.Owner.DeltaQParams, so the delta-Q result must be stored
            // in the header before ReadDeltaLfParams runs.
            header.SegmentationParams = ReadSegmentationParams();
            header.DeltaQParams = ReadDeltaQParams();
            header.DeltaLfParams = ReadDeltaLfParams();
            // Coefficient CDFs follow the same choice as above: defaults without a primary
            // reference, otherwise the previous segment ids are loaded.
            if (header.PrimaryRefFrame == 7)
            {
                header.InitCoeffCdfs();
            }
            else
            {
                header.LoadPreviousSegmentIds();
            }
            // CodedLossless starts true and becomes false as soon as one of the 8 segments is not
            // lossless. The per-segment level table is sized 3 by 8.
            header.CodedLossless = true;
            header.SetLosslessArray(new BitArray(8));
            header.SetSegQMLevel(new byte[3, 8]);
            for (int segmentId = 0; segmentId < 8; segmentId++)
            {
                int qindex = Options.GetQuantizer().GetQIndex(1, segmentId, header, header.QuantizationParams.Option1);
                // A segment is lossless only when its q index is 0 and all five delta values
                // (Option2 to Option6) are 0.
                header.GetLosslessArray()[segmentId] = qindex == 0 && header.QuantizationParams.Option6 == 0 && header.QuantizationParams.Option2 == 0 && header.QuantizationParams.Option3 == 0 && header.QuantizationParams.Option4 == 0 && header.QuantizationParams.Option5 == 0;
                if (!header.GetLosslessArray()[segmentId])
                {
                    header.CodedLossless = false;
                }
                // Levels are filled only when Option11 is set. Lossless segments get 15 in all
                // three rows, and other segments get Option10, Option8 and Option9.
                if (header.QuantizationParams.Option11)
                {
                    if (header.GetLosslessArray()[segmentId])
                    {
                        header.GetSegQMLevel()[0, segmentId] = 15;
                        header.GetSegQMLevel()[1, segmentId] = 15;
                        header.GetSegQMLevel()[2, segmentId] = 15;
                    }
                    else
                    {
                        header.GetSegQMLevel()[0, segmentId] = header.QuantizationParams.Option10;
                        header.GetSegQMLevel()[1, segmentId] = header.QuantizationParams.Option8;
                        header.GetSegQMLevel()[2, segmentId] = header.QuantizationParams.Option9;
                    }
                }
            }
            // AllLossless also needs no superres scaling, so a coded-lossless frame with a
            // downscaled width is not all-lossless.
            header.AllLossless = header.CodedLossless && header.FrameDimensions.FrameWidth == header.FrameDimensions.UpscaledWidth;
            // The loop filter, CDEF and restoration readers test CodedLossless, AllLossless and
            // AllowIntrabc, so these must be final before the calls.
            header.LoopFilterParams = ReadLoopFilterParams();
            header.CdefParams = ReadCdefParams();
            header.LoopRestorationParams = ReadLrParams();
            header.TxModeParams = ReadTxMode();
            // Skip mode reads FrameReferenceMode.ReferenceSelect from the header, so the reference
            // mode is assigned first.
            header.FrameReferenceMode = ReadFrameReferenceMode();
            header.SkipModeParams = ReadSkipModeParams();
            // Warped motion is read only for inter frames that are not error resilient in
            // sequences that enable it. Otherwise it is false without reading.
            if (header.FrameIsIntra || header.ErrorResilientMode || !image.GetImageInfo().GetSequenceHeader().EnableWarpedMotion)
            {
                header.AllowWarpedMotion = false;
            }
            else
            {
                header.AllowWarpedMotion = BitReader.ReadBits(1) != 0;
            }
            header.ReducedTxSet = BitReader.ReadBits(1) != 0;
            header.GlobalMotionParams = ReadGlobalMotionParams();
            header.FilmGrainParams = ReadFilmGrainParams();
            return header;
        }
    }

    /// <summary>
    /// Invalidates each of the 8 slots whose stored id lies outside the 2^diffLen ids before
    /// CurrentFrameId, with wrap modulo 2^idLen. For example, with diffLen 7 (128) and idLen 15,
    /// current id 200 invalidates ids above 200 or below 72. Current id 50 invalidates ids above 50
    /// and below 32768 + 50 - 128 = 32690.
    /// </summary>
    private void MarkRefFrames(uint idLen)
    {
        int diffLen = image.GetImageInfo().GetSequenceHeader().DeltaFrameIdLengthMinus2 + 2;
        checked
        {
            for (int i = 0; i < 8; i++)
            {
                if ((long)node.Owner.CurrentFrameId > 1 << diffLen)
                {
                    if (refState.GetColorTable()[i] > node.Owner.CurrentFrameId || (long)refState.GetColorTable()[i] < (long)node.Owner.CurrentFrameId - (1 << diffLen))
                    {
                        refState.GetFlags()[i] = false;
                    }
                }
                else if (refState.GetColorTable()[i] > node.Owner.CurrentFrameId && (long)refState.GetColorTable()[i] < (1 << (int)idLen) + (long)node.Owner.CurrentFrameId - (1 << diffLen))
                {
                    refState.GetFlags()[i] = false;
                }
            }
        }
    }

    /// <summary>
    /// Returns the coded size, applies superres to it and updates MiCols and MiRows.
    /// </summary>
    private BlockSizeInfo ReadFrameSize()
    {
        BlockSizeInfo size = new BlockSizeInfo();
        // Stored in the header first because ReadSuperresParams and ComputeImageSize work through
        // node.Owner.FrameDimensions, not through this local.
        node.Owner.FrameDimensions = size;
        checked
        {
            if (node.Owner.FrameSizeOverrideFlag)
            {
                int bits = image.GetImageInfo().GetSequenceHeader().FrameWidthBitsMinus1 + 1;
                // The widths use the sequence's bit counts. The checked casts to short throw for
                // values above 32767.
                size.FrameWidthMinus1 = (short)BitReader.ReadBits(bits);
                bits = image.GetImageInfo().GetSequenceHeader().FrameHeightBitsMinus1 + 1;
                size.FrameHeightMinus1 = (short)BitReader.ReadBits(bits);
                size.FrameWidth = size.FrameWidthMinus1 + 1;
                size.FrameHeight = size.FrameHeightMinus1 + 1;
            }
            else
            {
                // Without an override, the frame takes the sequence's maximum size.
                size.FrameWidth = image.GetImageInfo().GetSequenceHeader().MaxFrameWidthMinus1 + 1;
                size.FrameHeight = image.GetImageInfo().GetSequenceHeader().MaxFrameHeightMinus1 + 1;
            }
        }
        size.SuperresParams = ReadSuperresParams();
        ComputeImageSize();
        return size;
    }

    /// <summary>
    /// Must follow a frame-size read, because the default render size copies FrameDimensions.
    /// Explicit sizes are 16 bits each plus 1.
    /// </summary>
    private FrameSize ReadRenderSize()
    {
        FrameSize renderSize = new FrameSize();
        renderSize.RenderAndFrameSizeDifferent = BitReader.ReadBits(1) != 0;
        if (renderSize.RenderAndFrameSizeDifferent)
        {
            checked
            {
                // In the checked block, a 16-bit value above 32767 makes the cast to short throw.
                renderSize.RenderWidthMinus1 = (short)BitReader.ReadBits(16);
                renderSize.RenderHeightMinus1 = (short)BitReader.ReadBits(16);
                renderSize.RenderWidth = renderSize.RenderWidthMinus1 + 1;
                renderSize.RenderHeight = renderSize.RenderHeightMinus1 + 1;
            }
        }
        else
        {
            // The default render width is the upscaled width, not the superres-reduced coded
            // width.
            renderSize.RenderWidth = node.Owner.FrameDimensions.UpscaledWidth;
            renderSize.RenderHeight = node.Owner.FrameDimensions.FrameHeight;
        }
        return renderSize;
    }

    /// <summary>
    /// Tries each of the 7 references in order and stops at the first whose bit is set. If none is
    /// set, it falls back to reading an explicit size.
    /// </summary>
    private BlockSizeInfo ReadFrameSizeWithRefs()
    {
        if (node.Owner.FrameDimensions == null)
        {
            node.Owner.FrameDimensions = new BlockSizeInfo();
        }
        bool foundRef = false;
        checked
        {
            // foundRef holds only the last bit read, so it is true after the loop only when the
            // break was taken.
            for (int i = 0; i < 7; i++)
            {
                foundRef = BitReader.ReadBits(1) != 0;
                if (foundRef)
                {
                    node.Owner.FrameDimensions.UpscaledWidth = image.GetFrameXResolution(node.Owner.RefFrameIdx[i]);
                    node.Owner.FrameDimensions.FrameWidth = node.Owner.FrameDimensions.UpscaledWidth;
                    node.Owner.FrameDimensions.FrameHeight = image.GetFrameXResolution(node.Owner.RefFrameIdx[i]);
                    node.Owner.RenderSize.RenderWidth = image.GetFrameXResolution(node.Owner.RefFrameIdx[i]);
                    node.Owner.RenderSize.RenderHeight = image.GetFrameXResolution(node.Owner.RefFrameIdx[i]);
                    break;
                }
            }
        }
        // The fallback replaces FrameDimensions and RenderSize with freshly read values. The
        // copied path keeps the existing objects and only recomputes superres and MI counts.
        if (!foundRef)
        {
            node.Owner.FrameDimensions = ReadFrameSize();
            node.Owner.RenderSize = ReadRenderSize();
        }
        else
        {
            node.Owner.FrameDimensions.SuperresParams = ReadSuperresParams();
            ComputeImageSize();
        }
        return node.Owner.FrameDimensions;
    }

    /// <summary>
    /// Must run after FrameWidth holds the full width. It moves that width to UpscaledWidth and
    /// shrinks FrameWidth by the chosen denominator.
    /// </summary>
    private ImageFlags ReadSuperresParams()
    {
        ImageFlags superres = new ImageFlags();
        // The && short-circuits, so no bit is read when the sequence disables superres.
        superres.UseSuperres = image.GetImageInfo().GetSequenceHeader().EnableSuperres && BitReader.ReadBits(1) != 0;
        if (superres.UseSuperres)
        {
            checked
            {
                superres.Depth = (byte)BitReader.ReadBits(3);
                // Three bits give denominators 9 to 16. Without superres the denominator is 8,
                // which leaves the width unchanged.
                superres.SuperresDenom = (byte)(superres.Depth + 9);
            }
        }
        else
        {
            superres.SuperresDenom = 8;
        }
        node.Owner.FrameDimensions.UpscaledWidth = node.Owner.FrameDimensions.FrameWidth;
        checked
        {
            // The width is rounded to nearest. For example, 1000 with denominator 16 gives (8000 +
            // 8) / 16 = 500, and with 8 it gives (8000 + 4) / 8 = 1000.
            node.Owner.FrameDimensions.FrameWidth = (node.Owner.FrameDimensions.UpscaledWidth * 8 + superres.SuperresDenom / 2) / superres.SuperresDenom;
            return superres;
        }
    }

    /// <summary>
    /// Counts in 4-sample units, rounded up to a multiple of 8 samples. For example, width 1000
    /// gives 2 × ((1000 + 7) &gt;&gt; 3) = 2 × 125 = 250 columns.
    /// </summary>
    private void ComputeImageSize()
    {
        checked
        {
            node.Owner.MiCols = 2 * (node.Owner.FrameDimensions.FrameWidth + 7 >> 3);
            node.Owner.MiRows = 2 * (node.Owner.FrameDimensions.FrameHeight + 7 >> 3);
        }
    }

    private FilterInfo ReadInterpolationFilter()
    {
        FilterInfo filter = new FilterInfo();
        // A set bit means the filter is switchable per block. Otherwise a 2-bit code picks one
        // filter for the frame.
        filter.IsActive = BitReader.ReadBits(1) != 0;
        if (filter.IsActive)
        {
            filter.Source = FilterKind2.Switchable;
        }
        else
        {
            checked
            {
                filter.Source = (FilterKind2)BitReader.ReadBits(2);
            }
        }
        return filter;
    }

    /// <summary>
    /// Reads loop-filter levels and deltas, or fills defaults when filtering cannot apply. The
    /// default path writes into largeBuffer and smallBuffer without allocating them, so it relies
    /// on TextureFlags creating them.
    /// </summary>
    private TextureFlags ReadLoopFilterParams()
    {
        TextureFlags loopFilter = new TextureFlags();
        loopFilter.payload = new byte[4];
        // Lossless frames and intra-block-copy frames read no loop-filter bits. They get zero
        // levels and the fixed delta table 1, 0, 0, 0, -1, 0, -1, -1 with zero secondary deltas.
        if (node.Owner.CodedLossless || node.Owner.AllowIntrabc)
        {
            loopFilter.payload[0] = 0;
            loopFilter.payload[1] = 0;
            loopFilter.largeBuffer[0] = 1;
            loopFilter.largeBuffer[1] = 0;
            loopFilter.largeBuffer[2] = 0;
            loopFilter.largeBuffer[3] = 0;
            loopFilter.largeBuffer[5] = 0;
            loopFilter.largeBuffer[4] = -1;
            loopFilter.largeBuffer[7] = -1;
            loopFilter.largeBuffer[6] = -1;
            checked
            {
                for (int i = 0; i < 2; i++)
                {
                    loopFilter.smallBuffer[i] = 0;
                }
                return loopFilter;
            }
        }
        checked
        {
            loopFilter.payload[0] = (byte)BitReader.ReadBits(6);
            loopFilter.payload[1] = (byte)BitReader.ReadBits(6);
            // The third and fourth levels are read only for multi-plane images and only when
            // either of the first two levels is nonzero. Otherwise they stay 0.
            if (image.GetImageInfo().GetSequenceHeader().ColorConfig.NumPlanes > 1 && (loopFilter.payload[0] > 0 || loopFilter.payload[1] > 0))
            {
                loopFilter.payload[2] = (byte)BitReader.ReadBits(6);
                loopFilter.payload[3] = (byte)BitReader.ReadBits(6);
            }
            loopFilter.kind = (byte)BitReader.ReadBits(3);
            loopFilter.isVisible = BitReader.ReadBits(1) != 0;
            // The update flag is read only when isVisible is set. Entries whose own update bit is
            // clear keep their prior value.
            if (loopFilter.isVisible)
            {
                loopFilter.isLocked = BitReader.ReadBits(1) != 0;
                if (loopFilter.isLocked)
                {
                    // Each of the 8 entries has an update bit followed by a 7-bit signed value,
                    // and isDirty ends up holding only the last entry's bit.
                    for (int j = 0; j < 8; j++)
                    {
                        loopFilter.isDirty = BitReader.ReadBits(1) != 0;
                        if (loopFilter.isDirty)
                        {
                            loopFilter.largeBuffer[j] = (sbyte)BitReader.ReadSigned(7);
                        }
                    }
                    // A new array replaces the previous two values, so entries that are not
                    // updated read as 0.
                    loopFilter.smallBuffer = new sbyte[2];
                    for (int k = 0; k < 2; k++)
                    {
                        loopFilter.isEnabled = BitReader.ReadBits(1) != 0;
                        if (loopFilter.isEnabled)
                        {
                            loopFilter.smallBuffer[k] = (sbyte)BitReader.ReadSigned(7);
                        }
                    }
                }
            }
            return loopFilter;
        }
    }

    /// <summary>
    /// Reads the base index as 8 bits, then the delta values through ReadDeltaQ. Monochrome images
    /// (one plane) have all chroma deltas forced to 0.
    /// </summary>
    private OptionSet ReadQuantizationParams()
    {
        OptionSet quantization = new OptionSet();
        quantization.Option1 = (byte)BitReader.ReadBits(8);
        quantization.Option6 = ReadDeltaQ();
        checked
        {
            if (image.GetImageInfo().GetSequenceHeader().ColorConfig.NumPlanes > 1)
            {
                // The separate-UV flag is read only if the sequence allows it. When it is off, the
                // second chroma pair copies the first.
                quantization.Option7 = image.GetImageInfo().GetSequenceHeader().ColorConfig.SeparateUvDeltaQ && BitReader.ReadBits(1) != 0;
                quantization.Option3 = ReadDeltaQ();
                quantization.Option2 = ReadDeltaQ();
                if (quantization.Option7)
                {
                    quantization.Option5 = ReadDeltaQ();
                    quantization.Option4 = ReadDeltaQ();
                }
                else
                {
                    quantization.Option5 = quantization.Option3;
                    quantization.Option4 = quantization.Option2;
                }
            }
            else
            {
                quantization.Option3 = 0;
                quantization.Option2 = 0;
                quantization.Option5 = 0;
                quantization.Option4 = 0;
            }
            // When Option11 is set, three 4-bit levels follow. The third is read only with
            // separate UV deltas and otherwise copies Option8.
            quantization.Option11 = BitReader.ReadBits(1) != 0;
            if (quantization.Option11)
            {
                quantization.Option10 = (byte)BitReader.ReadBits(4);
                quantization.Option8 = (byte)BitReader.ReadBits(4);
                quantization.Option9 = (byte)((!image.GetImageInfo().GetSequenceHeader().ColorConfig.SeparateUvDeltaQ) ? ((uint)quantization.Option8) : BitReader.ReadBits(4));
            }
            return quantization;
        }
    }

    /// <summary>
    /// Returns 0 when the delta bit is clear. Otherwise a 7-bit signed value is cast to byte
    /// without overflow checks, so negatives wrap: -3 is stored as 253.
    /// </summary>
    private byte ReadDeltaQ()
    {
        CodecOptions deltaQ = new CodecOptions();
        deltaQ.IsDeltaCoded = BitReader.ReadBits(1) != 0;
        if (deltaQ.IsDeltaCoded)
        {
            deltaQ.DeltaValue = unchecked((byte)BitReader.ReadSigned(7));
        }
        else
        {
            deltaQ.DeltaValue = 0;
        }
        return deltaQ.DeltaValue;
    }

    /// <summary>
    /// Reads per-segment feature flags and values for 8 segments × 8 features, then records the
    /// highest segment with any feature and whether any feature index 5 or above is on.
    /// </summary>
    private DitherState ReadSegmentationParams()
    {
        DitherState segmentation = new DitherState();
        segmentation.isVisible = BitReader.ReadBits(1) != 0;
        checked
        {
            if (segmentation.isVisible)
            {
                // With no primary reference, the update is forced. isHidden is set and no bits are
                // read for these three flags.
                if (node.Owner.PrimaryRefFrame == 7)
                {
                    segmentation.isHidden = true;
                    segmentation.isSelected = false;
                    segmentation.updateData = true;
                }
                else
                {
                    segmentation.isHidden = BitReader.ReadBits(1) != 0;
                    if (segmentation.isHidden)
                    {
                        segmentation.isSelected = BitReader.ReadBits(1) != 0;
                    }
                    segmentation.updateData = BitReader.ReadBits(1) != 0;
                }
                // When segmentation is on but no update is signalled, featureEnabled and
                // featureData keep whatever the new DitherState holds.
                if (segmentation.updateData)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            segmentation.mode = 0;
                            segmentation.isDirty = BitReader.ReadBits(1) != 0;
                            segmentation.featureEnabled[i, j] = segmentation.isDirty;
                            int clippedValue = 0;
                            if (segmentation.isDirty)
                            {
                                // The bit count and limit come from the per-feature tables, so
                                // feature j always reads the same width.
                                byte bitsToRead = segmentationFeatureBits[j];
                                byte limit = segmentationFeatureMax[j];
                                if (segmentationFeatureSigned[j] == 1)
                                {
                                    // A signed feature reads one extra bit for the sign. The value
                                    // passes to BitMath.Clamp with -limit and limit as bounds,
                                    // while mode keeps the raw value cast to byte.
                                    int featureValue = (int)BitReader.ReadSigned(1 + bitsToRead);
                                    segmentation.mode = unchecked((byte)featureValue);
                                    clippedValue = BitMath.Clamp(0 - limit, limit, featureValue);
                                }
                                else
                                {
                                    segmentation.mode = (byte)BitReader.ReadBits(bitsToRead);
                                    clippedValue = BitMath.Clamp(0, limit, segmentation.mode);
                                }
                            }
                            // Stored without overflow checks, so a clamped negative wraps: -63 is
                            // stored as 193.
                            segmentation.featureData[i, j] = unchecked((byte)clippedValue);
                        }
                    }
                }
            }
            else
            {
                // With segmentation off, every feature is cleared, so the scan below leaves
                // lastActiveSegmentId 0 and isLocked false.
                for (int k = 0; k < 8; k++)
                {
                    for (int l = 0; l < 8; l++)
                    {
                        segmentation.featureEnabled[k, l] = false;
                        segmentation.featureData[k, l] = 0;
                    }
                }
            }
            segmentation.isLocked = false;
            segmentation.lastActiveSegmentId = 0;
            // lastActiveSegmentId ends as the highest segment with any enabled feature, because
            // later segments overwrite it.
            for (byte segment = 0; segment < 8; segment = (byte)(segment + 1))
            {
                for (byte feature = 0; feature < 8; feature = (byte)(feature + 1))
                {
                    if (segmentation.featureEnabled[segment, feature])
                    {
                        segmentation.lastActiveSegmentId = segment;
                        if (feature >= 5)
                        {
                            segmentation.isLocked = true;
                        }
                    }
                }
            }
            return segmentation;
        }
    }

    /// <summary>
    /// Splits the frame into tiles measured in superblocks and records each tile's start in MI
    /// units. Starts end with MiCols and MiRows as sentinels, so tile k spans starts[k] to
    /// starts[k+1].
    /// </summary>
    private TileLayout ReadTileInfo()
    {
        TileLayout tiles = new TileLayout();
        checked
        {
            // Counts superblocks rounding up: 16 MI per 64-sample superblock and 32 per 128-sample
            // one. For example, MiCols 250 with small superblocks gives (250 + 15) >> 4 = 16.
            int sbCols = ((!image.GetImageInfo().GetSequenceHeader().Use128x128Superblock) ? ((node.Owner.MiCols + 15) >> 4) : ((node.Owner.MiCols + 31) >> 5));
            int sbRows = ((!image.GetImageInfo().GetSequenceHeader().Use128x128Superblock) ? ((node.Owner.MiRows + 15) >> 4) : ((node.Owner.MiRows + 31) >> 5));
            int sbShift = (image.GetImageInfo().GetSequenceHeader().Use128x128Superblock ? 5 : 4);
            int sbSize = sbShift + 2;
            // Both limits are expressed in superblocks. With sbSize 6 they are 4096 >> 6 = 64 wide
            // and 9437184 >> 12 = 2304 in area.
            int maxTileWidthSb = 4096 >> sbSize;
            int maxTileAreaSb = 9437184 >> 2 * sbSize;
            // Columns need at least enough tiles to stay within the width limit. Counts never
            // exceed 64 per axis, and the overall minimum also honours the area limit.
            int minLog2TileCols = TileLog2(maxTileWidthSb, sbCols);
            int maxLog2TileCols = TileLog2(1, Math.Min(sbCols, 64));
            int maxLog2TileRows = TileLog2(1, Math.Min(sbRows, 64));
            int minLog2Tiles = Math.Max(minLog2TileCols, TileLog2(maxTileAreaSb, sbRows * sbCols));
            tiles.UniformTileSpacing = BitReader.ReadBits(1) != 0;
            // Uniform spacing reads unary increment bits until a 0 or the maximum. For example,
            // sbCols 16 with TileColsLog2 2 gives width (16 + 3) >> 2 = 4 and starts 0, 64, 128,
            // 192 plus sentinel 250.
            if (tiles.UniformTileSpacing)
            {
                tiles.TileColsLog2 = (uint)minLog2TileCols;
                while (tiles.TileColsLog2 < maxLog2TileCols)
                {
                    tiles.IncrementTileColsLog2 = BitReader.ReadBits(1) != 0;
                    if (!tiles.IncrementTileColsLog2)
                    {
                        break;
                    }
                    tiles.TileColsLog2++;
                }
                tiles.TileWidthSb = (uint)((sbCols + (1 << (int)tiles.TileColsLog2) - 1) >> (int)tiles.TileColsLog2);
                int index = 0;
                // Sized to the number of tiles, counting a partial last tile, plus one for the
                // sentinel.
                tiles.MiColStarts = new int[sbCols / (long)tiles.TileWidthSb + (sbCols % (long)tiles.TileWidthSb > 0L ? 1 : 0) + 1L];
                for (long start = 0L; start < sbCols; start += tiles.TileWidthSb)
                {
                    tiles.MiColStarts[index] = (int)(start << sbShift);
                    index++;
                }
                tiles.MiColStarts[index] = node.Owner.MiCols;
                tiles.TileCols = index;
                // Rows only need the part of the area minimum not already covered by columns, and
                // never less than 0.
                long minLog2TileRows = Math.Max(minLog2Tiles - (long)tiles.TileColsLog2, 0L);
                tiles.TileRowsLog2 = (uint)minLog2TileRows;
                while (tiles.TileRowsLog2 < maxLog2TileRows)
                {
                    tiles.IncrementTileRowsLog2 = BitReader.ReadBits(1) != 0;
                    if (!tiles.IncrementTileRowsLog2)
                    {
                        break;
                    }
                    tiles.TileRowsLog2++;
                }
                tiles.TileHeightSb = (uint)((sbRows + (1 << (int)tiles.TileRowsLog2) - 1) >> (int)tiles.TileRowsLog2);
                index = 0;
                tiles.MiRowStarts = new int[sbRows / (long)tiles.TileHeightSb + (sbRows % (long)tiles.TileHeightSb > 0L ? 1 : 0) + 1L];
                for (long start = 0L; start < sbRows; start += tiles.TileHeightSb)
                {
                    tiles.MiRowStarts[index] = (int)(start << sbShift);
                    index++;
                }
                tiles.MiRowStarts[index] = node.Owner.MiRows;
                tiles.TileRows = index;
            }
            else
            {
                // Explicit spacing reads each tile size as a non-symmetric value bounded by the
                // remaining superblocks and the width limit, then adds 1.
                int widestTileSb = 0;
                long start = 0L;
                tiles.MiColStarts = new int[sbCols + 1];
                int index = 0;
                while (start < sbCols)
                {
                    tiles.MiColStarts[index] = (int)(start << sbShift);
                    long maxWidth = Math.Min(sbCols - start, (long)maxTileWidthSb);
                    tiles.WidthInSbsMinus1 = BitReader.ReadNonSymmetric((int)maxWidth);
                    uint sizeSb = tiles.WidthInSbsMinus1 + 1;
                    widestTileSb = (int)Math.Max((long)sizeSb, (long)widestTileSb);
                    start += sizeSb;
                    index++;
                }
                tiles.MiColStarts[index] = node.Owner.MiCols;
                tiles.TileCols = index;
                // The log2 values are recomputed from the actual counts, rounding up. Three
                // columns give 2.
                tiles.TileColsLog2 = (uint)TileLog2(1, tiles.TileCols);
                // The area budget per tile is halved once more than the minimum split implies.
                // When no split is required, the whole frame is the budget.
                if (minLog2Tiles > 0)
                {
                    maxTileAreaSb = sbRows * sbCols >> minLog2Tiles + 1;
                }
                else
                {
                    maxTileAreaSb = sbRows * sbCols;
                }
                // Dividing by the widest column keeps every tile within the area budget, with at
                // least one superblock row.
                tiles.MaxTileHeightSb = Math.Max(maxTileAreaSb / widestTileSb, 1);
                start = 0L;
                tiles.MiRowStarts = new int[sbRows + 1];
                index = 0;
                while (start < sbRows)
                {
                    tiles.MiRowStarts[index] = (int)(start << sbShift);
                    long maxHeight = Math.Min(sbRows - start, (long)tiles.MaxTileHeightSb);
                    tiles.HeightInSbsMinus1 = BitReader.ReadNonSymmetric((int)maxHeight);
                    uint sizeSb = tiles.HeightInSbsMinus1 + 1;
                    start += sizeSb;
                    index++;
                }
                tiles.MiRowStarts[index] = node.Owner.MiRows;
                tiles.TileRows = index;
                tiles.TileRowsLog2 = (uint)TileLog2(1, tiles.TileRows);
            }
            // The context-update tile id and tile-size field exist only when there is more than
            // one tile. The id takes TileRowsLog2 + TileColsLog2 bits.
            if (tiles.TileColsLog2 > 0 || tiles.TileRowsLog2 > 0)
            {
                tiles.ContextUpdateTileId = BitReader.ReadBits((int)(tiles.TileRowsLog2 + tiles.TileColsLog2));
                tiles.TileSizeBytesMinus1 = (byte)BitReader.ReadBits(2);
                tiles.TileSizeBytes = (byte)(tiles.TileSizeBytesMinus1 + 1);
            }
            else
            {
                tiles.ContextUpdateTileId = 0u;
            }
            return tiles;
        }
    }

    /// <summary>
    /// Returns the smallest k for which blockSize &lt;&lt; k reaches target. For example,
    /// TileLog2(1, 16) = 4, TileLog2(64, 16) = 0, and a target of 0 or 1 gives 0.
    /// </summary>
    private int TileLog2(int blockSize, int target)
    {
        int k = 0;
        checked
        {
            while (blockSize << k < target)
            {
                k++;
            }
            return k;
        }
    }

    /// <summary>
    /// The enable bit is read only when the base quantizer index (Option1) is nonzero. The 2-bit
    /// mode follows only if enabled.
    /// </summary>
    private FlagHolder2 ReadDeltaQParams()
    {
        FlagHolder2 deltaQ = new FlagHolder2();
        deltaQ.Mode = 0;
        deltaQ.IsEnabled = false;
        if (node.Owner.QuantizationParams.Option1 > 0)
        {
            deltaQ.IsEnabled = BitReader.ReadBits(1) != 0;
        }
        if (deltaQ.IsEnabled)
        {
            deltaQ.Mode = checked((byte)BitReader.ReadBits(2));
        }
        return deltaQ;
    }

    /// <summary>
    /// Present only when delta-Q is enabled. Intra block copy leaves it false without reading, and
    /// resolution and multi bits follow only when present.
    /// </summary>
    private DeltaLfParams ReadDeltaLfParams()
    {
        DeltaLfParams deltaLf = new DeltaLfParams();
        deltaLf.Present = false;
        deltaLf.Resolution = 0;
        deltaLf.Multi = false;
        if (node.Owner.DeltaQParams.IsEnabled)
        {
            if (!node.Owner.AllowIntrabc)
            {
                deltaLf.Present = BitReader.ReadBits(1) != 0;
            }
            if (deltaLf.Present)
            {
                deltaLf.Resolution = checked((byte)BitReader.ReadBits(2));
                deltaLf.Multi = BitReader.ReadBits(1) != 0;
            }
        }
        return deltaLf;
    }

    /// <summary>
    /// Without CDEF (lossless, intra block copy, or disabled in the sequence), a single zero entry
    /// with damping 3 is returned and no bits are read.
    /// </summary>
    private ScanHeader ReadCdefParams()
    {
        ScanHeader cdef = new ScanHeader();
        checked
        {
            int count;
            if (node.Owner.CodedLossless || node.Owner.AllowIntrabc || !image.GetImageInfo().GetSequenceHeader().EnableCdef)
            {
                cdef.Precision = 0;
                count = 1 << cdef.Precision;
                cdef.YPrimaryStrengths = new byte[count];
                cdef.YSecondaryStrengths = new byte[count];
                cdef.ComponentIds = new byte[count];
                cdef.SamplingFactors = new byte[count];
                cdef.YPrimaryStrengths[0] = 0;
                cdef.YSecondaryStrengths[0] = 0;
                cdef.ComponentIds[0] = 0;
                cdef.SamplingFactors[0] = 0;
                cdef.Damping = 3;
                return cdef;
            }
            cdef.Components = (byte)BitReader.ReadBits(2);
            // Damping is the 2-bit value plus 3, giving 3 to 6.
            cdef.Damping = (byte)(cdef.Components + 3);
            cdef.Precision = (byte)BitReader.ReadBits(2);
            // The 2-bit count selects 1, 2, 4 or 8 entries.
            count = 1 << cdef.Precision;
            cdef.YPrimaryStrengths = new byte[count];
            cdef.YSecondaryStrengths = new byte[count];
            cdef.ComponentIds = new byte[count];
            cdef.SamplingFactors = new byte[count];
            for (int i = 0; i < count; i++)
            {
                cdef.YPrimaryStrengths[i] = (byte)BitReader.ReadBits(4);
                cdef.YSecondaryStrengths[i] = (byte)BitReader.ReadBits(2);
                // A 2-bit value of 3 is stored as 4, so secondary values are 0, 1, 2 or 4. Chroma
                // values follow the same rule and are read only for multi-plane images.
                if (cdef.YSecondaryStrengths[i] == 3)
                {
                    cdef.YSecondaryStrengths[i]++;
                }
                if (image.GetImageInfo().GetSequenceHeader().ColorConfig.NumPlanes > 1)
                {
                    cdef.ComponentIds[i] = (byte)BitReader.ReadBits(4);
                    cdef.SamplingFactors[i] = (byte)BitReader.ReadBits(2);
                    if (cdef.SamplingFactors[i] == 3)
                    {
                        cdef.SamplingFactors[i]++;
                    }
                }
            }
            return cdef;
        }
    }

    /// <summary>
    /// Reads a restoration type per plane, a unit-size level, and a chroma shift. Length is 1 when
    /// any plane uses restoration and 0 otherwise.
    /// </summary>
    private ObjectRecord2 ReadLrParams()
    {
        ObjectRecord2 restoration = new ObjectRecord2();
        restoration.Nodes = new StreamState2[3];
        // All-lossless, intra-block-copy and sequence-disabled cases read nothing and mark all
        // three planes None.
        if (node.Owner.AllLossless || node.Owner.AllowIntrabc || !image.GetImageInfo().GetSequenceHeader().EnableRestoration)
        {
            restoration.Nodes[0] = StreamState2.None;
            restoration.Nodes[1] = StreamState2.None;
            restoration.Nodes[2] = StreamState2.None;
            restoration.Length = 0u;
            return restoration;
        }
        restoration.Length = 0u;
        int usesChromaLr = 0;
        checked
        {
            for (int plane = 0; plane < image.GetImageInfo().GetSequenceHeader().ColorConfig.NumPlanes; plane++)
            {
                restoration.TypeCode = (byte)BitReader.ReadBits(2);
                restoration.Nodes[plane] = (StreamState2)remapLrType[restoration.TypeCode];
                if (restoration.Nodes[plane] != StreamState2.None)
                {
                    // The first plane with a type other than None turns the unit-size fields on. A
                    // chroma plane doing so also allows the chroma shift bit.
                    restoration.Length = 1u;
                    if (plane > 0)
                    {
                        usesChromaLr = 1;
                    }
                }
            }
            if (restoration.Length > 0)
            {
                // With 128-sample superblocks the level is 1 or 2. Otherwise it is 0, or 1 plus an
                // optional extra bit, giving 0, 1 or 2.
                if (image.GetImageInfo().GetSequenceHeader().Use128x128Superblock)
                {
                    restoration.Level = (byte)BitReader.ReadBits(1);
                    restoration.Level = (byte)(restoration.Level + 1u);
                }
                else
                {
                    restoration.Level = (byte)BitReader.ReadBits(1);
                    if (restoration.Level > 0)
                    {
                        restoration.ExtraShift = (byte)BitReader.ReadBits(1);
                        restoration.Level += restoration.ExtraShift;
                    }
                }
                restoration.Offsets = new short[3];
                // The shift is 2 - Level, so levels 0, 1 and 2 give 64, 128 and 256.
                restoration.Offsets[0] = (short)(256 >> 2 - restoration.Level);
                // The chroma shift bit is read only when both subsampling values are nonzero and a
                // chroma plane uses restoration. Otherwise chroma uses the luma size unchanged.
                if (image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingX > 0 && image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingY > 0 && usesChromaLr > 0)
                {
                    restoration.Mode = (byte)BitReader.ReadBits(1);
                }
                else
                {
                    restoration.Mode = 0;
                }
                restoration.Offsets[1] = (short)(restoration.Offsets[0] >> restoration.Mode);
                restoration.Offsets[2] = (short)(restoration.Offsets[0] >> restoration.Mode);
            }
            return restoration;
        }
    }

    private InterpolationMode2 ReadTxMode()
    {
        InterpolationMode2 txMode = new InterpolationMode2();
        // Coded-lossless frames read no bit and always use the Only4x4 mode. Otherwise the bit
        // picks Select or Largest.
        if (node.Owner.CodedLossless)
        {
            txMode.Mode = ModeKind2.Only4x4;
        }
        else
        {
            txMode.IsSelect = BitReader.ReadBits(1) != 0;
            txMode.Mode = (txMode.IsSelect ? ModeKind2.Select : ModeKind2.Largest);
        }
        return txMode;
    }

    /// <summary>
    /// Skip mode needs two references: the nearest earlier and nearest later by order hint, or else
    /// the two nearest earlier ones. The flag bit is read only if such a pair exists, and slots
    /// hold the pair as 1 + index, smaller first.
    /// </summary>
    private ArgumentSlots ReadSkipModeParams()
    {
        ArgumentSlots skipMode = new ArgumentSlots();
        int skipModeAllowed;
        checked
        {
            // Requires an inter frame with reference selection on and order hints enabled.
            // ReadFrameReferenceMode must therefore have run first.
            if (node.Owner.FrameIsIntra || !node.Owner.FrameReferenceMode.ReferenceSelect || !image.GetImageInfo().GetSequenceHeader().EnableOrderHint)
            {
                skipModeAllowed = 0;
            }
            else
            {
                int forwardIdx = -1;
                int backwardIdx = -1;
                uint forwardHint = 0u;
                uint backwardHint = 0u;
                // Scans the 7 references. An earlier hint replaces the forward pick if it is later
                // than the current pick, and a later hint replaces the backward pick if it is
                // earlier. Equal hints are ignored.
                for (int i = 0; i < 7; i++)
                {
                    uint refHint = node.Owner.RefOrderHint[node.Owner.RefFrameIdx[i]];
                    if (decodeContext.GetWrappedDifference(refHint, node.Owner.CurrentOrderHint) < 0L)
                    {
                        if (forwardIdx < 0 || decodeContext.GetWrappedDifference(refHint, forwardHint) > 0L)
                        {
                            forwardIdx = i;
                            forwardHint = refHint;
                        }
                    }
                    else if (decodeContext.GetWrappedDifference(refHint, node.Owner.CurrentOrderHint) > 0L)
                    {
                        if (backwardIdx < 0 || decodeContext.GetWrappedDifference(refHint, backwardHint) < 0L)
                        {
                            backwardIdx = i;
                            backwardHint = refHint;
                        }
                    }
                }
                if (forwardIdx < 0)
                {
                    skipModeAllowed = 0;
                }
                else if (backwardIdx >= 0)
                {
                    skipModeAllowed = 1;
                    // For example, with current hint 10 and references at hints 8, 12 and 9 in
                    // indices 0, 1 and 2, forward ends at index 2 and backward at index 1, so the
                    // slots become 2 and 3.
                    skipMode.slots[0] = (Argument)(1 + Math.Min(forwardIdx, backwardIdx));
                    skipMode.slots[1] = (Argument)(1 + Math.Max(forwardIdx, backwardIdx));
                }
                else
                {
                    // Without a later reference, the second pick is the latest hint strictly
                    // before the forward hint.
                    int secondForwardIdx = -1;
                    uint secondForwardHint = 0u;
                    for (int j = 0; j < 7; j++)
                    {
                        uint refHint = node.Owner.RefOrderHint[node.Owner.RefFrameIdx[j]];
                        if (decodeContext.GetWrappedDifference(refHint, forwardHint) < 0L)
                        {
                            if (secondForwardIdx < 0 || decodeContext.GetWrappedDifference(refHint, secondForwardHint) > 0L)
                            {
                                secondForwardIdx = j;
                                secondForwardHint = refHint;
                            }
                        }
                    }
                    if (secondForwardIdx < 0)
                    {
                        skipModeAllowed = 0;
                    }
                    else
                    {
                        skipModeAllowed = 1;
                        skipMode.slots[0] = (Argument)(1 + Math.Min(forwardIdx, secondForwardIdx));
                        skipMode.slots[1] = (Argument)(1 + Math.Max(forwardIdx, secondForwardIdx));
                    }
                }
            }
            if (skipModeAllowed > 0)
            {
                skipMode.isComplete = BitReader.ReadBits(1) != 0;
            }
            else
            {
                skipMode.isComplete = false;
            }
            return skipMode;
        }
    }

    private VisibilityFlag ReadFrameReferenceMode()
    {
        VisibilityFlag result = new VisibilityFlag();
        // Intra frames read no bit and never select references per block.
        bool referenceSelect = !node.Owner.FrameIsIntra && BitReader.ReadBits(1) != 0;
        result.ReferenceSelect = referenceSelect;
        return result;
    }

    /// <summary>
    /// Every slot starts as identity motion: type 0 with 65536 at indices 2 and 5 and 0 elsewhere.
    /// Intra frames return that unchanged.
    /// </summary>
    private WarpMatrices ReadGlobalMotionParams()
    {
        WarpMatrices globalMotion = new WarpMatrices();
        globalMotion.Params = new int[8][];
        checked
        {
            for (int i = 0; i < 8; i++)
            {
                globalMotion.Params[i] = new int[6];
            }
            for (int refFrame = 1; refFrame <= 7; refFrame++)
            {
                globalMotion.Types[refFrame] = 0;
                for (int k = 0; k < 6; k++)
                {
                    globalMotion.Params[refFrame][k] = ((k % 3 == 2) ? 65536 : 0);
                }
            }
            if (node.Owner.FrameIsIntra)
            {
                return globalMotion;
            }
            // ReadGlobalParam writes through node.Owner.GlobalMotionParams, so it shares this
            // parameter array.
            node.Owner.GlobalMotionParams.Params = globalMotion.Params;
            for (int refFrame = 1; refFrame <= 7; refFrame++)
            {
                // Per reference, bits choose the type: none gives 0, rotate-zoom gives 2,
                // translation gives 1, and otherwise 3.
                globalMotion.IsGlobal = BitReader.ReadBits(1) != 0;
                byte type;
                if (globalMotion.IsGlobal)
                {
                    globalMotion.IsRotZoom = BitReader.ReadBits(1) != 0;
                    if (globalMotion.IsRotZoom)
                    {
                        type = 2;
                    }
                    else
                    {
                        globalMotion.IsTranslation = BitReader.ReadBits(1) != 0;
                        type = (byte)(globalMotion.IsTranslation ? 1 : 3);
                    }
                }
                else
                {
                    type = 0;
                }
                globalMotion.Types[refFrame] = type;
                // Types 2 and 3 read indices 2 and 3. Type 3 also reads 4 and 5, while type 2
                // derives them as -[3] and [2].
                if (type >= 2)
                {
                    ReadGlobalParam(type, refFrame, 2);
                    ReadGlobalParam(type, refFrame, 3);
                    if (type == 3)
                    {
                        ReadGlobalParam(type, refFrame, 4);
                        ReadGlobalParam(type, refFrame, 5);
                    }
                    else
                    {
                        globalMotion.Params[refFrame][4] = 0 - globalMotion.Params[refFrame][3];
                        globalMotion.Params[refFrame][5] = globalMotion.Params[refFrame][2];
                    }
                }
                // Every type above 0 reads the translation pair at indices 0 and 1 last.
                if (type >= 1)
                {
                    ReadGlobalParam(type, refFrame, 0);
                    ReadGlobalParam(type, refFrame, 1);
                }
            }
            return globalMotion;
        }
    }

    /// <summary>
    /// Decodes one parameter relative to the previous frame's value and stores it in
    /// node.Owner.GlobalMotionParams. Precision is scaled so that the stored values have 16
    /// fractional bits.
    /// </summary>
    private void ReadGlobalParam(int type, int refFrame, int idx)
    {
        byte absBits = 12;
        byte precBits = 15;
        checked
        {
            // Translation entries use fewer bits. For pure translation they use 9 and 3, each
            // reduced by 1 without high-precision motion vectors; other types use 12 and 6.
            if (idx < 2)
            {
                if (type == 1)
                {
                    absBits = (byte)(9 - (!node.Owner.AllowHighPrecisionMv ? 1 : 0));
                    precBits = (byte)(3 - (!node.Owner.AllowHighPrecisionMv ? 1 : 0));
                }
                else
                {
                    absBits = 12;
                    precBits = 6;
                }
            }
            int precDiff = 16 - precBits;
            int round = ((idx % 3 == 2) ? 65536 : 0);
            int sub = ((idx % 3 == 2) ? (1 << precBits) : 0);
            int mx = 1 << absBits;
            // For example, diagonal index 2 with 15 precision bits gives precDiff 1 and sub 32768.
            // A previous value of 65536 becomes reference 0, and decoding 0 then yields 65536
            // again.
            int reference = (node.Owner.GlobalMotionParams.PreviousParams[refFrame, idx] >> precDiff) - sub;
            // The decoded value is bounded by -mx and mx + 1, then shifted back up by precDiff,
            // with 65536 added for diagonal entries.
            node.Owner.GlobalMotionParams.Params[refFrame][idx] = (decodeContext.DecodeSymbolInRange(0 - mx, mx + 1, reference) << precDiff) + round;
        }
    }

    /// <summary>
    /// Reads film-grain parameters, copying them from a stored slot when the bitstream says so.
    /// </summary>
    private SerialState ReadFilmGrainParams()
    {
        SerialState grain = new SerialState();
        checked
        {
            // Film grain is reset when the sequence has none, or when the frame will never be
            // displayed.
            if (!image.GetImageInfo().GetSequenceHeader().FilmGrainParamsPresent || (!node.Owner.ShowFrame && !node.Owner.ShowableFrame))
            {
                grain.Reset();
                return grain;
            }
            grain.IsActive = BitReader.ReadBits(1) != 0;
            if (!grain.IsActive)
            {
                grain.Reset();
                return grain;
            }
            grain.Width = unchecked((short)BitReader.ReadBits(16));
            // Only inter frames read the update bit. Every other frame type always carries its own
            // values.
            grain.IsDirty = ((node.Owner.FrameType == FrameDataBlock.InterFrame) ? (BitReader.ReadBits(1) != 0) : true);
            if (!grain.IsDirty)
            {
                // The just-read Width is saved in Revision across Load and written back afterward.
                // Whatever Load sets, the returned Width is the value read here.
                grain.Level = (byte)BitReader.ReadBits(3);
                grain.Revision = grain.Width;
                int position = 0;
                grain.Load(grain.Level, ref position, stateCache);
                grain.Width = grain.Revision;
                return grain;
            }
            // A 4-bit count (0 to 15) sizes both paired byte arrays, and each pair is read as two
            // 8-bit values.
            grain.Phase = (byte)BitReader.ReadBits(4);
            grain.pageData = new byte[(int)grain.Phase];
            grain.headerData = new byte[(int)grain.Phase];
            for (int i = 0; i < grain.Phase; i++)
            {
                grain.pageData[i] = (byte)BitReader.ReadBits(8);
                grain.headerData[i] = (byte)BitReader.ReadBits(8);
            }
            // The bit is read only for color images. Monochrome images leave IsLocked false.
            grain.IsLocked = !image.GetImageInfo().GetSequenceHeader().ColorConfig.MonoChrome && BitReader.ReadBits(1) != 0;
            // The two chroma lists are empty for monochrome images, when IsLocked is set, or in
            // 4:2:0 with a zero Phase count. Otherwise each has a 4-bit count of byte pairs.
            if (image.GetImageInfo().GetSequenceHeader().ColorConfig.MonoChrome || grain.IsLocked || (image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingX == 1 && image.GetImageInfo().GetSequenceHeader().ColorConfig.SubsamplingY == 1 && grain.Phase == 0))
            {
                grain.Channel = 0;
                grain.Region = 0;
            }
            else
            {
                grain.Channel = (byte)BitReader.ReadBits(4);
                grain.keyData = new byte[(int)grain.Channel];
                grain.valueData = new byte[(int)grain.Channel];
                for (int j = 0; j < grain.Channel; j++)
                {
                    grain.keyData[j] = (byte)BitReader.ReadBits(8);
                    grain.valueData[j] = (byte)BitReader.ReadBits(8);
                }
                grain.Region = (byte)BitReader.ReadBits(4);
                grain.maskData = new byte[(int)grain.Region];
                grain.tagData = new byte[(int)grain.Region];
                for (int k = 0; k < grain.Region; k++)
                {
                    grain.maskData[k] = (byte)BitReader.ReadBits(8);
                    grain.tagData[k] = (byte)BitReader.ReadBits(8);
                }
            }
            grain.Slot = (byte)BitReader.ReadBits(2);
            grain.Shift = (sbyte)BitReader.ReadBits(2);
            // Positions grow as 2·s·(s+1). For example, Shift 3 gives 24 luma positions and 25
            // chroma positions when Phase is nonzero, and Shift 0 gives 0 luma positions.
            uint numPosLuma = (uint)(2 * grain.Shift * (grain.Shift + 1));
            uint numPosChroma;
            grain.indexData = new byte[(int)numPosLuma];
            // The luma list is read only when Phase is nonzero. Chroma then gets one extra
            // position.
            if (grain.Phase > 0)
            {
                numPosChroma = numPosLuma + 1;
                for (uint i = 0u; i < numPosLuma; i++)
                {
                    grain.indexData[i] = (byte)BitReader.ReadBits(8);
                }
            }
            else
            {
                numPosChroma = numPosLuma;
            }
            grain.sliceData = new byte[(int)numPosChroma];
            // Each chroma array is always allocated but filled only when IsLocked is set or its
            // own list is non-empty. Otherwise it stays zeros.
            if (grain.IsLocked || grain.Channel > 0)
            {
                for (uint i = 0u; i < numPosChroma; i++)
                {
                    grain.sliceData[i] = (byte)BitReader.ReadBits(8);
                }
            }
            grain.extraData = new byte[(int)numPosChroma];
            if (grain.IsLocked || grain.Region > 0)
            {
                for (uint i = 0u; i < numPosChroma; i++)
                {
                    grain.extraData[i] = (byte)BitReader.ReadBits(8);
                }
            }
            grain.Mode = (byte)BitReader.ReadBits(2);
            grain.Depth = (byte)BitReader.ReadBits(2);
            // Each group of three chroma values is read only for a non-empty list. Otherwise they
            // keep their defaults.
            if (grain.Channel > 0)
            {
                grain.Stride = (byte)BitReader.ReadBits(8);
                grain.Tier = (byte)BitReader.ReadBits(8);
                grain.Gap = (short)BitReader.ReadBits(9);
            }
            if (grain.Region > 0)
            {
                grain.Rank = (byte)BitReader.ReadBits(8);
                grain.Span = (byte)BitReader.ReadBits(8);
                grain.Limit = (short)BitReader.ReadBits(9);
            }
            grain.IsHidden = BitReader.ReadBits(1) != 0;
            grain.IsReadOnly = BitReader.ReadBits(1) != 0;
            return grain;
        }
    }

    /// <summary>
    /// Reads a presentation time whose width comes from the sequence's decoder-model info, plus 1.
    /// </summary>
    private CompoundFlags ReadTemporalPointInfo()
    {
        CompoundFlags temporalPoint = new CompoundFlags();
        int length = checked(image.GetImageInfo().GetSequenceHeader().DecoderModelInfo.FramePresentationTimeLengthMinus1 + 1);
        temporalPoint.PresentationTime = BitReader.ReadBits(length);
        return temporalPoint;
    }
}
