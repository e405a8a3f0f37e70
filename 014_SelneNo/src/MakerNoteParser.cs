/*
 * Parses a table of fixed-size tag entries found at a caller-given offset, stores each recognized
 * value on rawData and on the state's unpacker and identify data, then picks the raw decode
 * routine that document will run. ParseMakerNote drives the work: it checks the header, then walks
 * the entries, jumping out to each entry's data position and back again. The three-byte code read
 * under tag 0x102 goes through ApplyTagName. When no such code was read and aesz() is still empty,
 * the code comes instead from tag 0x407 of a second table at acir(). ApplyTagName looks the code
 * up in ModelNames, which the static constructor builds once, and fills in a name only when none
 * is set. The two decode delegates are cached in Handlers, so repeated parses reuse the same
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelneNo.FileFormats.Dng.Decoder;

internal sealed class MakerNoteParser
{

    /// <summary>
    /// Code-to-name table, keyed by the value ApplyTagName receives. Many codes map to the same
    /// decoded string, since the same DecodeString argument recurs. It is filled only in the static
    /// constructor and only read after that.
    /// </summary>
    static Dictionary<ushort, string> ModelNames;

    /// <summary>
    /// Runs once, before the class is first used. Dictionary.Add throws on a repeated key, so
    /// adding a code already present would make type initialization fail and every later use of the
    /// class throw TypeInitializationException; each key below appears once.
    /// </summary>
    static MakerNoteParser()
    {
        ModelNames = new Dictionary<ushort, string>();
        ModelNames.Clear();
        ModelNames.Add(1, StringDecoder.DecodeString(312517738));
        ModelNames.Add(10, StringDecoder.DecodeString(312517753));
        ModelNames.Add(12, StringDecoder.DecodeString(312517635));
        ModelNames.Add(16, StringDecoder.DecodeString(312517738));
        ModelNames.Add(17, StringDecoder.DecodeString(312517738));
        ModelNames.Add(18, StringDecoder.DecodeString(312517635));
        ModelNames.Add(19, StringDecoder.DecodeString(312517753));
        ModelNames.Add(20, StringDecoder.DecodeString(312517738));
        ModelNames.Add(21, StringDecoder.DecodeString(312517635));
        ModelNames.Add(22, StringDecoder.DecodeString(312517753));
        ModelNames.Add(23, StringDecoder.DecodeString(312517738));
        ModelNames.Add(24, StringDecoder.DecodeString(312517648));
        ModelNames.Add(25, StringDecoder.DecodeString(312517753));
        ModelNames.Add(32, StringDecoder.DecodeString(312517635));
        ModelNames.Add(34, StringDecoder.DecodeString(312517738));
        ModelNames.Add(35, StringDecoder.DecodeString(312517738));
        ModelNames.Add(36, StringDecoder.DecodeString(312517648));
        ModelNames.Add(37, StringDecoder.DecodeString(312517635));
        ModelNames.Add(38, StringDecoder.DecodeString(312517753));
        ModelNames.Add(39, StringDecoder.DecodeString(312517738));
        ModelNames.Add(40, StringDecoder.DecodeString(312517648));
        ModelNames.Add(41, StringDecoder.DecodeString(312517635));
        ModelNames.Add(42, StringDecoder.DecodeString(312517753));
        ModelNames.Add(44, StringDecoder.DecodeString(312517738));
        ModelNames.Add(45, StringDecoder.DecodeString(312517648));
        ModelNames.Add(46, StringDecoder.DecodeString(312517635));
        ModelNames.Add(47, StringDecoder.DecodeString(312517753));
        ModelNames.Add(48, StringDecoder.DecodeString(312517738));
        ModelNames.Add(49, StringDecoder.DecodeString(312517648));
        ModelNames.Add(50, StringDecoder.DecodeString(312517635));
        ModelNames.Add(51, StringDecoder.DecodeString(312517753));
        ModelNames.Add(52, StringDecoder.DecodeString(312517738));
        ModelNames.Add(53, StringDecoder.DecodeString(312517648));
        ModelNames.Add(54, StringDecoder.DecodeString(312517635));
        ModelNames.Add(55, StringDecoder.DecodeString(312517753));
        ModelNames.Add(67, StringDecoder.DecodeString(312517738));
        ModelNames.Add(68, StringDecoder.DecodeString(312517648));
        ModelNames.Add(69, StringDecoder.DecodeString(312517635));
        ModelNames.Add(70, StringDecoder.DecodeString(312517753));
        ModelNames.Add(71, StringDecoder.DecodeString(312517738));
        ModelNames.Add(72, StringDecoder.DecodeString(312517648));
        ModelNames.Add(73, StringDecoder.DecodeString(312517635));
        ModelNames.Add(74, StringDecoder.DecodeString(312517753));
        ModelNames.Add(76, StringDecoder.DecodeString(312517738));
        ModelNames.Add(77, StringDecoder.DecodeString(312517648));
        ModelNames.Add(78, StringDecoder.DecodeString(312517635));
        ModelNames.Add(79, StringDecoder.DecodeString(312517753));
        ModelNames.Add(80, StringDecoder.DecodeString(312517738));
        ModelNames.Add(81, StringDecoder.DecodeString(312517648));
        ModelNames.Add(82, StringDecoder.DecodeString(312517635));
        ModelNames.Add(83, StringDecoder.DecodeString(312517753));
        ModelNames.Add(84, StringDecoder.DecodeString(312517738));
        ModelNames.Add(85, StringDecoder.DecodeString(312517648));
        ModelNames.Add(86, StringDecoder.DecodeString(312517635));
        ModelNames.Add(87, StringDecoder.DecodeString(312517753));
        ModelNames.Add(99, StringDecoder.DecodeString(312517738));
        ModelNames.Add(100, StringDecoder.DecodeString(312517648));
        ModelNames.Add(101, StringDecoder.DecodeString(312517635));
        ModelNames.Add(102, StringDecoder.DecodeString(312517753));
        ModelNames.Add(103, StringDecoder.DecodeString(312517738));
        ModelNames.Add(104, StringDecoder.DecodeString(312517648));
        ModelNames.Add(105, StringDecoder.DecodeString(312517753));
        ModelNames.Add(106, StringDecoder.DecodeString(312517635));
        ModelNames.Add(112, StringDecoder.DecodeString(312517738));
        ModelNames.Add(113, StringDecoder.DecodeString(312517648));
        ModelNames.Add(114, StringDecoder.DecodeString(312517635));
        ModelNames.Add(115, StringDecoder.DecodeString(312517753));
        ModelNames.Add(131, StringDecoder.DecodeString(312517738));
        ModelNames.Add(132, StringDecoder.DecodeString(312517648));
        ModelNames.Add(133, StringDecoder.DecodeString(312517635));
        ModelNames.Add(134, StringDecoder.DecodeString(312517753));
        ModelNames.Add(135, StringDecoder.DecodeString(312517738));
        ModelNames.Add(136, StringDecoder.DecodeString(312517648));
        ModelNames.Add(137, StringDecoder.DecodeString(312517635));
        ModelNames.Add(138, StringDecoder.DecodeString(312517753));
        ModelNames.Add(140, StringDecoder.DecodeString(312517738));
        ModelNames.Add(141, StringDecoder.DecodeString(312517648));
        ModelNames.Add(142, StringDecoder.DecodeString(312517635));
        ModelNames.Add(143, StringDecoder.DecodeString(312517753));
        ModelNames.Add(148, StringDecoder.DecodeString(312517738));
        ModelNames.Add(149, StringDecoder.DecodeString(312517648));
        ModelNames.Add(150, StringDecoder.DecodeString(312517635));
        ModelNames.Add(151, StringDecoder.DecodeString(312517753));
        ModelNames.Add(160, StringDecoder.DecodeString(312517695));
        ModelNames.Add(161, StringDecoder.DecodeString(312517683));
        ModelNames.Add(162, StringDecoder.DecodeString(312518599));
        ModelNames.Add(167, StringDecoder.DecodeString(312517738));
        ModelNames.Add(168, StringDecoder.DecodeString(312517648));
        ModelNames.Add(169, StringDecoder.DecodeString(312517635));
        ModelNames.Add(170, StringDecoder.DecodeString(312517753));
        ModelNames.Add(172, StringDecoder.DecodeString(312517738));
        ModelNames.Add(173, StringDecoder.DecodeString(312517648));
        ModelNames.Add(174, StringDecoder.DecodeString(312517635));
        ModelNames.Add(175, StringDecoder.DecodeString(312517753));
        ModelNames.Add(176, StringDecoder.DecodeString(312517738));
        ModelNames.Add(177, StringDecoder.DecodeString(312517648));
        ModelNames.Add(178, StringDecoder.DecodeString(312517635));
        ModelNames.Add(179, StringDecoder.DecodeString(312517753));
        ModelNames.Add(180, StringDecoder.DecodeString(312517738));
        ModelNames.Add(181, StringDecoder.DecodeString(312517648));
        ModelNames.Add(182, StringDecoder.DecodeString(312517635));
        ModelNames.Add(183, StringDecoder.DecodeString(312517753));
        ModelNames.Add(208, StringDecoder.DecodeString(312517738));
        ModelNames.Add(211, StringDecoder.DecodeString(312517753));
        ModelNames.Add(448, StringDecoder.DecodeString(312518619));
        ModelNames.Add(457, StringDecoder.DecodeString(312518629));
        ModelNames.Add(471, StringDecoder.DecodeString(312518543));
        ModelNames.Add(704, StringDecoder.DecodeString(312518550));
        ModelNames.Add(705, StringDecoder.DecodeString(312518562));
        ModelNames.Add(706, StringDecoder.DecodeString(312518474));
        ModelNames.Add(707, StringDecoder.DecodeString(312518482));
        ModelNames.Add(708, StringDecoder.DecodeString(312518516));
        ModelNames.Add(721, StringDecoder.DecodeString(312518428));
        ModelNames.Add(333, StringDecoder.DecodeString(312518440));
        ModelNames.Add(329, StringDecoder.DecodeString(312518461));
        ModelNames.Add(330, StringDecoder.DecodeString(312518349));
        ModelNames.Add(332, StringDecoder.DecodeString(312518356));
        ModelNames.Add(336, StringDecoder.DecodeString(312518377));
        ModelNames.Add(327, StringDecoder.DecodeString(312518440));
        ModelNames.Add(324, StringDecoder.DecodeString(312518461));
        ModelNames.Add(325, StringDecoder.DecodeString(312518349));
        ModelNames.Add(326, StringDecoder.DecodeString(312518356));
        ModelNames.Add(335, StringDecoder.DecodeString(312518377));
        ModelNames.Add(340, StringDecoder.DecodeString(312518440));
        ModelNames.Add(337, StringDecoder.DecodeString(312518461));
        ModelNames.Add(338, StringDecoder.DecodeString(312518349));
        ModelNames.Add(339, StringDecoder.DecodeString(312518356));
        ModelNames.Add(323, StringDecoder.DecodeString(312518440));
        ModelNames.Add(320, StringDecoder.DecodeString(312518461));
        ModelNames.Add(322, StringDecoder.DecodeString(312518349));
        ModelNames.Add(321, StringDecoder.DecodeString(312518356));
        ModelNames.Add(334, StringDecoder.DecodeString(312518377));
        ModelNames.Add(369, StringDecoder.DecodeString(312518461));
        ModelNames.Add(370, StringDecoder.DecodeString(312518440));
        ModelNames.Add(371, StringDecoder.DecodeString(312518349));
        ModelNames.Add(372, StringDecoder.DecodeString(312518356));
        ModelNames.Add(373, StringDecoder.DecodeString(312518399));
    }

    /// <summary>
    /// Stores code through aesu. When code is nonzero and aesz() returns exactly string.Empty, it
    /// also copies the matching ModelNames entry through aeta. A null from aesz() does not count as
    /// empty here, a code with no table entry leaves the name untouched, and state is not used.
    /// </summary>
    internal static void ApplyTagName(uint code, ref ProcessingState state, ref RawData rawData)
    {
        // Stored first and unconditionally, so even a zero or unknown code is recorded.
        rawData.ctvv().blot().aesu(code);
        // A name that is already set is never overwritten by the table lookup.
        if (code > 0 && rawData.ctvv().blot().aesz() == string.Empty)
        {
            // Linear scan over all entries; keys are unique, so at most one entry matches and
            // calls aeta.
            foreach (KeyValuePair<ushort, string> entry in ModelNames)
            {
                if (entry.Key == code)
                {
                    rawData.ctvv().blot().aeta(entry.Value);
                }
            }
        }
    }

    /// <summary>
    /// Every out-of-line data position in an entry is relative to offset, and the positions stored
    /// for tags 0x10F, 0x110, 0x21C, 0x223 and 0x225 have offset added so they become absolute.
    /// When the header check fails, the method returns after only the qgp call and the head-offset
    /// store. Otherwise it always ends by choosing the decode callback and calling qgb and ctur.
    /// </summary>
    internal static void ParseMakerNote(int offset, ref ProcessingState state, ref RawData rawData, ref DngDocument document)
    {
        uint value;
        // Three-byte code buffer shared by tags 0x102 and 0x407. A zero first byte after the loop
        // means no code was read, which enables the fallback table scan at the end.
        byte[] makerCode = new byte[3];
        makerCode[0] = 0;

        // Passes a new ScanSettings to qgp before any tag is read; this happens even when the
        // header check below fails.
        rawData.ctvr().qgp(new ScanSettings());
        uint type, tag;
        StreamReaderBase reader = state.GetInternalData().bahz();
        // Positions the reader at offset, where the header starts.
        reader.CopyRange(offset, 0);
        state.GetUnpackerData().acig((Int16)(DngDecodeHelpers.ReadUInt32Value(ref state))); //head offset
        // The top 24 bits of the second header word must equal a fixed constant, and the lowest
        // byte is ignored. On a mismatch the method returns, and no decode callback is chosen.
        if ((DngDecodeHelpers.ReadUInt32Value(ref state) >> 8) != 5398903)
        {
            return;
        }

        //go to beginning of table
        reader.CopyRange(DngDecodeHelpers.ReadUInt32Value(ref state) + offset, 1);

        uint count;
        // Entry count, followed by one 32-bit word that is read only to skip it.
        count = (uint)DngDecodeHelpers.ReadUInt32Value(ref state);
        DngDecodeHelpers.ReadUInt32Value(ref state);

        uint length;
        int flip;
        uint nextEntry;

        // Post-decrement on an unsigned counter, so the loop runs exactly count times and not at
        // all for zero.
        while (count-- > 0)
        {
            // Each entry is four 32-bit words: tag, type, length and value. Depending on the tag,
            // value is used directly as a number, reinterpreted as a float, or treated as a
            // position relative to offset.
            tag = (uint)DngDecodeHelpers.ReadUInt32Value(ref state);
            type = (uint)DngDecodeHelpers.ReadUInt32Value(ref state);
            length = (uint)DngDecodeHelpers.ReadUInt32Value(ref state);
            value = (uint)DngDecodeHelpers.ReadUInt32Value(ref state);
            // Reader position reported by GetSize after the four words, saved so the reader can
            // return here after visiting the entry's data.
            nextEntry = (uint)reader.GetSize();
            // Jumps to offset + value for every tag, so tags that keep their data out of line can
            // read it from here. Tags that use value directly ignore the new position.
            reader.CopyRange(offset + value, 1);

            switch (tag)
            {
                case 0x100:
                    uint orientation;
                    // Only the low two bits count. Example: value 0xE gives 0xE & 3 = 2, which
                    // maps to flip 5.
                    orientation = value & 3;
                    flip = -1;
                    // Maps 0, 1, 2, 3 to 0, 6, 5, 3. Since value & 3 is always in 0..3, exactly
                    // one case matches.
                    switch (orientation)
                    {
                        case 0:
                            flip = 0;
                            break;
                        case 1:
                            flip = 6;
                            break;
                        case 2:
                            flip = 5;
                            break;
                        case 3:
                            flip = 3;
                            break;
                    }
                    rawData.ctvt().cogw(flip);
                    break;
                case 0x102:
                    // Reads three bytes from offset + value into makerCode.
                    reader.ReadBuffer(ref makerCode, 1, 3);
                    // When the first two bytes are 'L','I', the third byte replaces the second
                    // before the code is computed.
                    if (makerCode[0] == 'L' && makerCode[1] == 'I')
                    {
                        makerCode[1] = makerCode[2];
                    }

                    // Joins the low six bits of each byte into one number, with the first byte
                    // shifted left by five, then subtracts 65. Example: bytes 'C','D' give (3 <<
                    // 5) | 4 = 100, and 100 - 65 = 35.
                    state.GetIdentifyData().bkmi(((uint)((makerCode[0] & 0x3f) << 5) | (uint)(makerCode[1] & 0x3f)) - 65);
                    // The code is read back from identify data and handed to ApplyTagName, which
                    // may set the name.
                    ApplyTagName(state.GetIdentifyData().bkmh(), ref state, ref rawData);
                    break;
                case 0x107:
                    for (uint i = 0; i < 3; i++)
                    {
                        // Three successive values of type code 11, read from offset + value and
                        // stored in qge()[0..2].
                        rawData.ctvr().qge()[i] = DngDecodeHelpers.ReadTagValue(11, ref state);
                    }
                    break;
                case 0x108:
                    // Tags 0x108 to 0x10D pass only the low 16 bits of value, because the cast
                    // drops the higher bits.
                    rawData.ctvt().cogi((ushort)(value));
                    break;
                case 0x109:
                    rawData.ctvt().cogg((ushort)(value));
                    break;
                case 0x10A:
                    rawData.ctvt().cogq((ushort)(value));
                    break;
                case 0x10B:
                    rawData.ctvt().cogo((ushort)(value));
                    break;
                case 0x10C:
                    rawData.ctvt().cogm((ushort)(value));
                    break;
                case 0x10D:
                    rawData.ctvt().cogk((ushort)(value));
                    break;
                case 0x10E:
                    // At the end, GetFormat() below 3 picks DecodeXorPixelPairs, and any other
                    // value picks BuildToneCurveTable.
                    rawData.ctvr().qgo().SetFormat((int)(value));
                    break;
                case 0x10F:
                    // Stored as an absolute position by adding offset.
                    state.GetUnpackerData().aciq(value + offset);
                    break;
                case 0x110:
                    // The position is made absolute with offset, and the entry's length is stored
                    // alongside it.
                    state.GetUnpackerData().acis(value + offset);
                    state.GetUnpackerData().aciw(length);
                    break;
                case 0x112:
                    // nextEntry minus 4 is where this entry's value word starts, because value is
                    // the last of the four 4-byte words just read.
                    rawData.ctvr().qgo().SetKeyOffset((int)nextEntry -4);
                    break;
                case 0x210:
                    // Reinterprets the bits of value as a float instead of converting the number,
                    // so 0x3F800000 becomes 1.0f.
                    rawData.ctvr().qgo().SetScale(BitConverter.ToSingle(BitConverter.GetBytes(value), 0));
                    break;
                case 0x21A:
                    rawData.ctvr().qgo().SetStride((int)(value));
                    break;
                case 0x21C:
                    // Made absolute by adding offset, like the black column and row positions
                    // below, while split column, split row, stride and black level stay as stored.
                    state.GetUnpackerData().acio(value + offset);
                    break;
                case 0x21D:
                    rawData.ctvr().qgo().SetBlackLevel((int)(value));
                    break;
                case 0x222:
                    rawData.ctvr().qgo().SetSplitColumn((int)(value));
                    break;
                case 0x223:
                    rawData.ctvr().qgo().SetBlackColumn((int)(value) + offset);
                    break;
                case 0x224:
                    rawData.ctvr().qgo().SetSplitRow((int)(value));
                    break;
                case 0x225:
                    rawData.ctvr().qgo().SetBlackRow((int)(value) + offset);
                    break;
                case 0x301:
                    {
                        // Reads a fixed 63-byte field at offset + value. Text after the first NUL
                        // is dropped, and with no NUL all 63 characters are kept.
                        byte[] model = new byte[63];
                        state.GetInternalData().bahz().ReadBuffer(ref model, 1, 63);
                        rawData.ImageDataParameters.ctuq(Encoding.ASCII.GetString(model, 0, model.Length).Split('\0')[0]);
                        // When the text read back through Model contains the second decoded
                        // string, only the part before its first occurrence is kept.
                        if (rawData.ImageDataParameters.Model.IndexOf(StringDecoder.DecodeString(312518389)) > -1)
                        {
                            rawData.ImageDataParameters.ctuq(rawData.ImageDataParameters.Model.Substring(0, rawData.ImageDataParameters.Model.IndexOf(StringDecoder.DecodeString(312518389))));
                        }

                        break;
                    }
                case 0x401:
                    // Type 4 means the value word itself holds the float bits, while any other
                    // type reads a value of that type from offset + value. The result is passed to
                    // ComputeScaled with 2 and half the value.
                    if (type == 4)
                    {
                        rawData.ctvv().blot().aeua(DngDecodeHelpers.ComputeScaled(2f, BitConverter.ToSingle(BitConverter.GetBytes(value), 0) / 2f));
                    }
                    else
                    {
                        rawData.ctvv().blot().aeua(DngDecodeHelpers.ComputeScaled(2f, DngDecodeHelpers.ReadTagValue((int)type, ref state) / 2f));
                    }
                    break;
                case 0x403:
                    // Same type 4 rule as tag 0x401, but the value is stored as it is, without
                    // ComputeScaled.
                    if (type == 4)
                    {
                        rawData.ctvv().blot().aety(BitConverter.ToSingle(BitConverter.GetBytes(value), 0));
                    }
                    else
                    {
                        rawData.ctvv().blot().aety(DngDecodeHelpers.ReadTagValue((int)type, ref state));
                    }
                    break;
                case 0x410:
                    {
                        // Reads exactly length bytes as ASCII with no NUL trimming, so any
                        // terminator bytes stay in the string, and a zero length gives an empty
                        // string. The result goes to the same aeta setter that ApplyTagName uses.
                        byte[] nameBytes = new byte[(int)length];
                        reader.ReadBuffer(ref nameBytes, 1, length);
                        rawData.ctvv().blot().aeta(Encoding.ASCII.GetString(nameBytes, 0, nameBytes.Length));
                        break;
                    }
                case 0x412:
                    {
                        // Same reading as tag 0x410, stored through aeso instead.
                        byte[] textBytes = new byte[(int)length];
                        reader.ReadBuffer(ref textBytes, 1, length);
                        rawData.ctvv().blot().aeso(Encoding.ASCII.GetString(textBytes, 0, textBytes.Length));
                        break;
                    }
                case 0x414:
                    // Same handling as tag 0x401, stored through aeuc.
                    if (type == 4)
                    {
                        rawData.ctvv().blot().aeuc(DngDecodeHelpers.ComputeScaled(2f, BitConverter.ToSingle(BitConverter.GetBytes(value), 0) / 2f));
                    }
                    else
                    {
                        rawData.ctvv().blot().aeuc(DngDecodeHelpers.ComputeScaled(2f, DngDecodeHelpers.ReadTagValue((int)type, ref state) / 2f));
                    }
                    break;
                case 0x415:
                    // Same handling as tag 0x401, stored through aeue.
                    if (type == 4)
                    {
                        rawData.ctvv().blot().aeue(DngDecodeHelpers.ComputeScaled(2f, BitConverter.ToSingle(BitConverter.GetBytes(value), 0) / 2f));
                    }
                    else
                    {
                        rawData.ctvv().blot().aeue(DngDecodeHelpers.ComputeScaled(2f, DngDecodeHelpers.ReadTagValue((int)type, ref state) / 2f));
                    }
                    break;
                case 0x416:
                    if (type == 4)
                    {
                        rawData.ctvv().blot().aeti(BitConverter.ToSingle(BitConverter.GetBytes(value), 0));
                    }
                    else
                    {
                        rawData.ctvv().blot().aeti(DngDecodeHelpers.ReadTagValue((int)type, ref state));
                    }
                    // If aeth() then reports more than 1000, the value is set back to 0, so only
                    // readings up to 1000 are kept.
                    if (rawData.ctvv().blot().aeth() > 1000f)
                    {
                        rawData.ctvv().blot().aeti(0f);
                    }
                    break;
                case 0x417:
                    // Stored unscaled, with the same type 4 rule.
                    if (type == 4)
                    {
                        rawData.ctvv().blot().aetk(BitConverter.ToSingle(BitConverter.GetBytes(value), 0));
                    }
                    else
                    {
                        rawData.ctvv().blot().aetk(DngDecodeHelpers.ReadTagValue((int)type, ref state));
                    }
                    break;
            }


            // Returns to the saved position, so the next entry is read from the table and not from
            // the data area just visited. Unrecognized tags do nothing but this.
            state.GetInternalData().bahz().CopyRange(nextEntry, 1);
        }

        // Fallback when no name is set and no 0x102 code was read: scans a second table, located
        // through acir(), for tag 0x407.
        if (string.IsNullOrEmpty(rawData.ctvv().blot().aesz()) && makerCode[0] == 0)
        {
            state.GetInternalData().bahz().CopyRange(state.GetUnpackerData().acir(), 1); //jump to beginning of exif block
            // Here the head offset comes from a 16-bit read, not from the 32-bit word used at the
            // start.
            state.GetUnpackerData().acig((Int16)(DngDecodeHelpers.ReadUInt16Value(ref state))); //head offset
            state.GetInternalData().bahz().CopyRange(6, 1); //jump to beginning of exif tables
            state.GetInternalData().bahz().CopyRange(state.GetUnpackerData().acir() + DngDecodeHelpers.ReadUInt32Value(ref state), 1); //jump to beginning of first exif table

            //go to beginning of table
            count = (uint)(DngDecodeHelpers.ReadUInt32Value(ref state));
            // As in the first table, one word after the count is skipped.
            DngDecodeHelpers.ReadUInt32Value(ref state);

            while (count-- > 0)
            {
                // Entries here are three 32-bit words (tag, length and value) with no type word,
                // and their positions are relative to acir() instead of offset.
                tag = (uint)DngDecodeHelpers.ReadUInt32Value(ref state);
                length = (uint)DngDecodeHelpers.ReadUInt32Value(ref state);
                value = (uint)DngDecodeHelpers.ReadUInt32Value(ref state);
                // Saved position after the entry, used the same way as in the first loop.
                nextEntry = (uint)(state.GetInternalData().bahz().GetSize());
                state.GetInternalData().bahz().CopyRange(state.GetUnpackerData().acir() + value, 1); //go to exif entry

                // Tag 0x407 holds the same three-byte code as tag 0x102 and goes through the same
                // 'L','I' rule and formula; every other tag is skipped.
                if (tag == 0x407)
                {
                    reader.ReadBuffer(ref makerCode, 1, 3);
                    if (makerCode[0] == 'L' && makerCode[1] == 'I')
                    {
                        makerCode[1] = makerCode[2];
                    }

                    state.GetIdentifyData().bkmi(((uint)((makerCode[0] & 0x3f) << 5) | (uint)(makerCode[1] & 0x3f)) - 65);
                    ApplyTagName(state.GetIdentifyData().bkmh(), ref state, ref rawData);
                }

                state.GetInternalData().bahz().CopyRange(nextEntry, 1); //go to next exif entry
            }
        }

        // Chooses the decode routine from the format given by tag 0x10E.
        if (rawData.ctvr().qgo().GetFormat() < 3)
        {
            // The ??= operator creates each delegate on first use and reuses the cached one on
            // later parses.
            document.SetActiveCallback(Handlers.DecodeXorPixelPairsCallback ??= new RawDataDecodeCallback(DecoderRoutines.DecodeXorPixelPairs));
        }
        else
        {
            document.SetActiveCallback(Handlers.BuildToneCurveTableCallback ??= new RawDataDecodeCallback(DecoderRoutines.BuildToneCurveTable));
        }

        // Set to 65535 on every parse that passes the header check.
        rawData.ctvr().qgb(65535);
        // Set unconditionally after all tags, so no tag value overrides it here.
        rawData.ImageDataParameters.ctur(StringDecoder.DecodeString(312518279));
    }

    /// <summary>
    /// Holds the two lazily created decode delegates, which start null and are shared by every
    /// call.
    /// </summary>
    static class Handlers
    {
        public static RawDataDecodeCallback DecodeXorPixelPairsCallback, BuildToneCurveTableCallback;
    }
}
