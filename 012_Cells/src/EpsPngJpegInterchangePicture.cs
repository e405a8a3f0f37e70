/// <summary>
/// Builds the lookup tables an inflater needs for DEFLATE Huffman codes, holds three static
/// code-to-string maps, supplies per-country name and text strings, encrypts a payload into a
/// recipient envelope, and sets up a number formatter from a pattern string. InflateTreeBuilder
/// keeps its scratch arrays between calls, so ResetWorkArea must run before each BuildHuffmanTree;
/// the literal and distance trees are written into one shared table array. LocaleStrings is filled
/// by field initializers and then overwritten per country by ApplyCulture. PayloadPackager creates
/// and binds a key generator, encrypts the content once, and then wraps the same key for every
/// encryptor.
/// </summary>
internal sealed class InflateTreeBuilder
{
    private static readonly int[] FixedLiteralTable;
    private static readonly int[] FixedDistanceTable;
    private static readonly int[] LengthBase;
    private static readonly int[] LengthExtraBits;
    private static readonly int[] DistanceBase;
    private static readonly int[] DistanceExtraBits;
    /// <summary>
    /// Single-cell running count of table entries handed out in the caller's table array; it is
    /// shared by every BuildHuffmanTree call after the caller zeroes it, so later trees are placed
    /// after earlier ones.
    /// </summary>
    private int[] usedEntries;
    private int[] workValues;
    private int[] lengthCounts;
    /// <summary>
    /// Scratch entry of three ints, written as op, bit count and base value, then copied into the
    /// table three ints at a time.
    /// </summary>
    private int[] entry;
    /// <summary>
    /// Start index, in the shared table, of the table open at each nesting level.
    /// </summary>
    private int[] tableStack;
    /// <summary>
    /// Used twice: first as the starting slot in workValues for each code length, then as the saved
    /// code prefix for each open table level, which is what the back-up loop compares against.
    /// </summary>
    private int[] offsets;
    /// <summary>
    /// Turns code lengths lengths[offset..offset+count) into multi-level lookup tables in table and
    /// returns 0, -3 (lengths oversubscribed or more than 1440 entries) or -5 (incomplete code). On
    /// entry bitCount[0] is the wanted root width; on return it holds the width used and
    /// tableIndex[0] the root start. Symbols below simpleCount are stored as-is; the rest go
    /// through baseValues and extraBits. count must be at least 1, because the first loop is a
    /// do-while.
    /// </summary>
    private int BuildHuffmanTree(int[] lengths, int offset, int count, int simpleCount, int[] baseValues, int[] extraBits, int[] tableIndex, int[] bitCount, int[] table, int[] usedCount, int[] values)
    {
        int position = 0;
        int counter = count;
        {
            do
            {
                // Histogram of code lengths, so lengthCounts[n] is the number of symbols whose
                // code is n bits long; lengths of zero are counted in slot 0.
                lengthCounts[lengths[offset + position]] += 1;
                position += 1;
                counter -= 1;
            }
            while (counter != 0);
        }
        // Every length is zero, so there is no code at all; -1 marks the empty root and 0 bits
        // signals this to callers, which treat it as an error where a code is required.
        if (lengthCounts[0] == count)
        {
            tableIndex[0] = -1;
            bitCount[0] = 0;
            return 0;
        }

        // The requested root width is clamped to the shortest and longest code lengths found, so
        // lengths {2,1,3,3} with a request of 9 give a root width of 3.
        int lookupBits = bitCount[0];
        int bits = 1;
        {
            for (; bits <= 15; bits++)
            {
                if (lengthCounts[bits] != 0)
                {
                    break;
                }
            }
        }

        int length = bits;
        if (lookupBits < bits)
        {
            lookupBits = bits;
        }

        counter = 15;
        {
            for (; counter != 0; counter--)
            {
                if (lengthCounts[counter] != 0)
                {
                    break;
                }
            }
        }

        int maxLength = counter;
        if (lookupBits > counter)
        {
            lookupBits = counter;
        }

        bitCount[0] = lookupBits;
        // Checks that the lengths form a valid prefix code by counting free codes per length. For
        // {2,1,3,3}: 2 free at length 1, minus 1 leaves 1, doubled to 2 at length 2, minus 1
        // leaves 1, doubled to 2 at length 3, minus 2 leaves 0, so the code is complete. For
        // {1,1,1}, 2 minus 3 is negative and -3 is returned.
        int dummyCodes = 1 << bits;
        while (bits < counter)
        {
            if ((dummyCodes -= lengthCounts[bits]) < 0)
            {
                return -3;
            }

            bits++;
            dummyCodes <<= 1;
        }

        if ((dummyCodes -= lengthCounts[counter]) < 0)
        {
            return -3;
        }

        // Unused codes are counted as extra codes of the longest length, so table filling still
        // covers every slot; those slots later get op 192.
        lengthCounts[counter] += dummyCodes;
        // Prefix sums of the histogram give where each length's symbols start in values. For
        // {2,1,3,3}: offsets[1]=0, offsets[2]=1, offsets[3]=2.
        offsets[1] = bits = 0;
        position = 1;
        int slot = 2;
        while ((counter -= 1) != 0)
        {
            offsets[slot] = bits += lengthCounts[position];
            slot++;
            position++;
        }

        counter = 0;
        position = 0;
        int next;
        // Places symbol numbers into values sorted by code length, keeping symbol order within a
        // length. For {2,1,3,3} this gives values = {1,0,2,3}.
        do
        {
            if ((bits = lengths[offset + position]) != 0)
            {
                values[offsets[bits]++] = counter;
            }

            position++;
            next = counter + 1;
            counter = next;
        }
        while (next < count);
        // After placement, offsets[maxLength] has moved past the last symbol, so count now means
        // the number of symbols with a nonzero length (4 in the example).
        count = offsets[maxLength];
        offsets[0] = counter = 0;
        position = 0;
        int level = -1;
        int bitsBefore = -lookupBits;
        tableStack[0] = 0;
        int tableStart = 0;
        int tableSize = 0;
        int fill;
        // Codes are handed out shortest first, in canonical order; counter holds the current code
        // with its bits reversed, so its low bits index the table at each level.
        for (; length <= maxLength; length++)
        {
            int codesLeft = lengthCounts[length];
            while (codesLeft-- != 0)
            {
                // The current code is longer than the open tables cover, so a deeper table is
                // opened, lookupBits further in, until the code fits.
                while (length > bitsBefore + lookupBits)
                {
                    level++;
                    bitsBefore += lookupBits;
                    tableSize = maxLength - bitsBefore;
                    // A sub-table is at most lookupBits wide, and narrower when fewer bits remain
                    // up to the longest code.
                    tableSize = (tableSize > lookupBits) ? lookupBits : tableSize;
                    fill = 1 << (bits = length - bitsBefore);
                    // If this length alone cannot fill a table of that width, the width grows one
                    // bit at a time only while the codes of the next longer lengths still leave
                    // slots free, so the sub-table is no wider than the codes under this prefix
                    // need.
                    if (fill > codesLeft + 1)
                    {
                        fill -= codesLeft + 1;
                        slot = length;
                        if (bits < tableSize)
                        {
                            while ((bits += 1) < tableSize)
                            {
                                if ((fill <<= 1) <= lengthCounts[slot += 1])
                                {
                                    break;
                                }

                                fill -= lengthCounts[slot];
                            }
                        }
                    }

                    tableSize = 1 << bits;
                    // Tables of every tree built since usedEntries was zeroed share a budget of
                    // 1440 entries; going past it returns -3 rather than writing outside the
                    // table.
                    if (usedCount[0] + tableSize > 1440)
                    {
                        return -3;
                    }

                    tableStack[level] = tableStart = usedCount[0];
                    usedCount[0] += tableSize;
                    // For a sub-table, a link entry goes into the parent slot selected by the
                    // current prefix: op holds the sub-table's width, the bits field holds the
                    // parent's width, and the base holds the sub-table's start relative to the
                    // parent start minus that slot.
                    if (level != 0)
                    {
                        offsets[level] = counter;
                        entry[0] = (byte)bits;
                        entry[1] = (byte)lookupBits;
                        bits = counter >> (bitsBefore - lookupBits);
                        entry[2] = tableStart - tableStack[level - 1] - bits;
                        System.Array.Copy(entry, 0, table, (tableStack[level - 1] + bits) * 3, 3);
                    }
                    else
                    {
                        tableIndex[0] = tableStart;
                    }
                }

                entry[1] = (byte)(length - bitsBefore);
                // Slots past the last real symbol, meaning the dummy codes, get op 192.
                if (position >= count)
                {
                    entry[0] = 192;
                }
                else if (values[position] < simpleCount)
                {
                    // Simple symbols keep their own number as the value: op 0 below 256, and op 96
                    // for 256, which is the only other simple symbol in the literal tree.
                    entry[0] = (byte)((values[position] < 256) ? 0 : 96);
                    entry[2] = values[position++];
                }
                else
                {
                    // Other symbols store the extra-bit count plus 80 in op and the base value
                    // from the table, indexed from simpleCount.
                    entry[0] = (byte)(extraBits[values[position] - simpleCount] + 16 + 64);
                    entry[2] = baseValues[values[position++] - simpleCount];
                }

                // A code shorter than the table width owns every slot whose low bits equal it, so
                // the entry is repeated at a stride of 2 to the power of its length within this
                // table. A 1-bit code in a 3-bit table fills slots 0, 2, 4 and 6.
                fill = 1 << (length - bitsBefore);
                bits = counter >> bitsBefore;
                while (bits < tableSize)
                {
                    System.Array.Copy(entry, 0, table, (tableStart + bits) * 3, 3);
                    bits += fill;
                }

                // Adds one to the code in bit-reversed order: the highest set bits are cleared,
                // then the first clear bit is set. For 3-bit codes the order is 000, 100, 010,
                // 110, 001 and so on.
                bits = 1 << (length - 1);
                while ((counter & bits) != 0)
                {
                    counter ^= bits;
                    bits >>= 1;
                }

                counter ^= bits;
                // When the new code no longer has the prefix saved for the current level, its
                // sub-table is finished, so levels are closed until the prefix matches again.
                int mask = (1 << bitsBefore) - 1;
                while ((counter & mask) != offsets[level])
                {
                    level--;
                    bitsBefore -= lookupBits;
                    mask = (1 << bitsBefore) - 1;
                }
            }
        }

        // A single 1-bit code is allowed to be incomplete; any other leftover unused codes give
        // -5.
        return ((dummyCodes != 0) && (maxLength != 1)) ? -5 : 0;
    }

