/// <summary>
/// Works out the effective formatting attributes of runs and paragraph marks, and single attribute
/// values, by consulting attribute sources in a fixed order. ExpandAttributes fills a qCF result
/// from document defaults, then the cell's table style, the paragraph style, the run's character
/// style and the direct attributes. DCF flags choose the revisions view and which of these layers
/// take part. GetRunAttribute looks up one key through the character style, the paragraph style,
/// the table style, the document defaults, a shape's text path color and qCF.x, and stops at the
/// first value found. GetShading returns the first shading whose T() is true, from the source
/// itself out to the document background.
/// </summary>
internal static class RunAttributeResolver
{
    /// <summary>
    /// Returns the run style of a node, falling back to the default style when none is specified.
    /// </summary>
    internal static ZenbeMex.Style GetRunStyleOrDefault(EV run)
    {
        return GetRunStyle(run, DCF.None, true);
    }

    /// <summary>
    /// Determines the expanded attributes of a run.
    /// </summary>
    internal static qCF ExpandRunAttributes(EV run, DCF flags)
    {
        qCF result = new qCF();

        ExpandRunAttributes(run, result, flags);

        return result;
    }

    /// <summary>
    /// Determines the expanded attributes of a run into the given attribute set.
    /// </summary>
    internal static void ExpandRunAttributes(EV run, qCF result, DCF flags)
    {
        // The run's EViFv(), EViFd() and EViFt() fill the document, paragraph and direct-attribute
        // parameters, the same slots the paragraph-mark overload fills from the paragraph.
        ExpandAttributes(run.EViFv(), run.EViFd(), run.EViFt(), result, flags);
    }

    /// <summary>
    /// Determines the expanded attributes of a paragraph mark.
    /// </summary>
    internal static void ExpandParagraphMarkAttributes(ZenbeMex.Paragraph paragraph, qCF result, DCF flags)
    {
        ExpandAttributes(paragraph.Document, paragraph, paragraph.P(), result, flags);
    }

