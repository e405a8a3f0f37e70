/*
 * Reads a big-endian header of fixed fields and writes it back in the same order. For version
 * 0x00020000 only, the header is followed by a glyph count, one name index per glyph, and a list
 * of ASCII names. Indices from 258 through 32767 address names[index - 258]; any other index is
 * kept as a plain number. ResetAndRebuild zeroes the four memory fields. For version 2 it also
 * rebuilds the indices and names for the glyph set that DrawContext describes, keeping only the
 * names still referenced. Any version other than the three listed throws
 * InvalidOperationException.
 */
using System;
using System.Collections;

internal sealed class SymbolTableRecord : BinaryWriterBase
{
    private readonly int version;
    private readonly int italicAngle;
    private readonly short underlinePosition;
    private readonly short underlineThickness;
    private readonly int isFixedPitch;
    private int minMemType42;
    private int maxMemType42;
    private int minMemType1;
    private int maxMemType1;
    private int glyphCount;
    private int[] nameIndices;
    private ArrayList names;

    internal SymbolTableRecord(BigEndianReader theWorker)
    {
        this.version = theWorker.uzb();
        this.italicAngle = theWorker.uzb();
        this.underlinePosition = theWorker.uzd();
        this.underlineThickness = theWorker.uzd();
        this.isFixedPitch = theWorker.uzb();
        this.minMemType42 = theWorker.uzb();
        this.maxMemType42 = theWorker.uzb();
        this.minMemType1 = theWorker.uzb();
        this.maxMemType1 = theWorker.uzb();

        // Versions 1 and 3 carry nothing after the header.
        switch (this.version)
        {
            case 0x00010000:    // added for 1.0
                break;
            case 0x00020000:    // added for 2.0
                this.glyphCount = theWorker.uze();
                this.nameIndices = new int[this.glyphCount];
                int maxrecord = 0;
                for (int ix = 0; ix < this.nameIndices.Length; ix++)
                {
                    ushort ri = theWorker.uze();
                    this.nameIndices[ix] = ri;   // unchanged index
                    // Only indices up to 32767 count toward the highest name number.
                    if (ri <= 32767)
                        maxrecord = Math.Max(ri, maxrecord);
                }
                // One name is read for each number from 258 up to the highest index. A highest
                // index of 260 reads 3 names; a highest index below 258 reads none.
                int realStrCount = (maxrecord - 258 + 1);
                realStrCount = (realStrCount < 0) ? 0 : realStrCount;
                this.names = new ArrayList(realStrCount);
                for (int iy = 0; iy < realStrCount; iy++)
                {
                    this.names.Add(ReadName(theWorker));
                }
                break;
            case 0x00030000:    // added for 3.0
                break;
            default:
                throw new InvalidOperationException(StringPool.Lookup(-187840470));
        }
    }

    /// <summary>
    /// Fields are written in the order the constructor reads them, so changing one side without the
    /// other breaks the round trip.
    /// </summary>
    internal override void WriteTo(BigEndianWriter writer)
    {
        writer.bikk(this.version);
        writer.bikk(this.italicAngle);
        writer.bikj((int)this.underlinePosition);
        writer.bikj((int)this.underlineThickness);
        writer.bikk(this.isFixedPitch);
        writer.bikk(this.minMemType42);
        writer.bikk(this.maxMemType42);
        writer.bikk(this.minMemType1);
        writer.bikk(this.maxMemType1);

        switch (this.version)
        {
            case 0x00010000:    // added for 1.0
                break;
            case 0x00020000:    // added for 2.0
                writer.bikj(this.glyphCount);
                foreach (int codestr in this.nameIndices)
                {
                    writer.bikj(codestr);
                }
                for (int i = 0; i < this.names.Count; i++)
                {
                    WriteName((string)this.names[i], writer);
                }
                break;
            case 0x00030000:    // added for 3.0
                break;
            default:
                throw new InvalidOperationException(StringPool.Lookup(-187840470));
        }
    }

    /// <summary>
    /// The four memory fields are zeroed for every version, before the version switch.
    /// </summary>
    internal void ResetAndRebuild(DrawContext freehandfile)
    {
        this.minMemType42 = 0;
        this.maxMemType42 = 0;
        this.minMemType1 = 0;
        this.maxMemType1 = 0;

        switch (this.version)
        {
            case 0x00010000:    // added for 1.0
                break;
            case 0x00020000:    // added for 2.0
                Rebuild(freehandfile);
                break;
            case 0x00030000:    // added for 3.0
                break;
            default:
                throw new InvalidOperationException(StringPool.Lookup(-187840470));
        }
    }

    private void Rebuild(DrawContext sheetTemp)
    {
        int i;

        #region Find all used string records
        int[] newSsrecords = new int[sheetTemp.ajwb()];
        ArrayList newStrings = new ArrayList();

        // For each new glyph slot, ajwg(i) gives the old position whose index is read, and ajwf(i)
        // gives the new slot it is stored in.
        for (i = 0; i < sheetTemp.ajwb(); i++)
        {
            int pos = sheetTemp.ajwg(i);
            int record = (int)sheetTemp.ajwf(i);

            int index = this.nameIndices[pos];    // find index of the string at that 'record'
            // A named glyph gets the next new number in encounter order: the first gets 258 and
            // the second 259. Two glyphs that share a name each get their own copy.
            if (!(index < 258 || index > 32767))
            {
                string swapdata = (string)this.names[index - 258];
                int ix = newStrings.Add(swapdata);
                newSsrecords[record] = (ushort)(ix + 258);
            }
            else
            {
                newSsrecords[record] = (ushort)index;
            }
        }
        #endregion
        this.glyphCount = (ushort)sheetTemp.ajwb();
        this.nameIndices = newSsrecords;
        this.names = newStrings;
    }

    #region Private static Support functions
    /// <summary>
    /// The length comes from uzf(), and the bytes are decoded as ASCII.
    /// </summary>
    private static string ReadName(BigEndianReader theWorker)
    {
        int rileBytes = theWorker.uzf();
        byte[] list = theWorker.uza(rileBytes);
        return System.Text.Encoding.ASCII.GetString(list);
    }

    private static void WriteName(string thestr, BigEndianWriter classFP)
    {
        // Names over 255 characters are rejected because the length is written as a single byte.
        if (thestr.Length > 0xff)
        {
            throw new InvalidOperationException(StringPool.Lookup(-187840481));
        }
        byte[] encstr = System.Text.Encoding.ASCII.GetBytes(thestr);
        classFP.bikk((byte)encstr.Length);
        classFP.bikk(encstr, 0, encstr.Length);
    }
    #endregion
}