    /// <summary>
    /// Builds the tree for the 19 code-length symbols and maps the builder's failures onto -3,
    /// setting codec.abcd to a message for each kind of failure.
    /// </summary>
    internal int BuildCodeLengthTree
        (int[] bitLengths, int[] bitDepth, int[] tableIndex, int[] table, Codebook codec)
    {
        ResetWorkArea(19);
        usedEntries[0] = 0;
        // All 19 symbols are simple, so no base or extra-bit tables are needed.
        int result = BuildHuffmanTree(bitLengths, 0, 19, 19, null, null, tableIndex, bitDepth, table, usedEntries, workValues);
        if (result == -3)
        {
            codec.abcd = StringPool.Lookup(-188244909);
        }
        else if (result == -5 || bitDepth[0] == 0)
        {
            codec.abcd = StringPool.Lookup(-188244991);
            result = -3;
        }

        return result;
    }

    /// <summary>
    /// Builds the literal/length tree from the first literalCount lengths and the distance tree
    /// from the distanceCount lengths right after them, both in the same table array. On failure it
    /// sets codec.abcd and returns -3, or passes the builder's other codes through.
    /// </summary>
    internal int BuildLiteralAndDistanceTrees
        (int literalCount, int distanceCount, int[] lengths, int[] literalBits, int[] distanceBits, int[] literalTable, int[] distanceTable, int[] table, Codebook codec)
    {
        ResetWorkArea(288);
        usedEntries[0] = 0;
        // Symbols up to 256 are simple; from 257 on, LengthBase and LengthExtraBits are indexed
        // from symbol 257.
        int result = BuildHuffmanTree(lengths, 0, literalCount, 257, LengthBase, LengthExtraBits, literalTable, literalBits, table, usedEntries, workValues);
        // A literal tree with zero root bits, meaning all lengths are zero, is rejected even
        // though the builder returned 0.
        if (result != 0 || literalBits[0] == 0)
        {
            if (result == -3)
            {
                codec.abcd = StringPool.Lookup(-188244757);
            }
            else if (result != -4)
            {
                codec.abcd = StringPool.Lookup(-188244782);
                result = -3;
            }

            return result;
        }

        // usedEntries is not reset here, so the distance tables go after the literal tables in
        // table and count toward the same 1440-entry limit.
        ResetWorkArea(288);
        // simpleCount 0 makes every distance symbol go through DistanceBase and DistanceExtraBits.
        result = BuildHuffmanTree(lengths, literalCount, distanceCount, 0, DistanceBase, DistanceExtraBits, distanceTable, distanceBits, table, usedEntries, workValues);
        // An all-zero distance tree is accepted only when literalCount is at most 257, that is,
        // when no length symbols are present.
        if (result != 0 || (distanceBits[0] == 0 && literalCount > 257))
        {
            if (result == -3)
            {
                codec.abcd = StringPool.Lookup(-188244807);
            }
            else if (result == -5)
            {
                codec.abcd = StringPool.Lookup(-188244838);
                result = -3;
            }
            else if (result != -4)
            {
                codec.abcd = StringPool.Lookup(-188244101);
                result = -3;
            }

            return result;
        }

        return 0;
    }