    internal static void ExpandAttributes(ZenbeMex.DocumentBase doc, ZenbeMex.Paragraph paragraph, qCF directAttrs, qCF result, DCF flags)
    {
        ZenbeMex.StyleCollection styles = doc.Styles;

        // The style is resolved without a default, so runStyle is null when the direct attributes
        // have no key 50.
        ZenbeMex.Style runStyle = GetStyle(doc, directAttrs, flags, false);

        // With UseNormalStyle the paragraph's own style is ignored and styles.z3(0, false) is used
        // in its place.
        ZenbeMex.Style paragraphStyle = (flags & DCF.UseNormalStyle) == 0 ? GetParagraphStyle(paragraph, flags) : styles.z3(0, false);

        ZenbeMex.Style cellTableStyle = GetCellTableStyle(paragraph);

        qCF runAttrs = directAttrs.br(flags);

        // In the final revision, when directAttrs.Y() holds, the result is seeded from the ZViFv()
        // of directAttrs.U() before any layer is merged.
        if ((flags & DCF.FinalRevision) != 0 && directAttrs.Y())
            result.X((iCF)((ZV)directAttrs.U()).ZViFv());

        // Tracks whether key 190 or 350 shows up in the result, the defaults or the table style's
        // Q3(); TableStyleMergeHack can be set below only if one does.
        bool hasTableSensitiveAttrs = result.EgiFL(new int[] { 190, 350 });

        bool applyDirectAttrs = (flags & DCF.IgnoreDirectAttributes) == 0;
        // The flag is cleared once it is read, so it does not reach the style merges below; its
        // only effect is to skip the direct-attribute step.
        flags &= ~DCF.IgnoreDirectAttributes;

        // Without IncludeDefaults an empty set stands in, so the following calls run unchanged but
        // merge nothing.
        qCF defaults = (flags & DCF.IncludeDefaults) != 0 ? styles.a() : new qCF();
        hasTableSensitiveAttrs |= defaults.EgiFL(new int[] { 190, 350 });

        bool expandDefaults = (flags & DCF.ExpandDefaults) != 0;
        defaults.r(result, expandDefaults);

        // Table style formatting is applied only for a paragraph in a cell whose n() is non-null
        // and whose table style is a TableStyle.
        if ((flags & DCF.IgnoreTableStyle) == 0 && paragraph != null)
        {
            ZenbeMex.Tables.Cell cell = paragraph.f();

            if (cell != null && cell.n() != null)
            {
                if (cellTableStyle is ZenbeMex.TableStyle tableStyle)
                {
                    tableStyle.V(cell, result);

                    hasTableSensitiveAttrs |= tableStyle.Q3().EgiFL(new int[] { 190, 350 });
                }
            }
        }

        if (paragraphStyle != null)
        {
            // A character-type style in the paragraph slot is replaced by the Normal style.
            if (paragraphStyle.Type == ZenbeMex.StyleType.Character)
                paragraphStyle = styles.x3(ZenbeMex.StyleIdentifier.Normal, false);

            if (hasTableSensitiveAttrs && IsTableShadingApplied(doc, cellTableStyle as ZenbeMex.TableStyle))
                flags |= DCF.TableStyleMergeHack;

            // Defaults were already merged above, so IncludeDefaults and ExpandDefaults are
            // removed before the paragraph style is merged.
            DCF paragraphFlags = flags & ~(DCF.IncludeDefaults | DCF.ExpandDefaults);
            paragraphStyle.vK(result, paragraphFlags);
        }

        if (runStyle != null && runStyle.Type != ZenbeMex.StyleType.Paragraph)
        {
            // With HyperlinkMergeHack set and a Hyperlink style, the style is not merged whole.
            // Only the keys in qCF.n that the style sets are copied. Key 120 becomes aw.c when the
            // style has AllCaps and the result lacks 120, or when the style has SmallCaps and the
            // result lacks 110.
            if (!((flags & DCF.HyperlinkMergeHack) != 0 && runStyle.StyleIdentifier == ZenbeMex.StyleIdentifier.Hyperlink))
            {
                bool final = (flags & DCF.FinalRevision) != 0;
                // Only FinalRevision is passed on to the character style; all other flags are
                // dropped here.
                runStyle.vK(result, final ? DCF.FinalRevision : DCF.None);
            }
            else
            {
                if (!result.EgiFA(120) && runStyle.Font.AllCaps ||
                    !result.EgiFA(110) && runStyle.Font.SmallCaps)
                    result.m(120, aw.c);

                foreach (int key in qCF.n)
                {
                    object value = runStyle.nK(key, false);
                    if (value != null)
                    {
                        result.m(key, value);
                    }
                }
            }
        }

        if (applyDirectAttrs)
        {
            // In the final revision the direct attributes are copied with zw.d and the copy's
            // kUbiFv() is called before it is merged. Keys 12, 14, 10010, 13 and 15 are then set
            // from the ZViFv() of the values whose presence M(), T(), Y(), I() and V() report.
            if (runAttrs.Y() && (flags & DCF.FinalRevision) != 0)
            {
                qCF esp = zw.d<qCF>(runAttrs);
                esp.kUbiFv();
                esp.j(result);

                if (runAttrs.M())
                    result.m(12, ((ZV)runAttrs.F()).ZViFv());

                if (runAttrs.T())
                    result.m(14, ((ZV)runAttrs.j()).ZViFv());

                if (runAttrs.Y())
                    result.m(10010, ((ZV)runAttrs.U()).ZViFv());

                if (runAttrs.I())
                    result.m(13, ((ZV)runAttrs.s()).ZViFv());

                if (runAttrs.V())
                    result.m(15, ((ZV)runAttrs.A()).ZViFv());
            }
            else
            {
                runAttrs.j(result);
                runAttrs.k(result);
            }
        }

        // Runs even when direct attributes were skipped, and compares the result against runAttrs.
        RemoveUnsupportedAttribute(result, runAttrs);

        if ((flags & DCF.IgnoreComment) == 0 && paragraph != null && paragraph.GetAncestor(ZenbeMex.NodeType.Comment) != null)
        {
            // Text inside a comment takes these attributes from the "BalloonText" style.
            ZenbeMex.Style balloonStyle = styles.x3(ZenbeMex.StyleIdentifier.BalloonText, false);
            if (balloonStyle != null)
            {
                // Only keys 190 and 350 are taken, and nothing happens when the document has no
                // BalloonText style.
                balloonStyle.Q3().K(result, 190);
                balloonStyle.Q3().K(result, 350);
            }
        }
    }

    /// <summary>
    /// Removes attribute 830 from the result when it was not specified by the source attributes.
    /// </summary>
    private static void RemoveUnsupportedAttribute(qCF result, qCF source)
    {
        // All four conditions must hold: the result has 830, the source has 160 but not 830, and
        // the result's 830 value is a qUm. A source that carries its own 830 leaves the result
        // unchanged.
        if (result.EgiFr(830) && source.EgiFr(160) && !source.EgiFr(830)
            && result[830] is qUm)
        {
            result.EgiFM(830);
        }
    }

