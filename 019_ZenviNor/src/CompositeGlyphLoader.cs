/*
 * Decodes tiles through Jpeg2000TileDecoder, using a RasterImageHeader as the per-decode state
 * that CreateState makes and InitializeState prepares. SynchronizeTileBuffers runs the base step
 * first, and only for uncompressed headers does it then change the decoder. It validates the index
 * records, picks a decoder state from the data offset, and reorders components from the records.
 * It then applies segments and hands the header's buffer to the decoder. Each consumed header part
 * is cleared afterwards. ReadBoxHeader reads an 8-byte box header (length, type), where a length
 * of 0 means the box runs to the end of the stream and a length of 1 means an extended 8-byte
 * length follows.
 */
using System.Numerics;

internal sealed partial class CompositeGlyphLoader : Jpeg2000TileDecoder
{
    public override MetadataContext CreateState() {
        RasterImageHeader r = new RasterImageHeader();
        InitializeState(r);
        return r;
    }
    public override bool SynchronizeTileBuffers(MetadataContext context, SegmentedStreamReader reader, ref JpegScanDecoder decoder, CacheNode cache) {
        
        // A null decoder is rejected before the base class is called, so nothing is synchronized
        // in that case.
        if (decoder == null)
            return false;        

        RasterImageHeader header = (RasterImageHeader)context;

        // The header is read only after the base step succeeds; a base failure returns false with
        // the decoder untouched by this class.
        if (!base.SynchronizeTileBuffers(header, reader, ref decoder, cache))
            return false;

        // Compressed headers skip every adjustment below but still report success.
        if (!header.GetIsCompressed())
        {
            // Validation runs first so that ReorderBuffers and ApplySegments only see component
            // indices below the decoder's component count.
            if (!ValidateIndices(decoder, header.GetHeader()))
            {
                return false;
            }
            // The hex offsets are the decimal sizes named by the states: 0x10 = 16, 0x11 = 17,
            // 0x12 = 18 and 0x18 = 24; any other value selects Unknown.
            switch(header.GetDataOffset())
            {
                case 0x10: 
                    decoder.SetState(DecoderState4.Type16);
                    break;
                case 0x11: 
                    decoder.SetState(DecoderState4.Type17);
                    break;
                case 0x12: 
                    decoder.SetState(DecoderState4.Type18);
                    break;
                case 0x18: 
                    decoder.SetState(DecoderState4.Type24);
                    break;
                default: 
                    decoder.SetState(DecoderState4.Unknown);
                    break;
            }

            // ReorderBuffers clears the context when it is done, so the records are applied at
            // most once per header.
            if (header.GetHeader() != null && header.GetHeader().GetContext() != null)
            {
                ReorderBuffers(decoder, header.GetHeader());
            }
            if (header.GetHeader() != null && header.GetHeader().GetSegments()!=null && header.GetHeader().GetSegments().Length > 0)
            {
                // If the first segment has no data, the whole segment array is dropped rather than
                // applied; ValidateIndices uses the same test to decide whether to validate
                // segments.
                if (header.GetHeader().GetSegments()[0].GetData() != null)
                    ApplySegments(decoder, header.GetHeader());
                else
                    header.GetHeader().SetSegments(null);
            }
            // The buffer moves to the decoder with the header offset as its restart interval, and
            // the header reference is then cleared.
            if (header.GetHeader().GetBuffer() != null)
            {
                decoder.SetBuffer(header.GetHeader().GetBuffer());
                decoder.SetRestartInterval((uint)header.GetHeader().GetOffset());
                header.GetHeader().SetBuffer(null);
            }
        }
        return true;
    }
    public override bool ReadHeader(MetadataContext context, SegmentedStreamReader reader) {
        return ParseHeader(context, reader);
    }
    public override bool ReadTileParts(SegmentedStreamReader reader, MetadataContext context, ref JpegScanDecoder decoder) {
        // The result of ParseHeader is not checked here; only BeginDecode decides the return
        // value.
        ParseHeader(context, reader);
        return BeginDecode(reader, context, ref decoder);
    }
    public override bool ReadNextCodeBlock(MetadataContext context, ref uint first, ref uint second, ref int x0, ref int y0, ref int x1, ref int y1, ref uint length, ref bool last, SegmentedStreamReader reader, CacheNode cache) {
        return base.ReadNextCodeBlock(context, ref first, ref second, ref x0, ref y0, ref x1, ref y1, ref length, ref last, reader, cache);
    }
    #region Helpers
    /// <summary>
    /// Each record holds a target component (first value), a code (second) and the 1-based current
    /// slot of its data (third). When target and slot differ, the two components are swapped and
    /// both records' third values are updated, so later records see the new positions. Example:
    /// first = 2, third = 4 gives curr = 3, so components 2 and 3 swap, this record's third becomes
    /// 3, and record 3's third becomes its own first value + 1.
    /// </summary>
    void ReorderBuffers(JpegScanDecoder idxProp, ScanSegmentState idxsHelper)
    {
        ushort i;
        ThreeValueRecord[] idxsBfStruct = idxsHelper.GetContext().GetRecords();
        RecordState4[] vbsStructs;
        RecordState4 tmpVbs;

        short bufferStructLen = idxsHelper.GetContext().GetRecordCount();
        ushort curr;
        ushort next;
        ushort idx;

        vbsStructs = idxProp.GetComponents();
        for (i = 0; i < bufferStructLen; i++)
        {
            idx = (ushort)idxsBfStruct[i].GetThirdValue();
            next = (ushort)idxsBfStruct[i].GetFirstValue();
            // A third value of 0 or 0xFFFF means no source slot, so only the code is set, and only
            // if the target is in range.
            if (idx == 0 || idx == ushort.MaxValue)
            {
                if (next < idxProp.GetComponentCount())
                {
                    vbsStructs[next].SetCode((ushort)idxsBfStruct[i].GetSecondValue());
                }
                continue;
            }
            curr = (ushort)(idx - 1);

            if (next != curr)
            {
                // The swap goes through CopyValue and a temporary so both slots end up with each
                // other's contents.
                tmpVbs = (RecordState4)vbsStructs[next].CopyValue();
                vbsStructs[next] = (RecordState4)vbsStructs[curr].CopyValue();
                vbsStructs[curr] = tmpVbs;

                idxsBfStruct[i].SetThirdValue((short)(next + 1));
                idxsBfStruct[curr].SetThirdValue((short)(idxsBfStruct[curr].GetFirstValue() + 1));
            }

            vbsStructs[next].SetCode((ushort)idxsBfStruct[i].GetSecondValue());
        }

        // Clearing the context marks the records as consumed.
        idxsHelper.SetContext(null);
    }