    /// <summary>
    /// Hands out the shared static fixed tables with root widths of 9 and 5 bits; the arrays are
    /// assigned by reference, so callers share them.
    /// </summary>
    internal static int GetFixedTables
        (int[] literalBits, int[] distanceBits, int[][] literalTable, int[][] distanceTable, Codebook codec)
    {
        literalBits[0] = 9;
        distanceBits[0] = 5;
        literalTable[0] = FixedLiteralTable;
        distanceTable[0] = FixedDistanceTable;
        return 0;
    }

    /// <summary>
    /// Allocates the scratch arrays on first use and zeroes the parts a build reads. workValues
    /// grows when a larger size is asked for and is never shrunk. usedEntries is not zeroed here;
    /// callers do that.
    /// </summary>
    private void ResetWorkArea(int size)
    {
        if (usedEntries == null)
        {
            usedEntries = new int[1];
            workValues = new int[size];
            lengthCounts = new int[16];
            entry = new int[3];
            tableStack = new int[15];
            offsets = new int[16];
        }

        if (workValues.Length < size)
        {
            workValues = new int[size];
        }

        int index;
        for (index = 0; index < size; index++)
        {
            workValues[index] = 0;
        }

        for (index = 0; index < 16; index++)
        {
            lengthCounts[index] = 0;
        }

        for (index = 0; index < 3; index++)
        {
            entry[index] = 0;
        }

        // lengthCounts has just been zeroed, so copying it clears tableStack and offsets as well.
        System.Array.Copy(lengthCounts, 0, tableStack, 0, 15);
        System.Array.Copy(lengthCounts, 0, offsets, 0, 16);
        return;
    }
}