    /// <summary>
    /// Returns the paragraph style of a paragraph in the requested revisions view.
    /// </summary>
    internal static ZenbeMex.Style GetParagraphStyle(ZenbeMex.Paragraph paragraph, DCF flags)
    {
        if (paragraph == null)
            return null;

        // The Original view is used unless FinalRevision or FinalParagraphRevision is set.
        ZenbeMex.RevisionsView view = (flags & DCF.FinalRevision) == 0 && (flags & DCF.FinalParagraphRevision) == 0
            ? ZenbeMex.RevisionsView.Original
            : ZenbeMex.RevisionsView.Final;
        return paragraph.z(view);
    }

    /// <summary>
    /// Returns the style of the table containing the paragraph.
    /// </summary>
    internal static ZenbeMex.Style GetCellTableStyle(ZenbeMex.Paragraph paragraph)
    {
        if (paragraph == null)
            return null;

        // Returns null outside a cell, or when a() gives the paragraph no table.
        if (!paragraph.IsInCell || paragraph.a() == null)
            return null;

        return paragraph.a().Style;
    }

    /// <summary>
    /// Determines the value of a run attribute.
    /// </summary>
    internal static object GetRunAttribute(EV run, int key)
    {
        ZenbeMex.Style runStyle = GetRunStyle(run, DCF.None, false);

        // Only a character-type style is consulted; a style of any other type counts as giving no
        // value.
        object value =
            runStyle != null && runStyle.Type == ZenbeMex.StyleType.Character ? runStyle.nK(key, false) : null;

        if (value != null)
        {
            if (value is aw)
                value = ResolveMergedValue(run, key, (aw)value);
        }
        else
        {
            value = GetParagraphStyleAttribute(run, key);
            // The table style is read only when the paragraph style gives nothing and the run's
            // paragraph has a table.
            if (value == null && IsInTable(run))
                value = GetTableStyleAttribute(run, key);
        }

        if (value == null)
        {
            value = run.EViFv().Styles.a().n(key);
        }

        // Only key 160 falls back to the text path color, and only for a run whose paragraph
        // reports M().
        if (value == null && key == 160 && IsInShape(run))
        {
            // Inherit the color from the text path of the parent shape.
            value = GetTextPathColor(run);
        }

        // qCF.x(key) is the last fallback, so a null here can come only from qCF.x itself.
        if (value == null)
            return qCF.x(key);

        return value;
    }

    private static ue GetTextPathColor(EV run)
    {
        // Called only after IsInShape has passed, and the node's B() is cast to Shape. Null is
        // returned when jm() is not a WU4, BHiFn() is null or its N().n() is true.
        WU4 shapeData = ((ZenbeMex.Drawing.Shape)((ZenbeMex.Node)run.EViFd()).B()).jm() as WU4;
        if (shapeData == null || shapeData.BHiFn() == null || shapeData.BHiFn().N().n())
            return null;

        ZenbeMex.DocumentBase doc = run.EViFv();

        return ((H6)shapeData.BHiFn().N()).v().B(doc.vakp4t7mrajd5nwq2uqljxjc9uatfalciFU3(), null);
    }

    /// <summary>
    /// Returns run style if one is specified.
    /// </summary>
    private static ZenbeMex.Style GetRunStyle(EV run, DCF flags, bool resolveDefault)
    {
        ZenbeMex.Style style = null;

        qCF attrs = run.EViFt();
        ZenbeMex.DocumentBase doc = run.EViFv();

        if (resolveDefault)
        {
            // With resolveDefault, K yields an int even when key 50 is absent, and R3 receives it
            // with 10 as its second argument. Without resolveDefault, an absent key leaves the
            // style null.
            int styleIndex = (int)attrs.K(50, flags);
            style = doc.Styles.R3(styleIndex, 10);
        }
        else
        {
            object styleIndex = attrs.I(50, flags);
            if (styleIndex != null)
            {
                style = doc.Styles.z3((int)styleIndex, false);
            }
        }

        return style;
    }

    /// <summary>
    /// Returns the style specified in the attributes, if any.
    /// </summary>
    private static ZenbeMex.Style GetStyle(ZenbeMex.DocumentBase doc, qCF attrs, DCF flags, bool resolveDefault)
    {
        ZenbeMex.Style style = null;

        if (resolveDefault)
        {
            int styleIndex = (int)attrs.K(50, flags);
            style = doc.Styles.R3(styleIndex, 10);
        }
        else
        {
            object styleIndex = attrs.I(50, flags);
            if (styleIndex != null)
            {
                style = doc.Styles.z3((int)styleIndex, false);
            }
        }

        return style;
    }

