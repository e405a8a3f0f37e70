/*
 * Reads a big-endian table that starts at baseOffset plus the first stored offset, and fills the
 * Qg cache with Registration entries. Format 1 walks one set of pairs per coverage entry. Any
 * other format walks a grid of first and second classes and registers every member combination.
 * ReadLink and ReadDeltas parse each pair's values, following offsets relative to the same table
 * start and seeking back afterwards. When LoadEntries finishes, the stream returns to the position
 * it had when the loader was constructed.
 */
using System;
using System.Collections.Generic;

internal sealed class ImageDirectoryLoader
{
    private BigEndianReader reader;
    /// <summary>
    /// Every nested offset in the table is added to this base plus offsets[0] to get an absolute
    /// stream position.
    /// </summary>
    private Int64 baseOffset;
    /// <summary>
    /// This is the stream position captured at construction, and LoadEntries seeks back to it, so
    /// callers find the stream where they left it.
    /// </summary>
    private Int64 startPosition;
    private List<Int64> offsets;
    /// <summary>
    /// Only LoadEntries fills this cache, and GetCache returns the same instance, so entries appear
    /// only after LoadEntries has run.
    /// </summary>
    private Qg cache = new Qg();

    public ImageDirectoryLoader(BigEndianReader reader, Int64 baseOffset, Int64 offset)
    {
        this.reader = reader;
        this.startPosition = this.reader.GetStream().Position;
        this.baseOffset = baseOffset;

        var list = new List<Int64>();
        list.Add(offset);
        this.offsets = list;
    }

    public ImageDirectoryLoader(BigEndianReader reader, Int64 baseOffset, List<Int64> offsets)
    {
        this.reader = reader;
        this.startPosition = this.reader.GetStream().Position;
        this.baseOffset = baseOffset;
        this.offsets = offsets;
    }

    public Qg GetCache()
    {
        return this.cache;
    }

    public void LoadEntries()
    {
        reader.GetStream().Position = (baseOffset + this.offsets[0]);

        // The header fields are read one after another in this order: format, coverage offset,
        // then two flag words.
        var format = reader.ReadBigEndianInt16();
        Int64 coverageOffset = reader.ReadBigEndianUInt16();
        // The (byte) cast keeps only the low 8 bits of each flag word, so any higher bits never
        // reach ReadLink.
        var firstFormat = (Wg)(byte)reader.ReadBigEndianInt16();
        var secondFormat = (Wg)(byte)reader.ReadBigEndianInt16();
        var coverage = new Og(reader, (baseOffset + this.offsets[0] + coverageOffset));
        coverage.jmk();

        if (format == 1)
        {
            // The count is read as a signed value, so a negative count skips the loop, and
            // setIndex also indexes coverage.d(), tying set i to coverage entry i.
            int setCount = reader.ReadBigEndianInt16();
            for (UInt32 setIndex = 0; setIndex < setCount; setIndex++)
            {
                Int64 setOffset = reader.ReadBigEndianUInt16();
                // This saves the position just past the set offset, so the next iteration reads
                // the next offset from the offset array and not from inside this set.
                var returnPosition = reader.GetStream().Position;
                reader.GetStream().Position = baseOffset + this.offsets[0] + setOffset;
                UInt32 pairCount = reader.ReadBigEndianUInt16();
                for (UInt32 pairIndex = 0; pairIndex < pairCount; pairIndex++)
                {
                    // Each pair record is a second glyph followed by two links, whose byte lengths
                    // depend on the two flag words.
                    var secondGlyph = reader.ReadBigEndianUInt16();
                    var primary = ReadLink(firstFormat);
                    var secondary = ReadLink(secondFormat);
                    var registration = new Registration(secondGlyph, primary, secondary);
                    cache.d(coverage.d()[setIndex], registration);
                }

                reader.GetStream().Position = returnPosition;
            }
        }
        else
        {
            // Both class offsets must be read before the two counts because the header stores them
            // in that order.
            Int64 firstClassOffset = reader.ReadBigEndianUInt16();
            var firstClasses = new mg(reader, baseOffset + this.offsets[0] + firstClassOffset);
            firstClasses.mok();
            Int64 secondClassOffset = reader.ReadBigEndianUInt16();
            var secondClasses = new mg(reader, baseOffset + this.offsets[0] + secondClassOffset);
            secondClasses.mok();
            UInt32 firstClassCount = reader.ReadBigEndianUInt16();
            UInt32 secondClassCount = reader.ReadBigEndianUInt16();
            for (UInt32 firstClass = 0; firstClass < firstClassCount; firstClass++)
            {
                for (UInt32 secondClass = 0; secondClass < secondClassCount; secondClass++)
                {
                    var primary = ReadLink(firstFormat);
                    var secondary = ReadLink(secondFormat);
                    // Both links were already read, which keeps the stream aligned on the next
                    // cell, but when both report mvd() no registrations are made for this cell.
                    if (primary.mvd() && secondary.mvd())
                    {
                        continue;
                    }

                    // Registrations cover the cross product of the two classes: 2 first members
                    // and 3 second members give 6 registrations that share the same two links.
                    for (Int32 firstIndex = 0; firstIndex < firstClasses.d()[firstClass].Count; firstIndex++)
                    {
                        for (Int32 secondIndex = 0; secondIndex < secondClasses.d()[secondClass].Count; secondIndex++)
                        {
                            var registration = new Registration((UInt32)(secondClasses.d()[secondClass][secondIndex]), primary, secondary);
                            cache.d(firstClasses.d()[firstClass][firstIndex], registration);
                        }
                    }
                }
            }
        }

        // This restores the position saved in the constructor, whichever format branch ran.
        reader.GetStream().Position = this.startPosition;
    }

