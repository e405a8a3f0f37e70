/*
 * Reads the marker segments of a JPEG 2000 codestream and stores their decoded fields in the
 * decoder state held by an ImageState. CreateSegment pairs each marker code with a SegmentHandler
 * and with the set of decoder states in which that marker may appear. SeekToTileStart reads
 * two-byte words from the stream and looks up each marker; it fails when the current state handle
 * shares no bit with the marker's allowed set, and it stops at SOT or once cfup accepts another
 * known marker. Each handler gets the header bytes, a start offset and a length, and returns false
 * when a size or range check fails. Handlers write into the per-tile entry indexed by GetFlags
 * while the handle equals TilePartHeaderState, and into the default entry from GetOwner otherwise.
 * The other handlers index the component and tile arrays that ReadSizMarker allocates, so SIZ has
 * to be handled before them.
 */
using System;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.FileFormats.Jpeg2000.OpenJpeg;

/// <summary>
/// Parses the marker segments of a JPEG 2000 codestream.
/// </summary>
internal sealed partial class Jpeg2000MarkerParser
{
    /// <summary>
    /// Decoder state while a tile-part header is read.
    /// </summary>
    private const uint TilePartHeaderState = 16;

    /// <summary>
    /// Shared instance for GetInstance; it is created on the first call and returned again on every
    /// later call.
    /// </summary>
    static Jpeg2000MarkerParser _instance;


    /// <summary>
    /// Initializes a new instance of the <see cref="Jpeg2000MarkerParser"/> class.
    /// </summary>
    public Jpeg2000MarkerParser()
    {

    }

    /// <summary>
    /// Gets a <see cref="Jpeg2000MarkerParser"/> instance.
    /// </summary>
    public static Jpeg2000MarkerParser GetInstance()
    {
        return _instance != null ? _instance : (_instance = new Jpeg2000MarkerParser());
    }

    /// <summary>
    /// Gets the segment description for a marker.
    /// </summary>
    /// <param name="markerId">Magic number of the marker.</param>
    public ReferenceHolder3 CreateSegment(MarkerCode markerId)
    {
        // Each case builds a new holder from three parts: the handler delegate, the state flags
        // that SeekToTileStart tests against the image source handle, and the marker code.
        switch (markerId)
        {
            case MarkerCode.Sot:
                // SOT may appear in the main header and in the SOT state of a tile-part header,
                // while COD through POC below are allowed in the main header and the tile-part
                // header state.
                return CreateHolder(new SegmentHandler(cfvm),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeaderSot, MarkerCode.Sot);
            case MarkerCode.Cod:
                return CreateHolder(new SegmentHandler(ReadCodMarker),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Cod);
            case MarkerCode.Coc:
                return CreateHolder(new SegmentHandler(ReadCocMarker),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Coc);
            case MarkerCode.Rgn:
                return CreateHolder(new SegmentHandler(ReadRgnMarker),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Rgn);
            case MarkerCode.Qcd:
                return CreateHolder(new SegmentHandler(ReadQcdMarker),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Qcd);
            case MarkerCode.Qcc:
                return CreateHolder(new SegmentHandler(ReadQccMarker),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Qcc);
            case MarkerCode.Poc:
                return CreateHolder(new SegmentHandler(ReadPocMarker),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Poc);
            // SIZ carries only the MainHeaderSiz flag, so it is rejected in every other state.
            case MarkerCode.Siz:
                return CreateHolder(new SegmentHandler(ReadSizMarker),
                    SecondaryReference.MainHeaderSiz, MarkerCode.Siz);
            case MarkerCode.Tlm:
                return CreateHolder(new SegmentHandler(ReadTlmMarker),
                    SecondaryReference.MainHeader, MarkerCode.Tlm);
            case MarkerCode.Plm:
                // PLM gets an inline handler that only checks for a length of at least one byte;
                // its contents are never read or stored.
                return CreateHolder(new SegmentHandler((state, bytes, position, size) =>
                    {
                        CheckArguments(state, bytes);
                        if (size < 1)
                        {
                            return false;
                        }
                        return true;
                    }),
                    SecondaryReference.MainHeader, MarkerCode.Plm);
            // PLT is allowed only in tile-part headers, while TLM, PLM, PPM, CRG and CBD are
            // allowed only in the main header.
            case MarkerCode.Plt:
                return CreateHolder(new SegmentHandler(ReadPltMarker),
                    SecondaryReference.TilePartHeader, MarkerCode.Plt);
            case MarkerCode.Ppm:
                return CreateHolder(new SegmentHandler(cfvc),
                    SecondaryReference.MainHeader, MarkerCode.Ppm);
            case MarkerCode.Ppt:
                return CreateHolder(new SegmentHandler(cfvb),
                    SecondaryReference.TilePartHeader, MarkerCode.Ppt);
            case MarkerCode.Sop:
                // SOP gets no handler and only the None state flag.
                return CreateHolder(null, SecondaryReference.None, MarkerCode.Sop);
            case MarkerCode.Crg:
                return CreateHolder(new SegmentHandler(ReadCrgMarker),
                    SecondaryReference.MainHeader, MarkerCode.Crg);
            case MarkerCode.Com:
                return CreateHolder(new SegmentHandler(cfuz),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Com);
            case MarkerCode.Mct:
                return CreateHolder(new SegmentHandler(cfuy),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Mct);
            case MarkerCode.Cbd:
                return CreateHolder(new SegmentHandler(ReadCbdMarker),
                    SecondaryReference.MainHeader, MarkerCode.Cbd);
            case MarkerCode.Mcc:
                return CreateHolder(new SegmentHandler(cfuw),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Mcc);
            case MarkerCode.Mco:
                return CreateHolder(new SegmentHandler(ReadMcoMarker),
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.Mco);
            default:
                // Any other code maps to MarkerCode.None with both header states allowed, so
                // SeekToTileStart skips it as an unknown marker instead of failing.
                return CreateHolder(null,
                    SecondaryReference.MainHeader | SecondaryReference.TilePartHeader, MarkerCode.None);
        }
    }

    /// <summary>
    /// Builds a segment description.
    /// </summary>
    /// <param name="handler">The parser of the segment, or null.</param>
    /// <param name="states">The decoder states in which the marker is allowed.</param>
    /// <param name="marker">The marker.</param>
    private static ReferenceHolder3 CreateHolder(SegmentHandler handler, SecondaryReference states, MarkerCode marker)
    {
        // The handler, the state set and the marker are stored as the tertiary, secondary and
        // primary values; SeekToTileStart reads them back with GetSecondary and GetPrimary.
        ReferenceHolder3 holder = new ReferenceHolder3();
        holder.SetTertiary(handler);
        holder.SetSecondary(states);
        holder.SetPrimary(marker);
        return holder;
    }