/// <summary>
/// Three static maps from integer codes to pooled strings, filled once by the static constructor
/// before first use. They are non-generic Hashtables, so values come back as object.
/// </summary>
internal sealed class MessageTables
{
    public static System.Collections.Hashtable StandardMessages;

    public static System.Collections.Hashtable ExtendedMessages;

    public static System.Collections.Hashtable AdditionalMessages;

    static MessageTables()
    {
        StandardMessages = new System.Collections.Hashtable() { { 1, StringPool.Lookup(-187946374) }, { 2, StringPool.Lookup(-187946414) }, { 3, StringPool.Lookup(-187946444) }, { 100, StringPool.Lookup(-187946475) }, { 101, StringPool.Lookup(-187946271) }, { 102, StringPool.Lookup(-187946241) }, { 103, StringPool.Lookup(-187946293) }, { 104, StringPool.Lookup(-187946333) }, { 105, StringPool.Lookup(-187946318) }, { 106, StringPool.Lookup(-187946354) }, { 107, StringPool.Lookup(-187945628) }, { 108, StringPool.Lookup(-187945615) }, { 109, StringPool.Lookup(-187945655) }, { 110, StringPool.Lookup(-187945638) }, { 111, StringPool.Lookup(-187945678) }, { 112, StringPool.Lookup(-187945715) }, { 113, StringPool.Lookup(-187945698) }, { 114, StringPool.Lookup(-187945495) }, { 117, StringPool.Lookup(-187945533) }, { 118, StringPool.Lookup(-187945507) }, { 119, StringPool.Lookup(-187945553) }, { 122, StringPool.Lookup(-187945542) }, { 123, StringPool.Lookup(-187945571) }, { 124, StringPool.Lookup(-187945877) }, { 126, StringPool.Lookup(-187945906) }, { 127, StringPool.Lookup(-187945938) }, { 128, StringPool.Lookup(-187945978) }, { 129, StringPool.Lookup(-187945954) }, { 132, StringPool.Lookup(-187945734) }, { 200, StringPool.Lookup(-187945766) }, { 208, StringPool.Lookup(-187945796) }, { 501, StringPool.Lookup(-187945846) }, { 502, StringPool.Lookup(-187945114) }, { 503, StringPool.Lookup(-187945147) }, { 504, StringPool.Lookup(-187945121) }, { 508, StringPool.Lookup(-187945170) }, { 517, StringPool.Lookup(-187945213) }, { 522, StringPool.Lookup(-187944986) }, { 524, StringPool.Lookup(-187945017) }, { 525, StringPool.Lookup(-187945006) }, { 526, StringPool.Lookup(-187945027) }, { 527, StringPool.Lookup(-187945079) }, { 528, StringPool.Lookup(-187945354) }, { 529, StringPool.Lookup(-187945392) }, { 534, StringPool.Lookup(-187945428) }, { 535, StringPool.Lookup(-187945470) }, { 536, StringPool.Lookup(-187945240) }, { 538, StringPool.Lookup(-187945267) }, { 539, StringPool.Lookup(-187945300) }, { 542, StringPool.Lookup(-187945331) }, { 543, StringPool.Lookup(-187948674) }, { 544, StringPool.Lookup(-187948719) } };
        ExtendedMessages = new System.Collections.Hashtable() { { 115, StringPool.Lookup(-187948755) }, { 116, StringPool.Lookup(-187948738) }, { 121, StringPool.Lookup(-187948778) }, { 125, StringPool.Lookup(-187948547) }, { 131, StringPool.Lookup(-187948638) }, { 201, StringPool.Lookup(-187948660) }, { 202, StringPool.Lookup(-187948956) }, { 203, StringPool.Lookup(-187948932) }, { 204, StringPool.Lookup(-187948971) }, { 205, StringPool.Lookup(-187949016) }, { 206, StringPool.Lookup(-187949046) }, { 207, StringPool.Lookup(-187948812) }, { 401, StringPool.Lookup(-187948841) }, { 402, StringPool.Lookup(-187948888) }, { 404, StringPool.Lookup(-187948916) }, { 406, StringPool.Lookup(-187948184) } };
        // Key 208 also appears in StandardMessages, so which text a caller gets for 208 depends on
        // which map it reads.
        AdditionalMessages = new System.Collections.Hashtable() { { 208, StringPool.Lookup(-187948209) }, { 209, StringPool.Lookup(-187948253) }, { 300, StringPool.Lookup(-187948274) } };
    }
}


