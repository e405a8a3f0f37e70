/*
 * Describes one font table: the binary type of each of its fields, defaults for fields still
 * missing after reading, and a pass that recomputes summary metrics before the data length is
 * measured. GetDataLength walks every entry of the FontModel once and gathers minimums, maximums,
 * counts and an average. It then writes these into this table's own record in the model and into
 * three other table records, filling some fields only when they are still null. Both constructors
 * call InitializeTables, so TypeMap and ValueCounts exist before any values are read or written.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Font metrics table whose values are collected from the font model.
/// </summary>
internal class FontMetricsTable : TiffTagEntry
{
    /// <summary>
    /// Used when the table's position is already known: checksum, offset and length go to the base
    /// entry under the same table name the other constructor uses.
    /// </summary>
    public FontMetricsTable(uint checksum, uint offset, uint length) : base(ResourceStrings2.GetString(-923525336), checksum, offset, length)
    {
        InitializeTables();
    }

    /// <summary>
    /// Builds the table from values already in memory instead of from a file position; the type
    /// maps are set up just as in the other constructor.
    /// </summary>
    public FontMetricsTable(Dictionary<string, object> values) : base(ResourceStrings2.GetString(-923525336))
    {
        InitializeTables();
        Values = values;
    }

    /// <summary>
    /// Builds the table values and adds defaults for the missing entries.
    /// </summary>
    /// <param name="reader">The buffer reader.</param>
    /// <param name="model">The font model.</param>
    public override Dictionary<string, object> BuildValues(ByteBufferReader2 reader, FontModel model)
    {
        // Starts from whatever the base reader produced. The checks below only add keys that are
        // absent, so values read from the buffer are never overwritten.
        Dictionary<string, object> values = base.BuildValues(reader, model);

        if (!values.ContainsKey(ResourceStrings2.GetString(-923525315)))
        {
            // Missing fields get fixed defaults: this one 1, one further down 32, and the rest 0.
            values.Add(ResourceStrings2.GetString(-923525315), 1);
        }

        if (!values.ContainsKey(ResourceStrings2.GetString(-923525354)))
        {
            values.Add(ResourceStrings2.GetString(-923525354), 0);
        }

        if (!values.ContainsKey(ResourceStrings2.GetString(-923528977)))
        {
            values.Add(ResourceStrings2.GetString(-923528977), 0);
        }

        if (!values.ContainsKey(ResourceStrings2.GetString(-923528976)))
        {
            values.Add(ResourceStrings2.GetString(-923528976), 0);
        }

        if (!values.ContainsKey(ResourceStrings2.GetString(-923529009)))
        {
            values.Add(ResourceStrings2.GetString(-923529009), 0);
        }

        if (!values.ContainsKey(ResourceStrings2.GetString(-923528997)))
        {
            values.Add(ResourceStrings2.GetString(-923528997), 32);
        }

        if (!values.ContainsKey(ResourceStrings2.GetString(-923529047)))
        {
            values.Add(ResourceStrings2.GetString(-923529047), 0);
        }

        return values;
    }

    /// <summary>
    /// Updates the metrics of the related tables and gets the data length.
    /// </summary>
    /// <param name="model">The font model.</param>
    /// <returns>Length of the data</returns>
    public override uint GetDataLength(FontModel model)
    {
        // Minimum trackers start at 16384 and maximum trackers at -16384. If no entry qualifies,
        // they keep these values and are written out unchanged as shorts.
        double minTolerance = 16384;
        double minOffset = 16384;
        double maxSpacing = -16384;
        double maxWeight = -16384;
        // With no qualifying entry this stays -1, which the ushort cast at the end turns into
        // 65535.
        int maxFlags = -1;

        double minRatio = 16384;
        double minExtent = 16384;
        double maxExtent = -16384;

        double flagsSum = 0;

        // Starts above any 16-bit index. If there are no indices, or every index is 0xFFFF, the
        // ushort casts later write 0xFFFF for both the minimum and the maximum.
        int minIndex = 0x10FFFF;
        int maxIndex = -1;

        int maxItemTotal = 0;
        int maxSegmentCount = 0;

        int maxCompositeItems = 0;
        int maxCompositeSegments = 0;

        int reservedCount = 0;
        int compositeCount = 0;
        int entryCount = 0;

        foreach (PolylineSettings entry in model.GetEntries())
        {
            // Enabled entries are treated as composites. Their own segments are ignored, and their
            // totals come from the entries their markers point to.
            if (entry.GetEnabled())
            {
                int segmentTotal = 0;
                int itemTotal = 0;
                foreach (HandlerSlot slot in entry.GetMarkers())
                {
                    // The marker index is used directly as a position in the model's entry list.
                    // For example, markers to an entry with two segments of 3 and 4 items and to
                    // an entry with one segment of 5 items give segmentTotal 3 and itemTotal 12.
                    PolylineSettings target = model.GetEntries()[slot.GetIndex()];
                    segmentTotal += target.GetSegments().Count;

                    if (target.GetSegments().Count > 0)
                    {
                        foreach (ItemCollection3 segment in target.GetSegments())
                        {
                            itemTotal += segment.ItemCount();
                        }
                    }
                }

                // Only enabled entries count as composites, so compositeCount is the number of
                // enabled entries and the maxima are taken over per-composite totals.
                compositeCount++;
                maxCompositeItems = Math.Max(maxCompositeItems, itemTotal);
                maxCompositeSegments = Math.Max(maxCompositeSegments, segmentTotal);
            }
            else if (entry.GetSegments().Count > 0)
            {
                // Disabled entries that have segments feed the simple maxima: the largest segment
                // count and the largest total item count of any one entry.
                maxSegmentCount = Math.Max(maxSegmentCount, entry.GetSegments().Count);

                int itemTotal = 0;
                foreach (ItemCollection3 segment in entry.GetSegments())
                {
                    itemTotal += segment.ItemCount();
                }

                maxItemTotal = Math.Max(maxItemTotal, itemTotal);
            }

            // Entries that are neither enabled nor have segments are left out of the metrics and
            // the average, but their indices are still scanned below.
            if (entry.GetEnabled() || entry.GetSegments().Count > 0)
            {
                if (entry.GetTolerance() < minTolerance)
                {
                    minTolerance = entry.GetTolerance();
                }

                if (entry.GetOffset() < minOffset)
                {
                    minOffset = entry.GetOffset();
                }

                if (entry.GetSpacing() > maxSpacing)
                {
                    maxSpacing = entry.GetSpacing();
                }

                if (entry.GetWeight() > maxWeight)
                {
                    maxWeight = entry.GetWeight();
                }

                maxFlags = Math.Max(maxFlags, (int)entry.GetFlags());

                minRatio = Math.Min(minRatio, entry.GetRatio());
                // Extent uses flags minus spacing; for example, flags 600 and spacing 50 give 550
                // as a candidate minimum.
                minExtent = Math.Min(minExtent, entry.GetFlags() - entry.GetSpacing());
                maxExtent = Math.Max(maxExtent, entry.GetSpacing());

                // Each flags value is narrowed to short before it is added, so the average at the
                // end is taken over the narrowed values.
                flagsSum += (short)entry.GetFlags();

                entryCount++;
            }

            foreach (int index in entry.GetIndices())
            {
                // 0xFFFF entries are skipped so they never become the maximum index.
                if (index != 0xFFFF)
                {
                    minIndex = Math.Min(minIndex, index);
                    maxIndex = Math.Max(maxIndex, index);
                }
            }
        }

        model[ResourceStrings2.GetString(-923525336)][ResourceStrings2.GetString(-923391652)] = (ushort)4;
        // Appends the suffix string to the current value, starting empty if that value is null,
        // and keeps the first four characters. This matches the count of 4 registered for this Tag
        // field in InitializeTables. A combined string shorter than four throws
        // ArgumentOutOfRangeException.
        model[ResourceStrings2.GetString(-923525336)][ResourceStrings2.GetString(-923529082)] = (model[ResourceStrings2.GetString(-923525336)][ResourceStrings2.GetString(-923529082)]?.ToString() + ResourceStrings2.GetString(-923529066)).Substring(0, 4);
        // Averages the summed flags over the qualifying entries. The divisor falls back to 1, so
        // an empty model writes 0 instead of dividing by zero. Flags 500 and 701 give 600.5, which
        // the short cast truncates to 600.
        model[ResourceStrings2.GetString(-923525336)][ResourceStrings2.GetString(-923529061)] = (short)(flagsSum / (entryCount != 0 ? entryCount : 1));
        model[ResourceStrings2.GetString(-923525336)][ResourceStrings2.GetString(-923529097)] = 268435456u;

        model[ResourceStrings2.GetString(-923525336)][ResourceStrings2.GetString(-923529151)] = (ushort)minIndex;
        model[ResourceStrings2.GetString(-923525336)][ResourceStrings2.GetString(-923529126)] = (ushort)maxIndex;

        // In this second table the field keeps any existing value; 1 is written only when nothing
        // is set.
        if (model[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923391652)] == null)
        {
            model[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923391652)] = 1d;
        }

        // The extrema from the scan are narrowed: maxFlags to ushort, and the ratio and extents to
        // short, which drops any fraction.
        model[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923525997)] = (ushort)maxFlags;
        model[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923526035)] = (short)minRatio;
        model[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923526076)] = (short)minExtent;
        model[ResourceStrings2.GetString(-923530747)][ResourceStrings2.GetString(-923526054)] = (short)maxExtent;

        // In this third table, two fields get defaults (1 and 8) only when they are null. The
        // tolerance, offset, spacing and weight results always replace what is there.
        if (model[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923391652)] == null)
        {
            model[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923391652)] = 1d;
        }

        if (model[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923525906)] == null)
        {
            model[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923525906)] = (ushort)8;
        }

        model[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526359)] = (short)minTolerance;
        model[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526338)] = (short)minOffset;
        model[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526397)] = (short)maxSpacing;
        model[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526392)] = (short)maxWeight;

        // The fourth table is looked up through GetTables rather than through the model indexer.
        // Its entry count covers every model entry, including those skipped by the metric checks
        // above.
        TiffTagEntry table = model.GetTables()[ResourceStrings2.GetString(-923530721)];
        table[ResourceStrings2.GetString(-923391652)] = 1d;
        table[ResourceStrings2.GetString(-923526582)] = (ushort)model.GetEntries().Length;
        table[ResourceStrings2.GetString(-923525731)] = (ushort)maxItemTotal;
        table[ResourceStrings2.GetString(-923525779)] = (ushort)maxSegmentCount;
        table[ResourceStrings2.GetString(-923525765)] = (ushort)maxCompositeItems;
        table[ResourceStrings2.GetString(-923525806)] = (ushort)maxCompositeSegments;
        // These five fields are set to 0 only when absent, so values already present survive the
        // recalculation.
        if (table[ResourceStrings2.GetString(-923525833)] == null)
        {
            table[ResourceStrings2.GetString(-923525833)] = (ushort)0;
        }

        if (table[ResourceStrings2.GetString(-923525832)] == null)
        {
            table[ResourceStrings2.GetString(-923525832)] = (ushort)0;
        }

        if (table[ResourceStrings2.GetString(-923525872)] == null)
        {
            table[ResourceStrings2.GetString(-923525872)] = (ushort)0;
        }

        if (table[ResourceStrings2.GetString(-923525393)] == null)
        {
            table[ResourceStrings2.GetString(-923525393)] = (ushort)0;
        }

        if (table[ResourceStrings2.GetString(-923525424)] == null)
        {
            table[ResourceStrings2.GetString(-923525424)] = (ushort)0;
        }

        table[ResourceStrings2.GetString(-923525463)] = (ushort)reservedCount;
        table[ResourceStrings2.GetString(-923525491)] = (ushort)compositeCount;
        // Written as 1 when at least one enabled entry exists, otherwise 0.
        table[ResourceStrings2.GetString(-923525534)] = (short)(compositeCount > 0 ? 1 : 0);

        return base.GetDataLength(model);
    }

    /// <summary>
    /// Initialize the field tables
    /// </summary>
    protected void InitializeTables()
    {
        // Fresh maps replace any earlier ones. Each Add throws ArgumentException if two keys
        // resolve to the same string, so the keys here must stay distinct.
        TypeMap = new Dictionary<string, FieldType>();
        ValueCounts = new Dictionary<string, uint>();

        TypeMap.Add(ResourceStrings2.GetString(-923391652), FieldType.UShort);
        // These types pair with the casts in GetDataLength for the fields it writes. The average
        // key is Short and is written as short; the index range keys below are UShort and are
        // written as ushort.
        TypeMap.Add(ResourceStrings2.GetString(-923529061), FieldType.Short);
        TypeMap.Add(ResourceStrings2.GetString(-923529164), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923529216), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923529187), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528736), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528710), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528748), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528788), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528828), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528804), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528844), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528886), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528928), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528901), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528942), FieldType.UShort);

        TypeMap.Add(ResourceStrings2.GetString(-923528465), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528451), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528501), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528483), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528533), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528517), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528556), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528604), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528590), FieldType.Byte);
        TypeMap.Add(ResourceStrings2.GetString(-923528637), FieldType.Byte);

        TypeMap.Add(ResourceStrings2.GetString(-923528620), FieldType.ULong);
        TypeMap.Add(ResourceStrings2.GetString(-923529097), FieldType.ULong);
        TypeMap.Add(ResourceStrings2.GetString(-923528658), FieldType.ULong);
        TypeMap.Add(ResourceStrings2.GetString(-923528648), FieldType.ULong);

        // This is the only field with an explicit value count: a Tag of four values, which
        // GetDataLength keeps by cutting its string to four characters.
        TypeMap.Add(ResourceStrings2.GetString(-923529082), FieldType.Tag);
        ValueCounts.Add(ResourceStrings2.GetString(-923529082), 4u);

        TypeMap.Add(ResourceStrings2.GetString(-923528686), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923529151), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923529126), FieldType.UShort);

        TypeMap.Add(ResourceStrings2.GetString(-923528224), FieldType.Short);
        TypeMap.Add(ResourceStrings2.GetString(-923528196), FieldType.Short);
        TypeMap.Add(ResourceStrings2.GetString(-923528233), FieldType.Short);

        TypeMap.Add(ResourceStrings2.GetString(-923528284), FieldType.UShort);
        TypeMap.Add(ResourceStrings2.GetString(-923528270), FieldType.UShort);
    }
}