    /// <summary>
    /// Whether the paragraph of the run is in a table.
    /// </summary>
    private static bool IsInTable(EV run)
    {
        ZenbeMex.Paragraph paragraph = run.EViFd();
        return paragraph != null && paragraph.a() != null;
    }

    private static bool IsInShape(EV run)
    {
        ZenbeMex.Paragraph paragraph = run.EViFd();
        return paragraph != null && paragraph.M();
    }

    /// <summary>
    /// Combines a run style value with the paragraph style value.
    /// </summary>
    private static aw ResolveMergedValue(EV run, int key, aw value)
    {
        aw result = value;

        // Applies only when both values are present. A default that is the same instance as aw.c
        // wins outright. Otherwise the result is aw.v when the run and paragraph values are one
        // instance and aw.c when they differ. A run holding aw.c over a paragraph holding aw.v,
        // with a default other than aw.c, therefore gives aw.c.
        aw paragraphValue = (aw)GetParagraphStyleAttribute(run, key);
        if (paragraphValue != null && value != null)
        {
            aw defaultValue = (aw)GetDefaultAttribute(run, key);
            if (ReferenceEquals(defaultValue, aw.c))
            {
                result = defaultValue;
            }
            else
            {
                result = ReferenceEquals(value, paragraphValue) ? aw.v : aw.c;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the attribute value from the paragraph style.
    /// </summary>
    private static object GetParagraphStyleAttribute(EV run, int key)
    {
        ZenbeMex.Paragraph paragraph = run.EViFd();
        if (paragraph == null)
            return null;

        ZenbeMex.Style paragraphStyle = paragraph.H();
        // The table override is tried only for keys 190 and 350 under the Normal paragraph style;
        // otherwise the paragraph style answers directly.
        if (paragraphStyle.StyleIdentifier == ZenbeMex.StyleIdentifier.Normal && IsTableSensitiveAttribute(key))
        {
            object tableValue = GetTableStyleOverride(paragraph, key);
            if (tableValue != null)
                return tableValue;
        }

        return paragraphStyle.nK(key, false);
    }

    private static bool IsTableSensitiveAttribute(int key)
    {
        return key == 190 || key == 350;
    }

    /// <summary>
    /// Returns the table style value that replaces the paragraph style value, if any.
    /// </summary>
    private static object GetTableStyleOverride(ZenbeMex.Paragraph paragraph, int key)
    {
        ZenbeMex.DocumentBase doc = paragraph.Document;
        ZenbeMex.Tables.Table table = paragraph.a();
        if (table == null)
            return null;

        ZenbeMex.Style paragraphStyle = paragraph.H();
        object value = null;
        ZenbeMex.TableStyle tableStyle = doc.Styles.z3(table.i(), false) as ZenbeMex.TableStyle;
        if (tableStyle == null)
            return null;

        // The override applies only when table shading is applied and the paragraph style's Q3()
        // holds the key with the int value 24. The value then comes from the table style's PViFd,
        // then its BK, then the document defaults. A final value of 20 is dropped, so the caller
        // uses the paragraph style's value.
        if (IsTableShadingApplied(doc, tableStyle) && paragraphStyle.Q3().EgiFA(key) && (int)paragraphStyle.Q3()[key] == 24)
        {
            value = ((PV)tableStyle).PViFd(key);
            if (value == null)
                value = tableStyle.BK(key, false);

            if (value == null)
                value = doc.Styles.a()[key];

            if (IsTableSensitiveAttribute(key) && value != null && (int)value == 20)
                value = null;
        }

        return value;
    }

    /// <summary>
    /// Returns table style value if one is specified.
    /// </summary>
    private static object GetTableStyleAttribute(EV run, int key)
    {
        // Called only from GetRunAttribute after IsInTable, so the paragraph and its table are
        // non-null here.
        ZenbeMex.Tables.Table table = run.EViFd().a();
        object value = null;

        // The table's i() must name a style in the document; the value then comes from table.Style
        // for the run's cell, and stays null when there is no cell.
        if (run.EViFv().Styles.z3(table.i(), false) != null)
        {
            ZenbeMex.TableStyle tableStyle = table.Style as ZenbeMex.TableStyle;
            ZenbeMex.Tables.Cell cell = run.EViFd().f();

            if (tableStyle != null && cell != null)
            {
                value = tableStyle.o(key, cell);
            }
        }

        return value;
    }

    /// <summary>
    /// Returns default attribute value.
    /// </summary>
    private static object GetDefaultAttribute(EV run, int key)
    {
        object value = run.EViFv().Styles.a().n(key);
        if (value == null)
        {
            value = qCF.x(key);
        }

        return value;
    }

    /// <summary>
    /// Whether the table style takes part in resolving the attributes, depending on a document setting.
    /// </summary>
    internal static bool IsTableShadingApplied(ZenbeMex.DocumentBase doc, ZenbeMex.TableStyle tableStyle)
    {
        if (tableStyle == null)
            return false;

        // A table style whose B3() is 11 never takes part.
        if (tableStyle.B3() == 11)
            return false;

        // The setting named by YFP.O(-745638884) is read from doc.O3(). When it is absent the
        // table style takes part; otherwise it takes part only when the setting's B() equals
        // YFP.O(-745829799).
        yCb setting = doc.O3().H3.K().B(YFP.O(-745638884));
        return setting == null || setting.B() == YFP.O(-745829799);
    }

    /// <summary>
    /// Each helper reports whether the run's direct attributes hold the key in its name, using the
    /// same checks ExpandAttributes makes before it writes keys 12 to 15 and 10010.
    /// </summary>
    internal static bool HasAttribute14(EV run)
    {
        return run.EViFt().T();
    }

    internal static bool HasAttribute12(EV run)
    {
        return run.EViFt().M();
    }

    internal static bool HasAttribute13(EV run)
    {
        return run.EViFt().I();
    }

    internal static bool HasAttribute15(EV run)
    {
        return run.EViFt().V();
    }

    internal static bool HasAttribute10010(EV run)
    {
        return run.EViFt().Y();
    }

    /// <summary>
    /// Determines an attribute value in the given revisions view.
    /// </summary>
    internal static object GetAttribute(PV source, int key, ZenbeMex.RevisionsView view)
    {
        if (source == null)
            return null;

        // The view-specific value comes first. A null falls back to PViFv, and an aw value is
        // resolved against the source by e.
        object value = source.PViFc(key, view);

        if (value == null)
            return source.PViFv(key);

        if (value is aw)
            return ((aw)value).e(source, key);

        return value;
    }

    /// <summary>
    /// Returns attribute value.
    /// </summary>
    internal static object GetAttribute(PV source, int key)
    {
        return GetAttribute(source, key, ZenbeMex.RevisionsView.Original);
    }

    internal static bool IsAttributeEnabled(PV source, int key)
    {
        // The resolved value must be an aw, or the cast throws.
        return ((aw)GetAttribute(source, key)).m();
    }

    /// <summary>
    /// Checks for presence of the attribute 400.
    /// </summary>
    internal static bool HasAttribute400(PV source)
    {
        // Reads PViFd directly, without the view lookup or aw resolution that GetAttribute
        // applies.
        return source.PViFd(400) != null;
    }

    /// <summary>
    /// Determines the shading to use at a given time.
    /// </summary>
    internal static ZenbeMex.Shading GetShading(PV source)
    {
        // The source's own 370 value is tried first. T() decides whether each candidate counts,
        // and the first one that passes is returned.
        ZenbeMex.Shading shading = (ZenbeMex.Shading)GetAttribute(source, 370);
        if (shading.T())
            return shading;

        if (source is yX)
        {
            // A yX source falls back only to its 1460 value.
            shading = (ZenbeMex.Shading)((yX)source).yXiFc(1460);
            if (shading.T())
                return shading;
        }
        else if (source is EV)
        {
            // For a run, the sources are tried in this order: the paragraph's 1460 shading, the
            // shading from a DML parent shape's cm(), the cell's 3170 value, then the document
            // background.
            ZenbeMex.Paragraph paragraph = ((EV)source).EViFd();

            if (paragraph != null)
            {
                // Check for paragraph shading.
                shading = (ZenbeMex.Shading)((yX)paragraph).yXiFc(1460);
                if (shading.T())
                    return shading;

                ZenbeMex.Drawing.Shape shape = ((ZenbeMex.Node)paragraph).B() as ZenbeMex.Drawing.Shape;
                if (shape != null && shape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Dml)
                {
                    shading = shape.cm().jUmiFa(new jP((ZenbeMex.Drawing.ShapeBase)shape));

                    if (shading != null && shading.T())
                        return shading;
                }

                if (paragraph.IsInCell)
                {
                    shading = (ZenbeMex.Shading)((HX)paragraph.f()).HXiFv(3170);
                    if (shading.T())
                        return shading;
                }

                // Check shading for the background.
                if (paragraph.Document.BackgroundShape != null)
                {
                    // The background shape is queried with null where the DML shape passed a jP.
                    shading = paragraph.Document.BackgroundShape.cm().jUmiFa(null);
                    if (shading != null && shading.T())
                        return shading;
                }
            }
        }

        // Also reached by a source that is neither yX nor EV once its 370 shading fails T().
        return null;
    }
}