    /// <summary>
    /// Parses a codestream up to the start of the first tile.
    /// </summary>
    /// <param name="image">Jpeg 2000 image data.</param>
    /// <param name="stream">Stream to parse.</param>
    /// <param name="marker">The marker that ended the header.</param>
    public bool SeekToTileStart(ImageState image, BufferedStreamState stream, ref uint marker)
    {
        uint headerMagicNumber = 0;
        ReferenceHolder3 gen;
        // offset covers the two bytes of the marker just read and grows by 2 for each unknown
        // marker. stream.GetTotalRead() - offset therefore points back past those markers. For
        // example, after one unknown marker followed by COD, offset is 4 when cfup is called.
        uint offset = 2;

        BigEndianConverter3.ValidateArgs(image, stream);

        while (true)
        {
            // read Marker
            byte[] tmpBytes = new byte[2];
            uint index = 0;
            // A short read, such as one at the end of the stream, ends the scan with false and
            // leaves marker unchanged.
            if (BigEndianConverter3.ReadIntoBuffer(stream, tmpBytes, ref index, 2) != 2)
                return false;

            // The two bytes are combined big-endian. Words below 0xff00 are not markers, and the
            // loop reads the next word without changing offset.
            BigEndianConverter3.ReadBigEndianUInt32(tmpBytes, 0, ref headerMagicNumber, 2);
            if (headerMagicNumber >= 0xff00)
            {
                // is a Marker
                gen = CreateSegment((MarkerCode)headerMagicNumber);
                // The state check runs before the marker code is tested, so it applies to unknown
                // markers too. A marker whose allowed states share no bit with the handle ends the
                // scan with false.
                if ((image.GetImageSource().GetHandle() & (uint)gen.GetSecondary()) == 0)
                {
                    // not in this part
                    return false;
                }

                if (gen.GetPrimary() != MarkerCode.None)
                {
                    // SOT stops the scan at once. Any other known marker goes to cfup with its
                    // start position and offset; the scan stops there if cfup returns true and
                    // fails otherwise.
                    if (gen.GetPrimary() == MarkerCode.Sot ||
                        cfup(image.cjse(), 0, stream.GetTotalRead() - offset, offset))
                    {
                        break;
                    }
                    // parse error
                    return false;
                }
                // unknown marker
                offset += 2;
            }
        }

        // The code of the marker that stopped the scan is returned through marker; it is set only
        // on success.
        marker = (uint)gen.GetPrimary();
        return true;
    }

