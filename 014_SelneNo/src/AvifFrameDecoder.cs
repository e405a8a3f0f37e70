/*
 * Parses one frame header from the bit stream into an EncoderState, steered by flags in the image
 * container's sequence header. DecodeFrameState is the entry point: it checks the container's
 * revision marker and either duplicates the frame node or calls ReadFrameHeader. ReadFrameHeader
 * reads fields in strict stream order and hands each section to a private reader (sizes, tiles,
 * quantization, segmentation, loop filter, cdef, restoration, global motion, film grain). Those
 * readers do not take the state as an argument; they reach it through frameNode.FrameState, so
 * later readers depend on values that earlier ones stored there. Reference-slot validity lives in
 * decoderState's channel flags, which several steps clear.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Gets Reader, Context and the bit reader from AvifBlockReader. frameNode is created once in the
/// constructor and refilled by each DecodeFrameState call, so one instance holds the state of one
/// frame at a time.
/// </summary>
internal sealed class AvifFrameDecoder : AvifBlockReader
{
    /// <summary>
    /// Source of the image container, which holds the sequence header, revision marker, references
    /// and last frame. It also supplies the per-slot lookups GetFramePixelData and GetFrameDepth.
    /// </summary>
    private readonly SelneNo.FileFormats.Avif.AvifImage image;
    private readonly GroupNode2 frameNode;
    /// <summary>
    /// Handed unchanged to the ReadFrom and WriteSymbol calls, each time with a position counter
    /// that starts at 0. This class never reads its contents.
    /// </summary>
    private readonly Dictionary<int, short> referenceMap;
    /// <summary>
    /// Per-slot state for eight reference slots: channel flags, which this class clears when a slot
    /// becomes unusable, and the prefix codes that MarkStaleReferences compares against the current
    /// frame's BlockSize.
    /// </summary>
    private readonly DecoderState6 decoderState;
    /// <summary>
    /// Built over the same image and reader as this decoder. It supplies GetRelativeDistance, used
    /// to compare order-hint bytes, and the Clamp used by ReadGlobalParam.
    /// </summary>
    private readonly CoefficientCalculator calculator;
    /// <summary>
    /// Indexed by the 2-bit value read for each plane in ReadLoopRestorationParams, so 0 maps to 0,
    /// 1 to 3, 2 to 1 and 3 to 2. Only a mapped value of 0 leaves the restoration Checksum unset.
    /// </summary>
    private readonly byte[] restorationTypeMap = new byte[] { 0, 3, 1, 2 };
    /// <summary>
    /// Together with featureMax and featureSigned, forms a table indexed by the feature column j in
    /// ReadSegmentationParams. For example, j = 0 reads 1 + 8 = 9 signed bits clamped to ±255, j =
    /// 1..4 read 7 signed bits clamped to ±63, and j = 5 reads 3 unsigned bits clamped to 0..7.
    /// Columns 6 and 7 have width 0 and limit 0, so their stored value is 0.
    /// </summary>
    private readonly byte[] featureBits = new byte[] { 8, 6, 6, 6, 6, 3, 0, 0 };
    /// <summary>
    /// Upper bound per feature column; signed columns are clamped to [-max, max] and unsigned ones
    /// to [0, max].
    /// </summary>
    private readonly byte[] featureMax = new byte[] { 255, 63, 63, 63, 63, 7, 0, 0 };
    /// <summary>
    /// A value of 1 makes the column read with ReadSignedBits(1 + width); a value of 0 makes it
    /// read with ReadBits(width).
    /// </summary>
    private readonly byte[] featureSigned = new byte[] { 1, 1, 1, 1, 1, 0, 0, 0 };

    /// <summary>
    /// The calculator is built over the same reader, so any bits it consumes come from the same
    /// stream position as this class's reads. frameNode is tied to instanceState and starts empty
    /// until DecodeFrameState runs.
    /// </summary>
    public AvifFrameDecoder(InstanceState instanceState, BitStreamReader reader, SelneNo.FileFormats.Avif.AvifImage image, BlockDecoder2 context, DecoderState6 decoderState, Dictionary<int, short> referenceMap, BitReader4 bitReader)
        : base(reader, bitReader, image, context)
    {
        this.Reader = reader;
        this.image = image;
        this.Context = context;
        this.decoderState = decoderState;
        this.referenceMap = referenceMap;
        this.calculator = new CoefficientCalculator(image, reader);
        this.frameNode = new GroupNode2(instanceState);
    }

    /// <summary>
    /// When the container's marker holds revision 1, the node is duplicated and no header bits are
    /// read. Otherwise the marker is set to 1 before parsing, and the parsed header decides the
    /// marker's final value. If the container has no marker, the conditional calls do nothing and
    /// the header is parsed on every call.
    /// </summary>
    public GroupNode2 DecodeFrameState()
    {
        // The marker is fetched again for each later access rather than kept in this local, so the
        // null-conditional calls below re-check it each time.
        RevisionMarker marker = this.image.GetImageContainer().GetRevisionMarker();
        if (marker != null && marker.GetRevision() == 1)
        {
            this.frameNode.Duplicate();
        }
        else
        {
            // Set before parsing so that the marker reads 1 while ReadFrameHeader and its helpers
            // run.
            this.image.GetImageContainer().GetRevisionMarker()?.SetRevision(1);
            this.frameNode.FrameState = this.ReadFrameHeader();

            // IsTransparent is the short header path that returns early from ReadFrameHeader. Such
            // a frame is rebuilt from the container's last frame state and references by
            // Context.LoadReferenceFrame, and the marker drops back to 0.
            if (this.frameNode.FrameState.IsTransparent)
            {
                this.Context.LoadReferenceFrame(this.image.GetImageContainer().GetSequenceHeader(), this.image.GetImageContainer().GetReferences(), this.image.GetImageContainer().GetLastFrame().FrameState, decoderState);
                this.image.GetImageContainer().GetRevisionMarker()?.SetRevision(0);
            }
            else
            {
                // A fully parsed header leaves Status at 0 and the marker at 1. A later
                // DecodeFrameState call then takes the Duplicate branch until something resets the
                // marker.
                this.frameNode.Status = 0;
                this.image.GetImageContainer().GetRevisionMarker()?.SetRevision(1);
            }
        }


        return this.frameNode;
    }

    /// <summary>
    /// Reads the header fields in exact stream order. Any reordering of the ReadBits calls shifts
    /// every later field, so new reads must go in the position the stream defines. Fields whose
    /// presence depends on sequence-header flags are either derived or left at their defaults when
    /// absent.
    /// </summary>
    private EncoderState ReadFrameHeader()
    {
        EncoderState state = new EncoderState();
        // Stored before any reading because ReadFrameSize, ComputeImageSize, ReadSuperresParams,
        // ReadGlobalParam and the other helpers read and write this.frameNode.FrameState, not the
        // local state.
        this.frameNode.FrameState = state;

        int operatingPoint, referenceIndex;
        // idLength stays 0 when frame id numbers are absent. Otherwise it is
        // AdditionalFrameIdLength + DeltaFrameIdLength + 3; for example, 1 and 7 give 11 bits. The
        // same width is used for ChunkLength, BlockSize, MarkStaleReferences and the modulus for
        // KeyWords.
        int idLength = 0;
        if (this.image.GetImageContainer().GetSequenceHeader().FrameIdNumbersPresent)
        {
            idLength = this.image.GetImageContainer().GetSequenceHeader().AdditionalFrameIdLength + this.image.GetImageContainer().GetSequenceHeader().DeltaFrameIdLength + 3;
        }

        // With the reduced header, none of these fields are read: the frame is fixed as a shown
        // KeyFrame that is not IsTransparent, and the later branches treat it like any other key
        // frame.
        if (this.image.GetImageContainer().GetSequenceHeader().ReducedStillPictureHeader)
        {
            state.IsTransparent = false;
            state.ExtraOptions = AvifPixelData.KeyFrame;
            state.HasExtraOptions = true;
            state.IsPremultiplied = true;
            state.IsDirty = false;
        }
        else
        {
            // The first header bit chooses the short path. It reads a 3-bit slot in ModeFlag,
            // optional temporal info and an optional id, takes everything else from the slot, and
            // returns before any other field is read.
            state.IsTransparent = this.Reader.ReadBits(1) != 0;
            if (state.IsTransparent)
            {
                state.ModeFlag = (byte)this.Reader.ReadBits(3);
                if (this.image.GetImageContainer().GetSequenceHeader().DecoderModelInfoPresent && !this.image.GetImageContainer().GetSequenceHeader().TimingInfo.EqualPictureInterval)
                {
                    state.Cipher = this.ReadTemporalPointInfo();
                }

                state.AlphaChannel = 0;
                if (this.image.GetImageContainer().GetSequenceHeader().FrameIdNumbersPresent)
                {
                    state.ChunkLength = this.Reader.ReadBits(idLength);
                }

                // The slot's pixel-data kind comes from the image. When it is 0, AlphaChannel
                // becomes 255 instead of the 0 set above.
                state.ExtraOptions = this.image.GetFramePixelData(state.ModeFlag);
                if (state.ExtraOptions == 0)
                {
                    state.AlphaChannel = (byte)255;
                }

                // Film grain settings are copied from the slot through Dithering.ReadFrom, with a
                // position counter starting at 0.
                if (this.image.GetImageContainer().GetSequenceHeader().FilmGrainParamsPresent)
                {
                    int position = 0;
                    state.Dithering.ReadFrom(state.ModeFlag, ref position, referenceMap);
                }

                // Returning here leaves every later field of state at its default.
                // DecodeFrameState relies on IsTransparent to send this case to
                // LoadReferenceFrame.
                return state;
            }

            // Reads a 2-bit frame kind. HasExtraOptions is true only for IntraOnlyFrame and
            // KeyFrame, and it later skips the reference-dependent reads.
            state.ExtraOptions = (AvifPixelData)this.Reader.ReadBits(2);
            state.HasExtraOptions = state.ExtraOptions == AvifPixelData.IntraOnlyFrame || state.ExtraOptions == AvifPixelData.KeyFrame;
            state.IsPremultiplied = this.Reader.ReadBits(1) != 0;
            // Temporal point info is present only for a frame with IsPremultiplied set, when
            // decoder model info is present and the timing info has no equal picture interval.
            if (state.IsPremultiplied &&
                this.image.GetImageContainer().GetSequenceHeader().DecoderModelInfoPresent &&
                !this.image.GetImageContainer().GetSequenceHeader().TimingInfo.EqualPictureInterval)
            {
                state.Cipher = this.ReadTemporalPointInfo();
            }

            // With IsPremultiplied set, IsDirty is derived rather than read: it is true unless
            // ExtraOptions is 0. Otherwise one bit is consumed.
            if (state.IsPremultiplied)
            {
                state.IsDirty = state.ExtraOptions != 0;
            }
            else
            {
                state.IsDirty = this.Reader.ReadBits(1) != 0;
            }


            // Forced true for SwitchFrame and for a KeyFrame with IsPremultiplied, so no bit is
            // consumed in those cases. The condition is repeated for AlphaChannel below.
            if (state.ExtraOptions == AvifPixelData.SwitchFrame || (state.ExtraOptions == AvifPixelData.KeyFrame && state.IsPremultiplied))
            {
                state.IsSigned = true;
            }
            else
            {
                state.IsSigned = this.Reader.ReadBits(1) != 0;
            }
        }

        // A shown key frame invalidates all 8 reference slots in decoderState and zeroes their
        // order-hint bytes. It also zeroes ScratchBytes slots 1..7, leaving index 0 as it was.
        if (state.ExtraOptions == AvifPixelData.KeyFrame && state.IsPremultiplied)
        {
            for (int i = 0; i < 8; i++)
            {
                this.decoderState.GetChannelFlags()[i] = false;
                state.ModeBytes[i] = 0;
            }

            for (int i = 0; i < 7; i++)
            {
                state.ScratchBytes[1 + i] = 0;
            }
        }

        // ForceScreenContentTools acts as a selector: a value of 2 means one bit is read, and any
        // other value gives true when above 0. For example, 0 gives false, 1 gives true, and 2
        // reads the stream.
        state.IsInitialized = this.Reader.ReadBits(1) != 0;
        state.UseDither = this.image.GetImageContainer().GetSequenceHeader().ForceScreenContentTools == 2 ? this.Reader.ReadBits(1) != 0 : this.image.GetImageContainer().GetSequenceHeader().ForceScreenContentTools > 0;
        if (state.UseDither)
        {
            // ForceIntegerMv uses the same selector pattern, but only when UseDither is true.
            state.IsPrepared = this.image.GetImageContainer().GetSequenceHeader().ForceIntegerMv == 2 ? this.Reader.ReadBits(1) != 0 : this.image.GetImageContainer().GetSequenceHeader().ForceIntegerMv > 0;
        }
        else
        {
            state.IsPrepared = false;
        }

        // Overrides IsPrepared for intra and key frames even if a bit was just consumed for it.
        // The bit must still be read to keep the stream position.
        if (state.HasExtraOptions)
        {
            state.IsPrepared = true;
        }

        // The current BlockSize is passed to SetAuxValue before the new id is read.
        // MarkStaleReferences has to come after the read, because it compares slot codes against
        // the new BlockSize.
        if (this.image.GetImageContainer().GetSequenceHeader().FrameIdNumbersPresent)
        {
            this.image.SetAuxValue((int)state.BlockSize);
            state.BlockSize = this.Reader.ReadBits(idLength);
            this.MarkStaleReferences((uint)idLength);
        }
        else
        {
            state.BlockSize = 0;
        }

        // IsBusy selects explicit frame size reading: it is forced true for SwitchFrame, false for
        // the reduced header, and otherwise read as one bit.
        if (state.ExtraOptions == AvifPixelData.SwitchFrame)
        {
            state.IsBusy = true;
        }
        else if (this.image.GetImageContainer().GetSequenceHeader().ReducedStillPictureHeader)
        {
            state.IsBusy = false;
        }
        else
        {
            state.IsBusy = this.Reader.ReadBits(1) != 0;
        }

        // With OrderHintBits of 0, RedChannel keeps its initial value. GreenChannel copies it and
        // is the current hint compared against the reference hints in GetRelativeDistance calls
        // below.
        if (this.image.GetImageContainer().GetSequenceHeader().OrderHintBits > 0)
        {
            state.RedChannel = (byte)this.Reader.ReadBits(this.image.GetImageContainer().GetSequenceHeader().OrderHintBits);
        }

        state.GreenChannel = state.RedChannel;
        // BlueChannel 7 marks the "no earlier frame" case. It selects
        // InitializeDefaults/ResetTables and FinishDefaults below, and fixes the segmentation
        // update flags in ReadSegmentationParams.
        if (state.HasExtraOptions || state.IsSigned)
        {
            state.BlueChannel = 7;
        }
        else
        {
            state.BlueChannel = (byte)this.Reader.ReadBits(3);
        }

        // ChecksumWords gets OperatingPointCount + 1 entries. Entries for operating points that
        // have no decoder model or do not match this frame's layers stay 0.
        if (this.image.GetImageContainer().GetSequenceHeader().DecoderModelInfoPresent)
        {
            state.IsFlushed = this.Reader.ReadBits(1) != 0;
            if (state.IsFlushed)
            {
                state.ChecksumWords = new uint[this.image.GetImageContainer().GetSequenceHeader().OperatingPointCount + 1];

                for (operatingPoint = 0; operatingPoint <= this.image.GetImageContainer().GetSequenceHeader().OperatingPointCount; operatingPoint++)
                {
                    if (this.image.GetImageContainer().GetSequenceHeader().DecoderModelPresentForOp[operatingPoint])
                    {
                        short idc = this.image.GetImageContainer().GetSequenceHeader().OperatingPointIdc[operatingPoint];
                        // Bit TemporalId and bit SpatialId + 8 of idc tell whether this frame
                        // belongs to the operating point. For example, idc 0x103 with temporal id
                        // 1 and spatial id 0 gives (0x103 >> 1) & 1 = 1 and (0x103 >> 8) & 1 = 1,
                        // so the value is read. An idc of 0 matches every frame.
                        int inTemporalLayer = (idc >> this.frameNode.GetDefinition().Extension.GetTemporalId()) & 1;
                        int inSpatialLayer = (idc >> (this.frameNode.GetDefinition().Extension.GetSpatialId() + 8)) & 1;
                        if (idc == 0 || (inTemporalLayer > 0 && inSpatialLayer > 0))
                        {
                            // The width comes from the sequence header's BufferRemovalTimeLength
                            // plus one.
                            int length = this.image.GetImageContainer().GetSequenceHeader().DecoderModelInfo.BufferRemovalTimeLength + 1;
                            state.ChecksumWords[operatingPoint] = this.Reader.ReadBits(length);
                        }
                    }
                }
            }
        }

        // Reset here because their reads below are conditional; a later reader sees false when its
        // bit was not present.
        state.IsLastPass = false;
        state.IsReady = false;
        state.HasAlpha = false;
        // Like IsSigned above, AlphaChannel is forced to 255 for SwitchFrame and for a shown
        // KeyFrame; otherwise it is an 8-bit value.
        if (state.ExtraOptions == AvifPixelData.SwitchFrame || (state.ExtraOptions == AvifPixelData.KeyFrame && state.IsPremultiplied))
        {
            state.AlphaChannel = 255;
        }
        else
        {
            state.AlphaChannel = (byte)this.Reader.ReadBits(8);
        }

        // Order-hint bytes for all 8 slots are read only when the frame is not an intra/key frame
        // with AlphaChannel 255, IsSigned is set and order hints are enabled. A slot whose read
        // hint differs from its stored ModeBytes value loses its channel flag.
        if (!state.HasExtraOptions || state.AlphaChannel != 255)
        {
            if (state.IsSigned && this.image.GetImageContainer().GetSequenceHeader().EnableOrderHint)
            {
                for (int i = 0; i < 8; i++)
                {
                    state.FlagBytes[i] = (byte)this.Reader.ReadBits(this.image.GetImageContainer().GetSequenceHeader().OrderHintBits);
                    if (state.FlagBytes[i] != state.ModeBytes[i])
                    {
                        this.decoderState.GetChannelFlags()[i] = false;
                    }
                }
            }
        }

        // Intra and key frames carry their own size. HasAlpha can be read only when UseDither is
        // set and superres left the width unscaled (Width equals UpscaledWidth).
        if (state.HasExtraOptions)
        {
            state.Palette = this.ReadFrameSize();
            state.GradientTable = this.ReadRenderSize();
            if (state.UseDither)
            {
                if (state.Palette.UpscaledWidth == state.Palette.Width)
                {
                    state.HasAlpha = this.Reader.ReadBits(1) != 0;
                }
            }
        }
        else
        {
            // IsValid needs order hints enabled. When it is set, two 3-bit values are read and
            // InitializeBuffers runs before the per-reference loop.
            if (!this.image.GetImageContainer().GetSequenceHeader().EnableOrderHint)
            {
                state.IsValid = false;
            }
            else
            {
                state.IsValid = this.Reader.ReadBits(1) != 0;
                if (state.IsValid)
                {
                    state.Level = (byte)this.Reader.ReadBits(3);
                    state.Quality = (byte)this.Reader.ReadBits(3);
                    state.InitializeBuffers();
                }
            }

            // Each of the 7 references gets a 3-bit slot index in Counters only when IsValid is
            // false. When IsValid is true, Counters keep whatever they already held.
            for (int i = 0; i < 7; i++)
            {
                if (!state.IsValid)
                {
                    state.Counters[i] = (byte)this.Reader.ReadBits(3);
                }

                if (this.image.GetImageContainer().GetSequenceHeader().FrameIdNumbersPresent)
                {
                    // BlockCount and WindowSize are overwritten on each pass; only KeyWords keeps
                    // a per-reference result.
                    int deltaLength = this.image.GetImageContainer().GetSequenceHeader().DeltaFrameIdLength + 2;
                    state.BlockCount = this.Reader.ReadBits(deltaLength);
                    state.WindowSize = state.BlockCount + 1;
                    // Subtracts the delta from BlockSize modulo 2^idLength, so the result wraps
                    // instead of going negative. For example, with idLength 8, BlockSize 3 and a
                    // read delta of 4, WindowSize is 5 and the result is (3 + 256 - 5) % 256 =
                    // 254.
                    state.KeyWords[i] = (uint)((state.BlockSize + (1 << idLength) - state.WindowSize) % (1 << idLength));
                }
            }

            // A frame with IsBusy set and IsSigned clear may take its size from a reference slot.
            // Other frames read the size explicitly, followed by the render size.
            if (state.IsBusy && !state.IsSigned)
            {
                state.Palette = this.ReadFrameSizeWithRefs();
            }
            else
            {
                state.Palette = this.ReadFrameSize();
                state.GradientTable = this.ReadRenderSize();
            }

            // The && short-circuit means no bit is consumed when IsPrepared is true, and
            // IsLastPass stays false.
            state.IsLastPass = !state.IsPrepared && this.Reader.ReadBits(1) != 0;
            state.Resampler = this.ReadInterpolationFilter();
            state.IsEnabled = this.Reader.ReadBits(1) != 0;
            // IsReady needs IsSigned clear and EnableRefFrameMvs set. When true, it makes
            // LoadPrevious run after LoadDefaults.
            if (state.IsSigned || !this.image.GetImageContainer().GetSequenceHeader().EnableRefFrameMvs)
            {
                state.IsReady = false;
            }
            else
            {
                state.IsReady = this.Reader.ReadBits(1) != 0;
            }

            // Fills slots 1..7 from the slot each reference points to. ScratchBytes takes that
            // slot's stored hint. Words becomes 1 when GetRelativeDistance puts the hint after the
            // current GreenChannel, and 0 otherwise; it is also 0 whenever order hints are
            // disabled.
            for (referenceIndex = 0; referenceIndex < 7; referenceIndex++)
            {
                int slot = 1 + referenceIndex;
                byte orderHint = state.ModeBytes[state.Counters[referenceIndex]];
                state.ScratchBytes[slot] = orderHint;
                if (!this.image.GetImageContainer().GetSequenceHeader().EnableOrderHint)
                {
                    state.Words[slot] = 0;
                }
                else
                {
                    state.Words[slot] = (uint)(this.calculator.GetRelativeDistance(orderHint, state.GreenChannel) > 0L ? 1 : 0);
                }
            }
        }

        // Forced true for the reduced header or when IsInitialized is set; otherwise one bit is
        // read.
        if (this.image.GetImageContainer().GetSequenceHeader().ReducedStillPictureHeader || state.IsInitialized)
        {
            state.IsReversed = true;
        }
        else
        {
            state.IsReversed = this.Reader.ReadBits(1) != 0;
        }

        // BlueChannel 7 starts from built-in defaults. Any other value loads state from the slot
        // named by Counters[BlueChannel] through WriteSymbol. The matching FinishDefaults or
        // CloseStreams call follows after delta loop filter params.
        if (state.BlueChannel == 7)
        {
            state.InitializeDefaults();
            state.ResetTables();
        }
        else
        {
            int position = 0;
            state.WriteSymbol(state.Counters[state.BlueChannel], ref position, referenceMap);
            state.FlushBlocks();
        }

        // Reference defaults are loaded for every parsed header. Previous-frame data is added only
        // when IsReady was set above.
        this.Context.GetReferenceManager().LoadDefaults(state);
        if (state.IsReady)
        {
            this.Context.GetReferenceManager().LoadPrevious(state, decoderState);
        }

        // ReadTileInfo uses RowCount and ColumnCount, which ComputeImageSize set during size
        // reading, so it must come after the size branches.
        state.Mixer = this.ReadTileInfo();
        state.Shader = this.ReadQuantizationParams();
        // Allocates ColumnCount + 32 rows of RowCount + 32 bytes each. For example, a 64×48 frame
        // gives RowCount 16 and ColumnCount 12, so 44 arrays of 48 bytes.
        state.ScanlineBuffers = new byte[state.ColumnCount + 32][];
        for (int row = 0; row < state.ScanlineBuffers.Length; row++)
        {
            state.ScanlineBuffers[row] = new byte[state.RowCount + 32];
        }

        // Order matters. ReadSegmentationParams checks BlueChannel, ReadDeltaQParams checks
        // Shader.Depth from the line above, and ReadDeltaLoopFilterParams checks the Quantizer
        // that is stored just before it runs.
        state.PixelGrid = this.ReadSegmentationParams();
        state.Quantizer = this.ReadDeltaQParams();
        state.Transformer = this.ReadDeltaLoopFilterParams();
        // Closes the branch opened at the earlier BlueChannel check, using the same condition.
        if (state.BlueChannel == 7)
        {
            state.FinishDefaults();
        }
        else
        {
            state.CloseStreams();
        }

        // IsEndOfStream starts true and is cleared as soon as any of the 8 segments fails the
        // all-zero test below.
        state.IsEndOfStream = true;
        state.SetFlags(new System.Collections.BitArray(8));
        state.SetAlphaMap(new byte[3,8]);
        for (int segment = 0; segment < 8; segment++)
        {
            int qIndex = this.Context.GetSegmentation().GetQIndex(1, segment, state, state.Shader.Depth);
            // A segment's flag is true only when GetQIndex returns 0 for it and all five Shader
            // values are 0. A nonzero Shader value therefore clears every segment's flag.
            state.GetFlags()[segment] = qIndex == 0 && state.Shader.Mode == 0 && state.Shader.Channels == 0 && state.Shader.Predictor == 0 && state.Shader.Filter == 0 && state.Shader.Flags == 0;
            if (!state.GetFlags()[segment])
            {
                state.IsEndOfStream = false;
            }

            // The three AlphaMap rows are filled only when Shader.Progressive is set. Flagged
            // segments get 15 in each row, and the others get TileSize, Threshold and
            // SecondaryThreshold. Without Progressive the map keeps the zeros of the new array.
            if (state.Shader.Progressive)
            {
                if (state.GetFlags()[segment])
                {
                    state.GetAlphaMap()[0, segment] = 15;
                    state.GetAlphaMap()[1, segment] = 15;
                    state.GetAlphaMap()[2, segment] = 15;
                }
                else
                {
                    state.GetAlphaMap()[0, segment] = state.Shader.TileSize;
                    state.GetAlphaMap()[1, segment] = state.Shader.Threshold;
                    state.GetAlphaMap()[2, segment] = state.Shader.SecondaryThreshold;
                }
            }
        }

        // True only when every segment passed the zero test and superres left the width unscaled.
        // When true, ReadLoopRestorationParams reads nothing.
        state.IsFirstPass = state.IsEndOfStream && state.Palette.Width == state.Palette.UpscaledWidth;
        // These readers depend on flags set above: loop filter and cdef skip on IsEndOfStream or
        // HasAlpha, and tx mode on IsEndOfStream. ReadSkipModeParams reads Sampler, so
        // ReadReferenceSelect must run before it.
        state.Tracer = this.ReadLoopFilterParams();
        state.ImageCodec = this.ReadCdefParams();
        state.Rasterizer = this.ReadLoopRestorationParams();
        state.Clipper = this.ReadTxMode();
        state.Sampler = this.ReadReferenceSelect();
        state.Mapper = this.ReadSkipModeParams();
        // IsCompressed is read only for inter frames with IsSigned clear and warped motion
        // enabled.
        if (state.HasExtraOptions || state.IsSigned || !this.image.GetImageContainer().GetSequenceHeader().EnableWarpedMotion)
        {
            state.IsCompressed = false;
        }
        else
        {
            state.IsCompressed = this.Reader.ReadBits(1) != 0;
        }

        state.IsMonochrome = this.Reader.ReadBits(1) != 0;
        state.ErrorTable = this.ReadGlobalMotionParams();
        // Film grain comes last; it checks IsPremultiplied and IsDirty, which were set near the
        // start of the header.
        state.Dithering = this.ReadFilmGrainParams();
        return state;
    }

    /// <summary>
    /// Clears the channel flag of every slot whose prefix code lies outside the window of
    /// 2^(DeltaFrameIdLength + 2) ids ending at the current BlockSize, taking wraparound at
    /// 2^idLength into account. Must run after the new BlockSize has been stored.
    /// </summary>
    private void MarkStaleReferences(uint idLength)
    {
        int diffLength = this.image.GetImageContainer().GetSequenceHeader().DeltaFrameIdLength + 2;
        for (int i = 0; i < 8; i++)
        {
            // Without wraparound, a slot is stale if its code is above BlockSize or below
            // BlockSize minus the window. For example, with window 128 and BlockSize 500, codes
            // above 500 or below 372 are cleared.
            if (this.frameNode.FrameState.BlockSize > (1 << diffLength))
            {
                if (this.decoderState.GetPrefixCodes()[i] > this.frameNode.FrameState.BlockSize ||
                        this.decoderState.GetPrefixCodes()[i] < (this.frameNode.FrameState.BlockSize - (1 << diffLength)))
                {
                    this.decoderState.GetChannelFlags()[i] = false;
                }
            }
            else
            {
                // With wraparound, a slot is stale only if its code lies between BlockSize and
                // 2^idLength + BlockSize - window, both ends exclusive. For example, with idLength
                // 15, window 128 and BlockSize 50, the code 1000 is cleared while 40 and 32700 are
                // kept.
                if (this.decoderState.GetPrefixCodes()[i] > this.frameNode.FrameState.BlockSize &&
                        this.decoderState.GetPrefixCodes()[i] < ((1 << (int)idLength) + this.frameNode.FrameState.BlockSize - (1 << diffLength)))
                {
                    this.decoderState.GetChannelFlags()[i] = false;
                }
            }
        }
    }

    /// <summary>
    /// Reads or derives the frame dimensions, then applies superres and recomputes the unit counts.
    /// The result is stored as Palette before any use, because the helpers it calls go through
    /// frameNode.FrameState.Palette.
    /// </summary>
    private HeaderRecord ReadFrameSize()
    {
        HeaderRecord size = new HeaderRecord();
        // ReadSuperresParams and ComputeImageSize reach this record through FrameState, so it must
        // be attached before they run.
        this.frameNode.FrameState.Palette = size;
        if (this.frameNode.FrameState.IsBusy)
        {
            // Explicit sizes are read as value minus one, FrameWidthBits + 1 and FrameHeightBits +
            // 1 bits wide. For example, a read of 1919 gives Width 1920.
            int bits = this.image.GetImageContainer().GetSequenceHeader().FrameWidthBits + 1;
            size.WidthMinusOne = (short)this.Reader.ReadBits(bits);
            bits = this.image.GetImageContainer().GetSequenceHeader().FrameHeightBits + 1;
            size.HeightMinusOne = (short)this.Reader.ReadBits(bits);
            size.Width = size.WidthMinusOne + 1;
            size.Height = size.HeightMinusOne + 1;
        }
        else
        {
            // Without explicit size, the sequence header's maxima are used, plus one.
            size.Width = this.image.GetImageContainer().GetSequenceHeader().MaxFrameWidth + 1;
            size.Height = this.image.GetImageContainer().GetSequenceHeader().MaxFrameHeight + 1;
        }

        // Superres must run first because it turns Width into the downscaled width that
        // ComputeImageSize turns into unit counts.
        size.Superres = this.ReadSuperresParams();
        this.ComputeImageSize();
        return size;
    }

    /// <summary>
    /// Render size is either read explicitly or copied from the frame size. It must be called after
    /// Palette is set, because the fallback reads Palette.UpscaledWidth and Palette.Height.
    /// </summary>
    private PackedHeader2 ReadRenderSize()
    {
        PackedHeader2 renderSize = new PackedHeader2();
        renderSize.isFlagged = this.Reader.ReadBits(1) != 0;
        // When the flag is set, two 16-bit minus-one values are read and valueD and valueC get
        // each value plus one.
        if (renderSize.isFlagged)
        {
            renderSize.valueB = (short)this.Reader.ReadBits(16);
            renderSize.valueA = (short)this.Reader.ReadBits(16);
            renderSize.valueD = renderSize.valueB + 1;
            renderSize.valueC = renderSize.valueA + 1;
        }
        else
        {
            // The fallback uses the upscaled (pre-superres) width, not the downscaled Width.
            renderSize.valueD = this.frameNode.FrameState.Palette.UpscaledWidth;
            renderSize.valueC = this.frameNode.FrameState.Palette.Height;
        }

        return renderSize;
    }

    /// <summary>
    /// Tries each of the 7 references in turn, reading one bit each. The first set bit copies that
    /// slot's size and stops the loop. If no bit is set, explicit frame and render sizes are read
    /// instead.
    /// </summary>
    private HeaderRecord ReadFrameSizeWithRefs()
    {
        if (this.frameNode.FrameState.Palette == null)
        {
            this.frameNode.FrameState.Palette = new HeaderRecord();
        }

        bool found = false;
        // Stops at the first reference whose bit is set, so later references consume no bits.
        for (int i = 0; i < 7; i++)
        {
            found = this.Reader.ReadBits(1) != 0;
            if (found)
            {
                // All four dimensions take the value GetFrameDepth returns for the chosen slot.
                // GradientTable is written in place here, so it must already exist.
                this.frameNode.FrameState.Palette.UpscaledWidth = this.image.GetFrameDepth(this.frameNode.FrameState.Counters[i]);
                this.frameNode.FrameState.Palette.Width = this.frameNode.FrameState.Palette.UpscaledWidth;
                this.frameNode.FrameState.Palette.Height = this.image.GetFrameDepth(this.frameNode.FrameState.Counters[i]);
                this.frameNode.FrameState.GradientTable.valueD = this.image.GetFrameDepth(this.frameNode.FrameState.Counters[i]);
                this.frameNode.FrameState.GradientTable.valueC = this.image.GetFrameDepth(this.frameNode.FrameState.Counters[i]);
                break;
            }
        }

        // found keeps the last bit read, which is true only when the loop ended by break.
        if (!found)
        {
            this.frameNode.FrameState.Palette = this.ReadFrameSize();
            this.frameNode.FrameState.GradientTable = this.ReadRenderSize();
        }
        else
        {
            // A copied size still gets its own superres step, which moves Width into UpscaledWidth
            // and recomputes Width, followed by new unit counts.
            this.frameNode.FrameState.Palette.Superres = this.ReadSuperresParams();
            this.ComputeImageSize();
        }

        return this.frameNode.FrameState.Palette;
    }

    /// <summary>
    /// Reads the superres settings and rescales the frame width. It requires Palette to be set,
    /// because it overwrites UpscaledWidth and Width in place.
    /// </summary>
    private BytePair2 ReadSuperresParams()
    {
        BytePair2 superres = new BytePair2();
        // The superres bit is present only when the sequence header enables superres; otherwise
        // nothing is read and isSet is false.
        superres.isSet = this.image.GetImageContainer().GetSequenceHeader().EnableSuperres && this.Reader.ReadBits(1) != 0;
        if (superres.isSet)
        {
            superres.first = (byte)this.Reader.ReadBits(3);
            // A 3-bit code gives a denominator from 9 to 16. Without superres the denominator is
            // 8, which leaves the width unchanged.
            superres.second = (byte)(superres.first + 9);
        }
        else
        {
            superres.second = 8;
        }

        // Width becomes UpscaledWidth × 8 / denominator, rounded to nearest. For example, 1920
        // with code 3 gives denominator 12 and (15360 + 6) / 12 = 1280. With denominator 8, (15360
        // + 4) / 8 = 1920.
        this.frameNode.FrameState.Palette.UpscaledWidth = this.frameNode.FrameState.Palette.Width;
        this.frameNode.FrameState.Palette.Width = ((this.frameNode.FrameState.Palette.UpscaledWidth * 8) + (superres.second / 2)) / superres.second;
        return superres;
    }

    /// <summary>
    /// Rounds each dimension up to a multiple of 8 pixels and counts 4-pixel units. RowCount comes
    /// from Width and ColumnCount from Height. For example, width 1280 gives 2 × 160 = 320, and
    /// height 721 gives 2 × 91 = 182.
    /// </summary>
    private void ComputeImageSize()
    {
        this.frameNode.FrameState.RowCount = 2 * ((this.frameNode.FrameState.Palette.Width + 7) >> 3);
        this.frameNode.FrameState.ColumnCount = 2 * ((this.frameNode.FrameState.Palette.Height + 7) >> 3);
    }

    /// <summary>
    /// A set first bit selects Switchable and consumes nothing more; otherwise the next 2 bits are
    /// cast directly to FilterType.
    /// </summary>
    private DecodeState3 ReadInterpolationFilter()
    {
        DecodeState3 filter = new DecodeState3();
        filter.IsLastChunk = this.Reader.ReadBits(1) != 0;
        if (filter.IsLastChunk)
        {
            filter.Payload = FilterType.Switchable;
        }
        else
        {
            filter.Payload = (FilterType)this.Reader.ReadBits(2);
        }

        return filter;
    }

    /// <summary>
    /// Reads the loop filter levels and the optional delta tables. IsEndOfStream or HasAlpha
    /// returns fixed defaults without consuming bits.
    /// </summary>
    private DecoderState10 ReadLoopFilterParams()
    {
        DecoderState10 loopFilter = new DecoderState10();
        loopFilter.PixelData = new byte[4];
        // Default tables: LargeTable becomes 1, 0, 0, 0, -1, 0, -1, -1 for indices 0..7, and
        // SmallTable becomes zeros. These are written into the arrays DecoderState10 provides.
        if (this.frameNode.FrameState.IsEndOfStream || this.frameNode.FrameState.HasAlpha)
        {
            loopFilter.PixelData[0] = 0;
            loopFilter.PixelData[1] = 0;
            loopFilter.LargeTable[0] = 1;
            loopFilter.LargeTable[1] = 0;
            loopFilter.LargeTable[2] = 0;
            loopFilter.LargeTable[3] = 0;
            loopFilter.LargeTable[5] = 0;
            loopFilter.LargeTable[4] = -1;
            loopFilter.LargeTable[7] = -1;
            loopFilter.LargeTable[6] = -1;
            for (int i = 0; i < 2; i++)
            {
                loopFilter.SmallTable[i] = 0;
            }

            return loopFilter;
        }

        // The two 6-bit levels come first. The second pair is read only with more than one plane
        // and when either first level is nonzero; otherwise entries 2 and 3 stay 0 from the new
        // array.
        loopFilter.PixelData[0] = (byte)this.Reader.ReadBits(6);
        loopFilter.PixelData[1] = (byte)this.Reader.ReadBits(6);
        if (this.image.GetImageContainer().GetSequenceHeader().ColorConfig.NumPlanes > 1)
        {
            if (loopFilter.PixelData[0] > 0 || loopFilter.PixelData[1] > 0)
            {
                loopFilter.PixelData[2] = (byte)this.Reader.ReadBits(6);
                loopFilter.PixelData[3] = (byte)this.Reader.ReadBits(6);
            }
        }

        // 3-bit precision, then the enable bit for deltas. With an update bit, each of the 8
        // LargeTable entries is replaced only when its own bit is set, via a 7-bit signed read;
        // the others keep the values DecoderState10 started with.
        loopFilter.Precision = (byte)this.Reader.ReadBits(3);
        loopFilter.IsProgressive = this.Reader.ReadBits(1) != 0;
        if (loopFilter.IsProgressive)
        {
            loopFilter.IsHuffman = this.Reader.ReadBits(1) != 0;
            if (loopFilter.IsHuffman)
            {
                // IsSigned holds only the last entry's bit after the loop; the per-entry bits are
                // not kept.
                for (int i = 0; i < 8; i++)
                {
                    loopFilter.IsSigned = this.Reader.ReadBits(1) != 0;
                    if (loopFilter.IsSigned)
                    {
                        loopFilter.LargeTable[i] = (sbyte)this.Reader.ReadSignedBits(7);
                    }
                }

                // SmallTable is reallocated here, so entries whose bit is not set become 0 rather
                // than keeping earlier values.
                loopFilter.SmallTable = new sbyte[2];
                for (int i = 0; i < 2; i++)
                {
                    loopFilter.IsLast = this.Reader.ReadBits(1) != 0;
                    if (loopFilter.IsLast)
                    {
                        loopFilter.SmallTable[i] = (sbyte)this.Reader.ReadSignedBits(7);
                    }
                }
            }
        }

        return loopFilter;
    }

    /// <summary>
    /// Reads the base index and the per-plane deltas. Single-plane streams read only the first
    /// delta and zero the rest.
    /// </summary>
    private EncoderOptions ReadQuantizationParams()
    {
        EncoderOptions quantization = new EncoderOptions();
        // An 8-bit base index. A value of 0 contributes to the segment zero test in
        // ReadFrameHeader and disables ReadDeltaQParams.
        quantization.Depth = (byte)this.Reader.ReadBits(8);
        quantization.Mode = this.ReadDeltaQ();
        if (this.image.GetImageContainer().GetSequenceHeader().ColorConfig.NumPlanes > 1)
        {
            // The extra bit is read only when the sequence header has SeparateUvDeltaQ set;
            // otherwise UseAlpha is false with no bit consumed.
            quantization.UseAlpha = this.image.GetImageContainer().GetSequenceHeader().ColorConfig.SeparateUvDeltaQ && this.Reader.ReadBits(1) != 0;
            quantization.Predictor = this.ReadDeltaQ();
            quantization.Channels = this.ReadDeltaQ();
            if (quantization.UseAlpha)
            {
                quantization.Flags = this.ReadDeltaQ();
                quantization.Filter = this.ReadDeltaQ();
            }
            else
            {
                // Without separate deltas, Flags and Filter copy Predictor and Channels, so both
                // chroma sets match.
                quantization.Flags = quantization.Predictor;
                quantization.Filter = quantization.Channels;
            }
        }
        else
        {
            // A single-plane image reads no chroma deltas and leaves all four at 0, so they pass
            // the zero test in ReadFrameHeader.
            quantization.Predictor = 0;
            quantization.Channels = 0;
            quantization.Flags = 0;
            quantization.Filter = 0;
        }

        // When Progressive is set, three 4-bit values follow. These feed the AlphaMap rows in
        // ReadFrameHeader.
        quantization.Progressive = this.Reader.ReadBits(1) != 0;
        if (quantization.Progressive)
        {
            quantization.TileSize = (byte)this.Reader.ReadBits(4);
            quantization.Threshold = (byte)this.Reader.ReadBits(4);
            // SecondaryThreshold copies Threshold unless SeparateUvDeltaQ is set, in which case
            // its own 4 bits are read.
            quantization.SecondaryThreshold = (byte)(!this.image.GetImageContainer().GetSequenceHeader().ColorConfig.SeparateUvDeltaQ ? quantization.Threshold : this.Reader.ReadBits(4));
        }

        return quantization;
    }

    /// <summary>
    /// A presence bit, then a 7-bit signed value; an absent delta is 0 and consumes only the one
    /// bit.
    /// </summary>
    private byte ReadDeltaQ()
    {
        byte value;
        bool present = this.Reader.ReadBits(1) != 0;

        if (present) value = (byte)this.Reader.ReadSignedBits(7);
        else value = 0;

        return value;
    }

    /// <summary>
    /// Reads the per-segment feature data: 8 segments × 8 features, each with a presence bit. It
    /// then derives the highest active segment and whether any feature from column 5 on is used.
    /// </summary>
    private TileFlags ReadSegmentationParams()
    {
        TileFlags segmentation = new TileFlags();
        segmentation.isHidden = this.Reader.ReadBits(1) != 0;
        if (segmentation.isHidden)
        {
            // With BlueChannel 7 there is no earlier map to keep, so the update flags are fixed
            // without reading: update map on, temporal update off, data update on.
            if (this.frameNode.FrameState.BlueChannel == 7)
            {
                segmentation.isSigned = true;
                segmentation.isReadOnly = false;
                segmentation.isCompressed = true;
            }
            else
            {
                segmentation.isSigned = this.Reader.ReadBits(1) != 0;
                if (segmentation.isSigned)
                {
                    segmentation.isReadOnly = this.Reader.ReadBits(1) != 0;
                }

                segmentation.isCompressed = this.Reader.ReadBits(1) != 0;
            }

            // Data is read only when the update flag is set. With segmentation on but no data
            // update, visited and cells keep what TileFlags started with.
            if (segmentation.isCompressed)
            {
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        segmentation.depth = 0;
                        segmentation.isDirty = this.Reader.ReadBits(1) != 0;
                        segmentation.visited[i,j] = segmentation.isDirty;
                        int clipped = 0;
                        if (segmentation.isDirty)
                        {
                            // Width, limit and signedness come from the feature tables by column
                            // j. The raw value goes to depth, and the clamped value is what cells
                            // stores.
                            byte bits = this.featureBits[j];
                            byte limit = this.featureMax[j];
                            if (this.featureSigned[j] == 1)
                            {
                                int signedValue = (int)this.Reader.ReadSignedBits(1 + bits);
                                segmentation.depth = (byte)signedValue;
                                clipped = IntMath2.Clamp(-limit, limit, signedValue);
                            }
                            else
                            {
                                segmentation.depth = (byte)this.Reader.ReadBits(bits);
                                clipped = IntMath2.Clamp(0, limit, segmentation.depth);
                            }
                        }

                        // A feature whose bit is not set stores 0, since clipped starts at 0.
                        segmentation.cells[i,j] = (byte)clipped;
                    }
                }
            }
        }
        else
        {
            // With segmentation off, every feature is marked unused and zeroed.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    segmentation.visited[i,j] = false;
                    segmentation.cells[i,j] = 0;
                }
            }
        }

        // level ends as the highest segment index with any visited feature, or 0 if none. isLocked
        // turns true if any visited feature is in column 5 or above. For example, visited [2,0]
        // and [5,6] give level 5 and isLocked true.
        segmentation.isLocked = false;
        segmentation.level = 0;
        for (byte i = 0; i < 8; i++)
        {
            for (byte j = 0; j < 8; j++)
            {
                if (segmentation.visited[i,j])
                {
                    segmentation.level = i;
                    if (j >= 5)
                    {
                        segmentation.isLocked = true;
                    }
                }
            }
        }

        return segmentation;
    }

    /// <summary>
    /// Builds the tile column and row start tables in 4-pixel units. It ends each table with
    /// RowCount or ColumnCount as a terminator, then reads the context tile id and a 2-bit size
    /// field when there is more than one tile.
    /// </summary>
    private ImageHeaderData ReadTileInfo()
    {
        ImageHeaderData tileInfo = new ImageHeaderData();
        // Superblock counts round the unit counts up: 32 units per 128-pixel superblock, 16 per
        // 64-pixel one. For example, RowCount 320 gives (320 + 15) >> 4 = 20 columns.
        int sbCols = this.image.GetImageContainer().GetSequenceHeader().Use128x128Superblock ? (this.frameNode.FrameState.RowCount + 31) >> 5 : (this.frameNode.FrameState.RowCount + 15) >> 4;
        int sbRows = this.image.GetImageContainer().GetSequenceHeader().Use128x128Superblock ? (this.frameNode.FrameState.ColumnCount + 31) >> 5 : (this.frameNode.FrameState.ColumnCount + 15) >> 4;
        int index;
        int tileIndex;
        // sbShift converts superblock indices to 4-pixel units when filling the tables.
        int sbShift = (this.image.GetImageContainer().GetSequenceHeader().Use128x128Superblock ? 5 : 4);
        int maxTileArea;
        long startCol, startRow;
        int minLog2Tiles, widestTile;
        // With sbSize 6, the maximum tile width is 4096 >> 6 = 64 superblocks; with sbSize 7, it
        // is 32.
        int sbSize = sbShift + 2;
        int maxTileWidthSb = 4096 >> sbSize;
        // Multiplication binds before the shift, so this shifts by 2 × sbSize: 12 bits for sbSize
        // 6 gives 2304, and 14 bits for sbSize 7 gives 576.
        maxTileArea = 9437184 >> 2 * sbSize;
        int minLog2TileCols = this.TileLog2(maxTileWidthSb, sbCols);
        uint sizeSb;
        // Caps are taken on at most 64 superblocks. For example, 20 columns give TileLog2(1, 20) =
        // 5.
        int maxLog2TileCols = this.TileLog2(1, Math.Min(sbCols, 64));
        int maxLog2TileRows = this.TileLog2(1, Math.Min(sbRows, 64));
        // The minimum total tile log is the larger of the column minimum and what the maximum tile
        // area requires for the whole frame.
        minLog2Tiles = Math.Max(minLog2TileCols, this.TileLog2(maxTileArea, sbRows * sbCols));
        tileInfo.IsValid = this.Reader.ReadBits(1) != 0;
        // Uniform spacing: PixelStride starts at the column minimum and grows by one for each set
        // bit, stopping at a clear bit or at the maximum.
        if (tileInfo.IsValid)
        {
            // No bit is read when the minimum already equals the maximum.
            tileInfo.PixelStride = (uint)minLog2TileCols;
            while (tileInfo.PixelStride < maxLog2TileCols)
            {
                tileInfo.HasCompression = this.Reader.ReadBits(1) != 0;
                if (!tileInfo.HasCompression)
                {
                    break;
                }

                tileInfo.PixelStride++;
            }

            // Tile width in superblocks is ceil(sbCols / 2^PixelStride). For example, 20 columns
            // with PixelStride 2 give (20 + 3) >> 2 = 5.
            tileInfo.Timestamp = (uint)((sbCols + (1 << (int)tileInfo.PixelStride) - 1) >> (int)tileInfo.PixelStride);
            index = 0;
            // Sized as the tile count plus one for the terminator. With 20 columns of width 5, it
            // holds 0, 80, 160, 240, then RowCount 320, and Gamma becomes 4.
            tileInfo.RedTable = new int[sbCols / tileInfo.Timestamp + (sbCols % tileInfo.Timestamp > 0 ? 1 : 0) + 1];
            for (startCol = 0; startCol < sbCols; startCol += tileInfo.Timestamp)
            {
                tileInfo.RedTable[index] = (int)startCol << sbShift;
                index++;
            }

            // The final entry is the frame's unit count, so tile i spans RedTable[i] to RedTable[i
            // + 1].
            tileInfo.RedTable[index] = this.frameNode.FrameState.RowCount;
            tileInfo.Gamma = index;
            // Row tiles must make up whatever the area limit still needs after the column split,
            // and never go below 0.
            long minLog2TileRows = Math.Max(minLog2Tiles - tileInfo.PixelStride, 0);
            tileInfo.Checksum = (uint)minLog2TileRows;
            while (tileInfo.Checksum < maxLog2TileRows)
            {
                tileInfo.IncrementRows = this.Reader.ReadBits(1) != 0;
                if (!tileInfo.IncrementRows)
                {
                    break;
                }

                tileInfo.Checksum++;
            }

            // The row computation mirrors the column one, using sbRows and Checksum.
            tileInfo.RowStride = (uint)((sbRows + (1 << (int)tileInfo.Checksum) - 1) >> (int)tileInfo.Checksum);
            index = 0;
            tileInfo.GreenTable = new int[sbRows / tileInfo.RowStride + (sbRows % tileInfo.RowStride > 0 ? 1 : 0) + 1];
            for (startRow = 0; startRow < sbRows; startRow += tileInfo.RowStride)
            {
                tileInfo.GreenTable[index] = (int)startRow << sbShift;
                index++;
            }

            tileInfo.GreenTable[index] = this.frameNode.FrameState.ColumnCount;
            tileInfo.Tolerance = index;
        }
        else
        {
            // Non-uniform spacing: each tile width is read with ReadTruncatedBinary bounded by the
            // remaining columns and the maximum width, plus one. The first loop walks columns even
            // though its counter is called startRow.
            widestTile = 0; //# Largest tileWidth so far
            startRow = 0;
            // Sized sbCols + 1, enough for one-superblock tiles plus the terminator.
            tileInfo.RedTable = new int[sbCols + 1];
            tileIndex = 0;
            while (startRow < sbCols)
            {
                tileInfo.RedTable[tileIndex] = (int)startRow << sbShift;
                long maxWidth = Math.Min(sbCols - startRow, maxTileWidthSb);
                // The bound shrinks as columns are used, so the last tile cannot pass sbCols.
                tileInfo.Length = this.Reader.ReadTruncatedBinary((int)maxWidth);
                sizeSb = tileInfo.Length + 1;
                widestTile = (int)Math.Max(sizeSb, widestTile);
                startRow += sizeSb;
                tileIndex++;
            }

            tileInfo.RedTable[tileIndex] = this.frameNode.FrameState.RowCount;
            tileInfo.Gamma = tileIndex;
            // The column log is recomputed from the tile count actually read.
            tileInfo.PixelStride = (uint)this.TileLog2(1, tileInfo.Gamma);
            // The addition binds before the shift. With minLog2Tiles above 0, the area is halved
            // once more than the log; for example, 240 superblocks with minLog2Tiles 1 give 240 >>
            // 2 = 60.
            if (minLog2Tiles > 0)
            {
                maxTileArea = sbRows * sbCols >> minLog2Tiles + 1;
            }
            else
            {
                maxTileArea = sbRows * sbCols;
            }

            // The maximum tile height in superblocks is the area divided by the widest tile, at
            // least 1. For example, area 240 and widest tile 8 give 30.
            tileInfo.BitDepth = Math.Max(maxTileArea / widestTile, 1);
            startRow = 0;
            tileInfo.GreenTable = new int[sbRows + 1];
            tileIndex = 0;
            while (startRow < sbRows)
            {
                tileInfo.GreenTable[tileIndex] = (int)startRow << sbShift;
                long maxHeight = Math.Min(sbRows - startRow, tileInfo.BitDepth);
                tileInfo.TableOffset = this.Reader.ReadTruncatedBinary((int)maxHeight);
                uint heightSb = tileInfo.TableOffset + 1;
                startRow += heightSb;
                tileIndex++;
            }

            tileInfo.GreenTable[tileIndex] = this.frameNode.FrameState.ColumnCount;
            tileInfo.Tolerance = tileIndex;
            tileInfo.Checksum = (uint)this.TileLog2(1, tileInfo.Tolerance);
        }

        // With more than one tile, the context id uses Checksum + PixelStride bits, and a 2-bit
        // size is stored plus one. For example, logs 2 and 1 read 3 bits. A single tile reads
        // nothing and sets HeaderLength to 0.
        if (tileInfo.PixelStride > 0 || tileInfo.Checksum > 0)
        {
            tileInfo.HeaderLength = this.Reader.ReadBits((int)(tileInfo.Checksum + tileInfo.PixelStride));
            tileInfo.ColorType = (byte)this.Reader.ReadBits(2);
            tileInfo.Flags = (byte)(tileInfo.ColorType + 1);
        }
        else
        {
            tileInfo.HeaderLength = 0;
        }

        return tileInfo;
    }

    /// <summary>
    /// Returns the smallest shift for which blockSize &lt;&lt; shift reaches target, and 0 when
    /// target is already at most blockSize. For example, TileLog2(1, 20) is 5 and TileLog2(64, 20)
    /// is 0.
    /// </summary>
    private int TileLog2(int blockSize, int target)
    {
        int shift = 0;

        while ((blockSize << shift) < target)
        {
            shift++;
        }

        return shift;
    }

    /// <summary>
    /// The presence bit exists only when the base index Shader.Depth is above 0. A 2-bit resolution
    /// follows only when it is set.
    /// </summary>
    private Quantization ReadDeltaQParams()
    {
        Quantization deltaQ = new Quantization();
        deltaQ.Resolution = 0;
        deltaQ.IsPresent = false;
        // A base index of 0 consumes no bit here and leaves IsPresent false.
        if (this.frameNode.FrameState.Shader.Depth > 0)
        {
            deltaQ.IsPresent = this.Reader.ReadBits(1) != 0;
        }

        if (deltaQ.IsPresent)
        {
            deltaQ.Resolution = (byte)this.Reader.ReadBits(2);
        }

        return deltaQ;
    }

    /// <summary>
    /// The delta loop filter settings depend on ReadDeltaQParams, so Quantizer must be stored
    /// first. HasAlpha suppresses the bit, leaving IsLocked false and no further reads.
    /// </summary>
    private ProcessingOptions2 ReadDeltaLoopFilterParams()
    {
        ProcessingOptions2 deltaLoopFilter = new ProcessingOptions2();
        deltaLoopFilter.IsLocked = false;
        deltaLoopFilter.Priority = 0;
        deltaLoopFilter.IsEnabled = false;
        // With IsLocked set, a 2-bit Priority and an IsEnabled bit follow.
        if (this.frameNode.FrameState.Quantizer.IsPresent)
        {
            if (!this.frameNode.FrameState.HasAlpha)
            {
                deltaLoopFilter.IsLocked = this.Reader.ReadBits(1) != 0;
            }

            if (deltaLoopFilter.IsLocked)
            {
                deltaLoopFilter.Priority = (byte)this.Reader.ReadBits(2);
                deltaLoopFilter.IsEnabled = this.Reader.ReadBits(1) != 0;
            }
        }

        return deltaLoopFilter;
    }

    /// <summary>
    /// Reads the cdef settings. When skipped it returns a single all-zero strength entry with
    /// damping 3, so later users always find at least one entry.
    /// </summary>
    private GlyphHeader ReadCdefParams()
    {
        GlyphHeader cdef = new GlyphHeader();
        // Skipped when every segment passed the zero test, when HasAlpha is set, or when cdef is
        // disabled in the sequence header.
        if (this.frameNode.FrameState.IsEndOfStream || this.frameNode.FrameState.HasAlpha || !this.image.GetImageContainer().GetSequenceHeader().EnableCdef)
        {
            cdef.bitCount = 0;
            int count = 1 << cdef.bitCount;
            cdef.lengthBytes = new byte[count];
            cdef.checkBytes = new byte[count];
            cdef.keyBytes = new byte[count];
            cdef.valueBytes = new byte[count];
            cdef.lengthBytes[0] = 0;
            cdef.checkBytes[0] = 0;
            cdef.keyBytes[0] = 0;
            cdef.valueBytes[0] = 0;
            cdef.damping = 3;
            return cdef;
        }

        // Damping is the 2-bit value plus 3, giving 3..6. bitCount gives 1, 2, 4 or 8 strength
        // entries.
        cdef.minorVersion = (byte)this.Reader.ReadBits(2);
        cdef.damping = (byte)(cdef.minorVersion + 3);
        cdef.bitCount = (byte)this.Reader.ReadBits(2);
        int strengthCount = 1 << (int)cdef.bitCount;
        cdef.lengthBytes = new byte[strengthCount];
        cdef.checkBytes = new byte[strengthCount];
        cdef.keyBytes = new byte[strengthCount];
        cdef.valueBytes = new byte[strengthCount];
        // Each entry is a 4-bit and a 2-bit value for luma, then the same for chroma when there is
        // more than one plane.
        for (int i = 0; i < strengthCount; i++)
        {
            cdef.lengthBytes[i] = (byte)this.Reader.ReadBits(4);
            cdef.checkBytes[i] = (byte)this.Reader.ReadBits(2);
            // A 2-bit value of 3 is stored as 4, so the stored values are 0, 1, 2 or 4.
            if (cdef.checkBytes[i] == 3)
            {
                cdef.checkBytes[i]++;
            }

            // Single-plane streams leave the chroma values at 0 from the new arrays.
            if (this.image.GetImageContainer().GetSequenceHeader().ColorConfig.NumPlanes > 1)
            {
                cdef.keyBytes[i] = (byte)this.Reader.ReadBits(4);
                cdef.valueBytes[i] = (byte)this.Reader.ReadBits(2);
                if (cdef.valueBytes[i] == 3)
                {
                    cdef.valueBytes[i]++;
                }
            }
        }

        return cdef;
    }

    /// <summary>
    /// Reads one restoration type per plane and, when any is nonzero, the unit size for luma and
    /// the shared chroma shift.
    /// </summary>
    private DecodeState4 ReadLoopRestorationParams()
    {
        DecodeState4 restoration = new DecodeState4();
        restoration.Types = new ByteSink2[3];
        // Skipped when IsFirstPass or HasAlpha is set or restoration is disabled; all three types
        // become None and no bits are read.
        if (this.frameNode.FrameState.IsFirstPass || this.frameNode.FrameState.HasAlpha || !this.image.GetImageContainer().GetSequenceHeader().EnableRestoration)
        {
            restoration.Types[0] = ByteSink2.None;
            restoration.Types[1] = ByteSink2.None;
            restoration.Types[2] = ByteSink2.None;
            restoration.Checksum = 0;
            return restoration;
        }

        restoration.Checksum = 0;
        int usesChroma = 0;
        // Only the first NumPlanes entries are read; with one plane, entries 1 and 2 keep the
        // default value of the new array.
        for (int i = 0; i < this.image.GetImageContainer().GetSequenceHeader().ColorConfig.NumPlanes; i++)
        {
            restoration.TypeByte = (byte)this.Reader.ReadBits(2);
            restoration.Types[i] = (ByteSink2)this.restorationTypeMap[restoration.TypeByte];
            if (restoration.Types[i] != 0)
            {
                restoration.Checksum = 1;
                if (i > 0)
                {
                    usesChroma = 1;
                }
            }
        }

        // Unit sizes are read only if some plane uses restoration.
        if (restoration.Checksum > 0)
        {
            // With 128-pixel superblocks, one bit plus one gives 1 or 2. Otherwise a first bit of
            // 1 allows a second bit to be added, giving 0, 1 or 2.
            if (this.image.GetImageContainer().GetSequenceHeader().Use128x128Superblock)
            {
                restoration.LevelByte = (byte)this.Reader.ReadBits(1);
                restoration.LevelByte++;
            }
            else
            {
                restoration.LevelByte = (byte)this.Reader.ReadBits(1);
                if (restoration.LevelByte > 0)
                {
                    restoration.ShiftByte = (byte)this.Reader.ReadBits(1);
                    restoration.LevelByte += restoration.ShiftByte;
                }
            }

            restoration.Sizes = new short[3];
            // The luma size is 256 >> (2 - LevelByte): 64, 128 or 256.
            restoration.Sizes[0] = (short)(256 >> (2 - restoration.LevelByte));
            // The chroma shift bit is read only when both subsampling flags are set and some
            // chroma plane uses restoration; otherwise the shift is 0.
            if (this.image.GetImageContainer().GetSequenceHeader().ColorConfig.SubsamplingX > 0 && this.image.GetImageContainer().GetSequenceHeader().ColorConfig.SubsamplingY > 0 && usesChroma > 0)
            {
                restoration.CountByte = (byte)this.Reader.ReadBits(1);
            }
            else
            {
                restoration.CountByte = 0;
            }

            // Both chroma sizes use the same shift. For example, luma 128 with shift 1 gives 64.
            restoration.Sizes[1] = (short)(restoration.Sizes[0] >> restoration.CountByte);
            restoration.Sizes[2] = (short)(restoration.Sizes[0] >> restoration.CountByte);
        }

        return restoration;
    }

    /// <summary>
    /// When every segment passed the zero test, Only4x4 is chosen without a bit; otherwise one bit
    /// chooses Select or Largest.
    /// </summary>
    private ClipRegion2 ReadTxMode()
    {
        ClipRegion2 txMode = new ClipRegion2();
        if (this.frameNode.FrameState.IsEndOfStream)
        {
            txMode.Mode = DeltaMode.Only4x4;
        }
        else
        {
            txMode.IsSelected = this.Reader.ReadBits(1) != 0;
            txMode.Mode = txMode.IsSelected ? DeltaMode.Select : DeltaMode.Largest;
        }

        return txMode;
    }

    /// <summary>
    /// Picks the two references for skip mode and reads the enable bit only if a pair was found. It
    /// needs Sampler from ReadReferenceSelect and the Counters and ModeBytes filled earlier.
    /// </summary>
    private PairState ReadSkipModeParams()
    {
        PairState skipMode = new PairState();
        bool allowed = false;
        // Intra and key frames, frames without reference select, and streams without order hints
        // skip the search; IsEnabled then stays false and no bit is consumed.
        if (!this.frameNode.FrameState.HasExtraOptions && this.frameNode.FrameState.Sampler.IsActive && this.image.GetImageContainer().GetSequenceHeader().EnableOrderHint)
        {
            int forwardIndex = -1;
            int backwardIndex = -1;
            uint forwardHint = 0;
            uint backwardHint = 0;
            // Finds the latest hint before the current one (forward) and the earliest hint after
            // it (backward); a hint equal to the current one counts as neither. For example,
            // taking GetRelativeDistance(a, b) < 0 as a before b, hints 8, 12, 6, 8, 6, 6, 6 with
            // current 10 give forward index 0 and backward index 1.
            for (int i = 0; i < 7; i++)
            {
                uint refHint = this.frameNode.FrameState.ModeBytes[this.frameNode.FrameState.Counters[i]];
                if (this.calculator.GetRelativeDistance(refHint, this.frameNode.FrameState.GreenChannel) < 0)
                {
                    if (forwardIndex < 0 || this.calculator.GetRelativeDistance(refHint, forwardHint) > 0)
                    {
                        forwardIndex = i;
                        forwardHint = refHint;
                    }
                }
                else
                {
                    if (this.calculator.GetRelativeDistance(refHint, this.frameNode.FrameState.GreenChannel) > 0)
                    {
                        if (backwardIndex < 0 || this.calculator.GetRelativeDistance(refHint, backwardHint) < 0)
                        {
                            backwardIndex = i;
                            backwardHint = refHint;
                        }
                    }
                }
            }

            // With both directions found, the indices are sorted and made 1-based, so the example
            // above gives 1 and 2.
            if (forwardIndex >= 0)
            {
                if (backwardIndex >= 0)
                {
                    allowed = true;
                    skipMode.Indices[0] = (ChannelBuffer)(1 + Math.Min(forwardIndex, backwardIndex));
                    skipMode.Indices[1] = (ChannelBuffer)(1 + Math.Max(forwardIndex, backwardIndex));
                }
                else
                {
                    // With only forward references, the second pick is the latest hint strictly
                    // before the forward one. No pair is formed if none exists.
                    int secondForwardIndex = -1;
                    uint secondForwardHint = 0;
                    for (int i = 0; i < 7; i++)
                    {
                        uint refHint = this.frameNode.FrameState.ModeBytes[this.frameNode.FrameState.Counters[i]];
                        if (this.calculator.GetRelativeDistance(refHint, forwardHint) < 0)
                        {
                            if (secondForwardIndex < 0 || this.calculator.GetRelativeDistance(refHint, secondForwardHint) > 0)
                            {
                                secondForwardIndex = i;
                                secondForwardHint = refHint;
                            }
                        }
                    }

                    if (secondForwardIndex >= 0)
                    {
                        allowed = true;
                        skipMode.Indices[0] = (ChannelBuffer)(1 + Math.Min(forwardIndex, secondForwardIndex));
                        skipMode.Indices[1] = (ChannelBuffer)(1 + Math.Max(forwardIndex, secondForwardIndex));
                    }
                }
            }
        }

        // The && short-circuit consumes a bit only when a pair was found.
        skipMode.IsEnabled = allowed && this.Reader.ReadBits(1) != 0;
        return skipMode;
    }

    /// <summary>
    /// Intra and key frames read no bit and leave IsActive false, which also disables the skip mode
    /// search.
    /// </summary>
    private FlagHolder4 ReadReferenceSelect()
    {
        FlagHolder4 referenceSelect = new FlagHolder4();
        referenceSelect.IsActive = !this.frameNode.FrameState.HasExtraOptions && this.Reader.ReadBits(1) != 0;
        return referenceSelect;
    }

    /// <summary>
    /// Starts every reference slot 1..7 from identity parameters and, for inter frames, reads a
    /// per-reference type and fills its parameters through ReadGlobalParam. Slot 0 keeps the zeros
    /// of its new array.
    /// </summary>
    private DecoderState5 ReadGlobalMotionParams()
    {
        DecoderState5 motion = new DecoderState5();
        motion.Parameters = new int[8][];
        for (int i = 0; i < 8; i++)
        {
            motion.Parameters[i] = new int[6];
        }

        // Identity means entries 2 and 5 are 0x10000 and the rest are 0, with code 0 for each
        // reference.
        for (int reference = 1; reference <= 7; reference++)
        {
            motion.Codes[reference] = 0;
            for (int i = 0; i < 6; i++)
            {
                motion.Parameters[reference][i] = (i % 3 == 2) ? 0x10000 : 0;
            }
        }

        // Intra and key frames read no global motion bits and keep the identity parameters.
        if (this.frameNode.FrameState.HasExtraOptions)
        {
            return motion;
        }

        // ReadGlobalParam writes through frameNode.FrameState.ErrorTable, so it shares this
        // parameter array.
        this.frameNode.FrameState.ErrorTable.Parameters = motion.Parameters;
        // Each type takes one to three bits: a clear first bit gives 0; otherwise a set second bit
        // gives 2; otherwise a third bit gives 1 if set and 3 if clear.
        for (int reference = 1; reference <= 7; reference++)
        {
            motion.IsCompressed = this.Reader.ReadBits(1) != 0;
            byte type;
            if (motion.IsCompressed)
            {
                motion.HasAlpha = this.Reader.ReadBits(1) != 0;
                if (motion.HasAlpha)
                {
                    type = 2;
                }
                else
                {
                    motion.IsFinal = this.Reader.ReadBits(1) != 0;
                    type = (byte)(motion.IsFinal ? 1 : 3);
                }
            }
            else
            {
                type = 0;
            }

            motion.Codes[reference] = type;
            // Types 2 and 3 fill entries 2 and 3 first. Type 3 also fills 4 and 5, while type 2
            // derives them as -[3] and [2]. The translation entries 0 and 1 come last.
            if (type >= 2)
            {
                this.ReadGlobalParam(type, reference, 2);
                this.ReadGlobalParam(type, reference, 3);
                if (type == 3)
                {
                    this.ReadGlobalParam(type, reference, 4);
                    this.ReadGlobalParam(type, reference, 5);
                }
                else
                {
                    // These derived values use entries 2 and 3 as ReadGlobalParam just stored them
                    // in the shared array.
                    motion.Parameters[reference][4] = -motion.Parameters[reference][3];
                    motion.Parameters[reference][5] = motion.Parameters[reference][2];
                }
            }

            // Any type above 0 gets the two translation entries.
            if (type >= 1)
            {
                this.ReadGlobalParam(type, reference, 0);
                this.ReadGlobalParam(type, reference, 1);
            }
        }

        return motion;
    }

    /// <summary>
    /// Derives one parameter from ErrorTable.PreviousParameters for the same reference and index,
    /// scaled to the parameter's precision and bounded by calculator.Clamp. It consumes no bits.
    /// </summary>
    private void ReadGlobalParam(int type, int reference, int index)
    {
        byte absBits = 12;
        byte precisionBits = 15;
        // Translation entries 0 and 1 use narrower widths. Type 1 gives 8 and 2 bits when
        // IsLastPass is false and 9 and 3 when it is true; other types give 12 and 6. All other
        // entries use 12 and 15.
        if (index < 2)
        {
            if (type == 1)
            {
                absBits = (byte)(9 - (!this.frameNode.FrameState.IsLastPass ? 1 : 0));
                precisionBits = (byte)(3 - (!this.frameNode.FrameState.IsLastPass ? 1 : 0));
            }
            else
            {
                absBits = 12;
                precisionBits = 6;
            }
        }

        // precisionDiff converts between the 16-bit fixed point of the stored parameters and the
        // parameter's precision.
        int precisionDiff = 16 - precisionBits;
        // Entries 2 and 5 are stored around 0x10000. For example, with precisionBits 15 a previous
        // 0x10000 becomes 32768 - 32768 = 0 before clamping, and 0 maps back to 0x10000.
        int round = index % 3 == 2 ? 0x10000 : 0;
        int subtrahend = index % 3 == 2 ? 1 << precisionBits : 0;
        int limit = 1 << absBits;
        // The bounds handed to Clamp are -(1 << absBits) and (1 << absBits) + 1, for example -4096
        // and 4097 for 12 bits.
        int previous = (this.frameNode.FrameState.ErrorTable.PreviousParameters[reference, index] >> precisionDiff) - subtrahend;
        this.frameNode.FrameState.ErrorTable.Parameters[reference][index] = (this.calculator.Clamp(-limit, limit + 1, previous) << precisionDiff) + round;
    }

    /// <summary>
    /// Reads the film grain settings, or resets them when the sequence header lacks them or when
    /// IsPremultiplied and IsDirty are both false.
    /// </summary>
    private CodecState ReadFilmGrainParams()
    {
        CodecState grain = new CodecState();
        // No bits are consumed on this path.
        if (!this.image.GetImageContainer().GetSequenceHeader().FilmGrainParamsPresent || (!this.frameNode.FrameState.IsPremultiplied && !this.frameNode.FrameState.IsDirty))
        {
            grain.Reset();
            return grain;
        }

        // A clear first bit resets the grain settings; only a set bit leads to the 16-bit value
        // read next.
        grain.primaryFlag = this.Reader.ReadBits(1) != 0;
        if (!grain.primaryFlag)
        {
            grain.Reset();
            return grain;
        }

        grain.sizeA = (short)this.Reader.ReadBits(16);
        // Only InterFrame reads the update bit; every other kind takes the full settings from the
        // stream.
        grain.activeFlag = this.frameNode.FrameState.ExtraOptions == AvifPixelData.InterFrame ? this.Reader.ReadBits(1) != 0 : true;
        if (!grain.activeFlag)
        {
            grain.countA = (byte)this.Reader.ReadBits(3);
            // Without an update, settings are loaded from a 3-bit slot through ReadFrom. The
            // 16-bit value just read is saved and restored around the load, so it survives the
            // load.
            grain.savedSize = grain.sizeA;
            int position = 0;
            grain.ReadFrom(grain.countA, ref position, this.referenceMap);
            grain.sizeA = grain.savedSize;
            return grain;
        }

        // Up to 15 value/scaling byte pairs, as the count is 4 bits.
        grain.indexC = (byte)this.Reader.ReadBits(4);
        grain.valuesC = new byte[grain.indexC];
        grain.scalingC = new byte[grain.indexC];
        for (int i = 0; i < grain.indexC; i++)
        {
            grain.valuesC[i] = (byte)this.Reader.ReadBits(8);
            grain.scalingC[i] = (byte)this.Reader.ReadBits(8);
        }

        // The extra flag is read only for non-monochrome images.
        grain.secondaryFlag = !this.image.GetImageContainer().GetSequenceHeader().ColorConfig.MonoChrome && this.Reader.ReadBits(1) != 0;
        // Chroma points are skipped for monochrome, when the flag is set, or when both subsampling
        // values are 1 and there are no luma points. indexA and indexB then stay 0 and nothing is
        // read for them.
        if (this.image.GetImageContainer().GetSequenceHeader().ColorConfig.MonoChrome || grain.secondaryFlag || (this.image.GetImageContainer().GetSequenceHeader().ColorConfig.SubsamplingX == 1 && this.image.GetImageContainer().GetSequenceHeader().ColorConfig.SubsamplingY == 1 && grain.indexC == 0))
        {
            grain.indexA = 0;
            grain.indexB = 0;
        }
        else
        {
            grain.indexA = (byte)this.Reader.ReadBits(4);
            grain.valuesA = new byte[grain.indexA];
            grain.scalingA = new byte[grain.indexA];
            for (int i = 0; i < grain.indexA; i++)
            {
                grain.valuesA[i] = (byte)this.Reader.ReadBits(8);
                grain.scalingA[i] = (byte)this.Reader.ReadBits(8);
            }

            grain.indexB = (byte)this.Reader.ReadBits(4);
            grain.valuesB = new byte[grain.indexB];
            grain.scalingB = new byte[grain.indexB];
            for (int i = 0; i < grain.indexB; i++)
            {
                grain.valuesB[i] = (byte)this.Reader.ReadBits(8);
                grain.scalingB[i] = (byte)this.Reader.ReadBits(8);
            }
        }

        // The 2-bit offset sets the table size 2 × offset × (offset + 1): 0, 4, 12 or 24 entries.
        grain.countC = (byte)this.Reader.ReadBits(2);
        grain.offset = (sbyte)this.Reader.ReadBits(2);
        // The chroma tables get one more entry than the luma table when luma points exist. For
        // example, offset 2 with luma points gives 12 and 13.
        uint lumaCount = (uint)(2 * grain.offset * (grain.offset + 1));
        grain.tableC = new byte[lumaCount];
        uint chromaCount;
        // The luma table is filled from the stream only when luma points exist; otherwise it keeps
        // the zeros of the new array.
        if (grain.indexC > 0)
        {
            chromaCount = lumaCount + 1;
            for (int i = 0; i < lumaCount; i++)
            {
                grain.tableC[i] = (byte)this.Reader.ReadBits(8);
            }
        }
        else
        {
            chromaCount = lumaCount;
        }

        // Both chroma tables are allocated in every case, but read only when the flag is set or
        // that channel has points.
        grain.tableA = new byte[chromaCount];
        if (grain.secondaryFlag || grain.indexA > 0)
        {
            for (int i = 0; i < chromaCount; i++)
            {
                grain.tableA[i] = (byte)this.Reader.ReadBits(8);
            }
        }

        grain.tableB = new byte[chromaCount];
        if (grain.secondaryFlag || grain.indexB > 0)
        {
            for (int i = 0; i < chromaCount; i++)
            {
                grain.tableB[i] = (byte)this.Reader.ReadBits(8);
            }
        }

        // Two 2-bit fields follow, then per-channel multiplier and offset values (8, 8 and 9
        // bits), each set only for a channel with points.
        grain.mode = (byte)this.Reader.ReadBits(2);
        grain.countB = (byte)this.Reader.ReadBits(2);
        // When the flag is set, indexA and indexB are 0, so these per-channel values are not read.
        if (grain.indexA > 0)
        {
            grain.levelY = (byte)this.Reader.ReadBits(8);
            grain.levelX = (byte)this.Reader.ReadBits(8);
            grain.strideX = (short)this.Reader.ReadBits(9);
        }

        if (grain.indexB > 0)
        {
            grain.phaseY = (byte)this.Reader.ReadBits(8);
            grain.phaseX = (byte)this.Reader.ReadBits(8);
            grain.strideY = (short)this.Reader.ReadBits(9);
        }

        // The two trailing single-bit flags close the film grain section.
        grain.quaternaryFlag = this.Reader.ReadBits(1) != 0;
        grain.tertiaryFlag = this.Reader.ReadBits(1) != 0;
        return grain;
    }

    /// <summary>
    /// Reads one value FramePresentationTimeLength + 1 bits wide; for example, a length of 31 reads
    /// 32 bits.
    /// </summary>
    private FlaggedValue2 ReadTemporalPointInfo()
    {
        FlaggedValue2 info = new FlaggedValue2();
        int length = this.image.GetImageContainer().GetSequenceHeader().DecoderModelInfo.FramePresentationTimeLength + 1;
        info.Flags = this.Reader.ReadBits(length);
        return info;
    }
}
