internal sealed partial class HtmlShapeWriter
{
    /// <summary>
    /// Counts the image maps written by this writer instance. It is incremented before use, so the
    /// first hyperlinked image gets suffix 1 and the second gets 2, which keeps map names distinct
    /// within one instance.
    /// </summary>
    private int mapCounter;

    private readonly System.Collections.Generic.Dictionary<ElementBase4, ElementBase4> elements;

    /// <summary>
    /// Every write goes through this visitor's root writer, fetched in GetWriter. AddShape supplies
    /// the layout for unwrapped positioned shapes, and Append receives extra objects while an image
    /// is written.
    /// </summary>
    [ZenbeMex.XAttr.xzi]
    private readonly INodeVisitor3 visitor;

    /// <summary>
    /// Receives property bags through bynx: the style bag of each shape, and the rule attributes
    /// after a horizontal rule's image.
    /// </summary>
    private readonly HtmlExporter3 exporter;

    /// <summary>
    /// banm and bann run before the content only when the shape's feup() flags ask for them, while
    /// the argument-free banm() runs after every shape.
    /// </summary>
    private readonly FontSpanWriter fontSpanWriter;

    /// <summary>
    /// Drives the format-specific choices: the source attribute name for Mobi, the cid prefix for
    /// Mhtml, replacement names for Azw3 SVG, and the fibw() switch that adjusts paths and
    /// attributes.
    /// </summary>
    private readonly ZenbeMex.Saving.HtmlSaveOptions saveOptions;

    /// <summary>
    /// A non-null bxcx result forces the fixed alignment entry in WriteStyle, and bxcw supplies the
    /// z-index for unwrapped shapes.
    /// </summary>
    private readonly SaveContext2 saveContext;

    private readonly WarningCollector warnings;

    /// <summary>
    /// Supplies replacement source names for SVG images saved as Azw3.
    /// </summary>
    private readonly NameSequencer nameSequencer;

    /// <summary>
    /// Only stores the collaborators; the element dictionary starts empty.
    /// </summary>
    internal HtmlShapeWriter(INodeVisitor3 visitor, HtmlExporter3 exporter, FontSpanWriter fontSpanWriter, ZenbeMex.Saving.HtmlSaveOptions saveOptions, SaveContext2 saveContext, WarningCollector warnings, NameSequencer nameSequencer)
    {
        this.visitor = visitor;
        this.exporter = exporter;
        this.fontSpanWriter = fontSpanWriter;
        this.saveOptions = saveOptions;
        this.saveContext = saveContext;
        this.warnings = warnings;
        this.nameSequencer = nameSequencer;
        this.elements = new System.Collections.Generic.Dictionary<ElementBase4, ElementBase4>();
    }

    /// <summary>
    /// Decodes the bytes as UTF-8 and writes the text inline with format Svg, no map shape and no
    /// hyperlink handling, so no image map or source attribute is produced.
    /// </summary>
    internal void WriteShapeContent(ZenbeMex.Drawing.ShapeBase shape, byte[] content, System.Drawing.RectangleF bounds)
    {
        this.WriteShapeCore(shape, false, false, System.Text.Encoding.UTF8.GetString(content), BlockKind3.Svg, bounds, null, true);
    }

    /// <summary>
    /// Writes the shape as a referenced image whose location is source; mapShape only matters when
    /// the shape contains a hyperlink, because only then is the image map built from it.
    /// </summary>
    internal void WriteShape(
      ZenbeMex.Drawing.ShapeBase shape,
      bool keepSourceName,
      bool isInsideHyperlink,
      string source,
      BlockKind3 format,
      System.Drawing.RectangleF bounds,
      GroupShape4 mapShape)
    {
        this.WriteShapeCore(shape, keepSourceName, isInsideHyperlink, source, format, bounds, mapShape, false);
    }