    public bool ReadSizeMarker(ImageState image, BufferedStreamState stream)
    {
        byte[] tmpBytes = new byte[2];
        uint magicNumber = 0;
        uint index = 0;
        // Read SOC marker.
        if (BigEndianConverter3.ReadIntoBuffer(stream, tmpBytes, ref index, 2) != 2)
        {
            return false;
        }
        BigEndianConverter3.ReadBigEndianUInt32(tmpBytes, 0, ref magicNumber, 2);
        // Only the exact word 0xFF4F is accepted as the first marker; anything else fails before
        // the handle is changed.
        if (magicNumber != 0xFF4F)
        {
            return false;
        }

        // The state handle is set to 2 only after the first marker has passed the check.
        image.GetImageSource().SetHandle(2);

        // Stores the position of that marker, which is the total read so far minus its two bytes.
        // For example, when reading starts at the beginning of the stream, the total read is 2 and
        // the stored position is 0.
        image.cjse().cgcq(stream.GetTotalRead() - 2L);

        // cfup gets the marker word, the position just stored (read back through cgcp) and a
        // length of 2, and its result becomes this method's result.
        if (!cfup(image.cjse(), 0xFF4F, image.cjse().cgcp(), 2))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads compno step-size entries from bytes, starting at start, into the slots of cod, and
    /// lowers w by the number of bytes consumed; c only holds each value as it is read.
    /// </summary>
    static void ReadStepSizes(byte[] bytes, ref int w, CodecState2 cod, uint compno, uint start, uint c)
    {
        CodeBlockState[] spcod = cod.GetSlots();

        // When avnj is 0, each entry is one byte: the value shifted right by 3 goes to aoid, and
        // aoif is set to 0. Otherwise each entry is two bytes, with the top 5 bits going to aoid
        // and the low 11 bits to aoif. For example, 0x4805 gives aoid 9 and aoif 5.
        if (cod.avnj() == 0)
        {
            for (uint i = 0; i < compno; i++)
            {
                BigEndianConverter3.ReadBigEndianUInt32(bytes, start, ref c, 1);
                start += 1;
                // Only the first 97 entries are stored, but the bytes of every entry are still
                // consumed and subtracted from w.
                if (i < 97)
                {
                    spcod[i].aoid((int)c >> 3);
                    spcod[i].aoif(0);
                }
            }
            w -= (int)compno;
        }
        else
        {
            for (uint i = 0; i < compno; i++)
            {
                BigEndianConverter3.ReadBigEndianUInt32(bytes, start, ref c, 2);
                start += 2;
                if (i < 97)
                {
                    spcod[i].aoid((int)c >> 11);
                    spcod[i].aoif((int)c & 0x7ff);
                }
            }
            w -= 2 * (int)compno;
        }

        // When avnj is 1, only one entry was read. Slots 1 to 96 are allocated as needed and
        // derived from slot 0: aoid drops by one every three slots and stops at 0, and aoif is
        // copied. For example, if aoic of slot 0 is 2, slots 1-3 get 2, slots 4-6 get 1, and slot
        // 7 onward get 0.
        if (cod.avnj() == 1)
        {
            for (uint i = 1; i < 97; i++)
            {
                if (spcod[i] == null)
                {
                    spcod[i] = new CodeBlockState();
                }
                spcod[i].aoid(spcod[0].aoic() - (int)((i - 1) / 3) > 0 ? 
                    spcod[0].aoic() - (int)((i - 1) / 3) : 0);
                spcod[i].aoif(spcod[0].aoie());
            }
        }
    }

    /// <summary>
    /// Reads the component collection of a tile.
    /// </summary>
    private static bool ReadComponentCollection(byte[] bytes, ref int len, Jpeg2000EncoderState img_header, uint comno,
        ref uint start, ref uint c, ref uint d, out bool pbErrorFound)
    {
        // Returns true whenever parsing stops early, and false only after the whole collection has
        // been read. pbErrorFound is then true for a content mismatch and false for a length that
        // is too short or a lookup that failed.
        pbErrorFound = false;

        // At least 3 bytes are needed: one leading byte and the first two-byte count word.
        if (len < 3)
        {
            pbErrorFound = false;
            return true;
        }

        BigEndianConverter3.ReadBigEndianUInt32(bytes, start, ref c, 1);
        start += 1;

        // The leading byte must be exactly 1.
        if (c != 1)
        {
            pbErrorFound = true;
            return true;
        }

        BigEndianConverter3.ReadBigEndianUInt32(bytes, start, ref d, 2);
        start += 2;

        len = len - 3;

        // The top bit of the count word selects the entry width (1 or 2 bytes), and the low 15
        // bits give the entry count, which is stored as the layout's height. For example, 0x8003
        // means three 2-byte entries.
        uint qcd_size = 1 + (d >> 15);
        TileLayout layout = img_header.GetComponents()[(int)comno];
        layout.SetHeight((int)d & 0x7fff);
        // This check also reserves 2 bytes for the second count word; for example, three 2-byte
        // entries need len of at least 8.
        if (len < qcd_size * layout.GetHeight() + 2)
        {
            pbErrorFound = false;
            return true;
        }

        len = len - ((int)(qcd_size * layout.GetHeight()) + 2);

        // The entries must count up from 0 in order; any other value is a content error.
        for (uint dSIndex = 0; dSIndex < layout.GetHeight(); ++dSIndex)
        {
            BigEndianConverter3.ReadBigEndianUInt32(bytes, start, ref c, qcd_size);
            start += qcd_size;
            if (c != dSIndex)
            {
                pbErrorFound = true;
                return true;
            }
        }

        BigEndianConverter3.ReadBigEndianUInt32(bytes, start, ref d, 2);
        start += 2;
        // The second count word may select its own entry width, but it must give the same count as
        // the first.
        qcd_size = 1 + (d >> 15);
        d = d & 0x7fffU;
        if (d != layout.GetHeight())
        {
            pbErrorFound = true;
            return true;
        }

        // This check reserves 3 more bytes for the trailing value read after the second list.
        if (len < qcd_size * layout.GetHeight() + 3)
        {
            pbErrorFound = false;
            return true;
        }

        len = len - ((int)(qcd_size * layout.GetHeight()) + 3);

        for (uint dSIndex = 0; dSIndex < layout.GetHeight(); ++dSIndex)
        {
            BigEndianConverter3.ReadBigEndianUInt32(bytes, start, ref c, qcd_size);
            start += qcd_size;
            if (c != dSIndex)
            {
                pbErrorFound = true;
                return true;
            }
        }

        // In the trailing 3-byte value, bit 16 clear enables the layout. The low byte and the
        // middle byte each name a code-block entry by its flags, and 0 means no entry.
        BigEndianConverter3.ReadBigEndianUInt32(bytes, start, ref c, 3);
        start += 3;
        layout.SetEnabled(((c >> 16) & 1) == 0);

        layout.SetPrimary(null);
        layout.SetSecondary(null);

        uint nQuantizationStyle = c & 0xffU;
        CodecState3[] pStepList;

        // The lookup scans the first GetTileWidth code-block entries for matching flags and wraps
        // the first match in a one-element array. If nothing matches, parsing stops with
        // pbErrorFound false.
        if (nQuantizationStyle != 0)
        {
            pStepList = img_header.GetCodeblocks();
            for (uint tileIndex = 0; tileIndex < img_header.GetTileWidth(); ++tileIndex)
            {
                if (pStepList[tileIndex].GetFlags() == nQuantizationStyle)
                {
                    layout.SetPrimary(new CodecState3[] { pStepList[tileIndex] });
                    break;
                }
            }
            if (null == layout.GetPrimary())
            {
                pbErrorFound = false;
                return true;
            }
        }

        nQuantizationStyle = (c >> 8) & 0xffU;
        if (nQuantizationStyle != 0)
        {
            pStepList = img_header.GetCodeblocks();
            for (uint tileIndex = 0; tileIndex < img_header.GetTileWidth(); ++tileIndex)
            {
                if (pStepList[tileIndex].GetFlags() == nQuantizationStyle)
                {
                    layout.SetSecondary(new CodecState3[] { pStepList[tileIndex] });
                    break;
                }
            }
            if (null == layout.GetSecondary())
            {
                pbErrorFound = false;
                return true;
            }
        }
        // Here false means that parsing succeeded, the opposite of the convention used by the
        // segment handlers.
        return false;
    }

    private bool ReadMcoMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize, int p_header_size)
    {
        uint tileNumber, overlap;
        Jpeg2000EncoderState tccp =  null;

        uint pTmpData = 0;
        uint strNum = 0;
        overlap = 0;

        // preconditions
        CheckArguments(cstream_obj, p_header_data);

        Jpeg2000Tile image = cstream_obj.GetPrimaryData();
        // While the handle equals TilePartHeaderState, the entry of the current tile (indexed by
        // GetFlags) is changed; otherwise the default entry from GetOwner is changed.
        tccp =  cstream_obj.GetImageSource().GetHandle() == TilePartHeaderState ? 
            cstream_obj.GetPalette().GetEntries()[cstream_obj.GetFlags()] :  cstream_obj.GetImageSource().GetOwner();

        if (p_header_size < 1)
        {
            return false;
        }
        pTmpData =((uint) cstr_info_encodingSize);
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref overlap, 1);
        pTmpData++;
        // The first byte is a stage count. A count above 1 is accepted without reading anything
        // more and without checking the length.
        if (overlap > 1)
        {
            return true;
        }

        // The length must be exactly the count byte plus one index byte per stage; for example, a
        // count of 1 needs a length of 2.
        if (p_header_size != (uint)(overlap + 1))
        {
            return false;
        }
        CodecState2[] tileList = tccp.GetTiles();

        // Every component's state is reset to 0 and the scales are cleared before any stage index
        // is read, even when the count is 0.
        for (tileNumber = 0; tileNumber < image.GetComponentCount(); ++tileNumber)
        {
            tileList[tileNumber].SetState(0);
        }
        tccp.SetScales(null);
        for (tileNumber = 0; tileNumber < overlap; ++tileNumber)
        {
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref strNum, 1);
            ++pTmpData;

