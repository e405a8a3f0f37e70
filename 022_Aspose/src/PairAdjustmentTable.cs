/*
 * Holds pair adjustment values, loaded lazily. OnLoad parses subtables at the block's offset into
 * a GlyphMetricsProvider. GetAdjustments calls EnsureLoaded before returning that provider, and
 * OnLoadFrom replaces the pairs with a copy of another block's pairs. The creating constructor
 * builds an empty provider from the source metrics, while the reading constructor leaves the field
 * null until loading.
 */
using System.Collections.Generic;

/// <summary>
/// The block holding pair adjustment values.
/// </summary>
internal sealed class PairAdjustmentTable : LazyBlock
{
    private GlyphMetricsProvider adjustments;

    #region INTERNAL_FIELDS

    internal PairAdjustmentTable(CodestreamSource source, uint subId, uint nameLen, uint resourceDataLen)
        : base(source, subId, nameLen, resourceDataLen)
    {
    }

    /// <summary>
    /// A creating constructor
    /// </summary>
    internal PairAdjustmentTable(ProcessingContext container, FontFile vssObj)
        : base(container, vssObj)
    {
        adjustments = new GlyphMetricsProvider(GetSource().GetMetrics());
    }
    #endregion

    #region PUBLIC_METHODS
    public static string GetTableName()
    {
        return StringTable.DecodeString(2109475003);
    }

    public GlyphMetricsProvider GetAdjustments()
    {
        EnsureLoaded();

        return adjustments;
    }
    #endregion

    #region PRIVATE_METHODS
    internal override void OnSave(BigEndianReader2 writer)
    {
        base.OnSave(writer);
    }

    internal override void OnLoad(BigEndianReader2 reader)
    {
        base.OnLoad(reader);

        adjustments = new GlyphMetricsProvider(GetSource().GetMetrics());
        // The explicit seek makes parsing start at this block's offset, wherever base.OnLoad left
        // the reader.
        reader.SetPosition(GetOffset());

        reader.ReadUInt16Raw();
        // Each path entry starts with a 6-byte header of three 16-bit words: an unread word, the
        // entry length and the operations word.
        ushort noOfPaths = reader.ReadUInt16Raw();

        for (int i = 0; i < noOfPaths; i++)
        {
            reader.ReadUInt16Raw();
            ushort length = reader.ReadUInt16Raw();
            ushort operations = reader.ReadUInt16Raw();

            // The high byte of the operations word picks the kind; only kind 0 carries pair
            // records, and other kinds are skipped by reading past their data.
            int operation = (operations & 0xff00) >> 8;

            if (operation == 0)
            {
                // The kind-0 branch advances by its record count and ignores length. Each record
                // is 6 bytes: two unsigned ids and a signed 16-bit value.
                ushort count = reader.ReadUInt16Raw();
                reader.ReadUInt16Raw();
                reader.ReadUInt16Raw();
                reader.ReadUInt16Raw();

                for (int j = 0; j < count; j++)
                {
                    ushort opOne = reader.ReadUInt16Raw();
                    ushort opTwo = reader.ReadUInt16Raw();
                    short opThree = reader.ReadShort();

                    adjustments.SetPairValue(new OffsetValue(opOne), new OffsetValue(opTwo), opThree);
                }
            }
            else
            {
                // Skips the rest of the entry two bytes at a time, counting from its 6 header
                // bytes. For example, length 14 skips 4 words, and an odd length 15 also skips 4
                // words, leaving one byte.
                for (int k = 6; k + 1 < length; k += 2)
                {
                    reader.ReadUInt16Raw();
                }
            }
        }
    }

    internal override void OnLoadFrom(LazyBlock resource)
    {
        // A null resource leaves the current pairs unchanged, and a resource of another block type
        // throws RenderException2.
        if (resource == null)
        {
            return;
        }

        PairAdjustmentTable vssResource = resource as PairAdjustmentTable;
        if (vssResource == null)
        {
            throw new RenderException2(
                StringTable.DecodeString(2109594743));
        }

        PairTable mine = adjustments.Pairs;
        PairTable resourcesPathInfosAndOperations = vssResource.GetAdjustments().Pairs;

        // Each inner dictionary is rebuilt as a new one, so keys added to or removed from the
        // source's inner dictionaries afterwards do not change this table.
        mine.Clear();
        foreach (int sub in resourcesPathInfosAndOperations.Keys)
        {
            Dictionary<int, WeightedIndex> resourcePathOperations = resourcesPathInfosAndOperations[sub];

            Dictionary<int, WeightedIndex> myOperations = new Dictionary<int, WeightedIndex>();
            foreach (int subSub in resourcePathOperations.Keys)
            {
                myOperations.Add(subSub, resourcePathOperations[subSub]);
            }

            mine.Add(sub, myOperations);
        }
    }
    #endregion
}