/// <summary>
/// Holds named strings and indexed texts that start from pooled defaults; ApplyCulture swaps some
/// of them by country, and the setters let callers override any of them.
/// </summary>
internal sealed class LocaleStrings : IDocumentHost
{
    private string primaryName = StringPool.Lookup(-187719698);

    private string secondaryName = StringPool.Lookup(-187720103);

    private string tertiaryName = StringPool.Lookup(-187720163);

    private string quaternaryName = StringPool.Lookup(-187719984);

    private string quinaryName = StringPool.Lookup(-187720007);

    private string alternateName = StringPool.Lookup(-187723442);

    private string fallbackName = StringPool.Lookup(-187723531);

    /// <summary>
    /// Starts empty; it is also what GetText returns for any kind it does not list.
    /// </summary>
    private string defaultText = string.Empty;

    private string firstText = StringPool.Lookup(-187723527);

    private string secondText = StringPool.Lookup(-187723570);

    private string thirdText = StringPool.Lookup(-187723554);

    private string fourthText = StringPool.Lookup(-187723604);

    private string fifthText = StringPool.Lookup(-187723587);

    private string sixthText = StringPool.Lookup(-187723646);

    private string seventhText = StringPool.Lookup(-187723619);

    private string eighthText = StringPool.Lookup(-187722897);

    private string ninthText = StringPool.Lookup(-187722884);

    public LocaleStrings()
    {
    }