    /// <summary>
    /// Wraps the image or inline content in optional layout positioning and font spans, then adds
    /// the TopBottom-wrap entry. The steps run in a fixed order so that whatever is started first
    /// is closed last.
    /// </summary>
    private void WriteShapeCore(
      ZenbeMex.Drawing.ShapeBase shape,
      bool keepSourceName,
      bool isInsideHyperlink,
      string source,
      BlockKind3 format,
      System.Drawing.RectangleF bounds,
      GroupShape4 mapShape,
      bool writeInline)
    {
        // Positioning needs three conditions: a non-null ciyt(), WrapType None and a layout from
        // AddShape. Because of short-circuit evaluation, AddShape is called only when the first
        // two hold; otherwise layout stays null and the shape counts as not positioned.
        bool isPositioned = false;
        ShapeLayout layout = null;
        if (this.GetWriter().ciyt() != null && shape.WrapType == ZenbeMex.Drawing.WrapType.None && (layout = this.visitor.AddShape(shape)) != null)
        {
            this.StartLayoutContainer(shape);
            isPositioned = true;
        }
        // The two span calls depend on separate feup() flags, so a shape can get either, both or
        // neither, but the closing banm() below runs for every shape.
        if (shape.feup().aqxr())
            this.fontSpanWriter.banm(false, this.saveOptions.ExportRoundtripInformation, shape.feup().aqxx().erfb(), shape.feup().aqxx().erfc(), false);
        if (shape.feup().aqxq())
            this.fontSpanWriter.bann(false, this.saveOptions.ExportRoundtripInformation, shape.feup().aqxw().erfb(), shape.feup().aqxw().erfc(), false);
        if (writeInline)
            this.WriteInlineContent(shape, source, bounds, layout, isPositioned);
        else
            this.WriteImage(shape, keepSourceName, isInsideHyperlink, source, format, bounds, mapShape, layout, isPositioned);
        this.fontSpanWriter.banm();

        // Only nodes of NodeType.Shape with TopBottom wrap get this extra void entry and its
        // matching ciyr after the content; other ShapeBase nodes never do.
        if (shape.NodeType == ZenbeMex.NodeType.Shape && shape.WrapType == ZenbeMex.Drawing.WrapType.TopBottom)
        {
            this.GetWriter().ciyq(StringTable.cgza(1247258081), AttrKind.Void);
            this.GetWriter().ciyr(StringTable.cgza(1247258081));
        }

        // Only when StartLayoutContainer ran does this final ciyr call happen, so non-positioned
        // shapes get no extra closing output.
        if (!isPositioned)
            return;
        this.GetWriter().ciyr(StringTable.cgza(1247103157));
    }

    /// <summary>
    /// Starts an entry with ciyq that WriteImage closes only after the image and its map, and
    /// returns a bag of alignment and indents that WriteImage exports just before that close. The
    /// two methods must therefore stay together.
    /// </summary>
    internal PropertyBag7 BuildHorizontalRuleAttributes(ZenbeMex.Drawing.Shape shape)
    {
        PropertyBag7 attributes = new PropertyBag7();
        this.GetWriter().ciyq(StringTable.cgza(1247037694));
        HorizontalRuleFormat ruleFormat = shape.fenp();
        // Only Center and Right alignment produce an alignment value; any other alignment adds
        // nothing.
        if (ruleFormat.Alignment() == ZenbeMex.Drawing.HorizontalRuleAlignment.Center || ruleFormat.Alignment() == ZenbeMex.Drawing.HorizontalRuleAlignment.Right)
        {
            string str = CharClass.camk(ruleFormat.Alignment());
            // The alignment always goes into the bag, but it is also written as a direct attribute
            // only when fibw() is false.
            if (!this.saveOptions.fibw())
                this.GetWriter().ciyr(StringTable.cgza(1247604661), str);
            attributes.fbpi(StringTable.cgza(1247614536), str);
        }
        if (shape.ParentParagraph != null)
        {
            ZenbeMex.ParagraphFormat paragraphFormat = shape.ParentParagraph.ParagraphFormat;
            // In a right-to-left paragraph the indents swap sides. With Bidi set, LeftIndent 10
            // and RightIndent 20 give indent1 20 and indent2 10, both written in points.
            double indent1 = paragraphFormat.Bidi ? paragraphFormat.RightIndent : paragraphFormat.LeftIndent;
            double indent2 = paragraphFormat.Bidi ? paragraphFormat.LeftIndent : paragraphFormat.RightIndent;
            attributes.fbpi(StringTable.cgza(1247618061), indent1, LengthUnit.Point);
            attributes.fbpi(StringTable.cgza(1247615968), indent2, LengthUnit.Point);
        }
        return attributes;
    }