    /// <summary>
    /// Fields are read in a fixed flag order: up to four signed 16-bit values, then up to four
    /// delta-table offsets. A zero flag word reads nothing and returns an empty Link.
    /// </summary>
    private Link ReadLink(Wg format)
    {
        var link = new Link();

        if ((format & Wg.d) != 0)
        {
            link.d((Int32)reader.ReadBigEndianInt16());
        }

        if ((format & Wg.v) != 0)
        {
            link.v((Int32)reader.ReadBigEndianInt16());
        }

        if ((format & Wg.c) != 0)
        {
            link.c((Int32)reader.ReadBigEndianInt16());
        }

        if ((format & Wg.t) != 0)
        {
            link.t((Int32)reader.ReadBigEndianInt16());
        }

        if ((format & Wg.n) != 0)
        {
            link.d(ReadDeltas());
        }

        if ((format & Wg.a) != 0)
        {
            link.v(ReadDeltas());
        }

        if ((format & Wg.e) != 0)
        {
            link.c(ReadDeltas());
        }

        if ((format & Wg.r) != 0)
        {
            link.t(ReadDeltas());
        }

        return link;
    }

    /// <summary>
    /// Returns null when the offset is zero or the format is none of the three handled values.
    /// Otherwise it returns a map from each size in startSize..endSize to a signed delta.
    /// </summary>
    private Dictionary<UInt32, Int32> ReadDeltas()
    {
        Dictionary<UInt32, Int32> deltas = null;

        Int64 tableOffset = reader.ReadBigEndianUInt16();
        if (tableOffset == 0)
        {
            return deltas;
        }
        // The caller continues reading right after the offset, so the position is restored before
        // returning.
        var returnPosition = reader.GetStream().Position;
        reader.GetStream().Position = baseOffset + this.offsets[0] + tableOffset;

        UInt32 startSize = reader.ReadBigEndianUInt16();
        UInt32 endSize = reader.ReadBigEndianUInt16();
        var deltaFormat = (ug)reader.ReadBigEndianUInt16();

        if (deltaFormat == ug.d || deltaFormat == ug.v || deltaFormat == ug.c)
        {
            deltas = new Dictionary<UInt32, Int32>();

            // Each format value gives 2^format bits per delta. For example, a format value of 2
            // gives bits 4, four values per 16-bit word, and mask 15.
            var bits = (Int32)(Math.Pow(2, (Int32)deltaFormat));
            var valuesPerWord = 16 / bits;
            var mask = (Int32)(Math.Pow(2, bits) - 1);
            var size = startSize;
            do
            {
                UInt32 word = reader.ReadBigEndianUInt16();

                // The do-while reads at least one word, and the count check stops after endSize -
                // startSize + 1 values, so the padding in the last word is ignored. For example,
                // sizes 11 to 13 produce 3 entries.
                for (var index = 0; index < valuesPerWord && deltas.Count <= (Int64)(endSize - startSize); index++)
                {
                    var delta = (Int32)((word >> (16 - bits * (index + 1))) & mask);
                    // Values above half the mask are sign-extended: with 4 bits, 14 becomes 14 -
                    // 16 = -2.
                    if (delta > (mask >> 1))
                    {
                        delta -= mask + 1;
                    }

                    deltas.Add(size++, delta);
                }
            } while (size <= endSize);
        }

        reader.GetStream().Position = returnPosition;

        return deltas;
    }
}
