/*
 * Reads the table, row, cell and column property elements from an ODT XML reader into property
 * objects, and raises warnings through the context for anything that is not carried over. Each
 * entry point first walks the attributes of the current element with MoveToNextAttribute, then its
 * children with MoveToNextChild, on the same reader. Attribute names are compared against
 * StringTable lookups. Names listed for a branch are stored, names known to have no mapping give a
 * MajorFormattingLoss warning, and all other names give an unknown-attribute warning. Row and cell
 * settings are collected into RowPr and CellPr containers, which are kept only when they hold at
 * least one entry.
 */
using ZenbeMex;
using ZenbeMex.Tables;

/// <summary>
/// Reads the formatting properties of tables, rows, cells and columns.
/// </summary>
internal static class OdtTablePropertiesReader
{
    /// <summary>
    /// The attribute pass runs before the child pass, because both read from the one reader that is
    /// positioned on the properties element.
    /// </summary>
    internal static void ReadTableProperties(OdtReaderContext context, OdtTableProperties properties)
    {
        ReadTableAttributes(context, properties);
        ReadTableChildren(context);
    }

    private static void ReadTableChildren(OdtReaderContext context)
    {
        OdtXmlReader reader = context.GetXmlReader();
        // Visits each child until the named element ends. One child name raises a DataLoss
        // warning, and every other child is skipped whole so the reader lands on the next sibling.
        while (reader.MoveToNextChild(StringTable.Get(-746084552)))
        {
            if (reader.LocalName() == StringTable.Get(-746429481))
                context.WarnUnsupported(WarningType.DataLoss, true, StringTable.Get(-746083408));
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Reads the attributes of the table properties element.
    /// </summary>
    private static void ReadTableAttributes(OdtReaderContext context, OdtTableProperties properties)
    {
        OdtXmlReader reader = context.GetXmlReader();
        while (reader.MoveToNextAttribute())
        {
            // The shared common-attribute reader gets the first chance at each attribute, and
            // whatever it consumes never reaches the name checks below.
            if (OdtReaderContext.TryReadCommonAttribute(reader, properties.CommonAttributes()))
                continue;

            string value = reader.Value();
            string name = reader.LocalName();
            if (name == StringTable.Get(-746087361))
            {
                properties.BreakBefore = value;
            }
            else if (name == StringTable.Get(-746087382))
            {
                properties.BreakAfter = value;
            }
            else if (name == StringTable.Get(-746348581))
            {
                // One attribute value drives two settings: the align-margins flag is true only for
                // one exact value, while the alignment is parsed from the same string.
                properties.SetAlignMargins(value == StringTable.Get(-746083483));
                properties.SetAlignment(OdtValueParser.ParseTableAlignment(value));
            }
            else if (name == StringTable.Get(-745882745))
            {
                // An absolute width is applied only while the stored width is not relative, so a
                // percentage wins in either attribute order. If the percentage comes first, a
                // later absolute width is ignored. If the absolute width comes first, the
                // percentage overwrites it.
                if (!properties.GetPreferredWidth().IsRelative())
                    properties.SetPreferredWidth(PreferredWidth.FromPointsRaw(OdtUnits.ParseLength(value)));
            }
            else if (name == StringTable.Get(-746555279))
            {
                properties.SetPreferredWidth(PreferredWidth.FromPercent(OdtUnits.ParsePercent(value)));
            }
            else if (name == StringTable.Get(-746425263))
            {
                properties.SetWritingMode(value);
                // The writing mode is stored even when it is unsupported. Only values outside the
                // two accepted ones raise a warning, which reports the stored mode.
                if (value != StringTable.Get(-746485204) && value != StringTable.Get(-746487311))
                {
                    context.WarnUnsupportedValue(WarningType.MajorFormattingLoss, StringTable.Get(-746083408),
                        StringTable.Get(-746089172), properties.GetWritingMode());
                }
            }
            else if (IsOneOf(name, -746083435, -746425920, -745915286, -746083456, -746088215, -745723789, -746426638))
            {
                // These attributes are recognised but dropped. The false flag here contrasts with
                // the true flag used for the unsupported child element.
                context.WarnUnsupported(WarningType.MajorFormattingLoss, false, StringTable.Get(-746083408));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(-746083408), reader.LocalName());
            }
        }
    }

    internal static void ReadRowProperties(OdtReaderContext context, OdtRowProperties properties)
    {
        // The RowPr is created before the attribute pass so that ReadRowAttributes can fill it
        // through GetRowPr.
        properties.SetRowPr(new RowPr());
        ReadRowAttributes(context, properties);
        ReadRowChildren(context);

        // If no attribute added an entry, the empty container is replaced by null, so callers see
        // null instead of an empty RowPr.
        if (properties.GetRowPr().Count() == 0)
            properties.SetRowPr(null);
    }

    private static void ReadRowChildren(OdtReaderContext context)
    {
        OdtXmlReader reader = context.GetXmlReader();
        while (reader.MoveToNextChild(StringTable.Get(-746084539)))
        {
            if (reader.LocalName() == StringTable.Get(-746429481))
                context.WarnUnsupported(WarningType.DataLoss, true, StringTable.Get(-746083477));
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Reads the attributes of the row properties element.
    /// </summary>
    private static void ReadRowAttributes(OdtReaderContext context, OdtRowProperties properties)
    {
        OdtXmlReader reader = context.GetXmlReader();
        RowPr rowPr = properties.GetRowPr();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(-746083532))
            {
                // Both height attributes write the same height and differ only in the rule,
                // AtLeast here and Exactly below. If both appear, the later one sets both the
                // height and the rule.
                rowPr.SetHeight(OdtUnits.ParseLength(reader.Value()));
                rowPr.SetHeightRule(HeightRule.AtLeast);
            }
            else if (name == StringTable.Get(-746083551))
            {
                rowPr.SetHeight(OdtUnits.ParseLength(reader.Value()));
                rowPr.SetHeightRule(HeightRule.Exactly);
            }
            else if (name == StringTable.Get(-746088300))
            {
                // Key 4360 is set to false only for one exact value; any other value leaves it
                // unset.
                if (reader.Value() == StringTable.Get(-745914626))
                    rowPr.SetAttr(4360, (object)false);
            }
            else if (name == StringTable.Get(-746083566))
            {
                // The boolean is turned into a TriState. When the attribute is absent, the
                // property keeps whatever value it already had.
                properties.SetUseOptimalHeight(reader.ReadBool() ? TriState.True : TriState.False);
            }
            else if (IsOneOf(name, -745915286, -746087382, -746087361))
            {
                context.WarnUnsupported(WarningType.MajorFormattingLoss, false, StringTable.Get(-746083477));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(-746083477), reader.LocalName());
            }
        }
    }

