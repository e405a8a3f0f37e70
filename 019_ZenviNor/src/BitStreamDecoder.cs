/*
 * Decodes progressive Huffman-coded coefficient scans. Reset reads the current scan's parameters
 * from the decoder context, picks one of four scan kinds and selects the tables; after that, each
 * BuildTables call decodes one unit of data. The DC routines handle coefficient 0 of every block
 * in the group and return the group size; the AC routines fill one block between bukg and bukf and
 * return 1, or 0 while a run of skipped blocks is pending. Every routine returns -1 when the bit
 * source runs dry. m_lastRepeatsCount counts calls down from GetColorType(); when it reaches zero,
 * CheckNewRow requires a marker byte and clears the ferl predictors and any pending run.
 */
using System;

/// <summary>
/// Decodes progressive Huffman-coded coefficient scans.
/// </summary>
internal sealed partial class BitStreamDecoder : HuffmanDecoder
{
    /// <summary>
    /// DC tables, indexed by the GetPackedHigh value of a component's header entry.
    /// </summary>
    private readonly HuffmanTable2[] _mCodes2 = new HuffmanTable2[4];
    private HuffmanTable2 m_acTable;
    private ScanKind m_mode;
    private HuffmanDecoder.BitBuffer m_bitBuffer;
    /// <summary>
    /// Calls left before CheckNewRow must read a marker; only used when GetColorType() is nonzero.
    /// </summary>
    private int m_lastRepeatsCount;
    /// <summary>
    /// Blocks still to be passed over because of an earlier run symbol.
    /// </summary>
    private int m_repeatsCount;

    public BitStreamDecoder(DecoderState2 state) : base(state)
    {
        // Ten rows of 64 entries, all -1; Reset overwrites the entries inside the scan's range
        // with bukn().
        var buf = new int[10][];
        for (var i = 0; i < buf.Length; i++)
        {
            var b = new int[64];
            for (var j = 0; j < b.Length; j++)
            {
                b[j] = -1;
            }
            buf[i] = b;
        }
        state.SetTileMap(buf);
    }

    public Int32 DecodeRepeat(Int16[][] data)
    {
        if (DecoderContext2.GetColorType() != 0 && m_lastRepeatsCount == 0)
        {
            CheckNewRow();
        }

        var index = 0;
        // Inside a run, the block is left unchanged and the call returns 0 without reading any
        // bits.
        if (m_repeatsCount > 0)
        {
            m_repeatsCount--;
        }
        else
        {
            int start = DecoderContext2.GetPixelData().bukg;
            int end = DecoderContext2.GetPixelData().bukf;
            var block = data[0];
            var bps = DecoderContext2.GetPixelData().bukn();
            for (var pt = start; pt <= end; pt++)
            {
                var ch = 0;
                if (!TryDecode(m_acTable, ref ch, ref m_bitBuffer))
                {
                    return -1;
                }
                // The high nibble is a count of positions to skip and the low nibble is a bit
                // size. Example: symbol 0x32 skips 3 positions and then reads 2 extra bits.
                var cl = ch >> 4;
                ch &= 15;
                if (ch != 0)
                {
                    pt += cl;
                    // A skip that runs past the end of the band is treated as a decode failure.
                    if (pt > end)
                    {
                        return -1;
                    }

                    if (!EnsureBits(ch, ref m_bitBuffer))
                    {
                        return -1;
                    }

                    cl = HuffmanDecoder.ReadBits(ch, ref m_bitBuffer);
                    ch = HuffmanDecoder.ApplyOffset(cl, ch);
                    // The value goes to the slot LookupTables4.GetIntTable() maps pt to, shifted
                    // left by bukn().
                    block[LookupTables4.GetIntTable()[pt]] = (Int16)(ch << bps);
                }
                else if (cl == 15)
                {
                    // This skips 16 positions in total: 15 here and 1 from the loop increment.
                    pt += 15;
                }
                else
                {
                    // Run length is 2^cl plus cl extra bits, and the current block counts as one
                    // of them. Example: cl 2 with extra bits 01 gives 4 + 1 - 1 = 3 blocks still
                    // to skip.
                    m_repeatsCount = 1 << cl;
                    if (cl != 0)
                    {
                        if (!EnsureBits(cl, ref m_bitBuffer))
                        {
                            return -1;
                        }
                        cl = HuffmanDecoder.ReadBits(cl, ref m_bitBuffer);
                        m_repeatsCount += cl;
                    }
                    m_repeatsCount--;
                    break;
                }
            }

            // Returns 1 even when the band ended early on a run symbol.
            index = 1;
        }

        m_lastRepeatsCount--;
        return index;
    }

