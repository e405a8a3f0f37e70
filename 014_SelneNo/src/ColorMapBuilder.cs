/*
 * Builds a forward table of cp 16-bit codes for a CFF font, then builds its inverse. Selector
 * values 0, 1 and 2 fill the forward table from one of three shared caches. A larger selector is
 * an offset into the font data, where a stored table is read through the shared reader. The
 * inverse table is sized from the largest code and maps each code back to its index. Both arrays
 * are set on the passed LookupTables7, replacing any earlier ones.
 */
using SelneNo.FileFormats.Ico;

internal sealed class ColorMapBuilder
{
    #region Declarations

    private BinaryStreamReader2 reader;

    private CffFont font;

    #endregion

    #region ADT

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorMapBuilder" /> class.
    /// </summary>
    /// <param name="font">The font.</param>
    /// <param name="reader">The reader.</param>
    public ColorMapBuilder(CffFont font, BinaryStreamReader2 reader)
    {
        this.reader = reader;
        this.font = font;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads the tables.
    /// </summary>
    /// <param name="codingModelTables">The coding model tables</param>
    public void BuildColorMap(LookupTables7 codingModelTables)
    {
        int cp = this.font.GetPrimaryFont().cjsm().bpii();

        codingModelTables.SetPrimaryLookup(new ushort[cp]);

        switch ((int)this.font.GetPrimaryFont().cjsh().chhn())
        {
            case 0x00:
                {
                    for (int i = 0; i < cp; i++)
                    {
                        // Index i is cast to byte, so when cp is above 256, index 256 reads the
                        // same cache entry as index 0.
                        codingModelTables.GetPrimaryLookup()[i] = (ushort)ServiceLocator2.GetInstance().GetAafCache().aigx((byte)i);
                    }
                }

                break;
            case 0x01:
                {
                    for (int i = 0; i < cp; i++)
                    {
                        codingModelTables.GetPrimaryLookup()[i] = (ushort)ServiceLocator2.GetInstance().GetJviCache().aigx((byte)i);
                    }
                }

                break;
            case 0x02:
                {
                    for (int i = 0; i < cp; i++)
                    {
                        codingModelTables.GetPrimaryLookup()[i] = (ushort)ServiceLocator2.GetInstance().GetFwmCache().aigx((byte)i);
                    }
                }

                break;
            default:
                if (this.font.GetPrimaryFont().cjsh().chhn() > 0x02)
                {
                    // A selector above 2 is used as an absolute position in the reader. The first
                    // byte there picks the table format, and any format other than 0, 1 and 2
                    // leaves every entry at zero.
                    this.reader.SeekToOffset(this.font.GetPrimaryFont().cjsh().chhn());

                    byte localColorTableBits = this.reader.ReadByte();

                    switch (localColorTableBits)
                    {
                        case 0:
                            {
                                // Format 0 stores cp - 1 codes. Entry 0 is not read and keeps the
                                // array's default of 0.
                                for (int i = 1; i < cp; i++)
                                {
                                    codingModelTables.GetPrimaryLookup()[i] = (ushort)this.reader.ReadUInt16();
                                }
                            }

                            break;
                        case 1: // Read RLE table with single value, represent the table itself.
                        case 2: // Read RLE table with double value, represent the table itself.
                            {
                                int i = 1;
                                while (i < cp)
                                {
                                    ushort colorCode = (ushort)this.reader.ReadUInt16Alternate();
                                    int reps;

                                    if (localColorTableBits == 1)
                                    {
                                        reps = this.reader.ReadByte();
                                    }
                                    else
                                    {
                                        reps = this.reader.ReadUInt16Alternate();
                                    }

                                    // Each run fills reps + 1 entries with consecutive codes and
                                    // stops early at cp. For example, code 10 with reps 2,
                                    // starting at i = 1, gives entries 1, 2 and 3 the values 10,
                                    // 11 and 12.
                                    for (int j = 0; (i < cp) && (j <= reps); j++, i++)
                                    {
                                        codingModelTables.GetPrimaryLookup()[i] = colorCode;
                                        colorCode++;
                                    }
                                }
                            }

                            break;
                    }
                }

                break;
        }

        int maxValue = 0;

        for (int i = 0; i < cp; i++)
        {
            if (codingModelTables.GetPrimaryLookup()[i] > maxValue)
            {
                maxValue = (ushort)codingModelTables.GetPrimaryLookup()[i];
            }
        }

        // The inverse table needs a slot for the largest code itself, so its length is the maximum
        // plus one.
        maxValue++;

        codingModelTables.SetSecondaryLookup(new ushort[(int)maxValue]);

        for (int i = 0; i < maxValue; i++)
        {
            codingModelTables.GetSecondaryLookup()[i] = 0;
        }

        for (int i = 0; i < cp; i++)
        {
            // When several indices share a code, the last one wins. A code that no index maps to
            // reads as 0, the same as a code mapped from index 0. For a forward table [0, 5, 7],
            // the inverse has length 8, with [5] = 1 and [7] = 2.
            codingModelTables.GetSecondaryLookup()[(int)codingModelTables.GetPrimaryLookup()[i]] = (ushort)i;
        }
    }

    #endregion
}