            // Each index byte is passed to TileCopyHelper.dbug. The first false result fails the
            // segment, and the stages applied before it stay in place.
            if (!TileCopyHelper.dbug(tccp, cstream_obj.GetPrimaryData(), strNum))
            {
                return false;
            }
        }
        return true;
    }

    private bool ReadCbdMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize, int p_header_size)
    {
        uint qttby;
        uint qttbC, qttNumcomps;
        uint orStyle = 0;

        uint pTmpData = 0;
        qttby = 0;
        orStyle = 0;

        // preconditions
        CheckArguments(cstream_obj, p_header_data);

        qttNumcomps = cstream_obj.GetPrimaryData().GetComponentCount();
        // The length must be exactly 2 bytes for the count plus one byte per component, and the
        // count that is read must also equal the component count.
        if (p_header_size != (cstream_obj.GetPrimaryData().GetComponentCount() + 2u))
        {
            return false;
        }
        pTmpData = ((uint) cstr_info_encodingSize);
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref qttby, 2);
        pTmpData += 2;

        if (qttby != qttNumcomps)
        { 
            return false;
        }

        ChannelMask[] pQCCs = cstream_obj.GetPrimaryData().GetComponents();
        for (qttbC = 0; qttbC < qttNumcomps; ++qttbC)
        {
            ChannelMask tmpQCC = pQCCs[qttbC];
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref orStyle, 1);
            ++pTmpData;
            // Each byte is split as in ReadSizMarker: the top bit goes to Cell9 and the low 7 bits
            // plus one go to Cell7. For example, 0x87 gives Cell9 1 and Cell7 8.
            tmpQCC.SetCell9(orStyle >> 7);
            tmpQCC.SetCell7((orStyle & 0x7f) + 1);
        }
        return true;
    }

    private bool ReadCrgMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize, int p_header_size)
    {
        // preconditions
        CheckArguments(cstream_obj, p_header_data);
        uint p_Comno = cstream_obj.GetPrimaryData().GetComponentCount();

        // Only the length is checked, at 4 bytes per component, and the contents are not read. For
        // example, 3 components need exactly 12 bytes.
        if (p_header_size != (p_Comno * 4))
        {
            return false;
        }
        return true;
    }

    private bool ReadPltMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize, int p_header_size)
    {
        uint a;
        uint i, pTmpData;
        uint Cpfh = 0;
        uint Spfh = 0;
        a = 0;
        Cpfh = 0;

        // preconditions
        CheckArguments(cstream_obj, p_header_data);

        if (p_header_size < 1)
        {
            return false;
        }
        pTmpData = ((uint) cstr_info_encodingSize);
        // The first byte is read into a and is not stored; the remaining bytes are variable-length
        // values.
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref a, 1);
        ++pTmpData;

        --p_header_size;
        // Each byte adds its low 7 bits to the running value. A set top bit means more bytes
        // follow, so the value is shifted left by 7; a clear top bit ends the value and resets it
        // to 0. For example, 0x81 0x05 builds 128, then 133, and then resets.
        for (i = 0; i < p_header_size; ++i)
        {
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref Spfh, 1);
            ++pTmpData;

            Cpfh |= (Spfh & 0x7f);
            if ((Spfh & 0x80) > 0) 
            {
                Cpfh <<= 7;
            }
            else
            {
                Cpfh = 0;
            }
        }
        // A nonzero value at the end means the last value ended with its continuation bit set, for
        // example in a segment that ends after 0x81. The decoded values are never kept.
        if (Cpfh != 0)
        {
            return false;
        }
        return true;
    }

    private bool ReadTlmMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize,  int p_header_size)
    {
        uint pTmpData;
        uint l_nb_comp;
        uint qttby,Lnbcomp, Rcodestream;
        qttby = 0;
        Lnbcomp = 0;

        // preconditions
        CheckArguments(cstream_obj, p_header_data);
        if (p_header_size < 2)
        {
            return false;
        }

        // The index byte and the flag byte are subtracted first, so only the record bytes remain
        // to be checked.
        p_header_size -= 2;
        pTmpData = ((uint) cstr_info_encodingSize);
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref qttby, 1);
        pTmpData++;
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref Lnbcomp, 1);
        pTmpData++;

        l_nb_comp = (Lnbcomp >> 4) & (uint)(0x03);
        // Bits 4-5 of the flag byte give one field width, and bit 6 selects 2 or 4 bytes for the
        // other; their sum is the record size. For example, flags 0x60 give 2 + 4 = 6, so 12
        // remaining bytes form two records.
        Rcodestream = ((((Lnbcomp >> 6)& 0x01) + 1) * 2 + l_nb_comp);
        if (((uint)p_header_size % Rcodestream) != 0)
        {
            return false;
        }
        return true;
    }

    private bool ReadSizMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize,  int p_header_size)
    {
        uint album_falls;
        ImageInfo codestream_falls;
        Jpeg2000Tile image_falls;
        int i;

        uint l_tmp = 0;
        // preconditions
        CheckArguments(cstream_obj, p_header_data);

        image_falls = cstream_obj.GetPrimaryData();
        codestream_falls = cstream_obj.GetPalette();

        if (p_header_size < 36)
        {
            return false;
        }
        int l_remaining_size = p_header_size - 36;

        // The fixed part is 36 bytes and each component adds 3, so the rest must split into whole
        // 3-byte entries. Their count is later compared with the declared component count; for
        // example, 45 bytes means 3 components.
        uint Ssiz_Csiz = (uint)l_remaining_size / 3;
        if (((uint)l_remaining_size % 3) != 0)
        {
            return false;
        }
        album_falls = (uint) cstr_info_encodingSize;
        // The first 2 bytes become the version. Eight 4-byte fields follow, stored in this order:
        // TileX1, TileY1, TileX0, TileY0, Length, Flags, FileSize, Offset.
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 2);
        album_falls += 2;

        // Rsiz (capabilities)
        codestream_falls.SetVersion((short)l_tmp);

        l_tmp = image_falls.GetTileX1();
        image_falls.SetTileX1(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 4));
        album_falls += 4;

        l_tmp = image_falls.GetTileY1();
        image_falls.SetTileY1(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 4));
        album_falls += 4;

        l_tmp = image_falls.GetTileX0();
        image_falls.SetTileX0(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 4));
        album_falls += 4;

        l_tmp = image_falls.GetTileY0();
        image_falls.SetTileY0(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 4));
        album_falls += 4;

        l_tmp = codestream_falls.GetLength();
        codestream_falls.SetLength(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 4));
        album_falls += 4;

        l_tmp = codestream_falls.GetFlags();
        codestream_falls.SetFlags(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 4));
        album_falls += 4;

        l_tmp = codestream_falls.GetFileSize();
        codestream_falls.SetFileSize(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 4));
        album_falls += 4;

        l_tmp = codestream_falls.GetOffset();
        codestream_falls.SetOffset(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 4));
        album_falls += 4;

        // number of components
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 2);
        album_falls += 2;
        // A component count of 16385 or more is rejected before anything is allocated.
        if (l_tmp < 16385)
        {
            image_falls.SetComponentCount(l_tmp);
        }
        else
        {
            return false;
        }

        if (image_falls.GetComponentCount() != Ssiz_Csiz)
        {
            return false;
        }

        // TileX0 must not exceed TileX1, and TileY0 must not exceed TileY1.
        if ((image_falls.GetTileX0() > image_falls.GetTileX1()) ||
            (image_falls.GetTileY0() > image_falls.GetTileY1()))
        {
            return false;
        }

        // tile sizes must not be 0
        if ((codestream_falls.GetLength() * codestream_falls.GetFlags()) == 0)
        {
            return false;
        }

        // A new component array sized by the validated count replaces any earlier one.
        image_falls.SetComponents(new ChannelMask[image_falls.GetComponentCount()]);
        ChannelMask[] comp1 = image_falls.GetComponents();

        for (i = 0; i < image_falls.GetComponentCount(); ++i)
        {
            comp1[i] = new ChannelMask();
            l_tmp = 0;

            // Read bits
            ChannelMask comp = comp1[i];
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 1);
            album_falls += 1;
            // The first byte of each 3-byte entry is split as in ReadCbdMarker: the low 7 bits
            // plus one go to Cell7 and the top bit goes to Cell9.
            comp.SetCell7((l_tmp & 0x7f) + 1);

            comp.SetCell9(l_tmp >> 7);
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 1);
            album_falls += 1;
            comp.SetCell1(l_tmp);
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, album_falls, ref l_tmp, 1);
            album_falls += 1;
            comp.SetCell2(l_tmp);

            // Cell1 and Cell2 must each lie between 1 and 255, so a zero byte in either one fails
            // the segment.
            if (comp.GetCell1() < 1 || comp.GetCell1() > 255 ||
                comp.GetCell2() < 1 || comp.GetCell2() > 255)
            {
                return false;
            }
            
            comp.SetCell10(0);

            // Each component starts with Cell10 set to 0 and Cell11 taken from ddca of the palette
            // info.
            comp.SetCell11((uint)codestream_falls.GetInfo().ddca());
        }

        // The tile counts across and down are ceiling divisions: TileX1 minus FileSize by Length,
        // and TileY1 minus Offset by Flags. For example, TileX1 1000, FileSize 0 and Length 256
        // give 4 tiles across.
        codestream_falls.SetWidth( MathUtils2.DivideCeiling(
            (int)(image_falls.GetTileX1() - codestream_falls.GetFileSize()), (int)codestream_falls.GetLength()));
        codestream_falls.SetHeight( MathUtils2.DivideCeiling(
            (int)(image_falls.GetTileY1() - codestream_falls.GetOffset()), (int)codestream_falls.GetFlags()));

        if (codestream_falls.GetWidth() <= 0 || codestream_falls.GetHeight() <= 0)
        {
            return false;
        }

        // Comparing width with 65535 / height rejects grids of more than 65535 tiles without
        // multiplying. For example, a height of 256 allows a width of at most 255.
        if (codestream_falls.GetWidth() > (65535 / codestream_falls.GetHeight()))
        {
            return false;
        }

        uint l_nb_tiles = (uint)(codestream_falls.GetWidth() * codestream_falls.GetHeight());

        // When GetIsValidC is true, the image source region is converted into tile indices.
        // OffsetB and SizeB use floor division after the grid origin is subtracted, and SizeA and
        // CountA use ceiling division. Otherwise the region covers the whole grid.
        if (cstream_obj.GetImageSource().GetIsValidC())
        {
            cstream_obj.GetImageSource().SetOffsetB((cstream_obj.GetImageSource().GetOffsetB() - codestream_falls.GetFileSize()) /
                                      codestream_falls.GetLength());
            cstream_obj.GetImageSource().SetSizeB((cstream_obj.GetImageSource().GetSizeB() - codestream_falls.GetOffset()) /
                                      codestream_falls.GetFlags());

            cstream_obj.GetImageSource().SetSizeA((uint)MathUtils2.DivideCeiling(
                (int)(cstream_obj.GetImageSource().GetSizeA() - codestream_falls.GetFileSize()), (int)codestream_falls.GetLength()));
            cstream_obj.GetImageSource().SetCountA((uint)MathUtils2.DivideCeiling(
                (int)(cstream_obj.GetImageSource().GetCountA() - codestream_falls.GetOffset()), (int)codestream_falls.GetFlags()));
        }
        else
        {
            cstream_obj.GetImageSource().SetOffsetB( 0);
            cstream_obj.GetImageSource().SetSizeB( 0);
            cstream_obj.GetImageSource().SetSizeA((uint)codestream_falls.GetWidth());
            cstream_obj.GetImageSource().SetCountA((uint)codestream_falls.GetHeight());
        }

        // Allocates one entry per tile. On the default entry from GetOwner it also allocates one
        // CodecState2 slot per component and arrays of 10 code-block and 10 layout slots, with
        // both counts set to 10.
        codestream_falls.SetEntries(new Jpeg2000EncoderState[l_nb_tiles]);
        cstream_obj.GetImageSource().GetOwner().SetTiles(new CodecState2[image_falls.GetComponentCount()]);
        cstream_obj.GetImageSource().GetOwner().SetCodeblocks(new CodecState3[10]);
        cstream_obj.GetImageSource().GetOwner().SetCodeblockCount(10);
        cstream_obj.GetImageSource().GetOwner().SetComponents(new TileLayout[10]);
        cstream_obj.GetImageSource().GetOwner().SetPrecinctCount(10);

        CodecState2[] tmp_comps = cstream_obj.GetImageSource().GetOwner().GetTiles();

        for (i = 0; i < image_falls.GetComponentCount(); ++i)
        {
            if (tmp_comps[i] == null)
            {
                tmp_comps[i] = new CodecState2();
            }
            // On the default entry, each component whose Cell9 is 0 gets state 1 << (Cell7 - 1);
            // for example, Cell7 8 gives 128.
            if (comp1[i].GetCell9() == 0)
            {
                tmp_comps[i].SetState(1u << ((int)comp1[i].GetCell7() - 1));
            }
        }

        Jpeg2000EncoderState[] l_current_tile_param = codestream_falls.GetEntries();
        // A tile entry is created and Reset only when it is missing, but every entry gets a new
        // per-component array of freshly ResetAll-ed CodecState2 objects.
        for (i = 0; i < l_nb_tiles; ++i)
        {
            if (l_current_tile_param[i] == null)
            {
                l_current_tile_param[i] = new Jpeg2000EncoderState();
                l_current_tile_param[i].Reset();
            }

            Jpeg2000EncoderState l_current_tile_param_tmp = l_current_tile_param[i];

            l_current_tile_param_tmp.SetTiles(new CodecState2[image_falls.GetComponentCount()]);
            for (int j = 0; j < image_falls.GetComponentCount(); j++)
            {
                l_current_tile_param_tmp.GetTiles()[j] = new CodecState2();
                l_current_tile_param_tmp.GetTiles()[j].ResetAll();
            }
        }

        // The handle is set to 4 only after every check has passed, and the tile bounds are then
        // computed from the new grid.
        cstream_obj.GetImageSource().SetHandle(4);

        TileCopyHelper.ComputeTileBounds(image_falls, codestream_falls);
        return true;
    }

    private bool ReadPocMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize,  int p_header_size)
    {
        // preconditions
        CheckArguments(cstream_obj, p_header_data);
        uint eKnumcomps = cstream_obj.GetPrimaryData().GetComponentCount();
        
        uint valueSize;

        // Component and resolution fields take 1 byte when there are at most 256 components and 2
        // bytes otherwise, so a record is 7 or 9 bytes. For example, 3 components and a length of
        // 14 give 2 records.
        if (eKnumcomps <= 256)
        {
            valueSize = 1;
        }
        else
        {
            valueSize = 2;
        }

        int numberOfBytesLeft = 5 + 2 * (int)valueSize;
        uint numberOfParts = (uint)p_header_size / (uint)(numberOfBytesLeft);
        uint remainingNumberOfBytes = (uint)p_header_size % (uint)(numberOfBytesLeft);

        // A segment with zero records or with leftover bytes fails.
        if (numberOfParts <= 0 || remainingNumberOfBytes != 0)
        { 
            return false;
        }

        ImageInfo l_image = cstream_obj.GetPalette();
        Jpeg2000EncoderState l_tcp = cstream_obj.GetImageSource().GetHandle() == TilePartHeaderState ? l_image.GetEntries()[cstream_obj.GetFlags()] :  cstream_obj.GetImageSource().GetOwner();

        // If the entry already holds progression records, new ones are appended after the 1 +
        // GetPrecinctSize existing ones, and the total must stay below 32. For example, an earlier
        // POC with 2 records left PrecinctSize at 1, so the next record goes to index 2.
        uint indexParsed = (uint)(l_tcp.GetIsEnabled() ? (1 + l_tcp.GetPrecinctSize()) : 0);
        numberOfParts = numberOfParts + indexParsed;

        if(numberOfParts >= 32)
            return false;

        l_tcp.SetIsEnabled(true);

        uint counter = (uint)cstr_info_encodingSize;
        uint index;

        Jpeg2000Parameters[] progressionDataList = l_tcp.GetBands();
        // Records are created as needed, and the single counter advances through the fields of all
        // of them in order.
        for (; indexParsed < numberOfParts; ++indexParsed)
        {
            Jpeg2000Parameters currentProgressionData = progressionDataList[(int)indexParsed];
            if (progressionDataList[(int)indexParsed] == null)
            {
                progressionDataList[(int)indexParsed] = new Jpeg2000Parameters();
                currentProgressionData = progressionDataList[(int)indexParsed];
            }

            index = currentProgressionData.GetTileOriginX();
            currentProgressionData.SetTileOriginX(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref index, 1));
            counter++;

            index = currentProgressionData.GetTileOriginY();
            currentProgressionData.SetTileOriginY(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref index, valueSize));
            counter += valueSize;

            index = currentProgressionData.GetTileWidth();
            currentProgressionData.SetTileWidth(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref index, 2));
            counter += 2;

            // The 2-byte TileWidth is clamped to the entry's GetComponentCount value.
            if (currentProgressionData.GetTileWidth() > l_tcp.GetComponentCount())
            {
                currentProgressionData.SetTileWidth(l_tcp.GetComponentCount());
            }

            index = currentProgressionData.GetTileHeight();
            currentProgressionData.SetTileHeight(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref index, 1));
            counter++;

            index = currentProgressionData.GetResolutionCount();
            currentProgressionData.SetResolutionCount(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref index, valueSize));
            counter += valueSize;

            uint progressionOrder = (uint)(int)currentProgressionData.GetProgressionOrder();
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref progressionOrder, 1);
            counter++;

            // An undefined progression order byte throws Jpeg2000CustomException instead of
            // returning false as the size checks do.
            if (!Enum.IsDefined(typeof(ProgressionOrder),(int)progressionOrder))
            {
                throw new Jpeg2000CustomException("Given iteration value is not specified.");
            }
            currentProgressionData.SetProgressionOrder((ProgressionOrder)(int)progressionOrder);
            // ResolutionCount is clamped to the image component count read at the top of the
            // method.
            if (currentProgressionData.GetResolutionCount() > eKnumcomps)
            {
                currentProgressionData.SetResolutionCount(eKnumcomps);
            }
        }
        // PrecinctSize is left holding the index of the last record, and the next POC uses it to
        // find where to append.
        l_tcp.SetPrecinctSize(numberOfParts - 1);
        return true;
    }

    private bool ReadQccMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize, int p_header_size)
    {
        uint l_tmp = 0;
        // preconditions
        CheckArguments(cstream_obj, p_header_data);

        uint eKnumcomps = cstream_obj.GetPrimaryData().GetComponentCount();

        uint counter = (uint)cstr_info_encodingSize;

        // The component index is 1 byte for up to 256 components and 2 bytes otherwise. Its width
        // is subtracted from the length before the quantization data is read.
        if (eKnumcomps <= 256)
        {
            if (p_header_size < 1)
            {
                return false;
            }
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref l_tmp, 1);
            ++counter;
            --p_header_size;
        }
        else
        {
            if (p_header_size < 2)
            {
                return false;
            }
            BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref l_tmp, 2);
            counter += 2;
            p_header_size -= 2;
        }

        // The index is checked here, so it fails with false before ReadQuantizationParameters
        // could throw for it.
        if (l_tmp >= cstream_obj.GetPrimaryData().GetComponentCount())
        {
            return false;
        }

        if (!ReadQuantizationParameters(cstream_obj, l_tmp, p_header_data, (int) counter, ref p_header_size))
        {
            return false;
        }

        // Any bytes left after the quantization data fail the segment.
        if (p_header_size != 0)
        {
            return false;
        }
        return true;
    }

    private bool ReadQcdMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize,  int p_header_size)
    {
        // preconditions
        CheckArguments(cstream_obj, p_header_data);

        // QCD always fills component 0, and TileCopyHelper.CopyTileDelta runs only after the
        // segment has been consumed exactly.
        if (!ReadQuantizationParameters(cstream_obj, 0, p_header_data, cstr_info_encodingSize, ref p_header_size))
        {
            return false;
        }

        if (p_header_size != 0)
        {
            return false;
        }

        TileCopyHelper.CopyTileDelta(cstream_obj);

        return true;
    }


    private bool ReadRgnMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize,  int p_header_size)
    {
        uint valueSize;
        uint tileNo = 0;
        uint index;
        uint l_tmp = 0;
        ImageInfo l_image;
        Jpeg2000EncoderState l_tcp;
        // preconditions
        CheckArguments(cstream_obj, p_header_data);

        if (cstream_obj.GetPrimaryData().GetComponentCount() <= 256)
        {
            valueSize = 1;
        }
        else
        {
            valueSize = 2;
        }

        // The length must be exactly the component index width plus two single-byte fields.
        if (p_header_size != (2 + valueSize))
        {
            return false;
        }

        l_image = cstream_obj.GetPalette();
        l_tcp =  cstream_obj.GetImageSource().GetHandle() == TilePartHeaderState ? 
             l_image.GetEntries()[cstream_obj.GetFlags()] :  cstream_obj.GetImageSource().GetOwner();
        
        index = (uint)cstr_info_encodingSize;
        // Reads the component index and then one byte into l_tmp; the byte after those two is
        // stored through SetIndex on that component.
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, index, ref tileNo, valueSize);
        index += valueSize;
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, index, ref l_tmp, 1);
        index += 1;

        // The index is checked after the reads but before anything is written.
        if (tileNo >= cstream_obj.GetPrimaryData().GetComponentCount())
        {
            return false;
        }

        uint value = l_tcp.GetTiles()[(int)tileNo].GetIndex();
        l_tcp.GetTiles()[(int)tileNo].SetIndex(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, index, ref value, 1));
        return true;
    }

    /// <summary>
    /// Throws for a null image or a null byte array and otherwise returns true; the callers ignore
    /// the result.
    /// </summary>
    private bool CheckArguments(ImageState image, byte[] bytes)
    {
        if (image == null)
        {
            throw new ArgumentNullException("Jpeg 2000 image can not be null.");
        }

        if (bytes == null)
        {
            throw new ArgumentNullException("Bytes can not be null.");
        }

        return true;
    }

    private bool ReadCodMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize,  int p_header_size)
    {
        uint l_tmp = 0;
        ImageInfo l_image;
        Jpeg2000EncoderState l_tcp;

        // preconditions
        CheckArguments(cstream_obj, p_header_data);
        Jpeg2000Tile available_image = cstream_obj.GetPrimaryData();
        l_image = cstream_obj.GetPalette();

        l_tcp =  cstream_obj.GetImageSource().GetHandle() == TilePartHeaderState 
            ? l_image.GetEntries()[cstream_obj.GetFlags()] :  cstream_obj.GetImageSource().GetOwner();

        // The first 5 bytes are fixed: a style byte, a progression order byte, a 2-byte count and
        // one more byte.
        if (p_header_size < 5)
        {
            return false;
        }

        uint counter = (uint)cstr_info_encodingSize;

        // Coding style
        uint value = l_tcp.GetTileIndex();
        // The style byte is stored as TileIndex, and its bit 0 later decides whether explicit
        // precinct bytes are read.
        l_tcp.SetTileIndex(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref value, 1));
        counter++;
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref l_tmp, 1);
        counter++;
        // If Progression order is invalid, throw an exception.
        if (!Enum.IsDefined(typeof(ProgressionOrder),(int)l_tmp))
        {
            throw new Jpeg2000CustomException("Given iteration value is not specified.");
        }
        l_tcp.SetProgressionOrder((ProgressionOrder)(int)l_tmp);

        uint layers = l_tcp.GetComponentCount();
        // The 2-byte value is stored through SetComponentCount. ResolutionCount then takes ddcc()
        // when that is positive and this same value otherwise.
        l_tcp.SetComponentCount(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref layers, 2));
        counter += 2;

        if (l_image.GetInfo().ddcc() > 0)
        {
            l_tcp.SetResolutionCount((uint)l_image.GetInfo().ddcc());
        }
        else
        {
            l_tcp.SetResolutionCount( l_tcp.GetComponentCount());
        }

        uint transform = l_tcp.GetLayerCount();
        l_tcp.SetLayerCount(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, counter, ref transform, 1));
        counter++;
        
        p_header_size -= 5;

        CodecState2[] tccp = l_tcp.GetTiles();
        // Bit 0 of the style byte is copied into Low for every component, where
        // ReadCodingStyleParameters tests it; a later COC can replace it for one component.
        for (uint i = 0; i < available_image.GetComponentCount(); i++)
        {
            tccp[i].SetLow(l_tcp.GetTileIndex() & 1);
        }

        // Only component 0's coding parameters are read, and TileCopyHelper.CopyTileRows runs only
        // after the length has been consumed exactly.
        if (!ReadCodingStyleParameters(cstream_obj, 0, p_header_data, (int)counter, ref p_header_size))
        {
            return false;
        }
        
        if (p_header_size != 0)
        {
            return false;
        }

        TileCopyHelper.CopyTileRows(cstream_obj);
        return true;
    }

    private bool ReadCocMarker(ImageState cstream_obj, byte[] p_header_data, int cstr_info_encodingSize,  int p_header_size)
    {
        CheckArguments(cstream_obj, p_header_data);
        uint l_num_comp = 0;
        int l_comp_room = 0;
        ImageInfo l_image = cstream_obj.GetPalette();
        Jpeg2000EncoderState l_tcp =  cstream_obj.GetImageSource().GetHandle() == TilePartHeaderState 
            ? l_image.GetEntries()[cstream_obj.GetFlags()] :  cstream_obj.GetImageSource().GetOwner();

        Jpeg2000Tile l_cp = cstream_obj.GetPrimaryData();
        // The component index is 1 byte for up to 256 components and 2 bytes otherwise; the length
        // must also leave room for the style byte.
        l_comp_room = l_cp.GetComponentCount() <= 256 ? 1 : 2;

        if (p_header_size < l_comp_room + 1)
        {
            return false;
        }

        p_header_size -= l_comp_room + 1;

        uint pTmpData = (uint)cstr_info_encodingSize;
        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref l_num_comp, (uint)l_comp_room);
        pTmpData += (uint) l_comp_room;


        if (l_num_comp >= cstream_obj.GetPrimaryData().GetComponentCount())
        {
            return false;
        }

        uint prog = l_tcp.GetTiles()[(int)l_num_comp].GetLow();
        // The COC style byte replaces Low for this component only, overriding the bit copied by
        // COD; ReadCodingStyleParameters tests only bit 0 of it.
        l_tcp.GetTiles()[(int)l_num_comp].SetLow(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref prog, 1));
        pTmpData++;


        if (!ReadCodingStyleParameters(cstream_obj, l_num_comp, p_header_data, (int)pTmpData, ref p_header_size))
        {
            return false;
        }

        if (p_header_size != 0)
        {
            return false;
        }

        return true;
    }

    private bool ReadQuantizationParameters(ImageState cstream_obj, uint compno, byte[] p_header_data, int cstr_info_encodingSize, ref int len)
    {
        uint i;
        uint pTmpData;
        uint l_tmp = 0;
        CheckArguments(cstream_obj, p_header_data);

        uint vectorValue;
        CodeBlockState[] spcod;
        ImageInfo l_image = cstream_obj.GetPalette();
        Jpeg2000EncoderState tcp = cstream_obj.GetImageSource().GetHandle() == TilePartHeaderState
            ?  l_image.GetEntries()[cstream_obj.GetFlags()] :  cstream_obj.GetImageSource().GetOwner();

        pTmpData = ((uint)cstr_info_encodingSize);
        // An out-of-range component throws instead of returning false, so ReadQccMarker checks the
        // index before calling this method.
        if (compno >= cstream_obj.GetPrimaryData().GetComponentCount())
        {
            throw new ArgumentOutOfRangeException("Component number is smaller than total number of components in given image.");
        }
        CodecState2 tccp = tcp.GetTiles()[(int)compno];

        if (len < 1)
        {
            return false;
        }
        len = len - 1;

        BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref l_tmp, 1);
        pTmpData += 1;

        // The low 5 bits of the style byte go to avnk, and the top 3 bits go to SetCount.
        tccp.avnk((l_tmp) & (0x1F));
        tccp.SetCount( l_tmp >> 5);
    
        // The entry count is 1 when avnj is 1, one per byte when it is 0, and one per two bytes
        // otherwise. For example, with avnj 2, 6 bytes give 3 entries, while 5 bytes give 2
        // entries and leave 1 byte, which makes the exact-length check in QCD and QCC fail.
        if (tccp.avnj() == 1)
        {
            vectorValue = 1 ;
        }
        else
        {
            vectorValue = tccp.avnj() == 0 ? (uint) len : (uint)len / 2;
        }

        spcod = tccp.GetSlots();
        // Missing slots are allocated, but only up to the length of spcod.
        for (i = 0; i < vectorValue && i < spcod.Length; ++i)
        {
            if (spcod[i] == null)
                spcod[i] = new CodeBlockState();
        }
        // l_tmp is passed only as scratch space. ReadStepSizes reads the entries that follow the
        // style byte and lowers len by the bytes it uses.
        ReadStepSizes(p_header_data, ref len, tccp, vectorValue, (uint)pTmpData, l_tmp);
        return true;
    }

    private bool ReadCodingStyleParameters(ImageState cstream_obj, uint compno, byte[] p_header_data, int cstr_info_encodingSize, ref int len)
    {
        uint i;
        uint pTmpData = (uint)cstr_info_encodingSize;
        CheckArguments(cstream_obj, p_header_data);

        uint signedValue;
        uint shiftValue;
        ImageInfo l_image = cstream_obj.GetPalette();
        Jpeg2000EncoderState tccp = cstream_obj.GetImageSource().GetHandle() == TilePartHeaderState ? 
             l_image.GetEntries()[cstream_obj.GetFlags()] :  cstream_obj.GetImageSource().GetOwner();

        if (compno >= cstream_obj.GetPrimaryData().GetComponentCount())
        {
            throw new Jpeg2000CustomException("compno cannot be higher than number of comps in given image");
        }

        CodecState2 tmp = tccp.GetTiles()[(int)compno];

        // At least 5 bytes must be present for the fixed fields read below.
        if (len < 5)
        {
            return false;
        }

        // number of decomposition levels
        signedValue = tmp.GetRange();
        tmp.SetRange(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref signedValue, 1));
        pTmpData++;
        // Range is the byte plus one, so a byte of 32 gives 33, the largest value accepted.
        shiftValue = tmp.GetRange() + 1;
        tmp.SetRange(shiftValue);
        // to limit size of fixed array
        if (tmp.GetRange() > 33)
        {
            return false;
        }

        // If ddca() is at least Range, 0x8000 is ORed into the handle and the segment fails; the
        // flag stays set on the handle afterward.
        if (l_image.GetInfo().ddca() >= tmp.GetRange())
        {
            FileHeaderData icn = cstream_obj.GetImageSource();
            icn.SetHandle(icn.GetHandle() |  0x8000);
            return false;
        }

        // code-block width
        signedValue = tmp.GetCode();
        tmp.SetCode(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref signedValue, 1));
        pTmpData++;
        // Code and Bits each store the byte plus 2, while the Mask and Shift bytes are stored as
        // read.
        shiftValue = tmp.GetCode() + 2;
        tmp.SetCode(shiftValue);

        // code-block height
        signedValue = tmp.GetBits();
        tmp.SetBits(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref signedValue, 1));
        pTmpData++;
        shiftValue = tmp.GetBits() + 2;
        tmp.SetBits(shiftValue);

        signedValue = tmp.GetMask();
        tmp.SetMask(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref signedValue, 1));
        pTmpData++;
        signedValue = tmp.GetShift();
        tmp.SetShift(BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref signedValue, 1));
        pTmpData++;
        len -= 5;

        // precinct sizes
        uint[] l_current_ptr = tmp.GetFreqs();
        uint[] l_current_ptr1 = tmp.GetCumFreqs();

        // With bit 0 of Low set, one byte per level is required. Its low nibble goes to Freqs and
        // its high nibble to CumFreqs; for example, 0x34 gives 4 and 3.
        if ((tmp.GetLow() & 1) > 0)
        {
            if (len < tmp.GetRange())
            {
                return false;
            }

            for (i = 0; i < tmp.GetRange(); i++)
            {
                BigEndianConverter3.ReadBigEndianUInt32(p_header_data, pTmpData, ref signedValue, 1);
                pTmpData++;
                l_current_ptr[i] = signedValue & 0xf;
                l_current_ptr1[i] = signedValue >> 4;
            }
            len -= (int) tmp.GetRange();
        }
        else
        {
            // Without explicit precinct bytes, every level gets 15 for both values, and nothing
            // more is read.
            for (i = 0; i < tmp.GetRange(); i++)
            {
                l_current_ptr[i] = 15;
                l_current_ptr1[i] = 15;
            }
        }

        return true;
    }
}
