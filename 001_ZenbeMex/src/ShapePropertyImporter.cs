internal static partial class ShapePropertyImporter
{
    /// <summary>
    /// String-table ids of attribute names that are recognised but not imported.
    /// IsUnsupportedAttribute resolves each id through StringTable2.Lookup and compares the result
    /// with the incoming name. A match makes ImportAttributes raise a major-formatting-loss warning
    /// instead of the generic warning that names the attribute.
    /// </summary>
    private static readonly int[] UnsupportedAttributeIds =
    {
        -2076885536, -2076299314, -2076299294,
        -2076298003, -2076297453, -2076297471, -2076297417, -2076297435, -2076306478,
        -2076900827, -2076324968,
        -2076297348, -2076297371, -2076297330, -2076297289, -2076297256,
        -2076297237, -2076297699, -2076297721, -2076297687, -2076720791, -2076297645, -2076297659,
        -2076297557, -2076297515, -2076297481, -2076301039,
        -2076301005, -2076301011,
        -2076296769, -2076721148, -2076300977, -2076300929, -2076300945, -2076429480, -2076429459, -2076298170, -2076300897,
        -2077076171, -2076300913,
        -2076300881, -2076429527, -2076300834, -2076429442, -2076298153,
        -2076300851, -2076300814, -2076300825, -2076301292, -2076301255, -2076301266, -2076301229,
        -2076301248, -2076301208, -2076301168, -2076301128, -2076301152, -2076301112, -2076301072, -2076300520, -2076300544,
        -2076300504, -2076300458, -2076300420, -2076300390, -2076300416, -2076300370,
        -2076304424, -2076300332, -2076300296, -2076304436, -2076300308, -2076300784, -2076300796, -2076300760, -2076300708, -2076300736,
        -2076769969, -2077026932, -2076899806, -2076904362,
        -2076300684, -2076300653, -2076300614, -2076300639, -2076306854,
        -2076300600, -2076300557, -2076300570, -2076300023, -2076310274, -2076299972, -2076720823, -2076299993, -2076299958, -2076299907,
        -2076299936, -2076299904, -2076299872, -2076299840, -2076299808,
        -2076300288, -2076300255,
        -2076300222, -2076300192,
        -2076300154, -2076300125,
        -2076300088, -2076300053, -2076299498, -2076299471, -2076299428, -2076299393,
        -2076299366, -2076299386, -2076299358,
        -2076299775, -2076718036, -2076904322
    };

    /// <summary>
    /// Steps run in a fixed order: read the shape defaults, consume every attribute of the current
    /// element, then walk its child elements with the same reader. The collected map is pushed onto
    /// the element only if at least one property ended up in it. An empty map leaves the element
    /// untouched.
    /// </summary>
    internal static void ImportShape(DocumentContext9 context, ElementWrapper element)
    {
        DrawingDefaults properties = new DrawingDefaults();
        // ReadShapeDefaults returns the map that every later step fills, so its result replaces
        // the fresh instance rather than being ignored.
        properties = ReadShapeDefaults(context, element, properties);
        ImportAttributes(context, element, properties);
        // Children are visited only after the attribute loop has finished, because both steps
        // share the reader that context.GetReader() returns.
        ImportChildElements(context);
        if (properties.Count() > 0)
        {
            element.ApplyShapeProperties(properties);
        }
    }

    /// <summary>
    /// Each attribute of the current element is offered to the box readers and then to the grouped
    /// Try* handlers. Anything unclaimed falls into the inline name chain below. Values that depend
    /// on each other are only collected into locals during the loop: stroke value and style, fill
    /// style and type, arrow sizes and vertical alignment. They are applied after the loop, so the
    /// result does not depend on the order in which those attributes appear.
    /// </summary>
    private static void ImportAttributes(DocumentContext9 context, ElementWrapper element, DrawingDefaults properties)
    {
        PathDataStream reader = context.GetReader();
        string strokeValue = null;
        string strokeStyleName = null;
        // The arrow strings start empty rather than null. ApplyArrow skips any value that
        // StringHelper.IsValid rejects, so an absent arrow attribute sets nothing.
        string startArrow = string.Empty;
        string endArrow = string.Empty;
        string fillStyleName = null;
        string fillType = null;
        // Starts at None and is written after the loop by ApplyVerticalAlignment even when no
        // alignment attribute was seen, unless key 914 holds Line.
        ZenbeMex.Drawing.VerticalAlignment verticalAlignment = ZenbeMex.Drawing.VerticalAlignment.None;
        while (reader.HasAttributes())
        {
            // The three box readers are tried in order, and the || stops at the first one that
            // accepts the attribute. Because the next statement is separate, the handler groups
            // are still evaluated for the same attribute.
            bool isBoxAttribute = DocumentContext9.TryReadAttribute(reader, element.GetEdgeDistances()) || DocumentContext9.TryReadAttribute(reader, element.GetExtents()) || DocumentContext9.TryReadAttribute(reader, element.GetPadding());

            // The groups are tried in this order, and the first one that returns true ends the
            // chain. A name is therefore handled by at most one group. Each handler rereads the
            // name and value from the shared reader itself.
            bool isKnownAttribute = TryImportGeneralAttributes(context, properties) || TryImportPositionAttributes(context, properties, ref verticalAlignment) || TryImportStrokeAttributes(context, properties, ref strokeValue, ref strokeStyleName) || TryImportFillAttributes(context, properties, ref fillStyleName, ref fillType) || TryImportArrowAttributes(context, properties, ref startArrow, ref endArrow);

            // Only attributes claimed by neither a box reader nor a handler group reach the
            // explicit name comparisons below.
            if (!isBoxAttribute && !isKnownAttribute)
            {
                string value = reader.GetValue();
                string name = reader.GetLocalName();
                if (name == StringTable2.Lookup(-2076297985))
                {
                    // Exactly one table value maps to TextBoxWrapMode.None. Every other value,
                    // including unexpected ones, stores Square under key 133.
                    properties.SetValue(133, value == StringTable2.Lookup(-2076299716) ? ZenbeMex.Drawing.TextBoxWrapMode.None : ZenbeMex.Drawing.TextBoxWrapMode.Square);
                }
                else if (name == StringTable2.Lookup(-2076316681))
                {
                    // One attribute value carries two components. ValueConverter2 splits it, and
                    // the parts are stored under keys 4097 and 4098.
                    properties.SetValue(4097, ValueConverter2.ParseFirstComponent(value));
                    properties.SetValue(4098, ValueConverter2.ParseSecondComponent(value));
                }
                else if (name == StringTable2.Lookup(-2076297397) || name == StringTable2.Lookup(-2076297279))
                {
                    // Two different attribute names feed the same key 190. It becomes true only
                    // for one exact value and false for anything else, and the later attribute
                    // wins.
                    properties.SetValue(190, value == StringTable2.Lookup(-2076897078));
                }
                else if (name == StringTable2.Lookup(-2076939325))
                {
                    // The edit box is written straight onto the element rather than into the
                    // property map, so it takes effect whether or not the map is applied.
                    ImportEditBox(element, value);
                }
                else if (name == StringTable2.Lookup(-2076294187))
                {
                    properties.SetValue(954, value == StringTable2.Lookup(-2076357280));
                }
                else if (name == StringTable2.Lookup(-2076939467))
                {
                    if (properties.GetValue(385) == null)
                    {
                        properties.SetValue(385, FormatHelper3.ParseColor(value));
                        properties.SetValue(443, true);
                    }
                }
                else if (name == StringTable2.Lookup(-2076297617))
                {
                    // Keys 386 are written by both the transparency and the opacity attributes,
                    // and the one seen last wins. ApplyFill may later overwrite 386 from a fill
                    // style.
                    properties.SetValue(386, FormatHelper3.ParseTransparency(value));
                }
                else if (name == StringTable2.Lookup(-2076431958))
                {
                    properties.SetValue(386, FormatHelper3.ParseOpacity(value));
                }
                else if (name == StringTable2.Lookup(-2076300961))
                {
                    properties.SetValue(265, FormatHelper3.ParseImageBrightness(value));
                }
                else if (name == StringTable2.Lookup(-2076314927))
                {
                    properties.SetValue(264, FormatHelper3.ParseImageContrast(value));
                }
                else if (name == StringTable2.Lookup(-2076300872))
                {
                    // Only two values set a flag, at key 317 or 318. Any other value produces a
                    // warning that includes the value.
                    ApplyColorMode(context, properties, value);
                }
                else if (name == StringTable2.Lookup(-2076430237))
                {
                    // Three values map to TopToBottom. Any other value leaves key 136 unset
                    // without a warning.
                    if (value == StringTable2.Lookup(-2076431105) || value == StringTable2.Lookup(-2076431125) || value == StringTable2.Lookup(-2076299730))
                    {
                        properties.SetValue(136, ZenbeMex.Drawing.LayoutFlow.TopToBottom);
                    }
                }
                else if (name == StringTable2.Lookup(-2076297591))
                {
                    ZenbeMex.Drawing.TextBoxAnchor anchor = ValueConverter2.ParseTextBoxAnchor(value);
                    properties.SetValue(135, anchor);
                }
                else if (IsUnsupportedAttribute(name))
                {
                    // A recognised-but-unsupported name gets the major-formatting-loss warning
                    // with only the message. The fallback branch instead passes the attribute's
                    // own name to the warning.
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076299739));
                }
                else
                {
                    context.Warn(StringTable2.Lookup(-2076299739), reader.GetLocalName());
                }
            }
        }

        // Post-loop order matters. Vertical alignment needs key 914 to be final. Borders need the
        // stroke value. Insets read the padding that the box readers filled in. Fill may overwrite
        // colors and opacity set by attributes. FinalizeProperties runs last so it can drop a
        // stroke color set at any point.
        ApplyVerticalAlignment(properties, verticalAlignment);
        ApplyStrokeStyle(context, properties, strokeStyleName, strokeValue);
        // Borders count as stroked unless the stroke value equals the same table string for which
        // ApplyStrokeValue stores false under key 508.
        ImportBorders(properties, element, strokeValue != StringTable2.Lookup(-2076936680));
        if (context.ShouldImportInsets())
        {
            ImportInsets(element, properties);
        }

        ApplyArrow(startArrow, properties, true);
        ApplyArrow(endArrow, properties, false);
        ApplyFill(context, properties, fillType, fillStyleName);
        FinalizeProperties(properties);
    }

    /// <summary>
    /// The literal names "x" and "y" are accepted before the table scan. Every other name is
    /// compared against a Lookup of each id in turn, so the cost grows with the list, and a name
    /// matching none of them returns false.
    /// </summary>
    private static bool IsUnsupportedAttribute(string name)
    {
        if (name == "x" || name == "y")
        {
            return true;
        }

        foreach (int id in UnsupportedAttributeIds)
        {
            if (name == StringTable2.Lookup(id))
            {
                return true;
            }
        }

        return false;
    }

    private static void FinalizeProperties(DrawingDefaults properties)
    {
        // Key 508 is only written by ApplyStrokeValue. When it is present and false, the stroke
        // color at key 448 is removed, whatever attribute order set it. When 508 is absent or
        // true, nothing changes.
        object value = properties.GetValue(508);
        if (value != null && !(bool)value)
        {
            properties.Remove(448);
        }
    }

    /// <summary>
    /// All Try* handlers follow the same contract: read the current attribute's name and value, and
    /// return true only when the name belongs to their group. Two names go to ImportShapeOption,
    /// differing only in the bool. The other two only record raw arrow sizes for ApplyArrow after
    /// the loop.
    /// </summary>
    private static bool TryImportArrowAttributes(DocumentContext9 context, DrawingDefaults properties, ref string startArrow, ref string endArrow)
    {
        PathDataStream reader = context.GetReader();
        string value = reader.GetValue();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076194782))
        {
            ValueConverter2.ImportShapeOption(context, value, properties, true);
        }
        else if (name == StringTable2.Lookup(-2076194804))
        {
            ValueConverter2.ImportShapeOption(context, value, properties, false);
        }
        else if (name == StringTable2.Lookup(-2076299706))
        {
            startArrow = value;
        }
        else if (name == StringTable2.Lookup(-2076299667))
        {
            endArrow = value;
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Two colors are stored directly, at keys 385 and 647. The style name and fill type are
    /// deferred to ApplyFill, which needs both together. One specific fill type raises a warning
    /// but is still kept, so it is still applied.
    /// </summary>
    private static bool TryImportFillAttributes(DocumentContext9 context, DrawingDefaults properties, ref string fillStyleName, ref string fillType)
    {
        PathDataStream reader = context.GetReader();
        string value = reader.GetValue();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076299626))
        {
            properties.SetValue(385, FormatHelper3.ParseColor(value));
        }
        else if (name == StringTable2.Lookup(-2076299643))
        {
            properties.SetValue(647, FormatHelper3.ParseColor(value));
        }
        else if (name == StringTable2.Lookup(-2076299614))
        {
            fillStyleName = value;
        }
        else if (name == StringTable2.Lookup(-2076715305))
        {
            fillType = value;
            if (value == StringTable2.Lookup(-2076719809))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076299739), StringTable2.Lookup(-2076299575), value);
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Covers a color (513), an opacity (516) and two numeric values (517, 518). One name is routed
    /// by its namespace prefix instead, which is why the prefix is read here.
    /// </summary>
    private static bool TryImportGeneralAttributes(DocumentContext9 context, DrawingDefaults properties)
    {
        PathDataStream reader = context.GetReader();
        string value = reader.GetValue();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076299527))
        {
            properties.SetValue(513, FormatHelper3.ParseColor(value));
        }
        else if (name == StringTable2.Lookup(-2077014539))
        {
            ApplyExtension(context, properties, reader.GetPrefix(), value);
        }
        else if (name == StringTable2.Lookup(-2076299538))
        {
            properties.SetValue(516, FormatHelper3.ParseOpacity(value));
        }
        else if (name == StringTable2.Lookup(-2076303087))
        {
            properties.SetValue(517, MathUtils.ParseValue(value));
        }
        else if (name == StringTable2.Lookup(-2076303045))
        {
            properties.SetValue(518, MathUtils.ParseValue(value));
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stroke weight (459), color (448) and opacity (449) are stored immediately. The on/off value
    /// is both recorded under key 508 and returned for later use. The style name is kept in
    /// unescaped form, which is the key ApplyStrokeStyle uses to look up the style.
    /// </summary>
    private static bool TryImportStrokeAttributes(DocumentContext9 context, DrawingDefaults properties, ref string strokeValue, ref string strokeStyleName)
    {
        PathDataStream reader = context.GetReader();
        string value = reader.GetValue();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076720860))
        {
            properties.SetValue(459, MathUtils.ParseValue(value));
        }
        else if (name == StringTable2.Lookup(-2076303059))
        {
            properties.SetValue(448, FormatHelper3.ParseColor(value));
        }
        else if (name == StringTable2.Lookup(-2076720713))
        {
            properties.SetValue(449, FormatHelper3.ParseOpacity(value));
        }
        else if (name == StringTable2.Lookup(-2076718708))
        {
            strokeValue = ApplyStrokeValue(properties, value);
        }
        else if (name == StringTable2.Lookup(-2076303022))
        {
            strokeStyleName = FormatHelper3.UnescapeXmlName(value);
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Overlap (911), horizontal mode (912) and relative vertical position (914) are stored
    /// directly. Vertical alignment is only remembered, so it can be written after the loop once
    /// key 914 is known.
    /// </summary>
    private static bool TryImportPositionAttributes(DocumentContext9 context, DrawingDefaults properties, ref ZenbeMex.Drawing.VerticalAlignment verticalAlignment)
    {
        PathDataStream reader = context.GetReader();
        string value = reader.GetValue();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076303040))
        {
            ApplyOverlap(context, value, properties);
        }
        else if (name == StringTable2.Lookup(-2076302997))
        {
            ApplyHorizontalMode(context, value, properties);
        }
        else if (name == StringTable2.Lookup(-2076302946))
        {
            verticalAlignment = ValueConverter2.ParseVerticalAlignment(value);
            // Key 913 is cleared here, including any value from the defaults.
            // ApplyVerticalAlignment writes it back unless key 914 is Line, in which case it stays
            // removed.
            properties.Remove(913);
        }
        else if (name == StringTable2.Lookup(-2076302973))
        {
            properties.SetValue(914, ValueConverter2.ParseRelativeVerticalPosition(value));
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Example: with no position attribute, key 914 is null, so key 913 receives the collected
    /// alignment, or None. With 914 set to Line, key 913 is left as it is.
    /// </summary>
    private static void ApplyVerticalAlignment(DrawingDefaults properties, ZenbeMex.Drawing.VerticalAlignment verticalAlignment)
    {
        object value = properties.GetValue(914);
        if (value == null || (ZenbeMex.Drawing.RelativeVerticalPosition)value != ZenbeMex.Drawing.RelativeVerticalPosition.Line)
        {
            properties.SetValue(913, verticalAlignment);
        }
    }

    /// <summary>
    /// The style is looked up by the unescaped name, and the as-cast yields null when the found
    /// entry is not a StringProperties. The dash style is derived from both the raw stroke value
    /// and the style. Only a result other than Solid or Default is stored, at key 462.
    /// </summary>
    private static void ApplyStrokeStyle(DocumentContext9 context, DrawingDefaults properties, string styleName, string dashValue)
    {
        StringProperties style = context.GetStyles()[styleName, null, false, false] as StringProperties;

        ZenbeMex.Drawing.DashStyle dashStyle = ValueConverter2.ParseDashStyle(dashValue, style);
        if (dashStyle != ZenbeMex.Drawing.DashStyle.Solid && dashStyle != ZenbeMex.Drawing.DashStyle.Default)
        {
            properties.SetValue(462, dashStyle);
        }

        if (style != null)
        {
            // One exact title gives a Round end cap. Any other valid title gives Flat, and a
            // missing or invalid title leaves key 471 unset.
            if (style.GetTitle() == StringTable2.Lookup(-2076720570))
            {
                properties.SetValue(471, ZenbeMex.Drawing.EndCap.Round);
            }
            else if (StringHelper.IsValid(style.GetTitle()))
            {
                properties.SetValue(471, ZenbeMex.Drawing.EndCap.Flat);
            }
        }
    }

    private static void ImportInsets(ElementWrapper element, DrawingDefaults properties)
    {
        // The padding quad is mapped out of order: third to 129, fourth to 131, first to 130,
        // second to 132. This is the same pairing of keys and sides that ImportBorders uses.
        QuadValues padding = element.GetPadding();
        properties.SetValue(129, UnitConverter.ConvertPoints(padding.GetThirdValue()));
        properties.SetValue(131, UnitConverter.ConvertPoints(padding.GetFourthValue()));
        properties.SetValue(130, UnitConverter.ConvertPoints(padding.GetFirstValue()));
        properties.SetValue(132, UnitConverter.ConvertPoints(padding.GetSecondValue()));
    }

    private static void ApplyColorMode(DocumentContext9 context, DrawingDefaults properties, string value)
    {
        if (value == StringTable2.Lookup(-2076302928))
        {
            properties.SetValue(317, true);
        }
        else if (value == StringTable2.Lookup(-2076302944))
        {
            properties.SetValue(318, true);
        }
        else
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076299739), StringTable2.Lookup(-2076302883), value);
        }
    }

    /// <summary>
    /// Two recognised values set key 508 to false or true. Any other value leaves 508 unset. The
    /// value is returned unchanged so the caller can keep it for ImportBorders.
    /// </summary>
    private static string ApplyStrokeValue(DrawingDefaults properties, string value)
    {
        if (value == StringTable2.Lookup(-2076936680))
        {
            properties.SetValue(508, false);
        }
        else if (value == StringTable2.Lookup(-2076799836))
        {
            properties.SetValue(508, true);
        }

        return value;
    }

    /// <summary>
    /// Under one prefix, two values switch key 574 on or off, and other values are ignored. Two
    /// further prefixes raise a warning. Any other prefix is silently ignored.
    /// </summary>
    private static void ApplyExtension(DocumentContext9 context, DrawingDefaults properties, string prefix, string value)
    {
        if (prefix == StringTable2.Lookup(-2076298919))
        {
            if (value == StringTable2.Lookup(-2076434265))
            {
                properties.SetValue(574, true);
            }
            else if (value == StringTable2.Lookup(-2076936620))
            {
                properties.SetValue(574, false);
            }
        }
        else if (prefix == StringTable2.Lookup(-2076937115) || prefix == StringTable2.Lookup(-2076302905))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076299739));
        }
    }

    private static void ImportChildElements(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        // Iterates children until MoveToNextChild returns false for the given element name. Three
        // child names produce warnings, one of them for data loss. Every other child is skipped to
        // its end so the reader lands on the next sibling.
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076302852)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076439827))
            {
                context.Warn(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076299739));
            }
            else if (name == StringTable2.Lookup(-2076307101) || name == StringTable2.Lookup(-2076429552))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, true, StringTable2.Lookup(-2076299739));
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ApplyHorizontalMode(DocumentContext9 context, string value, DrawingDefaults properties)
    {
        // A value outside the two accepted strings raises a warning but is still parsed and stored
        // under key 912.
        if (value != StringTable2.Lookup(-2076734781) && value != StringTable2.Lookup(-2076800281))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076299739), StringTable2.Lookup(-2076303333), value);
        }

        properties.SetValue(912, ValueConverter2.ParseHorizontalMode(value));
    }

    private static void ApplyOverlap(DocumentContext9 context, string value, DrawingDefaults properties)
    {
        // Two specific values raise a warning, and the value is stored under key 911 in every
        // case.
        if (value == StringTable2.Lookup(-2076294611) || value == StringTable2.Lookup(-2076303360))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076299739), StringTable2.Lookup(-2076303306), value);
        }

        properties.SetValue(911, ValueConverter2.ParseOverlapMode(value));
    }

    private static void ImportEditBox(ElementWrapper element, string value)
    {
        // The value is normalised before splitting: three table substrings are removed, commas
        // become spaces, one substring is replaced by another, and the ends are trimmed. It is
        // then split on single spaces. For a value containing none of the table substrings,
        // "0,0,10,20" becomes "0 0 10 20", and the four setters receive 0, 0, 10 and 20.
        string[] parts = value.Replace(StringTable2.Lookup(-2076717074), string.Empty).Replace(StringTable2.Lookup(-2076844192), string.Empty).Replace(StringTable2.Lookup(-2076844136), string.Empty).Replace(',', ' ').Replace(StringTable2.Lookup(-2076937265), StringTable2.Lookup(-2076895500)).Trim(' ').Split(' ');
        element.SetEditBoxFirst(MathUtils.ParseDouble(parts[0]));
        element.SetEditBoxSecond(MathUtils.ParseDouble(parts[1]));
        element.SetEditBoxThird(MathUtils.ParseDouble(parts[2]));
        element.SetEditBoxFourth(MathUtils.ParseDouble(parts[3]));
    }

    private static void ApplyFill(DocumentContext9 context, PropertyMap properties, string fillType, string styleName)
    {
        // The style is resolved before the type check. The as-cast gives null when no entry
        // matches or it is not a LinkTarget, and a null style is still passed to ParseFillType.
        LinkTarget style = context.GetStyles()[styleName, null, false, false] as LinkTarget;
        if (fillType == null)
        {
            return;
        }

        if (fillType == StringTable2.Lookup(-2076936680))
        {
            properties.SetValue(443, false);
            return;
        }

        properties.SetValue(443, true);
        properties.SetValue(384, ValueConverter2.ParseFillType(fillType, style));
        // Style details are copied only for one specific fill type with a resolved style. Each
        // field is applied only if IsValid accepts it, overwriting colors and opacity that
        // attributes may have set.
        if (fillType != StringTable2.Lookup(-2076719844) || style == null)
        {
            return;
        }

        if (StringHelper.IsValid(style.Prefix()))
        {
            properties.SetValue(385, FormatHelper3.ParseColor(style.Prefix()));
        }

        if (StringHelper.IsValid(style.Suffix()))
        {
            properties.SetValue(387, FormatHelper3.ParseColor(style.Suffix()));
        }

        if (StringHelper.IsValid(style.Label()))
        {
            properties.SetValue(386, FormatHelper3.ParseOpacity(style.Label()));
        }

        if (StringHelper.IsValid(style.Description()))
        {
            properties.SetValue(388, FormatHelper3.ParseOpacity(style.Description()));
        }

        if (StringHelper.IsValid(style.Target()))
        {
            properties.SetValue(397, FormatHelper3.ParseRawPercent(style.Target()));
        }

        if (StringHelper.IsValid(style.Text()))
        {
            properties.SetValue(398, FormatHelper3.ParseRawPercent(style.Text()));
        }

        if (StringHelper.IsValid(style.Tooltip()))
        {
            // The parsed measure is divided by 10 before storage; for example, 50 becomes 5.
            properties.SetValue(395, FormatHelper3.ParseMeasure(style.Tooltip()) / 10);
        }

        // The style name selects -1 or 100 for key 396. Any other name leaves the key unset.
        if (style.Name() == StringTable2.Lookup(-2076294213))
        {
            properties.SetValue(396, -1);
        }
        else if (style.Name() == StringTable2.Lookup(-2076322939))
        {
            properties.SetValue(396, 100);
        }
    }

    /// <summary>
    /// Start and end arrows use separate key pairs: 466 and 464 for the start, 468 and 465 for the
    /// end. The parsed size picks the values. 140, 210 and 350 set only the width (Narrow, Medium,
    /// Wide). 245, 315 and 420 also set the type to Open with the same widths. For example, an end
    /// value of 315 stores Open at 465 and Medium at 468. Any other number sets nothing.
    /// </summary>
    private static void ApplyArrow(string arrow, PropertyMap properties, bool isStart)
    {
        if (!StringHelper.IsValid(arrow))
        {
            return;
        }

        int size = MathUtils.ParseInt(arrow);
        int widthKey = isStart ? 466 : 468;
        int typeKey = isStart ? 464 : 465;
        switch (size)
        {
            case 140:
                properties.SetValue(widthKey, ZenbeMex.Drawing.ArrowWidth.Narrow);
                break;
            case 210:
                properties.SetValue(widthKey, ZenbeMex.Drawing.ArrowWidth.Medium);
                break;
            case 245:
                properties.SetValue(typeKey, ZenbeMex.Drawing.ArrowType.Open);
                properties.SetValue(widthKey, ZenbeMex.Drawing.ArrowWidth.Narrow);
                break;
            case 315:
                properties.SetValue(typeKey, ZenbeMex.Drawing.ArrowType.Open);
                properties.SetValue(widthKey, ZenbeMex.Drawing.ArrowWidth.Medium);
                break;
            case 350:
                properties.SetValue(widthKey, ZenbeMex.Drawing.ArrowWidth.Wide);
                break;
            case 420:
                properties.SetValue(typeKey, ZenbeMex.Drawing.ArrowType.Open);
                properties.SetValue(widthKey, ZenbeMex.Drawing.ArrowWidth.Wide);
                break;
        }
    }

    /// <summary>
    /// Each side combines a border spec, a padding value and one endpoint of an extent range. The
    /// first and second sides take the start and end of the first range. The third and fourth take
    /// the low and high of the second range. All four sides share one hasStroke flag.
    /// </summary>
    private static void ImportBorders(PropertyMap properties, ParagraphStyleInfo element, bool hasStroke)
    {
        EdgeDistances borders = element.GetEdgeDistances();
        QuadValues padding = element.GetPadding();
        ShapeExtents extents = element.GetExtents();
        ImportBorder(borders.GetFirstBorder(), padding.GetFirstValue(), extents.GetFirstRange().GetStart(), properties, 4106, 901, 130, hasStroke);
        ImportBorder(borders.GetSecondBorder(), padding.GetSecondValue(), extents.GetFirstRange().GetEnd(), properties, 4108, 903, 132, hasStroke);
        ImportBorder(borders.GetThirdBorder(), padding.GetThirdValue(), extents.GetSecondRange().GetLow(), properties, 4107, 900, 129, hasStroke);
        ImportBorder(borders.GetFourthBorder(), padding.GetFourthValue(), extents.GetSecondRange().GetHigh(), properties, 4109, 902, 131, hasStroke);
    }

    private static void ImportBorder(BorderSpec2 border, double padding, double extent, PropertyMap properties, int borderKey, int extentKey, int paddingKey, bool hasStroke)
    {
        // Padding and extent are always stored, converted to points. The border itself is stored
        // only when HasBorder approves, and it receives the unconverted padding.
        properties.SetValue(paddingKey, UnitConverter.ConvertPoints(padding));
        if (HasBorder(border, padding, hasStroke))
        {
            properties.SetValue(borderKey, BorderSpec2.ToBorder(border, padding, true));
        }

        properties.SetValue(extentKey, UnitConverter.ConvertPoints(extent));
    }

    /// <summary>
    /// A side gets a border when its spec exists with a non-zero style, when the shape is stroked,
    /// or when its padding is non-zero. Example: a null spec, stroke off and padding 0 return
    /// false, so no border key is set. The same side with padding 2 returns true.
    /// </summary>
    private static bool HasBorder(BorderSpec2 border, double padding, bool hasStroke)
    {
        if (border != null && border.Style() != 0)
        {
            return true;
        }

        if (hasStroke)
        {
            return true;
        }

        if (!MathUtil.IsZero(padding))
        {
            return true;
        }

        return false;
    }
}