    /// <summary>
    /// Runs the base culture handling first, then picks names from the inherited axpp country
    /// value. Most cases set only primaryName and fallbackName; Spain, Japan, China/Taiwan and
    /// Turkey also set some of the other names. Names the matched case does not set keep their
    /// current value, whether that comes from the initializer or an earlier call.
    /// </summary>
    internal override void ApplyCulture(System.Globalization.CultureInfo culture)
    {
        base.ApplyCulture(culture);
        IFontProvider country = axpp;
        switch (country)
        {
            case IFontProvider.LatinAmerica:
                primaryName = StringPool.Lookup(-187720541);
                fallbackName = StringPool.Lookup(-187723431);
                break;

            case IFontProvider.Russia:
                primaryName = StringPool.Lookup(-187720522);
                fallbackName = StringPool.Lookup(-187723475);
                break;

            case IFontProvider.Greece:
                primaryName = StringPool.Lookup(-187720575);
                fallbackName = StringPool.Lookup(-187723458);
                break;

            // Stacked case labels share one assignment, so Netherlands gets the same strings as
            // Belgium.
            case IFontProvider.Netherlands:

            case IFontProvider.Belgium:
                primaryName = StringPool.Lookup(-187720560);
                fallbackName = StringPool.Lookup(-187723505);
                break;

            case IFontProvider.France:
                primaryName = StringPool.Lookup(-187720560);
                fallbackName = StringPool.Lookup(-187723502);
                break;

            case IFontProvider.Italy:
                primaryName = StringPool.Lookup(-187720560);
                fallbackName = StringPool.Lookup(-187723267);
                break;

            case IFontProvider.Hungary:
                primaryName = StringPool.Lookup(-187719836);
                fallbackName = StringPool.Lookup(-187723285);
                break;

            case IFontProvider.Denmark:
                primaryName = StringPool.Lookup(-187720560);
                fallbackName = StringPool.Lookup(-187723327);
                break;

            case IFontProvider.Sweden:
                primaryName = StringPool.Lookup(-187719830);
                fallbackName = StringPool.Lookup(-187723307);
                break;

            case IFontProvider.Norway:
                primaryName = StringPool.Lookup(-187720560);
                fallbackName = StringPool.Lookup(-187723303);
                break;

            case IFontProvider.Poland:
                primaryName = StringPool.Lookup(-187719815);
                fallbackName = StringPool.Lookup(-187723347);
                break;

            case IFontProvider.Switzerland:

            case IFontProvider.Austria:

            case IFontProvider.Germany:
                primaryName = StringPool.Lookup(-187720560);
                fallbackName = StringPool.Lookup(-187723505);
                break;

            case IFontProvider.Spain:
                primaryName = StringPool.Lookup(-187720560);
                secondaryName = StringPool.Lookup(-187720126);
                tertiaryName = StringPool.Lookup(-187720177);
                quaternaryName = StringPool.Lookup(-187719994);
                fallbackName = StringPool.Lookup(-187723290);
                break;

            case IFontProvider.Mexico:
                primaryName = StringPool.Lookup(-187720560);
                fallbackName = StringPool.Lookup(-187723290);
                break;

            case IFontProvider.Thailand:
                primaryName = StringPool.Lookup(-187719859);
                fallbackName = StringPool.Lookup(-187723338);
                break;

            case IFontProvider.Japan:
                primaryName = StringPool.Lookup(-187719856);
                secondaryName = StringPool.Lookup(-187719800);
                alternateName = StringPool.Lookup(-187720036);
                fallbackName = StringPool.Lookup(-187723389);
                break;

            case IFontProvider.SouthKorea:
                primaryName = StringPool.Lookup(-187719899);
                fallbackName = StringPool.Lookup(-187723370);
                break;

            case IFontProvider.Vietnam:
                primaryName = StringPool.Lookup(-187719896);
                fallbackName = StringPool.Lookup(-187723365);
                break;

            case IFontProvider.China:

            case IFontProvider.Taiwan:
                primaryName = StringPool.Lookup(-187719856);
                secondaryName = StringPool.Lookup(-187719749);
                tertiaryName = StringPool.Lookup(-187720149);
                quaternaryName = StringPool.Lookup(-187719966);
                quinaryName = StringPool.Lookup(-187720031);
                alternateName = StringPool.Lookup(-187720051);
                fallbackName = StringPool.Lookup(-187723668);
                break;

            case IFontProvider.Turkey:
                primaryName = StringPool.Lookup(-187719879);
                secondaryName = StringPool.Lookup(-187720095);
                tertiaryName = StringPool.Lookup(-187720132);
                quaternaryName = StringPool.Lookup(-187719945);
                quinaryName = StringPool.Lookup(-187720022);
                alternateName = StringPool.Lookup(-187723409);
                fallbackName = StringPool.Lookup(-187723663);
                break;

            case IFontProvider.India:
                primaryName = StringPool.Lookup(-187719934);
                fallbackName = StringPool.Lookup(-187723712);
                break;

            case IFontProvider.Egypt:

            case IFontProvider.Algeria:

            case IFontProvider.Tunisia:

            case IFontProvider.Libya:

            case IFontProvider.Lebanon:

            case IFontProvider.Jordan:

            case IFontProvider.Syria:

            case IFontProvider.Iraq:

            case IFontProvider.Kuwait:

            case IFontProvider.SaudiArabia:

            case IFontProvider.UnitedArabEmirates:

            case IFontProvider.Qatar:
                primaryName = StringPool.Lookup(-187719905);
                fallbackName = StringPool.Lookup(-187723695);
                break;

            case IFontProvider.Brazil:

            case IFontProvider.Portugal:
                // primaryName is set from the same pooled key its field initializer uses.
                primaryName = StringPool.Lookup(-187719698);
                fallbackName = StringPool.Lookup(-187723740);
                break;

            case IFontProvider.Iceland:
                primaryName = StringPool.Lookup(-187719683);
                fallbackName = StringPool.Lookup(-187723733);
                break;

            case IFontProvider.Finland:
                primaryName = StringPool.Lookup(-187719737);
                fallbackName = StringPool.Lookup(-187723713);
                break;

            case IFontProvider.CzechRepublic:
                primaryName = StringPool.Lookup(-187719733);
                fallbackName = StringPool.Lookup(-187723776);
                break;

            case IFontProvider.Israel:
                primaryName = StringPool.Lookup(-187719713);
                fallbackName = StringPool.Lookup(-187723755);
                break;

            case IFontProvider.Iran:
                primaryName = StringPool.Lookup(-187719768);
                fallbackName = StringPool.Lookup(-187723548);
                break;

            // Countries not listed keep every name as it is.
            default:
                // Nothing to do here.
                break;
        }
    }

