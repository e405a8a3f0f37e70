/*
 * Turns the attribute table of a ShapeBase into the attributes of one markup element. WriteShape
 * starts a fresh ShapeProperties2, and CollectProperties fills it: defaults, stroke state, one
 * ProcessProperty call per non-null attribute, then finishing passes that add derived values.
 * WriteShapeContent then emits the element in a fixed attribute order, but only when the counter
 * properties.cmum is positive. Collection also registers dash and gradient styles with the
 * OdtWriter and advances its field and comment indexes. Keys that cannot be expressed are reported
 * through WarnFormattingLoss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

internal sealed class ShapeWriter
{
    /// <summary>
    /// Per-shape state shared by the collection and writing phases. WriteShape replaces it, and so
    /// can SetState; every Write helper reads it, so it must be filled before WriteShapeContent
    /// runs.
    /// </summary>
    private ShapeProperties2 properties;

    [xzi]
    private readonly OdtWriter writer;

    /// <summary>
    /// Set to true while WriteShapeContent emits the element and back to false after the closing
    /// call.
    /// </summary>
    private bool isWriting;

    /// <summary>
    /// Orders gradient stops by cfee, breaking ties by cfef, which SortStops sets to each stop's
    /// position in the original array. A null sorts before any non-null, and two nulls compare
    /// equal.
    /// </summary>
    private sealed class IndexComparer : IComparer<CellInfo>
    {
        public IndexComparer()
        {
        }

        /// <summary>
        /// Stops with cfee 0.5 and 0.2 sort as 0.2 first. Two stops with equal cfee keep their
        /// original array order through the index tie-break, even though List.Sort is not stable on
        /// its own.
        /// </summary>
        public int Compare( CellInfo first,  CellInfo second)
        {
            if (first == null)
            {
                if (second != null)
                {
                    return -1;
                }
                return 0;
            }
            if (second == null)
            {
                return 1;
            }
            int result = first.cfee.CompareTo( second.cfee);
            if (result != 0)
            {
                return result;
            }
            return first.cfef().CompareTo( second.cfef());
        }
    }

    internal ShapeWriter( OdtWriter writer)
    {
        this.writer = writer;
    }

    /// <summary>
    /// One shared instance serves every sort; the comparer keeps no state.
    /// </summary>
    private static readonly ShapeWriter.IndexComparer indexComparer = new IndexComparer();

    /// <summary>
    /// A new properties object for each call keeps values from the previous shape from leaking in.
    /// IsInline decides only whether the position attributes are written.
    /// </summary>
    internal void WriteShape( ShapeBase shape)
    {
        properties = new ShapeProperties2();
        CollectProperties( shape);
        WriteShapeContent( shape.IsInline);
    }

    internal void WriteShapeContent( bool isInline)
    {
        // cmum counts accepted attributes plus defaults added during finishing. At zero or below,
        // no element is started at all.
        if (properties.cmum <= 0)
        {
            return;
        }
        isWriting = true;
        MarkupWriter contentWriter = writer.GetContentWriter();
        // The element is bracketed by brdo here and brdp with the same name string at the end. The
        // order of the helper calls between them fixes the order of the attributes in the output.
        contentWriter.brdo( StringTable.cgza(1247741515));
        WriteMarkerAttributes();
        WriteStrokeAttributes();
        WriteFillAttributes();
        contentWriter.eycp( StringTable.cgza(1247328007), properties.RelativeHeightFrom);
        contentWriter.eycp( StringTable.cgza(1247327978), properties.cmun);
        contentWriter.eycp( StringTable.cgza(1247741123), properties.cmup);
        WriteBorders();
        WritePositionAttributes( isInline);
        contentWriter.eycp( StringTable.cgza(1247327966), properties.cmuy);
        contentWriter.eycp( StringTable.cgza(1247333578), properties.PositionVertical);
        contentWriter.eycp( StringTable.cgza(1247333559), properties.Href);
        contentWriter.eycp( StringTable.cgza(1247327944), properties.Caption);
        contentWriter.eycp( StringTable.cgza(1247333542), properties.Suffix);
        // This attribute and the next are both derived from IsAnchored, each choosing between the
        // same two constant strings.
        contentWriter.eycp( StringTable.cgza(1247333513), properties.IsAnchored ? StringTable.cgza(1247031850) : StringTable.cgza(1247031870));
        contentWriter.eycp( StringTable.cgza(1247333493), properties.IsAnchored ? StringTable.cgza(1247031850) : StringTable.cgza(1247031870));
        contentWriter.brdp( StringTable.cgza(1247741515));
        isWriting = false;
    }

    /// <summary>
    /// An invisible fill writes a fixed constant in place of Footer. The inner block runs only when
    /// Footer differs from the constant that also triggers WriteGradient. Reference is skipped when
    /// strict schema output is requested, and the color pair is written only for visible fills.
    /// </summary>
    private void WriteFillAttributes()
    {
        MarkupWriter contentWriter = writer.GetContentWriter();
        contentWriter.eycp( StringTable.cgza(1247741375), properties.IsVisible ? properties.Footer : StringTable.cgza(1247103498));
        contentWriter.eycp( StringTable.cgza(1247327920), properties.Prefix);
        WriteShadowAttributes();
        if (properties.Footer != StringTable.cgza(1247209041))
        {
            contentWriter.eycp( StringTable.cgza(1247330927), properties.Note);
            if (!writer.GetSaveOptions().IsStrictSchema11)
            {
                contentWriter.eycp( StringTable.cgza(1247327890), properties.Reference);
            }
            if (properties.IsVisible)
            {
                contentWriter.eycp( StringTable.cgza(1247330949), properties.PositionVerticalAlignment);
                contentWriter.eycp( StringTable.cgza(1247329142), properties.GetTitle());
            }
        }
        contentWriter.eycp( StringTable.cgza(1247327862), properties.PositionHorizontalAlignment);
    }

    /// <summary>
    /// Inline shapes get none of these four position attributes.
    /// </summary>
    private void WritePositionAttributes( bool isInline)
    {
        if (isInline)
        {
            return;
        }
        MarkupWriter contentWriter = writer.GetContentWriter();
        contentWriter.eycp( StringTable.cgza(1247741028), properties.cmus);
        contentWriter.eycp( StringTable.cgza(1247741065), properties.cmut);
        contentWriter.eycp( StringTable.cgza(1247333636), properties.Name);
        contentWriter.eycp( StringTable.cgza(1247333603), properties.cmur);
    }

    private void WriteShadowAttributes()
    {
        MarkupWriter contentWriter = writer.GetContentWriter();
        contentWriter.eycp( StringTable.cgza(1247327830), properties.Role);
        contentWriter.eycp( StringTable.cgza(1247327806), properties.Label);
        contentWriter.eycp( StringTable.cgza(1247327788), properties.Summary);
        contentWriter.eycp( StringTable.cgza(1247327754), properties.Separator);
        contentWriter.eycp( StringTable.cgza(1247327735), properties.Marker);
    }

    private void WriteStrokeAttributes()
    {
        MarkupWriter contentWriter = writer.GetContentWriter();
        contentWriter.eycp( StringTable.cgza(1247333740), properties.Category);
        contentWriter.eycp( StringTable.cgza(1247327708), properties.Origin);
        contentWriter.eycp( StringTable.cgza(1247327685), properties.Source);
        // Target is left out when Category still holds the constant that InitStroke assigns to
        // shapes that are not a stroked Shape.
        if (properties.Category != StringTable.cgza(1247103498))
        {
            contentWriter.eycp( StringTable.cgza(1247327662), properties.Target);
        }
        contentWriter.eycp( StringTable.cgza(1247327639), properties.Format);
    }

    private void WriteMarkerAttributes()
    {
        MarkupWriter contentWriter = writer.GetContentWriter();
        contentWriter.eycp( StringTable.cgza(1247327614), properties.Tooltip);
        contentWriter.eycp( StringTable.cgza(1247327576), properties.Placement);
        contentWriter.eycp( StringTable.cgza(1247327556), properties.Zone);
        contentWriter.eycp( StringTable.cgza(1247327532), properties.StyleName);
    }

    /// <summary>
    /// Null attribute values are skipped and never counted. Each key for which ProcessProperty
    /// returns true adds one to cmum; for example, three non-null values of which two are accepted
    /// give 2. FinishProperties runs last because its passes read values that the loop sets.
    /// </summary>
    private void CollectProperties( ShapeBase shape)
    {
        InitDefaults( shape);
        ShapeAttributes attributes = shape.fevz();
        InitStroke(shape,  attributes);
        for (int i = 0; i < attributes.bedi(); i++)
        {
            object value = attributes.bedp(i);
            if (value != null)
            {
                int key = attributes.bedq(i);
                if (ProcessProperty(shape,  key,  value))
                {
                    properties.cmum++;
                }
            }
        }
        // Finishing may raise cmum further for defaults it supplies (anchor, wrap, position,
        // crop).
        FinishProperties( shape,  attributes);
    }

    /// <summary>
    /// Writes the four edges in a fixed order, then hands the same border validator to the writer
    /// once more for the paragraph-level width.
    /// </summary>
    private void WriteBorders()
    {
        WriteBorder( StringTable.cgza(1247104922));
        WriteBorder( StringTable.cgza(1247259707));
        WriteBorder( StringTable.cgza(1247104941));
        WriteBorder( StringTable.cgza(1247259727));
        writer.WriteParagraphBorderWidth(properties.GetBorderValidator());
    }

    /// <summary>
    /// Each edge produces three attributes whose names come from formatting the edge string into
    /// three templates. After them, the writer records that edge's width.
    /// </summary>
    private void WriteBorder( string edge)
    {
        MarkupWriter contentWriter = writer.GetContentWriter();
        contentWriter.eycp( string.Format( StringTable.cgza(1247329039), edge), GetBorderWidth(edge));
        contentWriter.eycp(string.Format( StringTable.cgza(1247327510), edge), GetBorderStyle(edge));
        contentWriter.eycp(string.Format( StringTable.cgza(1247327482), edge), GetBorderPadding(edge));
        writer.WriteBorderWidth(properties.GetBorderValidator(), edge);
    }

    /// <summary>
    /// A border with a positive fcqn wins and is formatted as a dimension. Otherwise the second
    /// edge value is used, unless it is the int.MinValue sentinel for unset, in which case the
    /// result is null.
    /// </summary>
    private string GetBorderWidth( string edge)
    {
        Border border = properties.GetBorderValidator().GetBorder(edge);
        if (border != null && border.fcqn() > 0)
        {
            return writer.FormatDimension( (double)border.fcqn());
        }
        int width = properties.ResolveSecondEdge(edge);
        if (width != int.MinValue)
        {
            return writer.FormatIntLength(width);
        }
        return null;
    }

    /// <summary>
    /// int.MinValue marks an unset padding and yields null; any other value is converted with
    /// UnitConverter4.dosx before formatting.
    /// </summary>
    private string GetBorderPadding( string edge)
    {
        int padding = properties.ResolveFirstEdge( edge);
        if (padding == int.MinValue)
        {
            return null;
        }
        return writer.FormatDimension(UnitConverter4.dosx( padding));
    }

    /// <summary>
    /// Checks in priority order. With no caption the result is null. When both stroke color and
    /// width are set, the style is Target plus Source, with a line-style code added when the border
    /// has one. Otherwise a visible border is described by the writer. An invisible border on a
    /// line flagged through attribute 508 gets a 10-twip style. A color with no width uses a
    /// 50-twip width. The last fallbacks depend on Category.
    /// </summary>
    private string GetBorderStyle( string edge)
    {
        if (!properties.HasCaption())
        {
            return null;
        }
        Border border = properties.GetBorderValidator().GetBorder(edge);
        if (HasStrokeColor() && HasStrokeWidth())
        {
            if (border != null && border.LineStyle != LineStyle.None)
            {
                return string.Format( StringTable.cgza(1247211027), properties.Target,  properties.Source, DocumentCodeTables.LineStyleToCode( border.LineStyle));
            }
            return string.Format( StringTable.cgza(1247327470), properties.Target,  properties.Source);
        }
        if (border != null)
        {
            if (BorderSet5.IsBorderVisible(border))
            {
                return writer.BuildBorderStyle(border);
            }
            if (HasStrokeColorOrWidth() && properties.Category == StringTable.cgza(1247257348))
            {
                return string.Format( StringTable.cgza(1247327442), writer.FormatTwips(10));
            }
        }
        // Reaching here with a color means no usable stroke width was found, since that case
        // returned above; 50 twips stands in for it.
        if (HasStrokeColor())
        {
            string width = writer.FormatTwips(50);
            return string.Format( StringTable.cgza(1247327470), properties.Target,  width);
        }
        if (properties.Category == StringTable.cgza(1247103498))
        {
            return StringTable.cgza(1247103498);
        }
        if (properties.Category == StringTable.cgza(1247257348))
        {
            return string.Format( StringTable.cgza(1247327442), writer.FormatTwips(10));
        }
        return null;
    }

    /// <summary>
    /// A shape that is not a Shape, not Stroked, or for which femh() is true starts with the
    /// unstroked Category. The second test can override that when fevn() holds and attribute 508 is
    /// true.
    /// </summary>
    private void InitStroke( ShapeBase shape,  ShapeAttributes attributes)
    {
        Shape asShape = shape as Shape;
        if (asShape == null || !asShape.Stroked || asShape.femh())
        {
            properties.Category = StringTable.cgza(1247103498);
        }
        if (shape.fevn() && (bool)attributes.eeky( 508))
        {
            properties.Category = StringTable.cgza(1247257348);
        }
    }

    /// <summary>
    /// Each pass reads fields that the attribute loop set, such as arrow styles, the dash line end,
    /// crop sizes and wrap settings. Several passes add to cmum for the defaults they supply.
    /// </summary>
    private void FinishProperties( ShapeBase shape,  ShapeAttributes attributes)
    {
        EnsureFillColors();
        ApplyArrowSizes( attributes);
        RegisterDashStyle( shape);
        ApplyCrop( shape);
        EnsurePositionDefaults();
        ApplyWrap( shape);
        EnsureAnchorDefault();
        WriteGradient();
    }

    /// <summary>
    /// These are starting values only. Key 954 can change Caption, key 133 can change Suffix, and
    /// keys 385 or 443 can turn IsVisible back on for images.
    /// </summary>
    private void InitDefaults( ShapeBase shape)
    {
        properties.Caption = StringTable.cgza(1247327418);
        if (IsTextShape( shape))
        {
            properties.Suffix = StringTable.cgza(1247595715);
        }
        if(shape.IsImage)
        {
            properties.IsVisible = false;
        }
    }

    /// <summary>
    /// Returns true when the key adds an attribute, which makes the caller count it. ValidateBorder
    /// gets the first chance at every key. Keys that cannot be expressed are warned about and
    /// return false. Unknown keys return false without a warning. The gradient variable is the
    /// shared ArrowSettings that several cases feed and WriteGradient completes.
    /// </summary>
    private bool ProcessProperty( ShapeBase shape,  int key,  object value)
    {
        ShapeAttributes attributes = shape.fevz();
        ArrowSettings gradient = properties.cmul;
        if (properties.ValidateBorder(key,  value))
        {
            return true;
        }
        switch (key)
        {
            case 4097:
            {
                properties.WrapMode = (WrapType)value;
                return true;
            }
            case 4098:
            {
                properties.cmve = (WrapSide)value;
                return true;
            }
            case 133:
            {
                ApplyTextBoxWrapMode( value);
                return true;
            }
            case 190:
            {
                properties.IsAnchored = (bool)value;
                return true;
            }
            case 954:
            {
                properties.Caption = (bool)value ? StringTable.cgza(1247568700) : StringTable.cgza(1247327418);
                return true;
            }
            case 647:
            {
                properties.PositionHorizontalAlignment = WordValueConverter.FormatColorValue( (ColorValue)value);
                return true;
            }
            case 914:
            {
                properties.cmur = DocumentCodeTables.RelativeVerticalToCode( (RelativeVerticalPosition)value);
                return true;
            }
            case 913:
            {
                VerticalAlignment verticalAlignment = (VerticalAlignment)value;
                properties.Name = DocumentCodeTables.VerticalAlignmentToCode(verticalAlignment);
                return true;
            }
            case 912:
            {
                properties.cmut = DocumentCodeTables.RelativeHorizontalToCode((RelativeHorizontalPosition)value);
                return true;
            }
            case 911:
            {
                properties.cmus = DocumentCodeTables.HorizontalAlignmentToCode((HorizontalAlignment)value);
                return true;
            }
            // A zero edge width is neither stored nor counted, so it adds nothing to cmum. The
            // same holds for keys 903, 900 and 902.
            case 901:
            {
                if ((int)value != 0)
                {
                    properties.SetLeftWidth((int)value);
                    return true;
                }
                return false;
            }
            case 903:
            {
                if ((int)value != 0)
                {
                    properties.SetRightWidth((int)value);
                    return true;
                }
                return false;
            }
            case 900:
            {
                if ((int)value != 0)
                {
                    properties.SetTopWidth((int)value);
                    return true;
                }
                return false;
            }
            case 902:
            {
                if ((int)value != 0)
                {
                    properties.SetBottomWidth((int)value);
                    return true;
                }
                return false;
            }
            case 264:
            {
                properties.cmun = WordValueConverter.FormatImageBrightness((int)value);
                return true;
            }
            case 265:
            {
                properties.RelativeHeightFrom = WordValueConverter.FormatImageContrast( (int)value);
                return true;
            }
            // ApplyFlag cancels the count for a false value, so only a true flag adds to cmum in
            // the end.
            case 317:
            {
                ApplyFlag( value,  StringTable.cgza(1247741158));
                return true;
            }
            case 318:
            {
                ApplyFlag( value,  StringTable.cgza(1247741142));
                return true;
            }
            // Keys 258, 259, 256 and 257 are converted with dote into Width, Height, Top and Left,
            // which ApplyCrop and HasNoCrop read later.
            case 258:
            {
                properties.Width = UnitConverter4.dote( (int)value);
                return true;
            }
            case 259:
            {
                properties.Height = UnitConverter4.dote((int)value);
                return true;
            }
            case 256:
            {
                properties.Top = UnitConverter4.dote((int)value);
                return true;
            }
            case 257:
            {
                properties.Left = UnitConverter4.dote((int)value);
                return true;
            }
            case 459:
            {
                properties.Source = writer.FormatIntLength((int)value);
                return true;
            }
            case 449:
            {
                properties.Format = WordValueConverter.FormatFractionValue((int)value);
                return true;
            }
            case 448:
            {
                ApplyLineColor( value);
                return true;
            }
            case 471:
            {
                // The line end is read back from the attribute table through eekw. cmud is later
                // applied to the dash settings in RegisterDashStyle.
                EndCap endCap = (EndCap)shape.fevz().eekw(471);
                properties.cmud = (endCap == EndCap.Round ? StringTable.cgza(1247208866) : StringTable.cgza(1247208258));
                return true;
            }
            case 462:
            {
                // CreateDashSettings returns null for solid and default dashes, which leaves
                // RegisterDashStyle nothing to register.
                properties.Fill = CreateDashSettings(shape,  value);
                return true;
            }
            case 508:
            {
                ApplyLineVisibility( value);
                return true;
            }
            case 466:
            {
                properties.StartArrowWidth = (ArrowWidth)value;
                return true;
            }
            case 468:
            {
                properties.cmug = (ArrowWidth)value;
                return true;
            }
            case 464:
            {
                // Keys 464 and 465 fill Zone and StyleName. ApplyArrowSizes computes Tooltip and
                // Placement only when StringHelper.dwlf holds for these.
                properties.Zone = writer.GetArrowStyleName(attributes, (ArrowType)value, true);
                return true;
            }
            case 465:
            {
                properties.StyleName = writer.GetArrowStyleName(attributes, (ArrowType)value, false);
                return true;
            }
            case 385:
            {
                // The formatted color becomes the title, is copied into PositionVerticalAlignment
                // and the gradient's first color, and makes the fill visible even if InitDefaults
                // hid it.
                properties.SetTitle( WordValueConverter.FormatColorValue((ColorValue)value));
                properties.PositionVerticalAlignment = properties.GetTitle();
                gradient.epdw(properties.GetTitle());
                properties.IsVisible = true;
                return true;
            }
            case 387:
            {
                gradient.epdx( WordValueConverter.FormatColorValue( (ColorValue)value));
                return true;
            }
            case 407:
            {
                CellInfo[] stops = (CellInfo[])value;
                // Only arrays longer than two, on shapes that are not WordArt, feed the gradient;
                // the first two stops after sorting become its two colors. In every case the key
                // is warned about and returns false, so it never adds to cmum.
                if (stops != null && stops.Length > 2 && !shape.IsWordArt)
                {
                    List< CellInfo> sortedStops = SortStops((CellInfo[])value);
                    gradient.epdw(WordValueConverter.FormatColorValue(sortedStops[0].cfed));
                    gradient.epdx(WordValueConverter.FormatColorValue(sortedStops[1].cfed));
                }
                writer.WarnFormattingLoss(key,  StringTable.cgza(1247279686),  true,  false);
                return false;
            }
            case 386:
            {
                properties.Note = WordValueConverter.FormatFractionValue((int)value);
                // Note and Reference come from the same integer, and Note is also passed to the
                // gradient.
                properties.Reference = WordValueConverter.FormatInverseFraction((int)value);
                gradient.epdy(properties.Note);
                return true;
            }
            case 443:
            {
                properties.IsVisible = (bool)value;
                if (!properties.IsVisible)
                {
                    // && binds tighter than ||, so this resets Note and Reference for any TextBox,
                    // or for a Rectangle that has child nodes.
                    if (shape.ShapeType == ShapeType.TextBox ||
                        shape.ShapeType==ShapeType.Rectangle&&shape.HasChildNodes)
                    {
                        properties.Note = WordValueConverter.FormatFractionValue(0);
                        properties.Reference = WordValueConverter.FormatInverseFraction(0);
                    }
                }
                return true;
            }
            case 384:
            {
                ToneKind fillType = (ToneKind)value;
                // Footer is left unchanged only when the save mode is 0 and the fill type is 3.
                // The gradient's secondary code is set for every fill type, and the key always
                // counts.
                if (writer.GetSaveMode() != 0 || fillType != (ToneKind)3)
                {
                    properties.Footer = DocumentCodeTables.UqkToCode( fillType);
                }
                gradient.epdr( DocumentCodeTables.UqkToSecondaryCode( fillType));
                return true;
            }
            case 398:
            {
                gradient.epdt( WordValueConverter.FormatPercentage((int)value));
                return true;
            }
            case 397:
            {
                gradient.epds( WordValueConverter.FormatPercentage((int)value));
                return true;
            }
            case 388:
            {
                gradient.epdz( WordValueConverter.FormatFractionValue((int)value));
                return true;
            }
            case 396:
            {
                // ZOrder and IsLocked feed IsReversedGradient, AdjustAxialGradient and
                // IsReversedAngle.
                properties.ZOrder = (int)value;
                properties.IsLocked = true;
                return true;
            }
            case 395:
            {
                // Rotation is also read by IsReversedAngle once the lock flag is set.
                properties.Rotation = (int)value;
                gradient.epdu( WordValueConverter.FormatAngle( properties.Rotation));
                return true;
            }
            case 412:
            {
                // True only for that exact value; AdjustGradientColor reads it later.
                properties.cmue = (int)value ==1073741835;
                return true;
            }
            case 513:
            {
                properties.Role = WordValueConverter.FormatColorValue( (ColorValue)value);
                return true;
            }
            case 574:
            {
                properties.Label = (bool)value ? StringTable.cgza(1247610003) : StringTable.cgza(1247103430);
                return true;
            }
            case 516:
            {
                properties.Summary = WordValueConverter.FormatFractionValue((int)value);
                return true;
            }
            case 517:
            {
                properties.Separator = writer.FormatIntLength( (int)value);
                return true;
            }
            case 518:
            {
                properties.Marker = writer.FormatIntLength((int)value);
                return true;
            }
            case 130:
            {
                // A zero spacing is not stored but still returns true and is counted, unlike the
                // zero edge widths of keys 900 to 903, which return false.
                if ((int)value != 0)
                {
                    properties.SetTopSpacing((int)value);
                }
                return true;
            }
            case 132:
            {
                if ((int)value != 0)
                {
                    properties.SetLeftSpacing((int)value);
                }
                return true;
            }
            case 129:
            {
                if ((int)value != 0)
                {
                    properties.SetBottomSpacing((int)value);
                }
                return true;
            }
            case 131:
            {
                if ((int)value != 0)
                {
                    properties.SetRightSpacing((int)value);
                }
                return true;
            }
            // Every key in this list is warned about with the same message and adds nothing to the
            // properties.
            case 118:
            case 119:
            case 120:
            case 121:
            case 122:
            case 123:
            case 124:
            case 125:
            case 126:
            case 127:
            case 128:
            case 134:
            case 135:
            case 137:
            case 138:
            case 139:
            case 140:
            case 141:
            case 142:
            case 187:
            case 188:
            case 189:
            case 191:
            case 193:
            case 194:
            case 195:
            case 196:
            case 197:
            case 198:
            case 240:
            case 242:
            case 243:
            case 244:
            case 245:
            case 246:
            case 247:
            case 248:
            case 249:
            case 250:
            case 251:
            case 252:
            case 253:
            case 254:
            case 255:
            case 260:
            case 261:
            case 263:
            case 266:
            case 267:
            case 268:
            case 269:
            case 270:
            case 277:
            case 279:
            case 282:
            case 283:
            case 284:
            case 285:
            case 286:
            case 287:
            case 313:
            case 316:
            case 319:
            case 339:
            case 340:
            case 378:
            case 379:
            case 381:
            case 382:
            case 383:
            case 389:
            case 391:
            case 392:
            case 394:
            case 400:
            case 401:
            case 402:
            case 403:
            case 404:
            case 405:
            case 406:
            case 408:
            case 409:
            case 410:
            case 411:
            case 414:
            case 415:
            case 416:
            case 417:
            case 418:
            case 419:
            case 420:
            case 421:
            case 422:
            case 423:
            case 441:
            case 444:
            case 445:
            case 446:
            case 447:
            case 450:
            case 451:
            case 452:
            case 454:
            case 455:
            case 456:
            case 457:
            case 458:
            case 460:
            case 461:
            case 463:
            case 470:
            case 473:
            case 474:
            case 475:
            case 476:
            case 477:
            case 478:
            case 479:
            case 480:
            case 481:
            case 482:
            case 503:
            case 504:
            case 505:
            case 506:
            case 507:
            case 509:
            case 510:
            case 511:
            case 512:
            case 514:
            case 515:
            case 519:
            case 520:
            case 521:
            case 522:
            case 523:
            case 524:
            case 525:
            case 526:
            case 527:
            case 528:
            case 529:
            case 530:
            case 531:
            case 532:
            case 533:
            case 534:
            case 535:
            case 536:
            case 537:
            case 538:
            case 539:
            case 575:
            case 576:
            case 577:
            case 578:
            case 579:
            case 580:
            case 581:
            case 582:
            case 583:
            case 584:
            case 585:
            case 586:
            case 587:
            case 639:
            case 643:
            case 646:
            case 648:
            case 649:
            case 650:
            case 651:
            case 652:
            case 653:
            case 663:
            case 666:
            case 702:
            case 706:
            case 707:
            case 708:
            case 709:
            case 714:
            case 763:
            case 772:
            case 773:
            case 774:
            case 777:
            case 778:
            case 779:
            case 780:
            case 822:
            case 823:
            case 824:
            case 825:
            case 826:
            case 827:
            case 828:
            case 829:
            case 830:
            case 832:
            case 833:
            case 834:
            case 835:
            case 836:
            case 837:
            case 889:
            case 890:
            case 891:
            case 892:
            case 893:
            case 894:
            case 895:
            case 896:
            case 899:
            case 904:
            case 909:
            case 915:
            case 916:
            case 917:
            case 918:
            case 920:
            case 921:
            case 922:
            case 923:
            case 924:
            case 925:
            case 926:
            case 937:
            case 938:
            case 944:
            case 945:
            case 946:
            case 947:
            case 948:
            case 949:
            case 950:
            case 951:
            case 953:
            case 955:
            case 956:
            case 957:
            case 958:
            case 959:
            case 1087:
            case 1280:
            case 1281:
            case 1282:
            case 1283:
            case 1284:
            case 1285:
            case 1286:
            case 1287:
            case 1288:
            case 1289:
            case 1340:
            case 1341:
            case 1342:
            case 1343:
            case 1728:
            case 1729:
            case 1730:
            case 1790:
            case 1791:
            case 1792:
            case 1855:
            case 1921:
            case 1922:
            case 1923:
            case 1924:
            case 1925:
            case 1926:
            case 1927:
            case 1928:
            case 1980:
            case 1981:
            case 1982:
            case 1983:
            case 1984:
            case 1985:
            case 1986:
            case 1987:
            case 1988:
            case 1989:
            case 1990:
            case 1991:
            case 4099:
            case 4103:
            case 4110:
            case 4111:
            case 4115:
            case 4116:
            case 4117:
            case 4118:
            case 4119:
            case 4121:
            case 4122:
            case 4124:
            case 4131:
            case 4140:
            case 4141:
            case 4142:
            case 4143:
            case 4144:
            case 4145:
            case 4146:
            case 4147:
            case 4148:
            case 4149:
            {
                writer.WarnFormattingLoss(key, StringTable.cgza(1247279686), true, false);
                return false;
            }
            // Unknown keys are dropped without a warning.
            default:
            {
                return false;
            }
        }
    }

    /// <summary>
    /// For false, this runs before the caller's increment, so the net change is zero: a cmum of 5
    /// becomes 4, then 5 again.
    /// </summary>
    private void ApplyFlag( object value,  string name)
    {
        if ((bool)value)
        {
            properties.cmup = name;
            return;
        }
        properties.cmum--;
    }

    /// <summary>
    /// Once CreateDashSettings has set the dashed Category, key 508 no longer changes it and its
    /// count is cancelled. This holds only if key 462 came earlier in the attribute table.
    /// </summary>
    private void ApplyLineVisibility( object value)
    {
        if (properties.Category != StringTable.cgza(1247257421))
        {
            properties.Category = (bool)value ? StringTable.cgza(1247257348) : StringTable.cgza(1247103498);
            return;
        }
        properties.cmum--;
    }

    /// <summary>
    /// A missing anchor value gets a default, and that default is counted as an attribute.
    /// </summary>
    private void EnsureAnchorDefault()
    {
        if (properties.PositionVertical != null)
        {
            return;
        }
        properties.PositionVertical = StringTable.cgza(1247031870);
        properties.cmum++;
    }

    private void ApplyWrap( ShapeBase shape)
    {
        // The wrap code is built from WrapMode and cmve (keys 4097 and 4098) and is counted only
        // when it is not null.
        properties.Href = DocumentCodeTables.WrapSideToCode( properties.WrapMode,  properties.cmve,  shape);
        if (properties.Href != null)
        {
            properties.cmum++;
        }
    }

    /// <summary>
    /// When Name is unset, or cmur holds one specific constant, Name is forced to a default; it is
    /// counted only when it was null before. A default cmur follows when Name holds that default
    /// and StringHelper.dwlf fails for cmur. cmus gets its own counted default.
    /// </summary>
    private void EnsurePositionDefaults()
    {
        if (properties.Name == null || properties.cmur == StringTable.cgza(1247263810))
        {
            if (properties.Name == null)
            {
                properties.cmum++;
            }
            properties.Name = StringTable.cgza(1247763190);
        }
        if (properties.Name == StringTable.cgza(1247763190) && !StringHelper.dwlf(properties.cmur))
        {
            properties.cmur = StringTable.cgza(1247021708);
        }
        if (properties.cmus != null)
        {
            return;
        }
        properties.cmus = StringTable.cgza(1247763175);
        properties.cmum++;
    }

    /// <summary>
    /// Only visible fills get a fallback color, placed wherever StringHelper.dwlf fails for
    /// PositionVerticalAlignment or the title.
    /// </summary>
    private void EnsureFillColors()
    {
        if (!properties.IsVisible)
        {
            return;
        }
        if (!StringHelper.dwlf(properties.PositionVerticalAlignment))
        {
            properties.PositionVerticalAlignment = StringTable.cgza(1247762923);
        }
        if (!StringHelper.dwlf( properties.GetTitle()))
        {
            properties.SetTitle(StringTable.cgza(1247762923));
        }
    }

    private void ApplyArrowSizes( ShapeAttributes attributes)
    {
        if (StringHelper.dwlf( properties.Zone))
        {
            // Start and end sizes are handled separately, each with its own width setting and its
            // own style key.
            properties.Tooltip = GetArrowWidth(attributes,  properties.StartArrowWidth,  true);
        }
        if (StringHelper.dwlf( properties.StyleName))
        {
            properties.Placement = GetArrowWidth(attributes,  properties.cmug,  false);
        }
    }

    /// <summary>
    /// Only shapes in the main text with a non-null dash are handled. The dash is registered under
    /// its dvuv name only when no named style with that name exists yet, so it is not added twice.
    /// </summary>
    private void RegisterDashStyle( ShapeBase shape)
    {
        DashSettings dash = properties.Fill;
        if (dash == null || !OdtWriter.IsInMainText( shape))
        {
            return;
        }
        dash.bjku(properties.cmud);
        if (writer.GetNamedStyles()[dash.dvuv(), null, false, false] == null)
        {
            writer.GetNamedStyles().eyog(dash, false, false);
        }
    }

    /// <summary>
    /// Modes other than None and Square leave Suffix as InitDefaults left it.
    /// </summary>
    private void ApplyTextBoxWrapMode( object value)
    {
        TextBoxWrapMode wrapMode = (TextBoxWrapMode)value;
        if (wrapMode == TextBoxWrapMode.None)
        {
            properties.Suffix = StringTable.cgza(1247741538);
        }
        if (wrapMode == TextBoxWrapMode.Square)
        {
            properties.Suffix = StringTable.cgza(1247595715);
        }
    }

    /// <summary>
    /// Main-text shapes take their dash index from the named-style collection. Other shapes use the
    /// writer's field index and advance it, so with a field index of 3 the dash uses 3 and the next
    /// one gets 4. Setting Category here is what stops ApplyLineVisibility from overriding it
    /// later.
    /// </summary>
    private DashSettings CreateDashSettings( ShapeBase shape,  object value)
    {
        DashStyle dashStyle = (DashStyle)value;
        if (dashStyle == DashStyle.Solid || dashStyle == DashStyle.Default)
        {
            return null;
        }
        int index;
        if (OdtWriter.IsInMainText(shape))
        {
            index = writer.GetNamedStyles().eyoh();
        }
        else
        {
            index = writer.GetFieldIndex();
            OdtWriter owner = writer;
            owner.SetFieldIndex(owner.GetFieldIndex() + 1);
        }
        DashSettings dash = DocumentCodeTables.BuildDashPattern( shape,  index);
        properties.Origin = dash.dvuv();
        properties.Category = StringTable.cgza(1247257421);
        return dash;
    }

    private void ApplyLineColor( object value)
    {
        // Colors for which azhc() holds, and azgs itself, are written as azbo.
        ColorValue color = (ColorValue)value;
        if (color.azhc() || color == ColorValue.azgs)
        {
            color = ColorValue.azbo;
        }
        properties.Target = WordValueConverter.FormatColorValue(color);
    }

    private static bool IsTextShape( ShapeBase shape)
    {
        // A shape counts when fetu() holds or it is WordArt, and never when it is a group.
        return (shape.fetu() || shape.IsWordArt) && !shape.IsGroup;
    }

    /// <summary>
    /// Runs only for the Footer constant that also guards the inner block of WriteFillAttributes.
    /// The gradient is named from the current comment index, which is then advanced, and Prefix
    /// receives that name. It is registered with the master styles, and its color order and colors
    /// are then adjusted on the same object.
    /// </summary>
    private void WriteGradient()
    {
        ArrowSettings gradient = properties.cmul;
        if (properties.Footer != StringTable.cgza(1247209041))
        {
            return;
        }
        gradient.dvuv(string.Format( StringTable.cgza(1247327401), FormatHelper.FormatInt( writer.GetCommentIndex())));
        OdtWriter owner = writer;
        int index = owner.GetCommentIndex();
        owner.SetCommentIndex(index + 1);
        properties.Prefix = gradient.dvuv();
        writer.GetMasterStyles().eyog(gradient,  false,  false);
        SwapColorsIfReversed( gradient);
        AdjustAxialGradient( gradient);
        gradient.epdw(AdjustGradientColor( gradient.epdw(),  properties.cmue));
        gradient.epdx(AdjustGradientColor( gradient.epdx(),  properties.cmue));
    }

    private void SwapColorsIfReversed( ArrowSettings gradient)
    {
        // A ZOrder of -100 swaps the colors whatever the style. Any positive ZOrder swaps them
        // only for one specific style constant.
        if (IsReversedGradient( gradient.epdr(),  properties.ZOrder))
        {
            string color = gradient.epdw();
            gradient.epdw( gradient.epdx());
            gradient.epdx( color);
        }
    }

    /// <summary>
    /// Applies only to one epdr constant. A ZOrder that is not a multiple of 100 switches the
    /// style; C# remainders keep the sign, so both 150 and -50 switch it while 200 does not. A
    /// reversed angle then swaps both the colors and the epdy/epdz pair.
    /// </summary>
    private void AdjustAxialGradient( ArrowSettings gradient)
    {
        if (gradient.epdr() != StringTable.cgza(1247606033))
        {
            return;
        }
        if (properties.ZOrder % 100 != 0)
        {
            gradient.epdr( StringTable.cgza(1247763325));
        }
        if (!IsReversedAngle(properties.ZOrder))
        {
            return;
        }
        string color = gradient.epdw();
        gradient.epdw(gradient.epdx());
        gradient.epdx(color);
        string opacity = gradient.epdy();
        gradient.epdy( gradient.epdz());
        gradient.epdz( opacity);
    }

    private bool IsReversedAngle( int angle)
    {
        // True for 0 to 99 when the shape is not locked, or when it is locked with a non-negative
        // Rotation. A ZOrder of 0 with no lock therefore counts as reversed.
        return angle >= 0 && angle < 100 && (properties.Rotation >= 0 || !properties.IsLocked);
    }

    private static bool IsReversedGradient( string style,  int angle)
    {
        return ((style == StringTable.cgza(1247208862) && angle > 0) || angle == -100);
    }

    private static string AdjustGradientColor( string color,  bool inverted)
    {
        // Only one specific color string is replaced, by one of two constants depending on cmue;
        // every other color is returned unchanged.
        if (color == StringTable.cgza(1247327398))
        {
            if (!inverted)
            {
                return StringTable.cgza(1247327382);
            }
            return StringTable.cgza(1247327360);
        }
        return color;
    }

    private void ApplyCrop( ShapeBase shape)
    {
        // All four conditions must hold: a top-level Shape, at least one crop value for which
        // MathUtil.adyp fails, femh() true, and an image size for which feie() holds.
        if (!shape.IsTopLevel || !(shape is Shape))
        {
            return;
        }
        if (HasNoCrop())
        {
            return;
        }
        Shape picture = (Shape)shape;
        if (!picture.femh())
        {
            return;
        }
        ImageSize size = picture.ImageData.ImageSize;
        if (!size.feie())
        {
            return;
        }
        // Top and Left are scaled by HeightPoints, and Height and Width by WidthPoints, before
        // formatting; the result is counted as one attribute.
        properties.cmuy = string.Format( StringTable.cgza(1247327346), writer.FormatDimension(properties.Top * size.HeightPoints),  writer.FormatDimension(properties.Height * size.WidthPoints),  writer.FormatDimension(properties.Left * size.HeightPoints),  writer.FormatDimension(properties.Width * size.WidthPoints));
        properties.cmum++;
    }

    /// <summary>
    /// Start arrows use key 464 and end arrows 465. The result is null when that key is missing.
    /// Wide maps to 420 or 350 twips, Medium to 315 or 210, and any other width to 245 or 140,
    /// taking the first value for Open arrows; Medium with Open gives 315.
    /// </summary>
    private string GetArrowWidth( ShapeAttributes attributes,  ArrowWidth width,  bool isStart)
    {
        int key = isStart ? 464 : 465;
        if (!attributes.bedl( key))
        {
            return null;
        }
        ArrowType arrowType = (ArrowType)attributes.eekw(key);
        if (width == ArrowWidth.Wide)
        {
            return SelectArrowWidth(arrowType,  420,  350) ;
        }
        if (width != ArrowWidth.Medium)
        {
            return SelectArrowWidth(arrowType,  245,  140) ;
        }
        return SelectArrowWidth(arrowType,  315,  210);
    }

    private string SelectArrowWidth( ArrowType arrowType,  int openWidth,  int otherWidth)
    {
        int width = ((arrowType == ArrowType.Open) ? openWidth : otherWidth);
        return writer.FormatTwips(width);
    }

    private bool HasNoCrop()
    {
        // True only when MathUtil.adyp holds for all four crop values; in that case ApplyCrop
        // writes nothing.
        return MathUtil.adyp(properties.Width) && MathUtil.adyp(properties.Height) && MathUtil.adyp(properties.Top) && MathUtil.adyp(properties.Left);
    }

    /// <summary>
    /// Lets a caller supply prepared properties and then call WriteShapeContent directly, without
    /// collecting them from a shape.
    /// </summary>
    internal void SetState( ShapeProperties2 state)
    {
        properties = state;
    }

    private bool HasStrokeColorOrWidth()
    {
        return HasStrokeColor() || HasStrokeWidth();
    }

    private bool HasStrokeColor()
    {
        return properties.Target != null;
    }

    private bool HasStrokeWidth()
    {
        // A stroke width counts only when it is set and differs from the writer's unit name.
        return properties.Source != null && properties.Source != writer.GetUnitName();
    }

    /// <summary>
    /// Returns null for a null or empty array. Null entries are dropped. Each kept stop is wrapped
    /// in a new CellInfo tagged with its array position, so the comparer can break ties; the input
    /// array is not reordered. [A(0.8), null, B(0.2)] gives B tagged 2, then A tagged 0.
    /// </summary>
    private static List< CellInfo> SortStops( CellInfo[] stops)
    {
        if (stops == null || stops.Length == 0)
        {
            return null;
        }
        List< CellInfo> sorted = new List< CellInfo>(stops.Length);
        for (int i = 0; i < stops.Length; i++)
        {
            if (stops[i] != null)
            {
                sorted.Add(new CellInfo(stops[i]));
                sorted[sorted.Count - 1].cfef(i);
            }
        }
        sorted.Sort( indexComparer);
        return sorted;
    }
}
