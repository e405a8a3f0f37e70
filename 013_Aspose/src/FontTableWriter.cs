/*
 * Registers typed, named fields for a glyph-based binary table and fills them in two passes.
 * CreateTableData adds defaults for fields the base reader left out. WriteMetricsTables scans
 * every glyph in settings to find bounds, advance and bearing extremes, the code point range and
 * point and contour maxima. It then stores these into this table and three others reached through
 * settings, and hands off to the base writer. It must run after the glyph items in settings are
 * loaded.
 */
using System;
using System.Collections.Generic;

class FontTableWriter : CodecParameterBase
{
    /// <summary>
    /// Field types are registered before any value exists; the three numbers go unchanged to the
    /// base along with the table key.
    /// </summary>
    public FontTableWriter(uint first, uint second, uint third)
        : base(StringTable.Get(2013321092), first, second, third)
    {
        InitializeTableTags();
    }

    /// <summary>
    /// The caller's dictionary becomes Values as it is, and InitializeTableTags runs first so the
    /// field types are already set.
    /// </summary>
    public FontTableWriter(Dictionary<string, object> tableInfo)
        : base(StringTable.Get(2013321092))
    {
        InitializeTableTags();
        this.Values = tableInfo;
    }

    public override Dictionary<string, object> CreateTableData(BinaryDataReader reader, ReportSettings settings)
    {
        // Defaults are added only for keys the base result lacks, so values read from the stream
        // are kept; for example, if the key fetched with 2013320745 was read as 20, it stays 20
        // rather than 32.
        Dictionary<string, object> retVal = base.CreateTableData(reader, settings);

        if (!retVal.ContainsKey(StringTable.Get(2013321099)))
        {
            retVal.Add(StringTable.Get(2013321099), 1);
        }
        if (!retVal.ContainsKey(StringTable.Get(2013320802)))
        {
            retVal.Add(StringTable.Get(2013320802), 0);
        }
        if (!retVal.ContainsKey(StringTable.Get(2013320797)))
        {
            retVal.Add(StringTable.Get(2013320797), 0);
        }
        if (!retVal.ContainsKey(StringTable.Get(2013320780)))
        {
            retVal.Add(StringTable.Get(2013320780), 0);
        }
        if (!retVal.ContainsKey(StringTable.Get(2013320765)))
        {
            retVal.Add(StringTable.Get(2013320765), 0);
        }
        if (!retVal.ContainsKey(StringTable.Get(2013320745)))
        {
            retVal.Add(StringTable.Get(2013320745), 32);
        }
        if (!retVal.ContainsKey(StringTable.Get(2013320711)))
        {
            retVal.Add(StringTable.Get(2013320711), 0);
        }
        return retVal;
    }