    public override Int32 BuildTables(Int16[][] data)
    {
        // m_mode is chosen in Reset, so Reset must run before the first call of each scan.
        switch (m_mode)
        {
            case ScanKind.DcFirst:
                return DecodeDcFirst(data);
            case ScanKind.AcFirst:
                return DecodeRepeat(data);
            case ScanKind.DcRefine:
                return DecodeMode3(data);
            case ScanKind.AcRefine:
                return DecodeMode2(data);
        }

        throw new ArgumentOutOfRangeException();
    }

    public override void Reset()
    {
        // Only a positive value re-arms the countdown; otherwise the previous count is kept.
        if (DecoderContext2.GetColorType() > 0)
        {
            m_lastRepeatsCount = DecoderContext2.GetColorType();
        }
        // A scan whose range begins at coefficient 0 is a DC scan; any other scan is an AC scan.
        var isFormat1 = DecoderContext2.GetPixelData().bukg == 0;
        for (var i = 0; i < DecoderContext2.GetPixelData().buke.Length; i++)
        {
            for (int j = DecoderContext2.GetPixelData().bukg;
                     j <= DecoderContext2.GetPixelData().bukf;
                     j++)
            {
                DecoderContext2.GetTileMap()[i][j] = DecoderContext2.GetPixelData().bukn();
            }
            // Clears each component's running DC sum so that the scan starts from zero.
            ferl[i] = 0;
        }
        // bukl() == 0 selects a first pass; any other value selects a refinement pass.
        if (DecoderContext2.GetPixelData().bukl() == 0)
        {
            m_mode = isFormat1 ? ScanKind.DcFirst : ScanKind.AcFirst;
        }
        else
        {
            m_mode = isFormat1 ? ScanKind.DcRefine : ScanKind.AcRefine;
        }
        for (var j = 0; j < DecoderContext2.GetPixelData().bukv(); j++)
        {
            var p = DecoderContext2.GetPixelData().bukp()[j];
            var codeline = DecoderContext2.GetHeader().biiq()[p];
            if (isFormat1)
            {
                if (DecoderContext2.GetPixelData().bukl() == 0)
                {
                    // Only DC first passes load DC tables; the DC refinement pass reads raw bits
                    // and needs none.
                    _mCodes2[(Int32)codeline.GetPackedHigh()] = DecoderContext2.GetChunkMap()[(Int32)codeline.GetPackedHigh()];
                }
            }
            else
            {
                // AC tables sit at chunk-map index 16 and up. If several components are listed,
                // the table of the last one is the one kept.
                m_acTable = DecoderContext2.GetChunkMap()[16 | codeline.GetPackedLow()];
            }
        }
        m_repeatsCount = 0;
        // Drops any bits left over from the previous scan.
        m_bitBuffer = default(HuffmanDecoder.BitBuffer);
    }

    public Int32 DecodeMode2(Int16[][] data)
    {
        int pixelValue, code;
        Int16 i;
        int c;
        // With bukn() = 2, hitVal is 4 and mh is -4, the two values a newly significant
        // coefficient can take.
        int hitVal = 1 << DecoderContext2.GetPixelData().bukn();
        int mh = -1 << DecoderContext2.GetPixelData().bukn();

        if (DecoderContext2.GetColorType() != 0)
        {
            if (m_lastRepeatsCount == 0)
            {
                CheckNewRow();
            }
        }

        int start = DecoderContext2.GetPixelData().bukg;
        int end = DecoderContext2.GetPixelData().bukf;
        int ecpart = start;
        if (m_repeatsCount == 0)
        {
            int j = start;
            for (; j <= end; j++)
            {
                pixelValue = 0;
                if (!TryDecode(m_acTable, ref pixelValue, ref m_bitBuffer))
                {
                    return -1;
                }

                code = pixelValue >> 4;
                pixelValue &= 15;
                if (pixelValue != 0)
                {
                    if (!EnsureBits(1, ref m_bitBuffer))
                    {
                        return -1;
                    }

                    // A new coefficient takes ±hitVal according to a single sign bit and is placed
                    // at the zero position where the skip count runs out.
                    pixelValue = HuffmanDecoder.ReadBits(1, ref m_bitBuffer) != 0 ? hitVal : mh;
                }
                else if (code != 15)
                {
                    // Unlike the first pass, this does not subtract the current block here; that
                    // happens once the remaining coefficients are refined below. Example: code 1
                    // with extra bit 1 gives 3, and this block uses one of them.
                    m_repeatsCount = 1 << code;

                    if (code == 0)
                    {
                        break;
                    }

                    if (!EnsureBits(code, ref m_bitBuffer))
                    {
                        return -1;
                    }

                    code = HuffmanDecoder.ReadBits(code, ref m_bitBuffer);
                    m_repeatsCount += code;

                    break;
                }

                // Walks forward. Each nonzero coefficient consumes one correction bit, and zeros
                // count down the skip count in code. The walk stops on the zero where the count
                // goes negative, or it runs to the end of the band.
                do
                {
                    c = LookupTables4.GetIntTable()[j];
                    i = data[0][c];
                    if (i != 0)
                    {
                        if (!EnsureBits(1, ref m_bitBuffer))
                        {
                            return -1;
                        }

                        // A correction is added only when that bit is not set yet, and it moves
                        // the magnitude away from zero: +hitVal for positive values, mh for
                        // negative ones.
                        if (HuffmanDecoder.ReadBits(1, ref m_bitBuffer) != 0 && (i & hitVal) == 0)
                        {
                            if (i >= 0)
                            {
                                data[0][c] += (Int16)hitVal;
                            }
                            else
                            {
                                data[0][c] += (Int16)mh;
                            }
                        }
                    }
                    else if (--code < 0)
                    {
                        break;
                    }

                    j++;
                } while (j <= end);

                if (pixelValue != 0)
                {
                    if (j > end)
                    {
                        return -1;
                    }

                    var ep = LookupTables4.GetIntTable()[j];
                    data[0][ep] = (Int16)pixelValue;
                }
            }

            // The position where the run's refinement starts; it is end + 1 when the whole band
            // was consumed.
            ecpart = j;
        }

        // Inside a run, no symbols are read; each already nonzero coefficient in the band only
        // gets a correction bit.
        if (m_repeatsCount > 0)
        {
            for (int j = ecpart; j <= end; j++)
            {
                int codeline = LookupTables4.GetIntTable()[j];
                Int16 column = data[0][codeline];
                if (column != 0)
                {
                    if (!EnsureBits(1, ref m_bitBuffer))
                    {
                        return -1;
                    }
                    if (HuffmanDecoder.ReadBits(1, ref m_bitBuffer) != 0 && (column & hitVal) == 0)
                    {
                        if (column >= 0)
                        {
                            data[0][codeline] += (Int16)hitVal;
                        }
                        else
                        {
                            data[0][codeline] += (Int16)mh;
                        }
                    }
                }
            }

            m_repeatsCount--;
        }

        m_lastRepeatsCount--;
        return 1;
    }