    /// <summary>
    /// Each record's target, and each third value other than 0 or 0xFFFF, must be below the
    /// component count once 1 is subtracted. The casts to ushort turn negative shorts into large
    /// values. For example, -1 becomes 65535, which is the "none" marker, and -2 becomes 65534,
    /// which fails the bound check.
    /// </summary>
    bool ValidateIndices(JpegScanDecoder idxProp, ScanSegmentState idxsHelper)
    {
        if (idxsHelper.GetContext() != null)
        {
            ThreeValueRecord[] idxsBfStruct = idxsHelper.GetContext().GetRecords();
            int bufferStructLen = idxsHelper.GetContext().GetRecordCount();

            for (int i = 0; i < bufferStructLen; i++)
            {
                if ((ushort)idxsBfStruct[i].GetFirstValue() >= idxProp.GetComponentCount())
                {
                    return false;
                }
                if ((ushort)idxsBfStruct[i].GetThirdValue() != 0 && (ushort)idxsBfStruct[i].GetThirdValue() != ushort.MaxValue && (ushort)idxsBfStruct[i].GetThirdValue()-1 >= idxProp.GetComponentCount())
                {
                    return false;
                }
            }
        }

        // Segments are validated only under the same condition that makes SynchronizeTileBuffers
        // apply them.
        if (idxsHelper.GetSegments() != null &&
            idxsHelper.GetSegments().Length > 0 &&
            idxsHelper.GetSegments()[0].GetData() != null &&
            ValidateSegments(idxProp, idxsHelper) == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Fills dataVariant with the box length (first) and type (second) and reports the bytes
    /// consumed through pOffset. It returns false on a short read or an unsupported extended
    /// length.
    /// </summary>
    private bool ReadBoxHeader(TripleCounter dataVariant, ref uint pOffset, SegmentedStreamReader buff)
    {
        uint pad;
        byte[] tmp = new byte[8];

        pad = 0;
        pOffset = ByteConverterHelper.ReadBlock(buff, tmp, ref pad, 8);
        // Fewer than 8 bytes means no complete header; pOffset keeps the count actually read.
        if (pOffset != 8)
            return false;
        uint tmpBx = 0;
        pad = 0;
        ByteConverterHelper.ReadUInt32FromStream(tmp, pad, ref tmpBx, 4);
        pad += 4;
        dataVariant.SetFirstValue((int)tmpBx);

        tmpBx = (uint)dataVariant.GetSecondValue();
        ByteConverterHelper.ReadUInt32FromStream(tmp, pad, ref tmpBx, 4);
        dataVariant.SetSecondValue((int)tmpBx);

        if (dataVariant.GetFirstValue() == 0)
        {
            // A length of 0 means the box extends to the end of the stream, so the length becomes
            // the remaining bytes plus the 8 header bytes already read.
            long tmpIntVal = ByteConverterHelper.GetRemainingLength(buff);
            dataVariant.SetFirstValue((int)(tmpIntVal + pOffset));
            return true;
        }
        else if (dataVariant.GetFirstValue() == 1)
        {

            uint tmpVal = 0;
            pad = 0;
            // A length of 1 means an 8-byte length follows the type, making a 16-byte header.
            uint read = ByteConverterHelper.ReadBlock(buff, tmp, ref pad, 8);

            if (read != 8)
            {
                if (read > 0)
                {
                    // After a partial extended read, pOffset reports the total consumed, for
                    // example 8 + 3 = 11.
                    pOffset += read;
                }
                return false;
            }
            pOffset = 16;

            pad = 0;
            ByteConverterHelper.ReadUInt32FromStream(tmp, pad, ref tmpVal, 4);
            // The high 32 bits must be zero because the length is kept in an int; larger boxes are
            // rejected.
            if (tmpVal != 0)
                return false;

            tmpBx = (uint)dataVariant.GetFirstValue();
            pad += 4;
            ByteConverterHelper.ReadUInt32FromStream(tmp, pad, ref tmpBx, 4);

            dataVariant.SetFirstValue((int)tmpBx);
        }
        return true;
    }
    #endregion
}