    public override uint WriteMetricsTables(ReportSettings settings)
    {
        // Each minimum starts at 16384 and each maximum at -16384, so the first outlined glyph
        // replaces them. With no outlined glyph they are written as those values, and
        // advanceWidthMax stays -1, which becomes 65535 in its ushort cast.
        int compositeCount = 0;
        int outlineCount = 0;
        double xMin = 16384d;
        double yMin = 16384d;
        double xMax = -16384d;
        double yMax = -16384d;
        int advanceWidthMax = -1;
        double minLeftSideBearing = 16384d;
        double minRightSideBearing = 16384d;
        double xMaxExtent = -16384d;
        double advanceSum = 0d;
        int firstChar = 1114111;
        int lastChar = -1;
        int maxPoints = 0;
        int maxContours = 0;
        int maxCompositePoints = 0;
        int maxCompositeContours = 0;
        int maxInstructionSize = 0;

        foreach (ChannelInfo2 glyph in settings.Items())
        {
            // A composite glyph adds only to the composite totals; its point and contour counts
            // come from the components it references, looked up by index in settings.Items().
            if (glyph.IsComposite())
            {
                int compositeContours = 0;
                int compositePoints = 0;

                foreach (GlyphReference reference in glyph.GetComponents())
                {
                    ChannelInfo2 component = settings.Items()[reference.GetIndex()];
                    compositeContours += component.GetContours().Count;

                    if (component.GetContours().Count > 0)
                    {
                        foreach (ItemList2 contour in component.GetContours())
                        {
                            compositePoints += contour.Count();
                        }
                    }
                }

                compositeCount++;
                maxCompositePoints = Math.Max(maxCompositePoints, compositePoints);
                maxCompositeContours = Math.Max(maxCompositeContours, compositeContours);
            }
            else if (glyph.GetContours().Count > 0)
            {
                // A simple glyph's points are summed across its contours; for example, two
                // contours of 10 and 6 points give 16 points and 2 contours.
                maxContours = Math.Max(maxContours, glyph.GetContours().Count);

                int points = 0;
                foreach (ItemList2 contour in glyph.GetContours())
                {
                    points += contour.Count();
                }
                maxPoints = Math.Max(maxPoints, points);
            }

            // Only glyphs with contours or components feed the bounds, advance and bearing figures
            // and outlineCount; empty glyphs still contribute code points below.
            if (glyph.IsComposite() || glyph.GetContours().Count > 0)
            {
                if (glyph.GetXMin() < xMin)
                {
                    xMin = glyph.GetXMin();
                }
                if (glyph.GetYMin() < yMin)
                {
                    yMin = glyph.GetYMin();
                }
                if (glyph.GetXMax() > xMax)
                {
                    xMax = glyph.GetXMax();
                }
                if (glyph.GetYMax() > yMax)
                {
                    yMax = glyph.GetYMax();
                }

                advanceWidthMax = Math.Max(advanceWidthMax, (int)glyph.GetAdvanceWidth());
                minLeftSideBearing = Math.Min(minLeftSideBearing, glyph.GetLeftSideBearing());
                // The right side bearing is the advance width minus xMax; for example, an advance
                // of 600 with xMax 550 gives 50.
                minRightSideBearing = Math.Min(minRightSideBearing, glyph.GetAdvanceWidth() - glyph.GetXMax());
                xMaxExtent = Math.Max(xMaxExtent, glyph.GetXMax());
                advanceSum += (short)glyph.GetAdvanceWidth();
                outlineCount++;
            }

            // Every glyph contributes its code points, whether or not it has an outline, except
            // that the value 65535 is skipped.
            foreach (int codePoint in glyph.GetCodePoints())
            {
                if (codePoint != 65535)
                {
                    firstChar = Math.Min(firstChar, codePoint);
                    lastChar = Math.Max(lastChar, codePoint);
                }
            }
        }

        settings[StringTable.Get(2013321092)][StringTable.Get(2013329320)] = (ushort)4;
        // The current text is joined with a fixed suffix and cut to four characters, matching the
        // 4-character length registered for this field; a null current value contributes nothing,
        // so only the suffix is left.
        settings[StringTable.Get(2013321092)][StringTable.Get(2013320946)] = (settings[StringTable.Get(2013321092)][StringTable.Get(2013320946)]?.ToString() + StringTable.Get(2013320930)).Substring(0, 4);
        // The double division is truncated by the short cast; for example, advances of 500 and 601
        // give 550. With no outlined glyph the divisor is 1 and the sum is 0, so 0 is written.
        settings[StringTable.Get(2013321092)][StringTable.Get(2013320937)] = (short)(advanceSum / (outlineCount != 0 ? outlineCount : 1));
        settings[StringTable.Get(2013321092)][StringTable.Get(2013320901)] = 268435456u;
        // Code points above 65535 are capped at 65535. With no code points found, firstChar stays
        // 1114111 and lastChar stays -1, and both are written as 65535.
        settings[StringTable.Get(2013321092)][StringTable.Get(2013320895)] = (ushort)Math.Min(firstChar, 65535);
        settings[StringTable.Get(2013321092)][StringTable.Get(2013320854)] = (ushort)Math.Min(lastChar, 65535);

        // Fields behind a null check are set only when they have no value yet; the others are
        // overwritten on every call.
        if (settings[StringTable.Get(2013325440)][StringTable.Get(2013329320)] == null)
        {
            settings[StringTable.Get(2013325440)][StringTable.Get(2013329320)] = 1d;
        }
        settings[StringTable.Get(2013325440)][StringTable.Get(2013317875)] = (ushort)advanceWidthMax;
        settings[StringTable.Get(2013325440)][StringTable.Get(2013317869)] = (short)minLeftSideBearing;
        settings[StringTable.Get(2013325440)][StringTable.Get(2013317826)] = (short)minRightSideBearing;
        settings[StringTable.Get(2013325440)][StringTable.Get(2013317816)] = (short)xMaxExtent;

        if (settings[StringTable.Get(2013325469)][StringTable.Get(2013329320)] == null)
        {
            settings[StringTable.Get(2013325469)][StringTable.Get(2013329320)] = 1d;
        }
        if (settings[StringTable.Get(2013325469)][StringTable.Get(2013317740)] == null)
        {
            settings[StringTable.Get(2013325469)][StringTable.Get(2013317740)] = (ushort)8;
        }
        settings[StringTable.Get(2013325469)][StringTable.Get(2013318057)] = (short)xMin;
        settings[StringTable.Get(2013325469)][StringTable.Get(2013318044)] = (short)yMin;
        settings[StringTable.Get(2013325469)][StringTable.Get(2013318019)] = (short)xMax;
        settings[StringTable.Get(2013325469)][StringTable.Get(2013317750)] = (short)yMax;

        // This table is taken from settings.Entries() and then indexed directly, unlike the tables
        // reached through settings[...].
        CodecParameterBase table = settings.Entries()[StringTable.Get(2013325500)];
        table[StringTable.Get(2013329320)] = 1d;
        // The glyph count is the number of items, cut to 16 bits by the ushort cast.
        table[StringTable.Get(2013318344)] = (ushort)settings.Items().Length;
        table[StringTable.Get(2013317629)] = (ushort)maxPoints;
        table[StringTable.Get(2013317613)] = (ushort)maxContours;
        table[StringTable.Get(2013317595)] = (ushort)maxCompositePoints;
        table[StringTable.Get(2013317552)] = (ushort)maxCompositeContours;
        if (table[StringTable.Get(2013317527)] == null)
        {
            table[StringTable.Get(2013317527)] = (ushort)0;
        }
        if (table[StringTable.Get(2013317510)] == null)
        {
            table[StringTable.Get(2013317510)] = (ushort)0;
        }
        if (table[StringTable.Get(2013317246)] == null)
        {
            table[StringTable.Get(2013317246)] = (ushort)0;
        }
        if (table[StringTable.Get(2013317231)] == null)
        {
            table[StringTable.Get(2013317231)] = (ushort)0;
        }
        if (table[StringTable.Get(2013317182)] == null)
        {
            table[StringTable.Get(2013317182)] = (ushort)0;
        }
        table[StringTable.Get(2013317161)] = (ushort)maxInstructionSize;
        table[StringTable.Get(2013317133)] = (ushort)compositeCount;
        // This is 1 when at least one composite glyph was seen and 0 otherwise.
        table[StringTable.Get(2013317344)] = (short)(compositeCount > 0 ? 1 : 0);

        // The base writer runs only after every field above is filled, so it sees the computed
        // values.
        return base.WriteMetricsTables(settings);
    }