    /// <summary>
    /// CellPr is a local container, attached only when it is non-empty. The order is attributes,
    /// then children, then borders and paddings.
    /// </summary>
    internal static void ReadCellProperties(OdtReaderContext context, OdtCellProperties properties)
    {
        CellPr cellPr = new CellPr();
        ReadCellAttributes(context, properties, cellPr);
        ReadCellChildren(context);
        // Borders and paddings are gathered across several attributes into properties.Borders()
        // and Paddings(), so they can only be folded into CellPr after the attribute loop ends.
        ApplyBordersAndPaddings(cellPr, properties);

        if (cellPr.Count() > 0)
            properties.SetCellPr(cellPr);
    }

    private static void ReadCellChildren(OdtReaderContext context)
    {
        OdtXmlReader reader = context.GetXmlReader();
        while (reader.MoveToNextChild(StringTable.Get(-746085141)))
        {
            if (reader.LocalName() == StringTable.Get(-746429481))
                context.WarnUnsupported(WarningType.DataLoss, true, StringTable.Get(-746084105));
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Reads the attributes of the cell properties element.
    /// </summary>
    private static void ReadCellAttributes(OdtReaderContext context, OdtCellProperties properties, CellPr cellPr)
    {
        OdtXmlReader reader = context.GetXmlReader();
        while (reader.MoveToNextAttribute())
        {
            // The checks short-circuit: common attributes first, then border attributes, and
            // either one skips the rest of the loop body.
            if (OdtReaderContext.TryReadCommonAttribute(reader, properties.CommonAttributes()) ||
                OdtReaderContext.TryReadBorderAttribute(reader, properties.Borders()))
                continue;

            string value = reader.Value();
            // The value is read before the padding check so the angle test below can use it. A
            // non-zero angle on the one matching name raises the compatibility mode to Word2013
            // only when the current mode is lower, so the mode is never lowered.
            if (OdtReaderContext.TryReadPaddingAttribute(reader, properties.Paddings()))
            {
                Document document = context.GetDocument();
                if (reader.LocalName() == StringTable.Get(-746427875) &&
                    !MathUtil.IsZero(OdtUnits.ParseAngle(value)) &&
                    (int)document.CompatibilityOptions.GetCompatibilityMode() < (int)CompatibilityMode.Word2013)
                {
                    document.CompatibilityOptions.SetCompatibilityMode(CompatibilityMode.Word2013);
                }
                // Padding attributes stop here so they are not also reported as unknown.
                continue;
            }

            string name = reader.LocalName();
            if (name == StringTable.Get(-746425263))
            {
                ReadWritingMode(context, cellPr);
            }
            else if (name == StringTable.Get(-746480601))
            {
                // Only one value sets Upward on key 3050, the key that ReadWritingMode also
                // writes, so the later of the two attributes wins.
                if (value == StringTable.Get(-745829799))
                    cellPr.SetAttr(3050, (object)TextOrientation.Upward);
            }
            else if (name == StringTable.Get(-746423285))
            {
                cellPr.SetAttr(3060, (object)OdtValueParser.ParseVerticalAlignment(value));
            }
            else if (name == StringTable.Get(-745915286))
            {
                // The shading currently at key 3170 is passed to the parser, and the result
                // replaces it.
                cellPr.SetAttr(3170, OdtColorParser.ParseBackground(value, (Shading)cellPr[3170]));
            }
            else if (name == StringTable.Get(-746554888))
            {
                // Key 3180 is true exactly when the value equals one string and false for every
                // other value.
                cellPr.SetAttr(3180, (object)(value == StringTable.Get(-746339603)));
            }
            else if (IsOneOf(name, -746084143, -746084148, -746558983, -746084167, -746084202, -746084221,
                -746563177, -746553881, -746084232, -746094287, -746084272, -746084300, -746093925,
                -746093961, -746094442, -746094170, -746553402, -745914543, -745723789))
            {
                context.WarnUnsupported(WarningType.MajorFormattingLoss, false, StringTable.Get(-746084105));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(-746084105), reader.LocalName());
            }
        }
    }

    /// <summary>
    /// Values outside the two accepted ones raise a warning but are still parsed. A Horizontal
    /// result writes nothing, so a cell with only a horizontal mode keeps an empty CellPr and gets
    /// no CellPr at all.
    /// </summary>
    private static void ReadWritingMode(OdtReaderContext context, CellPr cellPr)
    {
        string value = context.GetXmlReader().Value();
        if (value != StringTable.Get(-746487323) && value != StringTable.Get(-746089202))
        {
            context.WarnUnsupportedValue(WarningType.MajorFormattingLoss, StringTable.Get(-746084105),
                StringTable.Get(-746089172), value);
        }

        TextOrientation orientation = OdtValueParser.ParseTextOrientation(value);
        if (orientation != TextOrientation.Horizontal)
            cellPr.SetAttr(3050, (object)orientation);
    }

    /// <summary>
    /// Each side has its own fixed pair of keys: left 3110/3070, top 3130/3080, right 3120/3090 and
    /// bottom 3140/3100.
    /// </summary>
    private static void ApplyBordersAndPaddings(CellPr cellPr, OdtCellProperties properties)
    {
        BorderSet borders = properties.Borders();
        PaddingSet paddings = properties.Paddings();
        ApplyBorderAndPadding(cellPr, borders.Left(), 3110, paddings.Left(), 3070);
        ApplyBorderAndPadding(cellPr, borders.Top(), 3130, paddings.Top(), 3080);
        ApplyBorderAndPadding(cellPr, borders.Right(), 3120, paddings.Right(), 3090);
        ApplyBorderAndPadding(cellPr, borders.Bottom(), 3140, paddings.Bottom(), 3100);
    }

    /// <summary>
    /// A null border or a zero padding writes no entry. For example, padding 0 on every side with
    /// no borders leaves CellPr empty.
    /// </summary>
    private static void ApplyBorderAndPadding(CellPr cellPr, BorderDefinition border, int borderKey, double padding, int paddingKey)
    {
        if (border != null)
            cellPr.SetAttr(borderKey, BorderDefinition.ToBorder(border));

        if (!MathUtil.IsZero(padding))
            cellPr.SetAttr(paddingKey, (object)UnitConverter.ToCellPadding(padding));
    }

    /// <summary>
    /// Column properties have no child pass and no common attributes. The absolute width and the
    /// relative width are stored separately, not one replacing the other.
    /// </summary>
    internal static void ReadColumnProperties(OdtReaderContext context, OdtColumnProperties properties)
    {
        OdtXmlReader reader = context.GetXmlReader();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(-746084312))
            {
                properties.SetWidth(OdtUnits.ParseLength(reader.Value()));
            }
            else if (name == StringTable.Get(-746084325))
            {
                properties.SetRelativeWidth(OdtUnits.ParseRelativeWidth(reader.Value()));
            }
            else if (name == StringTable.Get(-746083854))
            {
                // Like the row's optimal height, an absent attribute leaves the TriState
                // unchanged.
                properties.SetUseOptimalWidth(reader.ReadBool() ? TriState.True : TriState.False);
            }
            else if (name == StringTable.Get(-746087382) || name == StringTable.Get(-746087361))
            {
                context.WarnUnsupported(WarningType.MajorFormattingLoss, false, StringTable.Get(-746083887));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(-746083887), reader.LocalName());
            }
        }
    }

    /// <summary>
    /// A linear search that looks up each key in StringTable on every call; an empty key list
    /// returns false.
    /// </summary>
    private static bool IsOneOf(string name, params int[] keys)
    {
        foreach (int key in keys)
        {
            if (name == StringTable.Get(key))
                return true;
        }
        return false;
    }
}