    public Int32 DecodeMode3(Int16[][] data)
    {
        if (DecoderContext2.GetColorType() != 0)
        {
            if (m_lastRepeatsCount == 0)
            {
                CheckNewRow();
            }
        }

        var stride = DecoderContext2.GetPixelData().bukv();
        var bps = DecoderContext2.GetPixelData().bukn();
        for (int j = 0; j < stride; j++)
        {
            if (!EnsureBits(1, ref m_bitBuffer))
            {
                return -1;
            }

            if (HuffmanDecoder.ReadBits(1, ref m_bitBuffer) != 0)
            {
                // Each block in the group gets one bit, ORed into bit bukn() of coefficient 0.
                data[j][0] |= (Int16)(1 << bps);
            }
        }
        m_lastRepeatsCount--;
        return stride;
    }

    private Int32 DecodeDcFirst(Int16[][] data)
    {
        if (DecoderContext2.GetColorType() != 0)
        {
            if (m_lastRepeatsCount == 0)
            {
                CheckNewRow();
            }
        }

        var stride = DecoderContext2.GetPixelData().bukv();
        for (var j = 0; j < stride; j++)
        {
            var streamIndex = DecoderContext2.GetPixelData().bukp()[j];
            int code = 0;
            // The table is the one selected in Reset for this component's GetPackedHigh value.
            if (!TryDecode(_mCodes2[(Int32)DecoderContext2.GetHeader().biiq()[streamIndex].GetPackedHigh()],
                    ref code, ref m_bitBuffer))
            {
                return -1;
            }

            if (code != 0)
            {
                if (!EnsureBits(code, ref m_bitBuffer))
                {
                    return -1;
                }

                // code first holds a bit size and then the difference decoded from that many bits.
                code = HuffmanDecoder.ApplyOffset(HuffmanDecoder.ReadBits(code, ref m_bitBuffer), code);
            }

            // Adds the difference to the component's running sum. Example: sum 10, difference -3
            // and bukn() 1 store 7 in ferl and 14 in the block.
            code += ferl[streamIndex];
            ferl[streamIndex] = code;
            data[j][0] = (Int16)(code << DecoderContext2.GetPixelData().bukn());
        }

        m_lastRepeatsCount--;
        return stride;
    }

    private void CheckNewRow()
    {
        m_lastRepeatsCount = DecoderContext2.GetColorType();
        var marker = (byte)HeaderReader11.ctqc();
        // Only marker bytes from 208 to 215 are accepted; any other byte throws.
        if (marker < 208 || marker > 215)
        {
            throw new Exception(ResourceStrings2.GetString(-923676769));
        }

        // Predictors and the pending run are cleared so that decoding after the marker does not
        // depend on earlier data.
        for (var i = 0; i < ferl.Length; i++)
        {
            ferl[i] = 0;
        }
        m_repeatsCount = 0;
    }
}