    public override string GetPrimaryName()
    {
        return primaryName;
    }

    public void SetPrimaryName(string value)
    {
        primaryName = value;
    }

    public override string GetSecondaryName()
    {
        return secondaryName;
    }

    public void SetSecondaryName(string value)
    {
        secondaryName = value;
    }

    public override string GetTertiaryName()
    {
        return tertiaryName;
    }

    public void SetTertiaryName(string value)
    {
        tertiaryName = value;
    }

    public override string GetQuaternaryName()
    {
        return quaternaryName;
    }

    public void SetQuaternaryName(string value)
    {
        quaternaryName = value;
    }

    public override string GetQuinaryName()
    {
        return quinaryName;
    }

    public void SetQuinaryName(string value)
    {
        quinaryName = value;
    }

    public override string GetAlternateName()
    {
        return alternateName;
    }

    public void SetAlternateName(string value)
    {
        alternateName = value;
    }

    public override string GetFallbackName()
    {
        return fallbackName;
    }

    public void SetFallbackName(string value)
    {
        fallbackName = value;
    }

    /// <summary>
    /// Maps each kind to its field; any value not listed falls back to defaultText.
    /// </summary>
    public override string GetText(StringKind2 kind)
    {
        StringKind2 selected = kind;
        switch (selected)
        {
            case StringKind2.Default:
                return defaultText;

            case StringKind2.First:
                return firstText;

            case StringKind2.Second:
                return secondText;

            case StringKind2.Third:
                return thirdText;

            case StringKind2.Fourth:
                return fourthText;

            case StringKind2.Fifth:
                return fifthText;

            case StringKind2.Sixth:
                return sixthText;

            case StringKind2.Seventh:
                return seventhText;

            case StringKind2.Eighth:
                return eighthText;

            case StringKind2.Ninth:
                return ninthText;

            default:
                return defaultText;
        }
    }

    /// <summary>
    /// Writes to the field GetText reads for the same kind, so unlisted kinds overwrite
    /// defaultText.
    /// </summary>
    public void SetText(StringKind2 kind, string value)
    {
        switch (kind)
        {
            case StringKind2.Default:
                defaultText = value;
                break;

            case StringKind2.First:
                firstText = value;
                break;

            case StringKind2.Second:
                secondText = value;
                break;

            case StringKind2.Third:
                thirdText = value;
                break;

            case StringKind2.Fourth:
                fourthText = value;
                break;

            case StringKind2.Fifth:
                fifthText = value;
                break;

            case StringKind2.Sixth:
                sixthText = value;
                break;

            case StringKind2.Seventh:
                seventhText = value;
                break;

            case StringKind2.Eighth:
                eighthText = value;
                break;

            case StringKind2.Ninth:
                ninthText = value;
                break;

            default:
                defaultText = value;
                break;
        }
    }
}


