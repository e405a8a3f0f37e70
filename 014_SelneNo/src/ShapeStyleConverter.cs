/*
 * Turns the style properties of a parsed SVG element into pen, brush, clip, mask and fill settings
 * on a CompositeShape. ApplyStyle hands each element property, then each entry of one style-like
 * property, to ApplyProperty. ApplyProperty sets fills and clips on the shape directly and gathers
 * stroke values in an ImageFilterSettings object. ApplyStyle then builds a StrokeStyle from those
 * values, gives basic shapes a default black fill, scales the brush alpha and attaches a mask.
 * Fill references are resolved through definitionsTable, which this class reads but never adds to;
 * callers reach it through DefinitionsTable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// Holds the collaborators for length parsing, transform parsing and path building, plus lookup
/// tables. All of them are serialized with Json.NET through their JsonProperty attributes.
/// </summary>
internal sealed class ShapeStyleConverter
{
    /// <summary>
    /// Json.NET uses this constructor when deserializing. It does not call Initialize, so the gray
    /// replacement is not added here; the replacement table holds only what deserialization puts
    /// back.
    /// </summary>
    [JsonConstructor]
    private ShapeStyleConverter() { }

    /// <summary>
    /// Stores the three collaborators and then calls Initialize. Initialize uses Dictionary.Add, so
    /// a second call on the same instance would throw for the duplicate "gray" key.
    /// </summary>
    internal ShapeStyleConverter(ShapeRenderer pathBuilder, LengthConverter sizeCalculator, TransformParser coordinatTransformator)
    {
        this.sizeCalculator = sizeCalculator;
        this.coordinatTransformator = coordinatTransformator;
        this.pathBuilder = pathBuilder;

        Initialize();
    }

    [JsonProperty]
    private LengthConverter sizeCalculator;

    [JsonProperty]
    private TransformParser coordinatTransformator;

    /// <summary>
    /// Element names that get a default black brush in ApplyStyle when neither a fill property nor
    /// a fill style entry is present.
    /// </summary>
    [JsonProperty]
    private List<string> defaultFillAreas = new List<string>(new string[] { "path", "rect", "ellipse", "polygon", "circle" });

    /// <summary>
    /// Keyed by the id that ShapeRenderer.ExtractReferenceId returns. It is used to look up clip
    /// paths, gradients, patterns, href targets of gradients and use targets inside clip paths.
    /// </summary>
    [JsonProperty]
    private Dictionary<string, SvgElement2> definitionsTable = new Dictionary<string, SvgElement2>();

    [JsonProperty]
    private ShapeRenderer pathBuilder;

    /// <summary>
    /// Substring replacements applied to a lowercased color name before Color.FromName. The
    /// constructor adds "gray" to "darkGray".
    /// </summary>
    [JsonProperty]
    private Dictionary<string, string> colorNameReplacements = new Dictionary<string, string>();

    public Dictionary<string, SvgElement2> DefinitionsTable { get { return definitionsTable; } }

    /// <summary>
    /// Set pen or brush parameters from element
    /// </summary>
    internal void ApplyStyle(CompositeShape container, SvgElement2 element, SizeF parentSize, ShapeGroup2 group, ITextMeasurer measurer)
    {
        // Any exception is reported and swallowed, and the steps after the failing one are
        // skipped, so the container can be left partly styled.
        try
        {
            // Collects stroke values across all ApplyProperty calls: Scale is the stroke width,
            // mode the stroke color, levels the dash array, threshold the dash offset, width the
            // cap index, height the join index, and alpha the transformMap scale. -1 marks
            // threshold, width and height as unset.
            ImageFilterSettings ps = new ImageFilterSettings();

            // The render transform is set before any property is applied. ApplyTransform later
            // reads it back from the container.
            container.SetRenderTransform(element.ParsedProperties.Transform);

            var properties = element.Properties;

            foreach (var property in properties)
            {
                // Keys and values are trimmed before dispatch. Properties are applied in the
                // dictionary's enumeration order.
                ApplyProperty(property.Key.ToString().Trim(), property.Value.ToString().Trim(), container, element, parentSize, ps, group, measurer);
            }

            string points;
            bool fillInStyle = false;
            // Entries from this property are applied after the element's own properties, so a
            // property given in both places ends with this entry's value. An entry without ':'
            // is skipped, and the remaining entries are still applied.
            if (properties.TryGetValue(StringDecoder.DecodeString(312968186), out points))
            {
                var dashVals = points.ToString().Split(new string[] { StringDecoder.DecodeString(312476018), StringDecoder.DecodeString(312691213), StringDecoder.DecodeString(312691327), StringDecoder.DecodeString(312691227) }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < dashVals.Length; i++)
                {
                    // Only the text between the first and second colon is used as the value. For
                    // example, "fill:url(a:b)" applies "url(a".
                    var dimension = dashVals[i].Split(':');
                    if (dimension.Length < 2)
                        continue;
                    if (dimension[0].Trim() == "fill")
                        fillInStyle = true;
                    ApplyProperty(dimension[0].Trim(), dimension[1].Trim(), container, element, parentSize, ps, group, measurer);
                }
            }

            // A pen is built only when a stroke color with alpha above zero was seen and the width
            // is neither 0 nor -1. A stroke whose width parses to 0 draws nothing.
            if (ps.enabled && !ps.Scale.Equals(0f) && !ps.Scale.Equals(-1f))
            {
                ArgbColor strokeColor = ArgbColor.WhiteNoAlpha;
                // ps.red scales the stroke alpha when it lies strictly between 0 and 1. For
                // example, alpha 255 with red 0.5 gives (int)127.5 = 127. At 1 or more the stroke
                // color is used unchanged. At 0 or below the pen takes WhiteNoAlpha.
                if (ps.red > 0f)
                {
                    if (ps.red < 1f)
                    {
                        strokeColor = new ArgbColor((int)(ps.mode.GetAlpha() * ps.red), ps.mode.GetRed(), ps.mode.GetGreen(), ps.mode.GetBlue());
                    }
                    else
                    {
                        strokeColor = ps.mode;
                    }
                }
                // The width is multiplied by the absolute transformMap scale. For example, Scale 2
                // with alpha -0.5 gives width 1.
                var pn = new StrokeStyle(strokeColor, ps.Scale * Math.Abs(ps.alpha));
                container.SetPen(pn);

                // Must follow SetPen, because ApplyTransform reads the pen back from the container
                // and does nothing when there is none.
                ApplyTransform(element, container);

                // Dash values are divided in place by the width, so ps.levels itself is changed.
                // For example, {4, 2} with width 2 becomes {2, 1}. Scale cannot be 0 here because
                // of the check above. A single-value or empty array is not applied.
                if (ps.levels.Length > 1)
                {
                    float[] res = ps.levels;
                    for (int i = 0; i < res.Length; i++)
                    {
                        res[i] = res[i] / ps.Scale;
                    }
                    pn.SetDashPattern(res);
                }
                // The dash offset is divided by the width in the same way as the dash values.
                if (ps.threshold != -1f)
                    pn.SetDashOffset(ps.threshold / ps.Scale);
                // The dash cap maps 1 to round and 3 to triangle; any other index is flat.
                if (ps.width != -1)
                {
                    switch (ps.width)
                    {
                        case 1:
                            pn.SetDashCap(DashCap.Round);
                            break;
                        case 3:
                            pn.SetDashCap(DashCap.Triangle);
                            break;
                        default:
                            pn.SetDashCap(DashCap.Flat);
                            break;
                    }

                    // The start and end caps are mapped from the parsed cap index: 1 is round, 2 is
                    // square, and any other value is flat.
                    LineCap lineCap = ps.width == 1 ? LineCap.Round : (ps.width == 2 ? LineCap.Square : LineCap.Flat);
                    pn.SetStartCap(lineCap);
                    pn.SetEndCap(lineCap);
                }
                // Join index 0 is miter, 1 is round and 2 is bevel. Any other value leaves the
                // pen's join as it is.
                if (ps.height != -1)
                {
                    switch (ps.height)
                    {
                        case 0:
                            pn.SetLineJoin(LineJoin.Miter);
                            break;
                        case 1:
                            pn.SetLineJoin(LineJoin.Round);
                            break;
                        case 2:
                            pn.SetLineJoin(LineJoin.Bevel);
                            break;
                    }
                }
            }

            // Basic shapes with no fill entry, as a property or in the style, and no brush get
            // black. A dashed pen suppresses this unless the container reports itself visible.
            if (!properties.ContainsKey("fill") && !fillInStyle && defaultFillAreas.Contains(element.GetSvgName()) && container.GetBrush() == null)
            {
                // The black brush is added when there is no pen, the pen has no dash pattern or an
                // empty one, or the container reports itself visible.
                if (container.GetPen() == null || container.GetPen().GetDashPattern() == null || container.GetPen().GetDashPattern().Length == 0 || container.IsVisible())
                    container.SetBrush(new SolidFill(ArgbColor.Black));
            }

            // When both factors are non-zero, a solid brush's alpha is multiplied by both; for
            // example, alpha 200 × 0.5 × 0.5 = 50. If either factor is 0, the brush is removed,
            // whatever its type, including gradients.
            if (ps.green != 0f && ps.blue != 0f)
            {
                if (container.GetBrush() != null && container.GetBrush() is SolidFill)
                {
                    SolidFill brush = (SolidFill)container.GetBrush();
                    brush.SetColor(new ArgbColor((int)(brush.GetColor().GetAlpha() * ps.green * ps.blue), brush.GetColor().GetRed(), brush.GetColor().GetGreen(), brush.GetColor().GetBlue()));
                }
            }
            else
                container.SetBrush(null);

            if (properties.ContainsKey("mask"))
            {
                // The mask id must be a key in MaskDefinitions; an unknown id leaves the container
                // without a mask. The measurer must be an SvgDocumentRenderer, since any other
                // ITextMeasurer makes the cast throw, which the catch below reports.
                string mask = ShapeRenderer.ExtractReferenceId(properties["mask"]);
                Dictionary<string, ContainerNode2> masks = ((SvgDocumentRenderer)measurer).MaskDefinitions;
                if (masks.ContainsKey(mask))
                {
                    container.SetMask(masks[mask]);
                }
            }

            ColorSpaceParser.ApplyRenderingFlag(container, element);
        }
        catch (Exception ex)
        {
            // Swallows the failure after reporting it, so callers of ApplyStyle never see an
            // exception from it.
            ExceptionReporter.ReportFailure(ex);
        }
    }

    /// <summary>
    /// Applies a single style property to the shape or the stroke settings
    /// </summary>
    internal void ApplyProperty(string name, string value, CompositeShape container, SvgElement2 element, SizeF parentSize, ImageFilterSettings ps, ShapeGroup2 group, ITextMeasurer measurer)
    {
        try
        {
            // A null name skips the property dispatch, but the transformMap step below still runs.
            if (name != null)
            {
                if (name == "fill")
                {
                    // "none" leaves the current brush as it is. Because a fill key is then
                    // present, ApplyStyle also skips its default black brush.
                    if (value != "none")
                        AddGeometry(container, element, value, parentSize, group, measurer);
                }
                else if (name == StringDecoder.DecodeString(312812280))
                {
                    if (value != "none")
                    {
                        // An id that is not in definitionsTable leaves the clip unchanged.
                        // BuildClipShape can return null, which is then passed on to SetClip.
                        string clipId = ShapeRenderer.ExtractReferenceId(value);
                        if (definitionsTable.ContainsKey(clipId))
                        {
                            SvgElement2 clipDefinition = definitionsTable[clipId];
                            container.SetClip(BuildClipShape(clipDefinition, parentSize));
                        }
                    }
                }
                else if (name == StringDecoder.DecodeString(312812175))
                {
                    // A value that is not a number makes ToDecimal throw. The catch reports it,
                    // ps.green keeps its earlier value, and the transformMap step is skipped for
                    // this call.
                    ps.green = (float)Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                }
                else if (name == "stroke-width")
                {
                    ps.Scale = sizeCalculator.ParseLength(value, StringDecoder.DecodeString(312514425), element);
                }
                else if (name == StringDecoder.DecodeString(312812136))
                {
                    ps.width = ParseLineCap(value);
                }
                else if (name == StringDecoder.DecodeString(312812149))
                {
                    ps.red = sizeCalculator.ParseLength(value, string.Empty, element);
                }
                else if (name == "fill-rule")
                {
                    // Any other fill-rule value leaves the fill mode as it is.
                    if (value == "nonzero")
                        container.SetFillMode(FillMode.Winding);
                    else if (value == "evenodd")
                        container.SetFillMode(FillMode.Alternate);
                }
                else if (name == StringDecoder.DecodeString(312676179))
                {
                    ps.blue = (float)Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                }
                else if (name == "stroke")
                {
                    // An empty value or "none" disables the stroke. A color with alpha 0 also
                    // disables it through enabled.
                    if (value != "none" && value != string.Empty)
                    {
                        ArgbColor clr = ColorConversion.ToArgbValue(ParseColor(value));
                        ps.mode = clr;
                        ps.enabled = clr.GetAlpha() > 0;
                        // The width defaults to 1 only while it is still 0, so a stroke-width
                        // applied earlier is kept and one applied later overrides it.
                        if (ps.Scale == 0f)
                            ps.Scale = 1f;
                    }
                    else
                        ps.enabled = false;
                }
                else if (name == "stroke-dasharray")
                {
                    // "none" gives an empty array. ApplyStyle applies the dash pattern only when
                    // it holds more than one value.
                    ps.levels = ParseDashArray(value, container, parentSize);
                }
                else if (name == StringDecoder.DecodeString(312812096))
                {
                    // The offset is truncated toward zero; for example, 2.7 becomes 2 and -1.5
                    // becomes -1.
                    ps.threshold = (float)Math.Truncate(sizeCalculator.ParseLength(value, string.Empty, element));
                }
                else if (name == StringDecoder.DecodeString(312812062))
                {
                    ps.height = ParseLineJoin(value);
                }
            }

            // This step runs at the end of every ApplyProperty call and recomputes ps.alpha from
            // the element's transformMap each time.
            if (element.Properties.ContainsKey("transformMap") && element.Properties["transformMap"].ToString().Contains(StringDecoder.DecodeString(312949037)))
            {
                Dictionary<int, NamedValues> operations = coordinatTransformator.ParseTransformOperations(element.Properties["transformMap"]);
                float scale = 1f;
                // Walks the operation keys from Count-1 down to 0, so the keys must run without
                // gaps from 0; a missing key throws and is caught. For each matching operation,
                // the smaller of its first two values is multiplied in. For example, (2, 3) and
                // (0.5, 4) give 2 × 0.5 = 1. Assigning on the first hit matches multiplying into
                // the starting 1.
                for (int i = operations.Count - 1; i >= 0; i--)
                {
                    NamedValues operation = operations[i];
                    string operationName = operation.Name;
                    float[] values = operation.Values;
                    if (operationName == StringDecoder.DecodeString(312949037))
                    {
                        float factor = values[0];
                        if (values[1] < factor)
                            factor = values[1];
                        if (scale == 1f)
                            scale = factor;
                        else
                            scale *= factor;
                    }
                }
                ps.alpha = scale;
            }
        }
        catch (Exception ex)
        {
            ExceptionReporter.ReportFailure(ex);
        }
    }

    /// <summary>
    /// Returns 0, 1 or 2 for three decoded names. An unknown name also returns 0, the same as the
    /// first.
    /// </summary>
    internal int ParseLineCap(string chck)
    {
        if (chck == StringDecoder.DecodeString(312813004))
            return 0;
        if (chck == StringDecoder.DecodeString(312695691))
            return 1;
        if (chck == StringDecoder.DecodeString(312698045))
            return 2;
        return 0;
    }

    /// <summary>
    /// The name tested for 1 is the same decoded string as in ParseLineCap. Unknown names return 0,
    /// which ApplyStyle maps to miter.
    /// </summary>
    internal int ParseLineJoin(string chck)
    {
        if (chck == StringDecoder.DecodeString(312812995))
            return 0;
        if (chck == StringDecoder.DecodeString(312695691))
            return 1;
        if (chck == StringDecoder.DecodeString(312813015))
            return 2;
        return 0;
    }

    /// <summary>
    /// Parses one color component. A percentage is clamped to 0..255 and rounded; for example,
    /// "50%" gives 255 × 50 / 100 = 127.5, which Math.Round takes to even, 128. Text after '%' is
    /// ignored. A plain number is converted with the current culture and is not clamped.
    /// </summary>
    private static Int32 _procNv(String ics)
    {
        if (ics.Contains("%"))
        {
            Int32 indxPct = ics.IndexOf('%');
            Single pctV = Convert.ToSingle(ics.Substring(0, indxPct), CultureInfo.InvariantCulture);
            if (pctV <= 0)
                return 0;
            else if (pctV >= 100)
                return 255;
            else
                return (Int32)Math.Round(255 * (pctV) / 100f);
        }
        return Convert.ToInt32(ics);
    }

    /// <summary>
    /// Converts a color value given in the element to a color
    /// </summary>
    /// <param name="chck"></param>
    /// <returns></returns>
    internal Color ParseColor(string chck)
    {
        // Transparent is the result for "none" and for any input that fails before a color is
        // assigned.
        Color res = Color.Transparent;
        string chckLow = chck.ToLower();

        if (chckLow == "none")
            return res;

        try
        {
            if (chckLow.StartsWith("rgb("))
            {
                chck = chck.Replace("rgb(", string.Empty);
                // Every ")" is removed, not only the last one.
                if (chckLow.EndsWith(")"))
                    chck = chck.Replace(")", string.Empty);

                var Argb = chck.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // rgb() is always opaque. A component above 255 makes FromArgb throw, which leaves
                // the result Transparent.
                res = Color.FromArgb(255, _procNv(Argb[0]), _procNv(Argb[1]), _procNv(Argb[2]));
            }
            else if (chckLow.StartsWith("rgba("))
            {
                chck = chck.Replace("rgba(", string.Empty);
                if (chckLow.EndsWith(")"))
                    chck = chck.Replace(")", string.Empty);

                string[] ICs = chck.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // The fourth value is scaled by 255 and truncated; for example, 0.5 gives 127. A
                // value outside 0..1 gives an alpha FromArgb rejects, and the catch leaves the
                // result Transparent.
                res = Color.FromArgb((int)(Convert.ToSingle(ICs[3], CultureInfo.InvariantCulture) * 255f), _procNv(ICs[0]), _procNv(ICs[1]), _procNv(ICs[2]));
            }
            else if ((chckLow.StartsWith("#") && chck.Length == 7))
            {
                Int32[] _clr = new Int32[3];
                for (Int32 j = 0; j < _clr.Length; j++)
                {
                    // Each two-digit hex pair becomes one component; for example, "#ff8000" gives
                    // 255, 128, 0.
                    _clr[j] = Int32.Parse(chck.Substring(j * 2 + 1, 2), NumberStyles.AllowHexSpecifier);
                }

                res = Color.FromArgb(255, _clr[0], _clr[1], _clr[2]);
            }
            else if ((chckLow.StartsWith("#") && chck.Length == 4))
            {
                Int32[] _clr = new Int32[3];
                for (Int32 j = 0; j < _clr.Length; j++)
                {
                    _clr[j] = Int32.Parse(chck.Substring(j + 1, 1), NumberStyles.AllowHexSpecifier);
                }

                // Each hex digit is multiplied by 17 to widen it; for example, "#f80" gives 255,
                // 136, 0.
                res = Color.FromArgb(255, _clr[0] * 17, _clr[1] * 17, _clr[2] * 17);
            }
            else
            {
                res = Color.FromName(_colorize(chck));
            }
        }
        catch (Exception ex)
        {
            ExceptionReporter.ReportFailure(ex);
        }
        // Rebuilding from the ARGB values yields a plain, non-named Color, so equality checks
        // compare values only.
        return Color.FromArgb(res.A, res.R, res.G, res.B);
    }

    internal float[] ParseDashArray(String str, CompositeShape shape, SizeF parentSize)
    {
        float[] result;

        // A single "none" part gives an empty array. Empty input gives no parts and also an empty
        // array. Each other part is parsed as a length with no element context.
        string[] parts                     = str.Split(new string[]{", ", ","}, System.StringSplitOptions.RemoveEmptyEntries); 
        if(parts.Length == 1)
        if (parts[0] == "none")
        {
            return new float[0]; 
        }
        result                        = new float[parts.Length];
        for(int i = 0 ; i < parts.Length; i++ ) 
        { 
            result[i] = sizeCalculator.ParseLength(parts[i], string.Empty, null); 
        }
        return result;
    }

    /// <summary>
    /// Sets the fill of the shape from a color or from a referenced gradient or pattern
    /// </summary>
    internal void AddGeometry(CompositeShape shape, SvgElement2 element, string value, SizeF parentSize, ShapeGroup2 group, ITextMeasurer measurer)
    {
        // A url reference selects a definition; anything else is parsed as a plain color.
        ShapeRenderer renderer = pathBuilder;
        if (renderer.IsUrlReference(value))
        {
            string key = ShapeRenderer.ExtractReferenceId(value);
            Dictionary<string, SvgElement2> definitions = definitionsTable;
            SvgElement2 definition;
            // An id that is not in definitionsTable leaves the shape's brush unchanged.
            if (!definitions.TryGetValue(key, out definition))
                return;

            Dictionary<string, string> properties = definition.Properties;
            string str;
            // Coordinates are resolved against the shape bounds unless a decoded property equals a
            // decoded value.
            bool useBoundingBox = !properties.TryGetValue(StringDecoder.DecodeString(312813035), out str) || str != StringDecoder.DecodeString(312813047);

            if (definition.GetSvgName() == "linearGradient")
            {
                // Stops from an href-referenced gradient are merged in first, so a gradient that
                // only points to another one still gets stops.
                MergeReferencedChildren(definition, StringDecoder.DecodeString(312946675));
                GradientStop2[] arStop = GradientHelper.BuildGradientStops(GetStops(definition), false);
                // With no stops, no brush is set.
                if (arStop.Length == 0)
                    return;

                RectangleF bounds = renderer.GetGeometryBounds(shape);
                PointF point5;
                PointF point6;
                // All four coordinates are needed. Otherwise the gradient runs horizontally from
                // the top-left corner of the bounds to the top-right.
                if (properties.ContainsKey("x1") && properties.ContainsKey("x2") && properties.ContainsKey("y1") && properties.ContainsKey("y2"))
                {
                    float x1 = sizeCalculator.ParseLength(properties["x1"].ToString(), StringDecoder.DecodeString(312641105), definition, bounds, useBoundingBox);
                    float y1 = sizeCalculator.ParseLength(properties["y1"].ToString(), StringDecoder.DecodeString(312641129), definition, bounds, useBoundingBox);
                    float x2 = sizeCalculator.ParseLength(properties["x2"].ToString(), StringDecoder.DecodeString(312641105), definition, bounds, useBoundingBox);
                    float y2 = sizeCalculator.ParseLength(properties["y2"].ToString(), StringDecoder.DecodeString(312641129), definition, bounds, useBoundingBox);
                    point5 = new PointF(x1, y1);
                    point6 = new PointF(x2, y2);
                }
                else
                {
                    point5 = new PointF(bounds.Left, bounds.Top);
                    point6 = new PointF(bounds.Right, bounds.Top);
                }

                // A zero height or width is widened to 0.01, so a horizontal gradient still gets a
                // usable rectangle. A negative extent, from x2 less than x1, is left as it is.
                RectangleF gradientRectangle = RectangleF.FromLTRB(point5.X, point5.Y, point6.X, point6.Y);
                if (gradientRectangle.Height.Equals(0f))
                    gradientRectangle.Height += 0.01f;
                if (gradientRectangle.Width.Equals(0f))
                    gradientRectangle.Width += 0.01f;

                // The endpoint colors come from the first and last stops, and then the full stop
                // list is set.
                LinearGradientFill lfbr = new LinearGradientFill(point5, point6, arStop[0].GetColor(), arStop[arStop.Length - 1].GetColor());
                lfbr.SetRectangle(gradientRectangle);
                lfbr.SetStops(arStop);
                lfbr.SetWrapMode(WrapMode.TileFlipX);
                if (properties.ContainsKey("gradientTransform"))
                {
                    lfbr.SetTransform(MatrixFactory2.FromMatrix(coordinatTransformator.ParseTransform(properties["gradientTransform"].ToString())));
                }
                shape.SetBrush(lfbr);
                return;
            }

            if (definition.GetSvgName() == "radialGradient")
            {
                MergeReferencedChildren(definition, StringDecoder.DecodeString(312946675));
                RectangleF bounds = renderer.GetGeometryBounds(shape);
                LengthConverter converter = sizeCalculator;

                // When an attribute is absent, the center and radius default to 50 percent
                // resolved against the shape bounds, with the center offset from the bounds
                // origin. fx and fy default to 0.
                float cx = bounds.X + LengthConverter.ResolvePercentage(bounds, 50f, false);
                if (TextFormatHelper.TryGetEntry(properties, "cx", out str))
                    cx = converter.ParseLength(str, StringDecoder.DecodeString(312641105), element, bounds, useBoundingBox);

                float cy = bounds.Y + LengthConverter.ResolvePercentage(bounds, 50f, true);
                if (properties.ContainsKey("cy"))
                    cy = converter.ParseLength(properties["cy"].ToString(), StringDecoder.DecodeString(312641129), element, bounds, useBoundingBox);

                float fx = 0f;
                if (properties.ContainsKey("fx"))
                    fx = converter.ParseLength(properties["fx"].ToString(), StringDecoder.DecodeString(312641105), element, bounds, useBoundingBox);

                float fy = 0f;
                if (properties.ContainsKey("fy"))
                    fy = converter.ParseLength(properties["fy"].ToString(), StringDecoder.DecodeString(312641129), element, bounds, useBoundingBox);

                float radius = LengthConverter.ResolvePercentage(bounds, 50f, false);
                if (properties.ContainsKey("r"))
                    radius = converter.ParseLength(properties["r"].ToString(), StringDecoder.DecodeString(312514425), element, bounds.Size, useBoundingBox);

                CompositeShape outline = null;
                // A clip reference on the filled element, not on the gradient, becomes the
                // gradient outline. If there is none, or its id is unknown, a circle is used
                // instead.
                if (element.Properties.ContainsKey(StringDecoder.DecodeString(312812280)))
                {
                    string clipId = ShapeRenderer.ExtractReferenceId(element.Properties[StringDecoder.DecodeString(312812280)].ToString());
                    SvgElement2 clipDefinition;
                    if (definitions.TryGetValue(clipId, out clipDefinition))
                        outline = BuildClipShape(clipDefinition, parentSize);
                }

                // matrix stays null without a gradientTransform and is passed as null to the
                // brush.
                TransformMatrix matrix = null;
                if (properties.ContainsKey("gradientTransform"))
                {
                    float[] elements = coordinatTransformator.ParseTransform(properties["gradientTransform"].ToString()).Elements;
                    matrix = new TransformMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                }

                if (outline == null)
                {
                    // The circle is the square around the center. For example, cx 50, cy 40 and r
                    // 10 give the rectangle (40, 30, 20, 20).
                    ClosedShape circle = new ClosedShape();
                    circle.AddSegments(new ArcGeometry(new RectangleF(cx - radius, cy - radius, radius * 2f, radius * 2f)));
                    circle.SetIsClosed(true);
                    outline = new CompositeShape();
                    outline.AddChild(circle);
                }

                List<ShadowStyle> stops = GetStops(definition);
                shape.SetBrush(CreateRadialGradientShape(cx, cy, fx, fy, GradientHelper.BuildGradientStops(stops, true), outline, matrix));
                return;
            }

            if (definition.GetSvgName() == StringDecoder.DecodeString(312676971) && definitions.ContainsKey(key))
            {
                // Each pattern child is measured into a group translated by the pattern's offsets.
                // The group is added as a child of the shape rather than set as a brush.
                ShapeGroup2 patternGroup = new ShapeGroup2();
                float offsetX = definition.ParsedProperties.XOffset;
                float offsetY = definition.ParsedProperties.YOffset;
                patternGroup.SetRenderTransform(new TransformMatrix(1f, 0f, 0f, 1f, offsetX, offsetY));
                foreach (KeyValuePair<int, SvgElement2> child in definition.GetChildren())
                {
                    SvgElement2 wrapper = new SvgElement2();
                    // Each child gets its own wrapper at key 0. parentSize is passed by ref, so
                    // any change Measure makes carries over to the next child.
                    wrapper.GetChildren().Add(0, child.Value);
                    measurer.Measure(wrapper, patternGroup, default(Size), ref parentSize, true);
                }
                shape.AddChild(patternGroup);
                return;
            }
        }
        else
        {
            // A color that fails to parse gives a Transparent solid fill.
            shape.SetBrush(new SolidFill(ColorConversion.ToArgbValue(ParseColor(value))));
        }
    }

    private static PathGradientBrushData CreateRadialGradientShape(float cx, float cy, float fx, float fy, GradientStop2[] stops, CompositeShape outline, TransformMatrix matrix)
    {
        PointF cxy = new PointF(cx, cy);
        // fx and fy are passed as focus scales, not as a focal point. The wrap mode is clamped.
        PathGradientBrushData circleRadialGradientPath = new PathGradientBrushData(outline, cxy) { FocusScales = new PointF(fx, fy) };
        circleRadialGradientPath.SetStops(stops);
        circleRadialGradientPath.SetWrapMode(WrapMode.Clamp);
        circleRadialGradientPath.SetTransform(matrix);
        return circleRadialGradientPath;
    }

    private List<ShadowStyle> GetStops(SvgElement2 gradient)
    {
        var stp = new List<ShadowStyle>();
        Dictionary<int, SvgElement2> children = gradient.GetChildren();
        // Children are read by index from 0 to Count-1, so the keys must run without gaps.
        // MergeReferencedChildren keeps that true by appending at Count.
        for (var i = 0; i < children.Count; i++)
        {
            SvgElement2 child = children[i];
            if (child.GetSvgName() == StringDecoder.DecodeString(312946675))
            {
                ShadowStyle stop = new ShadowStyle(null);
                Dictionary<string, string> values = child.Properties;
                string str;
                if (TextFormatHelper.TryGetEntry(values, StringDecoder.DecodeString(312491637), out str))
                {
                    // A percent offset is divided by 100; for example, "25%" gives 0.25. Other
                    // values are used as given. A value that is not a number throws out to the
                    // caller.
                    if (str.Contains("%"))
                        stop.Spread = (float)Convert.ToDecimal(str.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100f;
                    else
                        stop.Spread = (float)Convert.ToDecimal(str, CultureInfo.InvariantCulture);
                }
                if (TextFormatHelper.TryGetEntry(values, "stop-color", out str))
                    stop.ShadowColor = ParseColor(str);
                if (TextFormatHelper.TryGetEntry(values, StringDecoder.DecodeString(312812800), out str))
                    stop.Opacity = (float)decimal.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);

                // An entry that is missing keeps the stop's constructor default.
                stp.Add(stop);
            }
        }
        return stp;
    }

    private void MergeReferencedChildren(SvgElement2 element, string childName)
    {
        Dictionary<int, SvgElement2> children = element.GetChildren();
        Dictionary<string, string> properties = element.Properties;
        string href = string.Empty;
        // Only the "href" entry is read. With no reference, or an unknown id, the children are
        // left unchanged.
        bool hasReference = properties != null && TextFormatHelper.TryGetEntry(properties, "href", out href);
        if (hasReference)
        {
            string key = ShapeRenderer.ExtractReferenceId(href);
            SvgElement2 referenced;
            if (definitionsTable.TryGetValue(key, out referenced))
            {
                // The appended children stay on the definition after this call; a child already
                // present is not appended again. Only one level of href is followed.
                Dictionary<int, SvgElement2> referencedChildren = referenced.GetChildren();
                for (int i = 0; i < referencedChildren.Count; i++)
                {
                    SvgElement2 child = referencedChildren[i];
                    if (child.GetSvgName() == childName && !children.ContainsValue(child))
                        children.Add(children.Count, child);
                }
            }
        }
    }

    private CompositeShape BuildClipShape(SvgElement2 clipDefinition, SizeF parentSize)
    {
        // Only the first path or use child is used, and other kinds are skipped. If there is no
        // such child, the result is null.
        foreach (KeyValuePair<int, SvgElement2> item in clipDefinition.GetChildren())
        {
            SvgElement2 child = item.Value;
            if (child == null)
                continue;

            if (child.GetSvgName() == "path" || child.GetSvgName() == "use")
            {
                // A use child with a known href is replaced by its target. If the id is unknown,
                // the use element itself is built.
                if (child.GetSvgName() == "use" && child.Properties.ContainsKey("href"))
                {
                    string href = ShapeRenderer.ExtractReferenceId(child.Properties["href"].ToString());
                    SvgElement2 referenced;
                    if (definitionsTable.TryGetValue(href, out referenced))
                        child = referenced;
                }
                return pathBuilder.BuildPathGeometry(child, parentSize);
            }
        }
        return null;
    }

    private void Initialize()
    {
        colorNameReplacements.Add("gray", "darkGray");
    }

    /// <summary>
    /// The lowercased name is changed by substring replacement for each table entry, so "Gray"
    /// becomes "darkGray".
    /// </summary>
    private string _colorize(string src)
    {
        src = src.ToLower();
        foreach (var keyValuePair in colorNameReplacements)
        {
            src = src.Replace(keyValuePair.Key, keyValuePair.Value);
        }
        return src;
    }

    private void ApplyTransform(SvgElement2 element, CompositeShape graphics)
    {
        Dictionary<string, string> properties = element.Properties;
        StrokeStyle pen = graphics.GetPen();
        if (pen != null)
        {
            string str;
            // Acts only when the container has a pen and transformMapCompat is exactly "true".
            if (properties.TryGetValue("transformMapCompat", out str) && str == "true")
            {
                TransformMatrix transform = graphics.RenderTransform;
                // Without a render transform, the pen gets an identity matrix. If the element, or
                // failing that its direct parent, has a transformMap, that identity is scaled by
                // the parsed matrix's first and fourth elements.
                if (transform == null)
                {
                    transform = new TransformMatrix();
                    bool hasTransformMap;
                    if (!properties.TryGetValue("transformMap", out str))
                    {
                        SvgElement2 parent = element.GetParentElement();
                        if (parent == null)
                            hasTransformMap = false;
                        else
                            hasTransformMap = parent.Properties.TryGetValue("transformMap", out str);
                    }
                    else
                        hasTransformMap = true;

                    if (hasTransformMap)
                    {
                        var elements = coordinatTransformator.ParseTransform(str).Elements;
                        transform.Scale(elements[0], elements[3]);
                    }
                }
                // The pen receives Clone() of the matrix, not the container's own instance.
                pen.SetTransform(transform.Clone());
            }
        }
    }
}