    /// <summary>
    /// Each call replaces both dictionaries with new ones, and Add throws if a key repeats. Only
    /// the string field gets a length entry, of 4.
    /// </summary>
    protected void InitializeTableTags()
    {
        FieldTypes = new Dictionary<string, TableFieldType>();
        FieldLengths = new Dictionary<string, uint>();

        FieldTypes.Add(StringTable.Get(2013329320), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320937), TableFieldType.Int16);
        FieldTypes.Add(StringTable.Get(2013320832), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320572), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320555), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320540), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320502), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320480), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320472), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320688), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320680), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320640), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320614), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320604), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320585), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320302), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320285), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320267), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320249), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320235), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320217), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320201), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320416), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320400), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320398), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320369), TableFieldType.Byte);
        FieldTypes.Add(StringTable.Get(2013320352), TableFieldType.UInt32);
        // This field is registered as UInt32, matching the uint stored into it by
        // WriteMetricsTables.
        FieldTypes.Add(StringTable.Get(2013320901), TableFieldType.UInt32);
        FieldTypes.Add(StringTable.Get(2013320346), TableFieldType.UInt32);
        FieldTypes.Add(StringTable.Get(2013320052), TableFieldType.UInt32);
        FieldTypes.Add(StringTable.Get(2013320946), TableFieldType.String);
        FieldLengths.Add(StringTable.Get(2013320946), 4U);
        FieldTypes.Add(StringTable.Get(2013320046), TableFieldType.UInt16);
        // These two fields are UInt16, matching the ushort first and last code points that
        // WriteMetricsTables stores, capped at 65535.
        FieldTypes.Add(StringTable.Get(2013320895), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320854), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013320028), TableFieldType.Int16);
        FieldTypes.Add(StringTable.Get(2013320008), TableFieldType.Int16);
        FieldTypes.Add(StringTable.Get(2013319973), TableFieldType.Int16);
        FieldTypes.Add(StringTable.Get(2013319952), TableFieldType.UInt16);
        FieldTypes.Add(StringTable.Get(2013319950), TableFieldType.UInt16);
    }
}