/// <summary>
/// Encrypts content under a key drawn from a bound generator and builds an envelope holding the
/// encrypted bytes, one entry per encryptor in bcnq, the algorithm identifier and iv.
/// </summary>
internal sealed class PayloadPackager : SerializerBase
{
    /// <summary>
    /// Key material is read once from generator and used both for the key and for the algorithm
    /// parameters. Payload, crypto and IO failures during encryption become PackageException with a
    /// distinct message each, keeping the cause as inner exception.
    /// </summary>
    private KeyBundle Package(ConnectionDefinition content, string algorithmName, BlockStreamBase2 generator)
    {
        KeyBytes key;
        Algorithm algorithm;
        BlobValue encryptedContent;
        BlobValue iv;
        try
        {
            byte[] keyMaterial = generator.GetBytes();
            key = BlockSplitter.balt(algorithmName, keyMaterial);
            SerializableBase parameters = bcnu(algorithmName, keyMaterial);
            CipherParameters cipherParameters;
            algorithm = bcnu(algorithmName, key, parameters, out cipherParameters);
            BlockCipher3 cipher = CryptoFactory.byfe(algorithmName);
            cipher.kiu(cipherParameters);
            // The content writes into output, which wraps buffer and the initialized cipher.
            // output is closed before buffer.ToArray, so the array is taken only after the writing
            // side has finished.
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            System.IO.Stream output = new TeeStream4(buffer, new DigestTransform(cipher));
            content.pvy(output);
            StreamUtil.CloseStream(output);
            encryptedContent = new ChunkedByteArray(buffer.ToArray());
            // iv is built from what CryptoFactory.byfe returns for the cipher after encryption.
            iv = new AsnOctetString(CryptoFactory.byfe(cipher));
        }
        catch (PayloadFormatException ex)
        {
            throw new PackageException(StringPool.Lookup(-188286376), ex);
        }
        catch (CryptoException ex)
        {
            throw new PackageException(StringPool.Lookup(-188286402), ex);
        }
        catch (System.IO.IOException ex)
        {
            throw new PackageException(StringPool.Lookup(-188286436), ex);
        }

        ElementCollection recipients = new ElementCollection();
        // Each encryptor wraps the same key with bcnr; with no encryptors the envelope still gets
        // built with an empty recipient list. Only CryptoException and AppException are rewrapped
        // here; others propagate.
        foreach (EncryptorBase encryptor in bcnq)
        {
            try
            {
                recipients.xgz((SerializableBase)encryptor.xay(key, bcnr));
            }
            catch (CryptoException ex)
            {
                throw new PackageException(StringPool.Lookup(-188286259), ex);
            }
            catch (AppException ex)
            {
                throw new PackageException(StringPool.Lookup(-188286294), ex);
            }
        }

        // The encrypted bytes are wrapped first and then nested, with the recipients, algorithm
        // and iv, inside the outer envelope.
        AlgorithmIdentifier4 contentInfo = new AlgorithmIdentifier4(StyleKeys.Heading1, encryptedContent);
        AlgorithmIdentifier4 envelope = new AlgorithmIdentifier4(StyleKeys.Label, new ObjectRecord2(null, new RecordList(recipients), algorithm, null, contentInfo, null, iv, null));
        return new KeyBundle(envelope);
    }

    /// <summary>
    /// Creates the generator from the algorithm name and binds it with bcnr and the generator's
    /// block size before delegating; that order is needed because the private overload reads key
    /// material straight away.
    /// </summary>
    public KeyBundle Package(ConnectionDefinition content, string algorithmName)
    {
        try
        {
            BlockStreamBase2 generator = TypeRegistry2.CreateFromName(algorithmName);
            generator.Bind(new BitLayout(bcnr, generator.GetBlockSize()));
            return Package(content, algorithmName, generator);
        }
        catch (PayloadFormatException ex)
        {
            throw new PackageException(StringPool.Lookup(-188286320), ex);
        }
    }
}


/// <summary>
/// Formatter set up from a pattern string, rounding values to whole numbers and leaving segment
/// text unchanged.
/// </summary>
internal sealed class TextLayoutEngine2 : NumberPatternFormatter
{
    internal TextLayoutEngine2(FormatContext context, string pattern) : base(context)
    {
        if (pattern == null)
        {
            // A null pattern falls back to the context's own pattern.
            pattern = context.aqbc();
        }

        LoadSymbols(bdfj.aqbd());
        char[] chars = pattern.ToCharArray();
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(chars.Length);
        // When ParsePattern rewrites the pattern into buffer, the rewrite replaces chars and
        // buffer is cleared, so it can gather literal text during tokenizing.
        if (ParsePattern(chars, 0, chars.Length, buffer))
        {
            if (buffer.Length > 0)
            {
                chars = StringHelpers.ToCharArray(buffer);
                buffer.Length = 0;
            }
        }

        int position = 0;
        int length = chars.Length;
        int start = 0;
        System.Text.StringBuilder suffix = new System.Text.StringBuilder(chars.Length);
        LineBuilder builder = new LineBuilder(bdfj, buffer, suffix);
        Scaler.alpi(-1);
        while (position < length)
        {
            position = ParseToken(chars, position, length, start, builder);
            // A negative return encodes where a literal run starts, as -(p)-1: a return of -6
            // resumes at 5 and marks 5 as the run start.
            if (position < 0)
            {
                position = -position - 1;
                start = position;
            }
        }

        // Characters from the last run start to the end were not consumed as tokens, so they are
        // kept as literal text.
        if (start < length)
        {
            buffer.Append(chars, start, length - start);
        }

        // The pending line is committed before Configure reads the builder and the suffix text.
        builder.CommitLine(false, 0);
        Configure(builder, suffix.ToString());
    }

    /// <summary>
    /// Math.Round uses round-half-to-even by default, so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    protected override double ApplyScale(double value)
    {
        return System.Math.Round(value);
    }

    /// <summary>
    /// Segment boundaries are ignored and the characters are returned as passed in.
    /// </summary>
    protected override char[] ApplySegments(char[] chars, int[] starts, int[] ends)
    {
        return chars;
    }
}