    /// <summary>
    /// Only Image, OleObject and OleControl shapes qualify. A visible stroke with a positive
    /// fezf().azgy() decides the result alone: true only for VML markup, so such a DrawingML image
    /// returns false without its ImageData borders being checked. Otherwise only inline shapes
    /// qualify, when any ImageData border style passes BorderApplier.bntl; a null ImageData gives
    /// false.
    /// </summary>
    internal static bool IsBorderedImage(ZenbeMex.Drawing.Shape shape)
    {
        if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.Image || shape.ShapeType == ZenbeMex.Drawing.ShapeType.OleObject || shape.ShapeType == ZenbeMex.Drawing.ShapeType.OleControl)
        {
            ZenbeMex.Drawing.Stroke stroke = shape.Stroke;
            if (stroke.On && stroke.fezf().azgy() > 0)
                return shape.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Vml;
            if (shape.WrapType == ZenbeMex.Drawing.WrapType.Inline)
            {
                ZenbeMex.Drawing.ImageData imageData = shape.ImageData;
                if (imageData != null)
                {
                    foreach (ZenbeMex.Border border in imageData.Borders)
                    {
                        if (BorderApplier.bntl(border.LineStyle))
                            return true;
                    }
                }
            }
        }

        return false;
    }

    private void WriteImage(
      ZenbeMex.Drawing.ShapeBase shape,
      bool keepSourceName,
      bool isInsideHyperlink,
      string source,
      BlockKind3 format,
      System.Drawing.RectangleF bounds,
      GroupShape4 mapShape,
      ShapeLayout layout,
      bool isPositioned)
    {
        // The cast relies on IsHorizontalRule being set only on Shape instances; any other
        // ShapeBase would throw InvalidCastException here.
        HorizontalRuleFormat ruleFormat = shape.IsHorizontalRule ? ((ZenbeMex.Drawing.Shape)shape).fenp() : null;
        // The rule attributes are built before the image entry starts, so the entry opened in
        // BuildHorizontalRuleAttributes encloses the image.
        PropertyBag7 ruleAttributes = ruleFormat != null ? this.BuildHorizontalRuleAttributes((ZenbeMex.Drawing.Shape)shape) : null;
        this.GetWriter().ciyq(StringTable.cgza(1247103179), AttrKind.Void);
        string src = this.saveOptions.fibw() ? PathCombiner.dkic(source) : source;
        // For Azw3 SVG images the sequencer name replaces the source entirely, including any
        // fibw() path adjustment, unless keepSourceName is set.
        if (!keepSourceName && this.saveOptions.SaveFormat == ZenbeMex.SaveFormat.Azw3 && format == BlockKind3.Svg)
            src = this.nameSequencer.NextAltName();
        // The cid prefix is added to the value left by the earlier steps, and only when
        // UrlHelper.dnia rejects it.
        if (this.saveOptions.SaveFormat == ZenbeMex.SaveFormat.Mhtml && this.saveOptions.ExportCidUrlsForMhtmlResources && !UrlHelper.dnia(src))
            src = StringTable.cgza(1247179498) + src;
        // Mobi output uses a different attribute name for the source; every other format uses the
        // same one.
        string sourceAttribute = this.saveOptions.SaveFormat == ZenbeMex.SaveFormat.Mobi ? StringTable.cgza(1247804367) : StringTable.cgza(1247103169);
        this.GetWriter().ciyr(sourceAttribute, src);
        // The size comes from the bounds at scale 1 and 96 dpi on both axes, with a
        // format-dependent last argument from FileFormatUtil.ffwi.
        System.Drawing.Size size = ShapeImageRenderer.ComputeImageSize(bounds.Size, 1f, 96f, 96f, ZenbeMex.FileFormatUtil.ffwi(format));
        // For a horizontal rule whose height fails the adyp check, this attribute gets the height
        // truncated to int plus a table suffix, so 2.7 gives "2" plus the suffix; otherwise it
        // gets the computed width.
        if (ruleFormat != null && !MathUtil.adyp(ruleFormat.Height()))
            this.GetWriter().ciyr(StringTable.cgza(1247139337), FormatHelper.FormatIntCurrent((int)ruleFormat.Height()) + StringTable.cgza(1247031633));
        else
            this.GetWriter().ciyq(StringTable.cgza(1247139337), size.Width);
        this.GetWriter().ciyq(StringTable.cgza(1247139313), size.Height);
        this.GetWriter().ciyr(StringTable.cgza(1247104951), shape.AlternativeText);
        // Computed once, this flag controls the map reference, border suppression in WriteStyle,
        // the map block and the hint warning.
        bool hasHyperlink = HasHyperlink(shape);
        // With the counter at 3, the name becomes the base plus "3". The reference attribute uses
        // a table prefix before mapName, while the map itself is named with the plain mapName.
        string mapName = StringTable.cgza(1247797711);
        if (hasHyperlink)
        {
            this.mapCounter++;
            mapName += FormatHelper.FormatIntCurrent(this.mapCounter);
            this.GetWriter().ciyr(StringTable.cgza(1247797691), StringTable.cgza(1247086518) + mapName);
        }
        // The style is written after the attributes and before the closing ciyr, so it belongs to
        // this image entry.
        this.WriteStyle(shape, isInsideHyperlink, bounds, layout, isPositioned, hasHyperlink);
        // An unwrapped shape in a table cell gets the extra mus object only when its row height
        // fails the adyp check and the cell is not top-aligned.
        if (shape.WrapType == ZenbeMex.Drawing.WrapType.None && shape.ParentParagraph != null && shape.ParentParagraph.ParentNode is ZenbeMex.Tables.Cell)
        {
            ZenbeMex.Tables.Cell cell = (ZenbeMex.Tables.Cell)shape.ParentParagraph.ParentNode;
            if (cell.ParentRow != null && !MathUtil.adyp(cell.ParentRow.RowFormat.Height) && cell.CellFormat.VerticalAlignment != ZenbeMex.Tables.CellVerticalAlignment.Top)
                this.visitor.Append(new mus(this.GetWriter().ciyt()));
        }
        if (ruleFormat != null)
            this.visitor.Append(new MathGroupMerger(this.GetWriter().ciyt()));
        // The image entry is closed before the map is written, so the map output comes after the
        // image rather than inside it.
        this.GetWriter().ciyr(StringTable.cgza(1247103179));
        if (hasHyperlink)
        {
            this.GetWriter().ciyq(StringTable.cgza(1247797686));
            this.GetWriter().ciyr(StringTable.cgza(1247144043), mapName);
            this.WriteImageMap(mapShape);
            this.GetWriter().ciyr(StringTable.cgza(1247797686));
        }
        // The rule bag is exported and the rule entry closed only after the image and map,
        // matching the ciyq in BuildHorizontalRuleAttributes.
        if (ruleFormat != null)
        {
            this.exporter.bynx(ruleAttributes);
            this.GetWriter().ciyr(StringTable.cgza(1247037694));
        }
        // The hint is raised only when a hyperlinked image also sits inside a hyperlink and fibw()
        // is set.
        if (isInsideHyperlink && hasHyperlink && this.saveOptions.fibw())
            this.warnings.enkg(ZenbeMex.WarningType.Hint, StringTable.cgza(1247797676));
    }

    /// <summary>
    /// Writes the content between a ciyq and ciyr pair with the same name, with the style in
    /// between. Hyperlink flags are passed as false, so borders are never suppressed here.
    /// </summary>
    private void WriteInlineContent(ZenbeMex.Drawing.ShapeBase shape, string content, System.Drawing.RectangleF bounds, ShapeLayout layout, bool isPositioned)
    {
        this.GetWriter().ciyq(StringTable.cgza(1247103157));
        this.WriteStyle(shape, false, bounds, layout, isPositioned, false);
        this.GetWriter().ciyq(content, true);
        this.GetWriter().ciyr(StringTable.cgza(1247103157));
    }

    /// <summary>
    /// Gathers vertical alignment, borders, position and z-index into one bag, which is exported
    /// only when it holds at least one entry (fbpm() &gt; 0).
    /// </summary>
    private void WriteStyle(ZenbeMex.Drawing.ShapeBase shape, bool isInsideHyperlink, System.Drawing.RectangleF bounds, ShapeLayout layout, bool isPositioned, bool hasHyperlink)
    {
        PropertyBag7 style = new PropertyBag7();
        bool useFixedAlignment;
        // Fixed alignment applies when the save context knows the shape, or when fevj() holds and
        // the ProgId starts with a table prefix compared case-insensitively.
        if (this.saveContext.bxcx(shape) != null)
            useFixedAlignment = true;
        else if (shape.fevj())
            useFixedAlignment = shape.fexb().aybo().ProgId.StartsWith(StringTable.cgza(1247649877), System.StringComparison.OrdinalIgnoreCase);
        else
            useFixedAlignment = false;
        if (useFixedAlignment)
        {
            style.fbpi((PropertyValue)new RuleEntry(StringTable.cgza(1247612037), Value2.TextSymbol029));
        }
        else
        {
            ZenbeMex.ParagraphFormat paragraphFormat = shape.ParentParagraph != null ? shape.ParentParagraph.ParagraphFormat : null;
            // Without fixed alignment, only a parent paragraph baseline other than Auto or
            // Baseline adds an entry; shapes with no parent paragraph get none.
            if (paragraphFormat != null && paragraphFormat.BaselineAlignment != ZenbeMex.BaselineAlignment.Auto && paragraphFormat.BaselineAlignment != ZenbeMex.BaselineAlignment.Baseline)
                style.fbpi((PropertyValue)new RuleEntry(StringTable.cgza(1247612037), BorderHelper2.ToBaselineKind(paragraphFormat.BaselineAlignment)));
        }
        // Borders are suppressed if either hyperlink flag is set; the non-short-circuit | is
        // harmless because both values are plain booleans.
        ApplyBorders(shape, isInsideHyperlink | hasHyperlink, style, this.saveOptions.ExportRoundtripInformation);
        this.WritePosition(shape, bounds, layout, style);
        // The z-index is written only for unwrapped shapes that were not placed through a layout.
        if (shape.WrapType == ZenbeMex.Drawing.WrapType.None && !isPositioned)
            this.WriteZIndex(shape, style);
        if (style.fbpm() > 0)
            this.exporter.bynx(style);
    }

    /// <summary>
    /// Only NodeType.Shape images that pass IsBorderedImage can get borders. When none are applied
    /// and suppressBorder is set, a TextSymbol002 entry with null values is added instead.
    /// </summary>
    private static void ApplyBorders(ZenbeMex.Drawing.ShapeBase shape, bool suppressBorder, PropertyBag7 style, bool exportRoundtrip)
    {
        bool bordersApplied = false;
        if (shape.NodeType == ZenbeMex.NodeType.Shape)
        {
            ZenbeMex.Drawing.Shape image = (ZenbeMex.Drawing.Shape)shape;
            if (IsBorderedImage(image))
            {
                ZenbeMex.Drawing.Stroke stroke = image.Stroke;
                // A visible stroke takes precedence. It becomes a single border from its dash
                // style, weight and fezf() value, and the ImageData borders are ignored.
                if (stroke.On && stroke.fezf().azgy() > 0)
                {
                    ZenbeMex.Border border = new ZenbeMex.Border();
                    border.LineStyle = ToLineStyle(stroke.DashStyle);
                    border.fcqb(stroke.Weight);
                    border.fcqb(stroke.fezf());
                    bordersApplied = BorderApplier.bntl(style, border, exportRoundtrip);
                }
                else if (image.WrapType == ZenbeMex.Drawing.WrapType.Inline)
                {
                    ZenbeMex.Drawing.ImageData imageData = image.ImageData;
                    if (imageData != null)
                        bordersApplied = BorderApplier.bntl(style, imageData.Borders, exportRoundtrip);
                }
            }
        }
        if (!bordersApplied && suppressBorder)
            style.fbpi(Value2.TextSymbol002, (Value2)null, (Value2)null);
    }

    /// <summary>
    /// Several dash styles share a line style: Dash and LongDash both map to DashLargeGap, ShortDot
    /// and Dot both map to Dot, and any unlisted value falls back to Single.
    /// </summary>
    private static ZenbeMex.LineStyle ToLineStyle(ZenbeMex.Drawing.DashStyle dashStyle)
    {
        switch (dashStyle)
        {
            case ZenbeMex.Drawing.DashStyle.Solid:
                return ZenbeMex.LineStyle.Single;
            case ZenbeMex.Drawing.DashStyle.ShortDash:
                return ZenbeMex.LineStyle.DashSmallGap;
            case ZenbeMex.Drawing.DashStyle.ShortDot:
                return ZenbeMex.LineStyle.Dot;
            case ZenbeMex.Drawing.DashStyle.ShortDashDot:
                return ZenbeMex.LineStyle.DotDash;
            case ZenbeMex.Drawing.DashStyle.ShortDashDotDot:
                return ZenbeMex.LineStyle.DotDotDash;
            case ZenbeMex.Drawing.DashStyle.Dot:
                return ZenbeMex.LineStyle.Dot;
            case ZenbeMex.Drawing.DashStyle.Dash:
                return ZenbeMex.LineStyle.DashLargeGap;
            case ZenbeMex.Drawing.DashStyle.LongDash:
                return ZenbeMex.LineStyle.DashLargeGap;
            case ZenbeMex.Drawing.DashStyle.DashDot:
                return ZenbeMex.LineStyle.DotDash;
            case ZenbeMex.Drawing.DashStyle.LongDashDot:
                return ZenbeMex.LineStyle.DotDash;
            case ZenbeMex.Drawing.DashStyle.LongDashDotDot:
                return ZenbeMex.LineStyle.DotDotDash;
            default:
                return ZenbeMex.LineStyle.Single;
        }
    }

    private void WritePosition(ZenbeMex.Drawing.ShapeBase shape, System.Drawing.RectangleF bounds, ShapeLayout layout, PropertyBag7 style)
    {
        switch (shape.WrapType)
        {
            case ZenbeMex.Drawing.WrapType.Square:
            case ZenbeMex.Drawing.WrapType.Tight:
            case ZenbeMex.Drawing.WrapType.Through:
                style.fbpi(StringTable.cgza(1247103616), StringTable.cgza(1247103495));
                // Top and left margins include the bounds offset, while right and bottom use only
                // the distances; DistanceTop 5 with bounds.Top 10 gives 15.
                style.fbpi(shape.DistanceTop + bounds.Top, shape.DistanceRight, shape.DistanceBottom, shape.DistanceLeft + bounds.Left);
                // Column-relative shapes with no alignment, in a paragraph that is not in a list
                // (evto() false) or a cell, pick a side by position. Left must exceed 54 and Left
                // + Width + 18 must exceed the section's PageSetup.fhki(); Left 300 and Width 200
                // give 518 for that comparison. Otherwise only Right alignment picks the first
                // value.
                if (shape.HorizontalAlignment == ZenbeMex.Drawing.HorizontalAlignment.None && shape.RelativeHorizontalPosition == ZenbeMex.Drawing.RelativeHorizontalPosition.Column && shape.ParentParagraph != null && !ParagraphListInfo.evtl(shape.ParentParagraph).evto() && !shape.ParentParagraph.IsInCell)
                {
                    ZenbeMex.Section section = (ZenbeMex.Section)shape.GetAncestor(ZenbeMex.NodeType.Section);
                    if (shape.Left > 54d && shape.Left + shape.Width + 18d > section.PageSetup.fhki())
                        style.fbpi(StringTable.cgza(1247194453), StringTable.cgza(1247259727));
                    else
                        style.fbpi(StringTable.cgza(1247194453), StringTable.cgza(1247104941));
                }
                else
                {
                    bool alignRight = shape.HorizontalAlignment == ZenbeMex.Drawing.HorizontalAlignment.Right;
                    style.fbpi(StringTable.cgza(1247194453), alignRight ? StringTable.cgza(1247259727) : StringTable.cgza(1247104941));
                }
                break;
            case ZenbeMex.Drawing.WrapType.None:
                {
                    style.fbpi(StringTable.cgza(1247103616), StringTable.cgza(1247103601));
                    bool isBidi = shape.ParentParagraph != null && shape.ParentParagraph.ParagraphFormat.Bidi;
                    // With a layout, left starts at the layout bounds, adds the offset X,
                    // subtracts evtr(), and subtracts evtq() unless evto() holds and evtq() <= 0,
                    // then subtracts any cell left padding. For example, 100 + 20 - 10 - 5 - 5
                    // gives 100.
                    if (layout != null)
                    {
                        double left = layout.GetBounds().Left;
                        if (shape.ParentParagraph != null)
                        {
                            left += layout.GetOffset().X;
                            ParagraphListInfo listInfo = ParagraphListInfo.evtl(shape.ParentParagraph);
                            left -= listInfo.evtr();
                            if (!listInfo.evto() || listInfo.evtq() > 0d)
                                left -= listInfo.evtq();
                            ZenbeMex.Tables.Cell cell = (ZenbeMex.Tables.Cell)shape.GetAncestor(ZenbeMex.NodeType.Cell);
                            if (cell != null)
                                left -= cell.CellFormat.LeftPadding;
                        }
                        // In a Bidi paragraph the horizontal value goes under the other side's
                        // name, the same swap used for the rule indents.
                        string leftName = isBidi ? StringTable.cgza(1247615968) : StringTable.cgza(1247618061);
                        style.fbpi(leftName, left, LengthUnit.Point);
                        double top = layout.GetBounds().Top;
                        style.fbpi(StringTable.cgza(1247615929), top, LengthUnit.Point);
                    }
                    else
                    {
                        // Without a layout, evtr() is subtracted only when evto() holds, the
                        // opposite of the layout branch, and evtq() is never subtracted.
                        double left = ejz.aysa(shape) + bounds.Left;
                        if (shape.ParentParagraph != null)
                        {
                            ParagraphListInfo listInfo = ParagraphListInfo.evtl(shape.ParentParagraph);
                            if (listInfo.evto())
                                left -= listInfo.evtr();
                        }
                        double top = ejz.aysb(shape) + bounds.Top;
                        string leftName = isBidi ? StringTable.cgza(1247615968) : StringTable.cgza(1247618061);
                        style.fbpi(leftName, left, LengthUnit.Point);
                        style.fbpi(StringTable.cgza(1247615929), top, LengthUnit.Point);
                    }
                    break;
                }
        }
        // The roundtrip entries are added for every wrap type and record the raw Top and Left in
        // points, not the adjusted values.
        if (this.saveOptions.ExportRoundtripInformation)
        {
            style.fbpi(StringTable.cgza(1247804105), CharClass.camk(shape.WrapType));
            style.fbpi(StringTable.cgza(1247804093), CharClass.camk(shape.RelativeHorizontalPosition));
            style.fbpi(StringTable.cgza(1247804066), CharClass.camk(shape.RelativeVerticalPosition));
            style.fbpi(StringTable.cgza(1247804055), shape.Top, LengthUnit.Point);
            style.fbpi(StringTable.cgza(1247804037), shape.Left, LengthUnit.Point);
        }
    }

    /// <summary>
    /// The z-order comes from the save context and is stored as a double.
    /// </summary>
    private void WriteZIndex(ZenbeMex.Drawing.ShapeBase shape, PropertyBag7 style)
    {
        int zIndex = this.saveContext.bxcw(shape);
        style.fbpi(StringTable.cgza(1247103008), (double)zIndex);
    }

    /// <summary>
    /// Searches all descendants deeply: any hyperlink FieldStart, or any descendant shape for which
    /// fevv() holds, gives true.
    /// </summary>
    private static bool HasHyperlink(ZenbeMex.Drawing.ShapeBase shape)
    {
        foreach (ZenbeMex.Node node in shape.GetChildNodes(ZenbeMex.NodeType.FieldStart, true))
        {
            if (((ZenbeMex.Fields.FieldStart)node).FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink)
                return true;
        }
        foreach (ZenbeMex.Node node in shape.GetChildNodes(ZenbeMex.NodeType.Shape, true))
        {
            if (((ZenbeMex.Drawing.ShapeBase)node).fevv())
                return true;
        }
        return false;
    }

    /// <summary>
    /// Each rectangle of each region from xst.fcev becomes one void entry with a fixed attribute
    /// pair, an href and coordinates. For X 10, Y 20, Width 30 and Height 40, the coordinates are
    /// doru of 10, 20, 40 and 60.
    /// </summary>
    private void WriteImageMap(GroupShape4 mapShape)
    {
        foreach (RectangleSet region in (System.Collections.Generic.IEnumerable<RectangleSet>)xst.fcev(mapShape))
        {
            foreach (System.Drawing.RectangleF rect in region.Regions())
            {
                this.GetWriter().ciyq(StringTable.cgza(1247606142), AttrKind.Void);
                this.GetWriter().ciyr(StringTable.cgza(1247279686), StringTable.cgza(1247208258));
                // The href gets the same fibw() path adjustment as the image source, then
                // UrlHelper.dniz when RemoveJavaScriptFromLinks is set.
                string href = this.saveOptions.fibw() ? PathCombiner.dkic(region.GetName()) : region.GetName();
                if (this.saveOptions.RemoveJavaScriptFromLinks)
                    href = UrlHelper.dniz(href);
                this.GetWriter().ciyr(StringTable.cgza(1247103682), href);
                // This is the same attribute that carries the image's AlternativeText, written
                // here as an empty string when fibw() is set.
                if (this.saveOptions.fibw())
                    this.GetWriter().ciyr(StringTable.cgza(1247104951), string.Empty);
                this.GetWriter().ciyr(StringTable.cgza(1247797539), string.Format(StringTable.cgza(1247200557), new object[]
                {
                    FormatHelper.FormatIntCurrent(UnitConverter4.doru((double)rect.X)),
                    FormatHelper.FormatIntCurrent(UnitConverter4.doru((double)rect.Y)),
                    FormatHelper.FormatIntCurrent(UnitConverter4.doru((double)(rect.X + rect.Width))),
                    FormatHelper.FormatIntCurrent(UnitConverter4.doru((double)(rect.Y + rect.Height)))
                }));
                this.GetWriter().ciyr(StringTable.cgza(1247606142));
            }
        }
    }

    /// <summary>
    /// The writer is not cached: each call asks the visitor for its current root.
    /// </summary>
    private HtmlWriter GetWriter()
    {
        return this.visitor.GetRoot();
    }
}
