/*
 * Turns a slide background or fill into a collection of background declarations and tags a
 * document node with the kind of fill it found. AppendFill reads the fill type from either a fill
 * format or its effective-data form, records that type on the node, then branches. Solid fills
 * become a color. Gradients pass through GradientSource and CollectStops into a linear or radial
 * gradient. Pattern fills become tiled line or dot gradients, and pictures are loaded by LoadImage
 * into a content item. Every branch writes into the collection the caller passes in, and no state
 * is kept between calls.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System.Resources;

internal static partial class FillConverter
{
    /// <summary>
    /// Builds a new collection for each call and passes the background's FillFormat to AppendFill,
    /// so the element also gets AppendFill's fill-type attribute. A null background throws
    /// ArgumentNullException before anything is created.
    /// </summary>
    internal static DeclarationCollection BackgroundToShapes(Aspose.Slides.IBackground background, ElementNode2 element)
    {
        if (((object)background) == null)
        {
            throw (new System.ArgumentNullException(StringTable.Lookup(678708169), StringTable.Lookup(678708128)));
        }
        DeclarationCollection declarations = new DeclarationCollection();
        AppendFill(background.FillFormat, declarations, element);
        return declarations;
    }

    /// <summary>
    /// The source may be an IFillFormat or an IFillFormatEffectiveData. If it is neither, the fill
    /// type falls back to NoFill and only the NoFill style is written. A null source or a null
    /// collection throws, but node is used without a check.
    /// </summary>
    internal static void AppendFill(Aspose.Slides.IFillParamSource source, DeclarationCollection declarations, Node2 node)
    {
        if (((object)source) == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678708166), StringTable.Lookup(678708128));
        }

        if (((object)declarations) == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678708179), StringTable.Lookup(678708128));
        }

        // When the source implements both interfaces, the fill format is tested first and takes
        // precedence in every branch below.
        Aspose.Slides.IFillFormat fillFormat = source as Aspose.Slides.IFillFormat;
        Aspose.Slides.IFillFormatEffectiveData fillFormatEffectiveData = (source as Aspose.Slides.IFillFormatEffectiveData);
        var fillType = fillFormat != null ? fillFormat.FillType : fillFormatEffectiveData != null ? fillFormatEffectiveData.FillType : Aspose.Slides.FillType.NoFill;
        // RotateWithShape is read only from effective data. When it is false, a
        // TransformValue.None declaration is added or replaces one already there.
        bool ActiveSlide = fillFormatEffectiveData != null && !fillFormatEffectiveData.RotateWithShape;
        if (ActiveSlide == true)
        {
            declarations.AddOrReplace(TransformValue.None);
        }
        // The numeric fill type goes onto the node before the switch, so NotDefined, Group and
        // unknown types still leave this attribute even though they add no declarations.
        node.Attributes().fju(UnitType.PrimaryAt((int)fillType));
        BackgroundStyle style;
        switch (fillType)
        {
            case Aspose.Slides.FillType.NotDefined:
            case Aspose.Slides.FillType.Group:
            default:
                {
                    return;
                }

            // A NoFill style uses ColorSetting.Default and goes through AddOrReplace rather than
            // Add.
            case Aspose.Slides.FillType.NoFill:
                {
                    style = new BackgroundStyle();
                    style.Size(ColorSetting.Default);
                    declarations.AddOrReplace(style);
                    return;
                }

            case Aspose.Slides.FillType.Solid:
                {
                    PackedColor resolvedColor;
                    // The color comes from the fill format's SolidFillColor packed as one ARGB
                    // integer. Failing that, it comes from the effective data's channels. With
                    // neither source it is Transparent.
                    if (fillFormat == null)
                    {
                        if (fillFormatEffectiveData == null)
                        {
                            resolvedColor = PackedColor.Transparent;
                        }
                        else
                        {
                            // Effective data gives separate channels, which are passed to FromArgb
                            // in R, G, B, A order.
                            resolvedColor = PackedColor.FromArgb(fillFormatEffectiveData.SolidFillColor.R, fillFormatEffectiveData.SolidFillColor.G, fillFormatEffectiveData.SolidFillColor.B, fillFormatEffectiveData.SolidFillColor.A);
                        }
                    }
                    else
                    {
                        resolvedColor = PackedColor.FromInt(fillFormat.SolidFillColor.Color.ToArgb());
                    }

                    PackedColor color = resolvedColor;
                    style = new BackgroundStyle();
                    style.Size(new ColorSetting(CssColor.jms(color)));
                    declarations.AddOrReplace(style);
                    // AddColor builds a second style from the same packed color and also passes it
                    // through AddOrReplace.
                    AddColor(color, declarations);
                    return;
                }

            case Aspose.Slides.FillType.Gradient:
                {
                    Aspose.Slides.IFillParamSource gradientFormat;
                    if (fillFormat != null)
                    {
                        gradientFormat = fillFormat.GradientFormat;
                    }
                    else if (fillFormatEffectiveData != null)
                    {
                        gradientFormat = fillFormatEffectiveData.GradientFormat;
                    }
                    else
                    {
                        return;
                    }
                    // CreateGradient returns null for an unhandled shape or when there are no
                    // stops; nothing is added then. This branch uses Add, not AddOrReplace.
                    IDisplayable gradient = CreateGradient(new GradientSource(gradientFormat), node);
                    if (gradient != null)
                    {
                        style = new BackgroundStyle();
                        style.Color(new ResourceContainer(gradient));
                        declarations.Add(style);
                    }
                    return;
                }

            case Aspose.Slides.FillType.Pattern:
                // Patterns are read only from a fill format. Effective data with a Pattern fill
                // type adds nothing.
                if (fillFormat != null)
                    AppendPattern(fillFormat.PatternFormat, declarations, node);
                return;

            case Aspose.Slides.FillType.Picture:
                // The image comes from whichever source is present; AddPicture adds nothing when
                // it receives null.
                AddPicture((fillFormat != null) ? fillFormat.PictureFillFormat.Picture.Image : (fillFormatEffectiveData != null) ? fillFormatEffectiveData.PictureFillFormat.Picture.Image : null, declarations);
                return;
        }
    }

    /// <summary>
    /// Records the gradient shape on the node through SecondaryAt. A linear shape produces a linear
    /// gradient with a derived angle. Rectangle, Radial and Path all produce the same radial
    /// gradient, positioned by direction. Any other shape returns null.
    /// </summary>
    private static IDisplayable CreateGradient(GradientSource gradient, Node2 node)
    {
        node.Attributes().fju(UnitType.SecondaryAt(((int)gradient.hjl())));
        switch (gradient.hjl())
        {
            case Aspose.Slides.GradientShape.Linear:
                // The angle is the mhx value minus 270 degrees, so 90 gives -180 and 45 gives
                // -225. A value of exactly zero would give -270, and it is replaced by the equal
                // 90.
                float angle = gradient.mhx() - 270f;
                if (Math.Abs(gradient.mhx()) <= 0f)
                    angle = 90f;
                AngleConverter linearAngle = AngleConverter.iju(angle, AngleConverter.Unit.Degree);
                return CreateLinearGradient(gradient.mhy(), linearAngle);
            case Aspose.Slides.GradientShape.Rectangle:
            case Aspose.Slides.GradientShape.Radial:
            case Aspose.Slides.GradientShape.Path:
                return CreateRadialGradient(gradient.mhy(), gradient.mhz());
        }
        return null;
    }

    /// <summary>
    /// Records the pattern style on the node through TertiaryAt, then maps each listed style to
    /// fixed line or dot parameters. Any other style only gets the back color through AddProperty.
    /// </summary>
    private static void AppendPattern(Aspose.Slides.IPatternFormat pattern, DeclarationCollection declarations, Node2 node)
    {
        node.Attributes().fju(UnitType.TertiaryAt(((int)pattern.PatternStyle)));
        switch (pattern.PatternStyle)
        {
            // Line arguments are inverted, offset in pixels, tile size in pixels, whether to apply
            // the tile size, angle in degrees, line width in points and period in points.
            // Horizontal uses 0 degrees, vertical 90, downward diagonals 45 and upward diagonals
            // -45.
            case Aspose.Slides.PatternStyle.NarrowHorizontal:
                {
                    AddLinePattern(pattern, declarations, false, 0f, 0f, false, 0, 1, 1.5);
                    break;
                }

            case Aspose.Slides.PatternStyle.NarrowVertical:
                {
                    AddLinePattern(pattern, declarations, false, 0f, 0f, false, 90, 1, 1.5);
                    break;
                }

            case Aspose.Slides.PatternStyle.LightHorizontal:
                {
                    AddLinePattern(pattern, declarations, false, 0f, 0f, false, 0, 1, 2);
                    break;
                }

            case Aspose.Slides.PatternStyle.LightVertical:
                {
                    AddLinePattern(pattern, declarations, false, 0f, 0f, false, 90, 1, 2);
                    break;
                }

            case Aspose.Slides.PatternStyle.DarkHorizontal:
                {
                    // Dark variants pass inverted as true, which swaps the roles of the fore and
                    // back colors in AddLinePattern.
                    AddLinePattern(pattern, declarations, true, 0f, 0f, false, 0, 1, 2);
                    break;
                }

            case Aspose.Slides.PatternStyle.DarkVertical:
                {
                    AddLinePattern(pattern, declarations, true, 0f, 0f, false, 90, 1, 2);
                    break;
                }

            case Aspose.Slides.PatternStyle.WideDownwardDiagonal:
                {
                    AddLinePattern(pattern, declarations, false, 0f, 0f, false, 45, 2, 5);
                    break;
                }

            case Aspose.Slides.PatternStyle.WideUpwardDiagonal:
                {
                    AddLinePattern(pattern, declarations, false, 0f, 0f, false, -45, 2, 5);
                    break;
                }

            case Aspose.Slides.PatternStyle.DarkDownwardDiagonal:
                {
                    // The dark and light diagonals set a 4 pixel tile; the wide diagonals and the
                    // straight lines set no tile size.
                    AddLinePattern(pattern, declarations, true, 0f, 4f, true, 45, 1, 2);
                    break;
                }

            case Aspose.Slides.PatternStyle.DarkUpwardDiagonal:
                {
                    AddLinePattern(pattern, declarations, true, 0f, 4f, true, -45, 1, 2);
                    break;
                }

            case Aspose.Slides.PatternStyle.LightUpwardDiagonal:
                {
                    AddLinePattern(pattern, declarations, false, 0f, 4f, true, -45, 1, 2.0);
                    break;
                }

            case Aspose.Slides.PatternStyle.LightDownwardDiagonal:
                {
                    AddLinePattern(pattern, declarations, false, 0f, 4f, true, 45, 1, 2.0);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent05:
                {
                    // Dot arguments are the percentage where the dot color stops, the percentage
                    // where it becomes transparent, the offset in pixels and the tile size in
                    // pixels. Percent20, for example, gives a dot to 20%, transparent at 40%, a 3
                    // pixel offset and a 6 pixel tile.
                    AddDotPattern(pattern, 5f, 20f, declarations, 4f, 8f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent10:
                {
                    AddDotPattern(pattern, 10f, 20f, declarations, 4f, 8f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent20:
                {
                    AddDotPattern(pattern, 20f, 40f, declarations, 3f, 6f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent25:
                {
                    AddDotPattern(pattern, 25f, 50f, declarations, 3f, 6f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent30:
                {
                    AddDotPattern(pattern, 30f, 60f, declarations, 2f, 4f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent40:
                {
                    AddDotPattern(pattern, 40f, 60f, declarations, 3f, 6f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent50:
                {
                    AddDotPattern(pattern, 50f, 100f, declarations, 3f, 6f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent60:
                {
                    // From Percent60 upward the dot stop is at 0% and only the transparent stop
                    // moves outward, from 120% to 180%.
                    AddDotPattern(pattern, 0f, 120f, declarations, 3f, 6f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent70:
                {
                    AddDotPattern(pattern, 0f, 140f, declarations, 3f, 6f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent75:
                {
                    AddDotPattern(pattern, 0f, 150f, declarations, 4f, 8f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent80:
                {
                    AddDotPattern(pattern, 0f, 160f, declarations, 4f, 8f);
                    break;
                }

            case Aspose.Slides.PatternStyle.Percent90:
                {
                    AddDotPattern(pattern, 0f, 180f, declarations, 4f, 8f);
                    break;
                }

            default:
                {
                    PackedColor backColor = PackedColor.FromInt(pattern.BackColor.Color.ToArgb());
                    declarations.AddProperty(new ColorSetting(CssColor.jms(backColor)));
                    break;
                }
        }
    }

    /// <summary>
    /// Builds a linear gradient stripe over a solid background color and adds it as one style. The
    /// flag passed to jnv is true here, while CreateLinearGradient passes false.
    /// </summary>
    private static void AddLinePattern(Aspose.Slides.IPatternFormat pattern, DeclarationCollection declarations, bool inverted, float offset, float tileSize, bool hasTileSize, int angle, int lineWidth, double period)
    {
        CssColor lineColor;
        CssColor backgroundColor;
        // Normally the line uses the fore color over the back color; inverted uses the back color
        // for the line and the fore color for the background.
        if (!inverted)
        {
            lineColor = CssColor.jms(PackedColor.FromInt(pattern.ForeColor.Color.ToArgb()));
        }
        else
        {
            lineColor = CssColor.jms(PackedColor.FromInt(pattern.BackColor.Color.ToArgb()));
        }

        if (!inverted)
        {
            backgroundColor = CssColor.jms(PackedColor.FromInt(pattern.BackColor.Color.ToArgb()));
        }
        else
        {
            backgroundColor = CssColor.jms(PackedColor.FromInt(pattern.ForeColor.Color.ToArgb()));
        }

        CssColor transparent = CssColor.Transparent2;
        // Keys 1 to 4 only fix the order of the stops, and the lengths are in points. Not
        // inverted, the stops run transparent up to lineWidth and then the line color from
        // lineWidth to period. For LightHorizontal that is transparent to 1pt, then color from 1pt
        // to 2pt. Inverted, the line color and transparent trade places.
        System.Collections.Generic.SortedList<float, CssValue2> stops = new System.Collections.Generic.SortedList<float, CssValue2>() {
            { 1f, CssValue2.FromPrimary((inverted) ? lineColor : transparent) },
            { 2f, CssValue2.FromPrimaryWithUnit((inverted) ? lineColor : transparent, CssLength2.dsz(lineWidth, CssLength2.Unit.Point)) },
            { 3f, CssValue2.FromPrimaryWithUnit((inverted) ? transparent : lineColor, CssLength2.dsz(lineWidth, CssLength2.Unit.Point)) },
            { 4f, CssValue2.FromPrimaryWithUnit((inverted) ? transparent : lineColor, CssLength2.dsz(period, CssLength2.Unit.Point)) },
            };
        AngleConverter gradientAngle = AngleConverter.iju(angle, AngleConverter.Unit.Degree);
        PositionValue2 gradient = PositionValue2.jnv(true, gradientAngle, stops);
        BackgroundStyle style = new BackgroundStyle();
        style.Color(new ResourceContainer(gradient));
        style.Color().fmc().Add(gradient);
        style.Size(new ColorSetting(backgroundColor));
        style.Image(CssValueList.CreateFromParts(StringTable.Lookup(678464290), StringTable.Lookup(678486529)));
        // The same offset applies on both axes; every caller passes 0.
        PositionValue position = PositionValue.ftq(PositionValue.HorizontalDirection.FromLeftToRight, CssLength2.dsz(offset, CssLength2.Unit.Pixel), PositionValue.VerticalDirection.FromTopToBottom, CssLength2.dsz(offset, CssLength2.Unit.Pixel));
        style.Image().GetValues().__naccd5bd631d725d411baacba(position);
        declarations.Add(style);
        // Without hasTileSize no Repeat call is made and tileSize is ignored.
        if (!hasTileSize)
        {
            return;
        }

        style.Repeat(BackgroundSize.dsk(CssLength2.dsz(tileSize, CssLength2.Unit.Pixel), CssLength2.dsz(tileSize, CssLength2.Unit.Pixel)));
    }

    /// <summary>
    /// Builds an elliptical radial gradient that is solid fore color up to dotPercent and
    /// transparent at fadePercent. It is drawn over the back color and tiled at tileSize pixels on
    /// both axes, with offset pixels on both axes.
    /// </summary>
    private static void AddDotPattern(Aspose.Slides.IPatternFormat pattern, float dotPercent, float fadePercent, DeclarationCollection declarations, float offset, float tileSize)
    {
        PackedColor foreColor = PackedColor.FromInt(pattern.ForeColor.Color.ToArgb());
        PackedColor backColor = PackedColor.FromInt(pattern.BackColor.Color.ToArgb());
        CssValue2 dotStop = CssValue2.FromPrimaryWithUnit(CssColor.jms(foreColor), CssLength2.dsz(dotPercent, CssLength2.Unit.Percent));
        CssValue2 fadeStop = CssValue2.FromPrimaryWithUnit(CssColor.Transparent2, CssLength2.dsz(fadePercent, CssLength2.Unit.Percent));
        RadialGradientValue gradient = RadialGradientValue.bkx(false, RadialGradientValue.EndingShapeType.Ellipse, dotStop, fadeStop);
        BackgroundStyle style = new BackgroundStyle();
        style.Color(new ResourceContainer(gradient));
        style.Color().fmc().Add(gradient);
        style.Repeat(BackgroundSize.dsk(CssLength2.dsz(tileSize, CssLength2.Unit.Pixel), CssLength2.dsz(tileSize, CssLength2.Unit.Pixel)));
        style.Size(new ColorSetting(CssColor.jms(backColor)));
        style.Image(CssValueList.CreateFromParts(StringTable.Lookup(678464290), StringTable.Lookup(678486529)));
        PositionValue position = PositionValue.ftq(PositionValue.HorizontalDirection.FromLeftToRight, CssLength2.dsz(offset, CssLength2.Unit.Pixel), PositionValue.VerticalDirection.FromTopToBottom, CssLength2.dsz(offset, CssLength2.Unit.Pixel));
        style.Image().GetValues().__naccd5bd631d725d411baacba(position);
        declarations.Add(style);
    }

    /// <summary>
    /// Returns null when the stop list is empty so that AppendFill adds no declaration.
    /// </summary>
    private static PositionValue2 CreateLinearGradient(System.Collections.IEnumerable stops, AngleConverter angle)
    {
        System.Collections.Generic.SortedList<float, CssValue2> sortedStops = CollectStops(stops);
        if (sortedStops.Count == 0)
            return null;
        return PositionValue2.jnv(false, angle, sortedStops);
    }

    /// <summary>
    /// The ellipse extends to the farthest corner. FromCenter centres it at 50% 50%, FromCorner2 at
    /// 0% 100%, FromCorner3 at 100% 0% and FromCorner4 at 100% 100%. Any other direction uses
    /// PositionValue.ftp.
    /// </summary>
    private static RadialGradientValue CreateRadialGradient(System.Collections.IEnumerable stops, Aspose.Slides.GradientDirection direction)
    {
        System.Collections.Generic.SortedList<float, CssValue2> sortedStops = CollectStops(stops);
        if (sortedStops.Count == 0)
        {
            return null;
        }

        RadialGradientValue gradient = RadialGradientValue.bkx(false, RadialGradientValue.EndingShapeType.Ellipse, sortedStops);
        gradient.bkx(RadialGradientValue.Extent.FarthestCorner);
        switch (direction)
        {
            case Aspose.Slides.GradientDirection.FromCenter:
                gradient.bkx(PositionValue.ftq(PositionValue.HorizontalDirection.FromLeftToRight, CssLength2.dsz(50, CssLength2.Unit.Percent), PositionValue.VerticalDirection.FromTopToBottom, CssLength2.dsz(50, CssLength2.Unit.Percent)));
                break;
            case Aspose.Slides.GradientDirection.FromCorner2:
                gradient.bkx(PositionValue.ftq(PositionValue.HorizontalDirection.FromLeftToRight, CssLength2.dsz(0, CssLength2.Unit.Percent), PositionValue.VerticalDirection.FromTopToBottom, CssLength2.dsz(100, CssLength2.Unit.Percent)));
                break;
            case Aspose.Slides.GradientDirection.FromCorner3:
                gradient.bkx(PositionValue.ftq(PositionValue.HorizontalDirection.FromLeftToRight, CssLength2.dsz(100, CssLength2.Unit.Percent), PositionValue.VerticalDirection.FromTopToBottom, CssLength2.dsz(0, CssLength2.Unit.Percent)));
                break;
            case Aspose.Slides.GradientDirection.FromCorner4:
                gradient.bkx(PositionValue.ftq(PositionValue.HorizontalDirection.FromLeftToRight, CssLength2.dsz(100, CssLength2.Unit.Percent), PositionValue.VerticalDirection.FromTopToBottom, CssLength2.dsz(100, CssLength2.Unit.Percent)));
                break;
            default:
                gradient.bkx(PositionValue.ftp);
                break;
        }
        return gradient;
    }

    /// <summary>
    /// Keys stops by position (0 to 1) and labels each as a percentage, so 0.25 becomes 25%.
    /// SortedList.Add throws on a duplicate key. A repeated position is therefore re-keyed just
    /// above its position, so it sorts after the stops already there and before any later one.
    /// </summary>
    private static System.Collections.Generic.SortedList<float, CssValue2> CollectStops(System.Collections.IEnumerable stops)
    {
        System.Collections.Generic.SortedList<float, CssValue2> sortedStops = new System.Collections.Generic.SortedList<float, CssValue2>();
        foreach (var item in stops)
        {
            GradientStopInfo stop = new GradientStopInfo(item);
            // The label keeps the original position even when the key is moved, so two stops at
            // 0.5 get keys 0.5 and the next float above it, and both print as 50%.
            CssValue2 value = CssValue2.FromPrimaryWithUnit(CssColor.jms(stop.mia()), CssLength2.dsz(stop.hjo() * 100, CssLength2.Unit.Percent));
            float key = stop.hjo();
            while (sortedStops.ContainsKey(key))
                key = NextKey(key);
            sortedStops.Add(key, value);
        }
        return sortedStops;
    }

    /// <summary>
    /// Returns the next representable float above key. Zero, including negative zero, becomes
    /// float.Epsilon. For a positive key, adding 1 to the bit pattern moves away from zero. For a
    /// negative key, subtracting 1 moves toward zero, so 1.0 becomes 1.0000001 and -1.0 becomes
    /// -0.99999994.
    /// </summary>
    private static float NextKey(float key)
    {
        if (key == 0f)
            return float.Epsilon;
        // Both BitConverter calls use the same byte order, so the round trip only reinterprets the
        // float's bits as an int and back.
        int bits = BitConverter.ToInt32(BitConverter.GetBytes(key), 0);
        bits += (key > 0f) ? 1 : -1;
        return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
    }

    /// <summary>
    /// Adds nothing when the image is null or LoadImage returns null. Otherwise the style holds the
    /// content, a two-part position made from one lookup repeated, Contain sizing, no repeat and
    /// the default color setting, and it replaces any earlier one.
    /// </summary>
    private static void AddPicture(Aspose.Slides.IPPImage image, DeclarationCollection declarations)
    {
        if (image == null)
        {
            return;
        }
        ContentItem content = LoadImage(image, StringTable.Lookup(678708008));
        if (content == null)
        {
            return;
        }
        BackgroundStyle style = new BackgroundStyle(new ResourceContainer(content), CssValueList.CreateFromParts(StringTable.Lookup(678487947), StringTable.Lookup(678487947)), BackgroundSize.Contain, BackgroundRepeat.NoRepeatNoRepeat, ColorSetting.Default); declarations.AddOrReplace(style);
    }

    private static void AddColor(PackedColor color, DeclarationCollection declarations)
    {
        BackgroundStyle style = new BackgroundStyle();
        style.Size(new ColorSetting(CssColor.jms(color)));
        declarations.AddOrReplace(style);
    }

    /// <summary>
    /// A null image returns null, and a null or empty name is replaced by a new GUID string. An
    /// unrecognised content type throws InvalidOperationException. Listed raster formats wrap the
    /// raw bytes. SVG, XPS and DjVu are first saved as PNG into a new stream. A format that is
    /// known but not listed returns null.
    /// </summary>
    internal static ContentItem LoadImage(Aspose.Slides.IPPImage image, string name)
    {
        if (image == null)
            return null;
        if (string.IsNullOrEmpty(name))
            name = System.Guid.NewGuid().ToString();
        DocumentFormat format = DocumentFormat.FromKeyword(image.ContentType);
        if (format == DocumentFormat.Unknown2())
            throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678708018), image.ContentType ?? StringTable.Lookup(678708042), name));
        // MemoryStream over a byte array wraps that array without copying and cannot grow.
        System.IO.MemoryStream stream = new System.IO.MemoryStream(image.BinaryData);
        if (format == DocumentFormat.Png2())
            return new JpegImage2(name, stream, false);
        if (format == DocumentFormat.Jpeg2())
            return new PngImageSource(name, stream, false);
        if (format == DocumentFormat.Gif2())
            return new BitmapFile(name, stream, false);
        if (format == DocumentFormat.Bmp2())
            return new ayc(name, stream, false);
        if (format == DocumentFormat.Tiff2())
            return new IconFile(name, stream, false);
        if (format == DocumentFormat.Svg2())
        {
            System.IO.MemoryStream svgStream = new System.IO.MemoryStream();
            image.Image.Save(svgStream, Aspose.Slides.ImageFormat.Png);
            // Save leaves the stream at its end, so it is rewound before the wrapper reads it.
            svgStream.Position = 0;
            return new PngImageSource(name, svgStream, false);
        }

        if (format == DocumentFormat.Xps2())
        {
            System.IO.MemoryStream xpsStream = new System.IO.MemoryStream();
            image.Image.Save(xpsStream, Aspose.Slides.ImageFormat.Png);
            xpsStream.Position = 0;
            return new PngImageSource(name, xpsStream, false);
        }

        if (format == DocumentFormat.Djvu2())
        {
            System.IO.MemoryStream djvuStream = new System.IO.MemoryStream();
            image.Image.Save(djvuStream, Aspose.Slides.ImageFormat.Png);
            djvuStream.Position = 0;
            return new PngImageSource(name, djvuStream, false);
        }

        return null;
    }

    #region Nested type: GradientSource

    private sealed partial class GradientSource
    {
        /// <summary>
        /// The fields are filled by the hjl overloads that the constructor calls.
        /// </summary>
        private Aspose.Slides.GradientShape shape;
        private float angle;
        private System.Collections.ICollection stops;
        private Aspose.Slides.GradientDirection direction;

        /// <summary>
        /// A gradient format is tried before effective gradient data. A source that is neither
        /// leaves every field at its default.
        /// </summary>
        public GradientSource(Aspose.Slides.IFillParamSource source)
        {
            Aspose.Slides.IGradientFormat gradientFormat = source as Aspose.Slides.IGradientFormat;
            if (gradientFormat != null)
            {
                hjl(gradientFormat);
                return;
            }
            if (source is Aspose.Slides.IGradientFormatEffectiveData)
            {
                hjl((Aspose.Slides.IGradientFormatEffectiveData)source);
            }
        }
    }

    #endregion

    #region Nested type: GradientStopInfo

    private sealed partial class GradientStopInfo
    {
        /// <summary>
        /// Position and color are filled by the hjo overloads. A source that is neither stop type
        /// leaves position at 0 and color at its default.
        /// </summary>
        private float position;
        private PackedColor color;

        public GradientStopInfo(object source)
        {
            Aspose.Slides.IGradientStop stop = source as Aspose.Slides.IGradientStop;
            if (stop != null)
            {
                hjo(stop);
                return;
            }
            if (source is Aspose.Slides.IGradientStopEffectiveData)
            {
                hjo((Aspose.Slides.IGradientStopEffectiveData)source);
                return;
            }
        }
    }

    #endregion
}
