/*
 * Applies an element's presentation attributes to a path while it is rendered. RenderShape passes
 * every attribute, and then each style declaration, through ApplyAttribute. That call either
 * changes the path at once (fill, mask, fill rule) or stores stroke and opacity values in a shared
 * bzz object. From that stored state RenderShape then builds the pen, the default fill, the fill
 * opacity and the clip. Fill references are looked up in _definedElements and become linear
 * gradient, radial gradient or pattern output. Other fill values become solid colours through
 * ParseColor. The class never adds entries to _definedElements itself; callers fill it through
 * GetElementsById.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using Aspose.Rendering;

/// <summary>
/// Turns a parsed element's style attributes into pen, brush, mask and clip settings on an GarmenixPath;
/// parse failures are logged, not thrown.
/// </summary>
internal sealed class ElementRenderer
{
    [Serialized]
    private UnitConverter _unitConverter;
    [Serialized]
    private TransformParser _transformParser;
    [Serialized]
    private PathConverter4 _pathConverter;
    /// <summary>
    /// Element names that receive a default opaque black fill when no fill is given. The names come
    /// from the string table.
    /// </summary>
    [Serialized]
    private List<string> _fillAndStrokeAllowedElements = new List<string>(new string[] { StringTable.GetString(1522563048), StringTable.GetString(1522940135), StringTable.GetString(1522948059), StringTable.GetString(1522704386), StringTable.GetString(1522563037) });
    /// <summary>
    /// Elements keyed by id. Fill, mask, href and stroke-transform lookups all read from this map.
    /// GetElementsById hands out this same instance, so callers populate it.
    /// </summary>
    [Serialized]
    private Dictionary<string, ConfigNode> _definedElements = new Dictionary<string, ConfigNode>();
    /// <summary>
    /// Substring replacements applied to lower-cased colour names before Color.FromName. The public
    /// constructor fills it once through FillRedirectMap.
    /// </summary>
    [Serialized]
    private Dictionary<string, string> _colorRedirectMap = new Dictionary<string, string>();

    /// <summary>
    /// Leaves the converters and the parser unset and does not call FillRedirectMap, so the
    /// redirect map stays empty.
    /// </summary>
    [DefaultConstructor]
    private ElementRenderer() { }

    internal ElementRenderer(PathConverter4 pathConverter, UnitConverter unitConverter, TransformParser transformParser)
    {
        _unitConverter = unitConverter;
        _transformParser = transformParser;
        _pathConverter = pathConverter;

        FillRedirectMap();
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so ids added by the caller are visible to every
    /// later reference lookup.
    /// </summary>
    public Dictionary<string, ConfigNode> GetElementsById()
    {
        return _definedElements;
    }

    /// <summary>
    /// Any exception in any step is logged through ErrorLogger2.tlh and is not rethrown. The path
    /// keeps whatever settings were applied before the failure.
    /// </summary>
    internal void RenderShape(GarmenixPath path, ConfigNode element, SizeF viewBoxSizes, GarmenixCanvas g, IRenderer2 renderer)
    {
        try
        {
            #region FillAndStrokeProperties

            // Shared state written by every ApplyAttribute call for this element and read by the
            // stroke and fill sections below. Examples are aiov for stroke width, aiox for fill
            // opacity and aioz for the transform scale.
            bzz styleData = new bzz();

            path.akwv(element.Layout.dqdf);

            Dictionary<string, string> attributes = element.Properties;

            //Common
            foreach (KeyValuePair<string, string> stylePair in attributes)
            {
                // Keys and values are trimmed. A key the switch does not know, including "style"
                // itself, changes nothing there, but the transform-scale step still runs.
                ApplyAttribute(stylePair.Key.ToString().Trim(), stylePair.Value.ToString().Trim(), path, element, viewBoxSizes, styleData, g, renderer);
            }

            //Style property. It is more priority than separate properties
            string style;
            bool fillInStyle = false;
            // Every attribute is applied first, then the style attribute is parsed, so a style
            // entry is applied last and overrides a separate attribute with the same key.
            if (attributes.TryGetValue("style", out style))
            {
                // Declarations are split on four separator strings from the string table, and
                // empty pieces are dropped.
                string[] styleAttributes = style.ToString().Split(new string[] { StringTable.GetString(1522883709), StringTable.GetString(1522931345), StringTable.GetString(1522931367), StringTable.GetString(1522931331) }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string styleKeyValues in styleAttributes)
                {
                    // Only the first two colon-separated parts are used, so a value that contains
                    // a colon is cut at that colon. A piece with no colon is skipped.
                    string[] values = styleKeyValues.Split(':');
                    if (values.Length < 2)
                        continue;
                    // Marks that fill came from the style attribute, so the default-fill rule
                    // below treats it like a fill attribute.
                    if (values[0].Trim() == "fill")
                        fillInStyle = true;
                    ApplyAttribute(values[0].Trim(), values[1].Trim(), path, element, viewBoxSizes, styleData, g, renderer);
                }
            }
            #endregion

            #region Stroke props
            // A pen is built only when a visible stroke colour was set and the width is neither 0
            // nor -1.
            if (styleData.aioq && !styleData.aiov.Equals(0f) && !styleData.aiov.Equals(-1f))
            {
                // This colour is kept when the stroke opacity is not positive.
                ArgbColor strokeColor = ArgbColor.Color00FFFFFF;

                if (styleData.aiow > 0f)
                {
                    if (styleData.aiow < 1f)
                    {
                        // An opacity between 0 and 1 scales the alpha. For example, alpha 255 at
                        // opacity 0.5 gives (int)127.5 = 127.
                        strokeColor = new ArgbColor((int)(styleData.aiop.GetAlpha() * styleData.aiow), styleData.aiop.GetRed(), styleData.aiop.GetGreen(), styleData.aiop.GetBlue());
                    }
                    else
                    {
                        strokeColor = styleData.aiop;
                    }
                }

                // The pen width is the stroke width times the absolute transform scale. For
                // example, width 2 under a scale of (3, 0.5) gives scale 0.5 and a pen 1 unit
                // wide.
                PenStyle2 pen = new PenStyle2(strokeColor, styleData.aiov * Math.Abs(styleData.aioz));
                path.ayjf(pen);
                // Must come after ayjf, because PrepareStrokeTransformMatrix reads the pen back
                // from the path.
                PrepareStrokeTransformMatrix(element, path);

                // A single-entry dash array is ignored. Longer arrays are divided by the stroke
                // width in place, so [6, 3] at width 3 becomes [2, 1]. This edits the array held
                // in styleData.
                if (styleData.aiot.Length > 1)
                {
                    float[] dashes = styleData.aiot;
                    for (int i = 0; i < dashes.Length; i++)
                    {
                        dashes[i] /= styleData.aiov;
                    }

                    pen.SetDashPattern(dashes);
                }
                // The offset is likewise divided by the stroke width. A value of -1 is treated as
                // unset.
                if (styleData.aiou != -1f)
                    pen.SetDashOffset(styleData.aiou / styleData.aiov);

                if (styleData.aior != -1)
                {
                    // Cap codes from ParseLineCap map 1 to Round, 2 to Square and anything else to
                    // Flat.
                    LineCap lineCap = styleData.aior == 1 ? LineCap.Round : (styleData.aior == 2 ? LineCap.Square : LineCap.Flat);
                    // A Square cap reaches the default branch and so gets a flat dash cap.
                    switch (lineCap)
                    {
                        case LineCap.Round:
                            {
                                pen.SetDashCap(DashCap.Round);
                                break;
                            }
                        case LineCap.Triangle:
                            {
                                pen.SetDashCap(DashCap.Triangle);
                                break;
                            }
                        default:
                            {
                                pen.SetDashCap(DashCap.Flat);
                                break;
                            }
                    }

                    pen.SetStartCap(lineCap);
                    pen.SetEndCap(lineCap);
                }

                // Join codes 0, 1 and 2 map to Miter, Round and Bevel. Any other code leaves the
                // pen's join as it was.
                if (styleData.aios != -1)
                {
                    switch (styleData.aios)
                    {
                        case 0:
                            {
                                pen.SetLineJoin(LineJoin.Miter);
                                break;
                            }
                        case 1:
                            {
                                pen.SetLineJoin(LineJoin.Round);
                                break;
                            }
                        case 2:
                            {
                                pen.SetLineJoin(LineJoin.Bevel);
                                break;
                            }
                    }
                }
            }
            #endregion

            #region Fill props
            // Shapes in the allowed list with no fill attribute or style entry and no brush get a
            // default opaque black fill, but not when the pen has a dash pattern unless the path's
            // own check passes.
            if (!attributes.ContainsKey("fill") && !fillInStyle && _fillAndStrokeAllowedElements.Contains(element.GetName()) && path.ayjg() == null)
            {
                if (path.ayje() == null || path.ayje().GetDashPattern() == null || path.ayje().GetDashPattern().Length == 0 || path.dptv())
                {
                    path.ayjh(new SolidBrushHolder(ArgbColor.ColorFF000000));
                }
            }
            // Both opacity factors must be non-zero, otherwise the brush is removed and nothing is
            // filled. A solid brush gets alpha times both factors, for example 255 × 0.5 × 0.8 =
            // 102. Other brush types keep their colours.
            if (styleData.aiox != 0f && styleData.aioy != 0f)
            {
                if (path.ayjg() != null && path.ayjg() is SolidBrushHolder)
                {
                    SolidBrushHolder brush = (SolidBrushHolder)path.ayjg();
                    brush.SetBrush(new ArgbColor((int)(brush.GetBrush().GetAlpha() * styleData.aiox * styleData.aioy), brush.GetBrush().GetRed(), brush.GetBrush().GetGreen(), brush.GetBrush().GetBlue()));
                }
            }
            else
            {
                path.ayjh(null);
            }
            #endregion

            #region Clip props
            // Clip ids resolve against the renderer's resourceImages, so renderer must be a
            // PageRenderer3 here. Any other type makes the cast throw, and the error is logged. An
            // unknown id is ignored.
            if (attributes.ContainsKey("clip-path"))
            {
                string szClip = PathConverter4.ExtractReferenceId(attributes["clip-path"]);
                Dictionary<string, FilterGraph> clipPaths = ((PageRenderer3)renderer).resourceImages;

                if (clipPaths.ContainsKey(szClip))
                {
                    path.akwz(clipPaths[szClip]);
                }
            }

            EnumNameMap.ApplyVisibility(path, element);
            #endregion
        }
        catch (Exception ex)
        {
            ErrorLogger2.tlh(ex);
        }
    }

    /// <summary>
    /// Applies one key/value pair. Fill, mask and fill-rule change the path directly. The opacity,
    /// stroke, dash, cap and join keys only store values in styleData for RenderShape. A parse
    /// error is logged and skips the rest of this call, including the transform-scale step.
    /// </summary>
    internal void ApplyAttribute(string key, string value, GarmenixPath path, ConfigNode element, SizeF viewBoxSizes, bzz styleData, GarmenixCanvas g, IRenderer2 renderer)
    {
        try
        {
            // This string-table key is checked before the switch. It stores the second
            // fill-opacity factor that RenderShape multiplies into the brush alpha.
            if (key == StringTable.GetString(1522947004))
            {
                // Parsed with the invariant culture, so "0.5" always uses a dot. A unit or percent
                // sign throws, and the error is logged.
                styleData.aioy = (float)Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            else
            {
                switch (key)
                {
                    case "fill":
                        {
                            // A fill of "none" sets no brush. The default-fill rule is also
                            // blocked, because the fill key is present.
                            if (value != "none")
                            {
                                RenderReference(path, element, value, viewBoxSizes, g, renderer);
                            }
                            break;
                        }
                    case "mask":
                        {
                            if (value != "none")
                            {
                                string maskId = PathConverter4.ExtractReferenceId(value);
                                // An unknown mask id is ignored. A known one is turned into a path
                                // by BuildReferencedPath, which may return null.
                                if (_definedElements.ContainsKey(maskId))
                                {
                                    ConfigNode maskElement = _definedElements[maskId];
                                    path.akwx(BuildReferencedPath(maskElement, viewBoxSizes));
                                }
                            }
                            break;
                        }
                    case "fill-opacity":
                        {
                            styleData.aiox = (float)Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                            break;
                        }
                    case "fill-rule":
                        {
                            // Any other fill-rule value leaves the fill mode unchanged.
                            if (value == "nonzero")
                                path.dpts(FillMode.Winding);
                            else if (value == "evenodd")
                                path.dpts(FillMode.Alternate);
                            break;
                        }
                    case "stroke-opacity":
                        {
                            // Stroke opacity goes through the length parser with no axis, while
                            // fill-opacity is parsed as a plain decimal.
                            styleData.aiow = _unitConverter.ParseLength(value, string.Empty, element);
                            break;
                        }
                    case "stroke":
                        {
                            if (value != "none" && value != string.Empty)
                            {
                                ArgbColor col = ColorConversions.FromColor(ParseColor(value));
                                styleData.aiop = col;
                                // The stroke counts as visible only when the parsed alpha is above
                                // 0. So "rgba(255,0,0,0)", or a colour that fails to parse and
                                // comes back transparent, turns it off.
                                styleData.aioq = col.GetAlpha() > 0;
                                // The width becomes 1 only when it is 0 at this moment. A later
                                // stroke-width still overwrites it, and an earlier non-zero one is
                                // kept.
                                if (styleData.aiov == 0f)
                                {
                                    styleData.aiov = 1f;
                                }
                            }
                            else
                            {
                                // A stroke of "none" or an empty stroke turns the stroke off, even
                                // if an earlier attribute turned it on.
                                styleData.aioq = false;
                            }
                            break;
                        }
                    case "stroke-dasharray":
                        {
                            styleData.aiot = ParseDashArray(value, path, viewBoxSizes);
                            break;
                        }
                    case "stroke-dashoffset":
                        {
                            // The offset is truncated toward zero: 2.7 becomes 2 and -2.7 becomes
                            // -2.
                            styleData.aiou = (float)Math.Truncate((double)_unitConverter.ParseLength(value, string.Empty, element));
                            break;
                        }
                    case "stroke-width":
                        {
                            styleData.aiov = _unitConverter.ParseLength(value, StringTable.GetString(1522910419), element);
                            break;
                        }
                    case "stroke-linecap":
                        {
                            styleData.aior = ParseLineCap(value);
                            break;
                        }
                    case "stroke-linejoin":
                        {
                            styleData.aios = ParseLineJoin(value);
                            break;
                        }
                }
            }

            // The stroke is scaled by the smallest scale factor of the element's transform
            if (element.Properties.ContainsKey(StringTable.GetString(1522931532)) && element.Properties[StringTable.GetString(1522931532)].ToString().Contains(StringTable.GetString(1522689665)))
            {
                // Runs after every attribute, not only the transform, so aioz is recomputed on
                // each call. If parsing throws, the error is logged as above.
                Dictionary<int, LabeledVector> operations = _transformParser.ParseTransformOperations(element.Properties[StringTable.GetString(1522931532)]);
                float scale = 1f;
                // Walks keys from Count-1 down to 0, assuming they are contiguous. Each matching
                // operation contributes the smaller of its first two values, and these are
                // multiplied. Operations (2, 3) then (4, 0.5) give 0.5 × 2 = 1.
                for (int i = operations.Count - 1; i >= 0; i--)
                {
                    LabeledVector operation = operations[i];
                    string operationName = operation.Label;
                    float[] operationValues = operation.dhaf;
                    if (operationName == StringTable.GetString(1522689665))
                    {
                        float minScale = operationValues[0];
                        if (operationValues[1] < minScale)
                        {
                            minScale = operationValues[1];
                        }
                        if (scale == 1f)
                        {
                            scale = minScale;
                        }
                        else
                        {
                            scale *= minScale;
                        }
                    }
                }
                styleData.aioz = scale;
            }
        }
        catch (Exception ex)
        {
            ErrorLogger2.tlh(ex);
        }
    }

    /// <summary>
    /// Case-sensitive: "butt" gives 0, "round" 1 and "square" 2. Any other text, such as "Round",
    /// also gives 0.
    /// </summary>
    internal int ParseLineCap(string val)
    {
        if (val == "butt")
        {
            return 0;
        }
        else if (val == "round")
        {
            return 1;
        }
        else if (val == "square")
        {
            return 2;
        }
        else
            return 0;
    }

    /// <summary>
    /// Case-sensitive: "miter" gives 0, "round" 1 and "bevel" 2. Unknown text falls back to 0, the
    /// miter code.
    /// </summary>
    internal int ParseLineJoin(string val)
    {
        if (val == "miter")
        {
            return 0;
        }
        else if (val == "round")
        {
            return 1;
        }
        else if (val == "bevel")
        {
            return 2;
        }
        else
            return 0;
    }

    /// <summary>
    /// A percentage is clamped to 0–255. For example, "50%" gives Math.Round(127.5) = 128 under the
    /// default to-even rounding. A plain number is parsed as an integer and is not clamped; values
    /// above 255 make Color.FromArgb throw inside ParseColor, which logs the error.
    /// </summary>
    private static int GetRGBValue(string colorVal)
    {
        if (colorVal.Contains("%"))
        {
            int percIndex = colorVal.IndexOf('%');
            float percentValue = Convert.ToSingle(colorVal.Substring(0, percIndex), CultureInfo.InvariantCulture);
            if (percentValue <= 0)
                return 0;
            else if (percentValue >= 100)
                return 255;
            else
                return (int)Math.Round((double)(255 * percentValue / 100));
        }
        else
            return Convert.ToInt32(colorVal);
    }

    /// <summary>
    /// Returns Color.Transparent for "none", and for any value whose parsing throws, after logging
    /// the error. Prefix checks use the lower-cased copy.
    /// </summary>
    internal Color ParseColor(string value)
    {
        string color;
        Color cl = Color.Transparent;

        color = value.ToLower();
        if (color == "none")
            return cl;

        try
        {
            // rgb() is always opaque. Each component may be a plain number or a percentage.
            if (color.StartsWith("rgb("))
            {
                value = value.Replace("rgb(", string.Empty);
                if (color.EndsWith(")"))
                {
                    value = value.Replace(")", string.Empty);
                }
                string[] values = value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                cl = Color.FromArgb(255, GetRGBValue(values[0]), GetRGBValue(values[1]), GetRGBValue(values[2]));
            }
            else if (color.StartsWith("rgba("))
            {
                value = value.Replace("rgba(", string.Empty);
                if (color.EndsWith(")"))
                {
                    value = value.Replace(")", string.Empty);
                }
                string[] colorsnAlpha = value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // The rgba alpha is a 0–1 fraction scaled and truncated, so 0.5 gives (int)127.5 =
                // 127.
                cl = Color.FromArgb((int)(Convert.ToSingle(colorsnAlpha[3], CultureInfo.InvariantCulture) * 255), GetRGBValue(colorsnAlpha[0]), GetRGBValue(colorsnAlpha[1]), GetRGBValue(colorsnAlpha[2]));
            }
            else if (color.StartsWith("#") && value.Length == 7)
            {
                int[] colorsnVal = new int[3];

                for (int i = 0; i < colorsnVal.Length; i++)
                {
                    colorsnVal[i] = int.Parse(value.Substring((i * 2) + 1, 2), NumberStyles.AllowHexSpecifier);
                }

                cl = Color.FromArgb(255, colorsnVal[0], colorsnVal[1], colorsnVal[2]);
            }
            else if (color.StartsWith("#") && value.Length == 4)
            {
                int[] colorsnVal = new int[3];

                for (int i = 0; i < colorsnVal.Length; i++)
                {
                    colorsnVal[i] = int.Parse(value.Substring(i + 1, 1), NumberStyles.AllowHexSpecifier);
                }

                cl = Color.FromArgb(255, colorsnVal[0] * 17, colorsnVal[1] * 17, colorsnVal[2] * 17);
            }
            else
            {
                // Anything else is treated as a colour name after the redirect replacements. An
                // unknown name gives a colour whose ARGB components are all 0.
                cl = Color.FromName(GetColorCorrectedName(value));
            }
        }
        catch (Exception ex)
        {
            ErrorLogger2.tlh(ex);
        }

        // The result carries only ARGB values, without a known-colour name.
        return Color.FromArgb(cl.A, cl.R, cl.G, cl.B);
    }

    /// <summary>
    /// Splits on spaces and commas, and lengths are parsed with no axis and no element. A single
    /// string-table keyword gives an empty array, which RenderShape ignores because it needs more
    /// than one entry.
    /// </summary>
    internal float[] ParseDashArray(string value, GarmenixPath path, SizeF viewBoxSizes)
    {
        string[] dashesArray = value.Split(new string[] { " ", "," }, StringSplitOptions.RemoveEmptyEntries);
        if (dashesArray.Length == 1 && dashesArray[0] == StringTable.GetString(1522930163))
        {
            return new float[] { };
        }
        float[] converted = new float[dashesArray.Length];
        for (int i = 0; i < dashesArray.Length; i++)
        {
            converted[i] = _unitConverter.ParseLength(dashesArray[i], "", null);
        }
        return converted;
    }

    /// <summary>
    /// A value accepted by IsFunctionReference selects a defined element by id. An unknown id, or
    /// an element that is not a linear gradient, radial gradient or pattern, leaves the path
    /// unchanged. Any other value is parsed as a plain colour.
    /// </summary>
    internal void RenderReference(GarmenixPath path, ConfigNode element, string value, SizeF viewBoxSize, GarmenixCanvas g, IRenderer2 renderer)
    {
        PathConverter4 pathConverter = _pathConverter;
        if (pathConverter.IsFunctionReference(value))
        {
            string referenceId = PathConverter4.ExtractReferenceId(value);
            Dictionary<string, ConfigNode> definedElements = _definedElements;
            ConfigNode featureElement;
            if (!definedElements.TryGetValue(referenceId, out featureElement))
            {
                return;
            }

            Dictionary<string, string> featureAttributes = featureElement.Properties;
            string attributeValue;
            // Coordinates are treated as relative to the bounding box unless a string-table units
            // attribute is present with one specific string-table value.
            bool useBoundingBox = !featureAttributes.TryGetValue(StringTable.GetString(1522562768), out attributeValue) || attributeValue != StringTable.GetString(1522562764);

            if (featureElement.GetName() == "lineargradient")
            {
                // Stops from an href-linked gradient are merged first. This adds children to
                // featureElement itself, so they stay for later renders.
                AddReferencedChildren(featureElement, "stop");
                ColorStop[] stops = GradientStopHelper.BuildStops(GetGradientStops(featureElement), false);
                // With no stops, no brush is set here.
                if (stops.Length == 0)
                {
                    return;
                }

                RectangleF bounds = pathConverter.GetPathBounds(path);
                PointF startPoint;
                PointF endPoint;

                // All four coordinates are needed. Otherwise the gradient runs along the top edge
                // of the path bounds: bounds at (10, 20) with width 100 give (10, 20) to (110,
                // 20).
                if (featureAttributes.ContainsKey("x1") && featureAttributes.ContainsKey("x2") && featureAttributes.ContainsKey("y1") && featureAttributes.ContainsKey("y2"))
                {
                    float x1 = _unitConverter.ParseLength(featureAttributes["x1"].ToString(), "x", featureElement, bounds, useBoundingBox);
                    float y1 = _unitConverter.ParseLength(featureAttributes["y1"].ToString(), "y", featureElement, bounds, useBoundingBox);
                    float x2 = _unitConverter.ParseLength(featureAttributes["x2"].ToString(), "x", featureElement, bounds, useBoundingBox);
                    float y2 = _unitConverter.ParseLength(featureAttributes["y2"].ToString(), "y", featureElement, bounds, useBoundingBox);
                    startPoint = new PointF(x1, y1);
                    endPoint = new PointF(x2, y2);
                }
                else
                {
                    startPoint = new PointF(bounds.Left, bounds.Top);
                    endPoint = new PointF(bounds.Right, bounds.Top);
                }

                // A degenerate gradient rectangle gets a minimal extent
                RectangleF gradientRectangle = RectangleF.FromLTRB(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
                // A horizontal gradient from (0, 5) to (100, 5) gives height 0, which becomes
                // 0.01.
                if (gradientRectangle.Height.Equals(0f))
                {
                    gradientRectangle.Height += 0.01f;
                }
                if (gradientRectangle.Width.Equals(0f))
                {
                    gradientRectangle.Width += 0.01f;
                }

                // The first and last stop colours seed the brush. bewo then receives the full stop
                // array, and TileFlipX mirrors the gradient beyond its ends.
                LinearGradientBrush2 brush = new LinearGradientBrush2(startPoint, endPoint, stops[0].GetColor(), stops[stops.Length - 1].GetColor());
                brush.SetRectangle(gradientRectangle);
                brush.bewo(stops);
                brush.SetWrapMode(WrapMode.TileFlipX);

                if (featureAttributes.ContainsKey("gradientTransform"))
                {
                    brush.SetTransform(MatrixConverter.FromMatrix(_transformParser.BuildMatrix(featureAttributes["gradientTransform"].ToString())));
                }

                path.ayjh(brush);
                return;
            }

            if (featureElement.GetName() == "radialgradient")
            {
                AddReferencedChildren(featureElement, "stop");
                RectangleF bounds = pathConverter.GetPathBounds(path);
                UnitConverter unitConverter = _unitConverter;

                // The centre defaults to the middle of the bounds, and the radius defaults to the
                // same 50% value used for the x offset. cx, cy and r override these and are parsed
                // against the shape element.
                float centerX = bounds.X + UnitConverter.PercentOf(bounds, 50f, false);
                if (AttributeFormatter.TryGetString(featureAttributes, "cx", out attributeValue))
                {
                    centerX = unitConverter.ParseLength(attributeValue, "x", element, bounds, useBoundingBox);
                }

                float centerY = bounds.Y + UnitConverter.PercentOf(bounds, 50f, true);
                if (featureAttributes.ContainsKey("cy"))
                {
                    centerY = unitConverter.ParseLength(featureAttributes["cy"].ToString(), "y", element, bounds, useBoundingBox);
                }

                // The focal point defaults to (0, 0), not to the centre, when fx or fy is missing.
                float centerXFocalPoint = 0f;
                if (featureAttributes.ContainsKey("fx"))
                {
                    centerXFocalPoint = unitConverter.ParseLength(featureAttributes["fx"].ToString(), "x", element, bounds, useBoundingBox);
                }

                float centerYFocalPoint = 0f;
                if (featureAttributes.ContainsKey("fy"))
                {
                    centerYFocalPoint = unitConverter.ParseLength(featureAttributes["fy"].ToString(), "y", element, bounds, useBoundingBox);
                }

                float rad = UnitConverter.PercentOf(bounds, 50f, false);
                if (featureAttributes.ContainsKey("r"))
                {
                    rad = unitConverter.ParseLength(featureAttributes["r"].ToString(), StringTable.GetString(1522910419), element, bounds.Size, useBoundingBox);
                }

                GarmenixPath subPath = null;
                // When the shape has a mask with a known id, the mask's path becomes the gradient
                // outline in place of the circle.
                if (element.Properties.ContainsKey("mask"))
                {
                    string maskId = PathConverter4.ExtractReferenceId(element.Properties["mask"].ToString());
                    ConfigNode maskElement;
                    if (definedElements.TryGetValue(maskId, out maskElement))
                    {
                        subPath = BuildReferencedPath(maskElement, viewBoxSize);
                    }
                }

                Transform2D gradientTransform = null;
                if (featureAttributes.ContainsKey("gradientTransform"))
                {
                    float[] elements = _transformParser.BuildMatrix(featureAttributes["gradientTransform"].ToString()).Elements;
                    gradientTransform = new Transform2D(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                }

                // Without a mask path the gradient fills the circle around its centre
                if (subPath == null)
                {
                    GarmenixPathFigure figure = new GarmenixPathFigure();
                    figure.AddGeometry(new EllipticalArc(new RectangleF(centerX - rad, centerY - rad, rad * 2f, rad * 2f)));
                    figure.SetClosed(true);
                    subPath = new GarmenixPath();
                    subPath.AddChild(figure);
                }

                List<ColorStyle> gradientStops = GetGradientStops(featureElement);
                path.ayjh(CreateRadialBrush(centerX, centerY, centerXFocalPoint, centerYFocalPoint, GradientStopHelper.BuildStops(gradientStops, true), subPath, gradientTransform));
                return;
            }

            // Each pattern child is wrapped alone at key 0 in a fresh node and rendered into a
            // canvas offset by the pattern's layout values. The canvas is added as a child of the
            // path, not set as its brush.
            if (featureElement.GetName() == "pattern" && definedElements.ContainsKey(referenceId))
            {
                GarmenixCanvas patternCanvas = new GarmenixCanvas();
                float offsetX = featureElement.Layout.dqdg;
                float offsetY = featureElement.Layout.dqdh;
                patternCanvas.akwv(new Transform2D(1f, 0f, 0f, 1f, offsetX, offsetY));

                foreach (KeyValuePair<int, ConfigNode> child in featureElement.GetChildren())
                {
                    ConfigNode wrapper = new ConfigNode();
                    wrapper.GetChildren().Add(0, child.Value);
                    renderer.RenderNodes(wrapper, patternCanvas, default(Size), ref viewBoxSize, true);
                }

                path.AddChild(patternCanvas);
                return;
            }
        }
        else
        {
            // A plain colour becomes a solid brush. A colour that fails to parse gives the
            // transparent colour from ParseColor.
            path.ayjh(new SolidBrushHolder(ColorConversions.FromColor(ParseColor(value))));
        }
    }

    /// <summary>
    /// transform is null when the gradient has no gradientTransform.
    /// </summary>
    private static PathGradientBrush2 CreateRadialBrush(float centerX, float centerY, float focalX, float focalY, ColorStop[] stops, GarmenixPath gradientPath, Transform2D transform)
    {
        PointF centerPoint = new PointF(centerX, centerY);
        PathGradientBrush2 brush = new PathGradientBrush2(gradientPath, centerPoint) { dqta = new PointF(focalX, focalY) };
        brush.bewo(stops);
        brush.SetWrapMode(WrapMode.Clamp);
        brush.SetTransform(transform);
        return brush;
    }

    /// <summary>
    /// Reads direct children named "stop" by key from 0 to Count-1. Three string-table attributes
    /// fill Thickness, Tint and Alpha. A stop missing an attribute keeps that property at the value
    /// ColorStyle(null) gives it.
    /// </summary>
    private List<ColorStyle> GetGradientStops(ConfigNode gradient)
    {
        List<ColorStyle> stops = new List<ColorStyle>();
        Dictionary<int, ConfigNode> children = gradient.GetChildren();

        for (int i = 0; i < children.Count; i++)
        {
            ConfigNode childNode = children[i];
            if (childNode.GetName() == "stop")
            {
                ColorStyle stop = new ColorStyle(null);
                Dictionary<string, string> stopAttributes = childNode.Properties;
                string attributeValue;

                if (AttributeFormatter.TryGetString(stopAttributes, StringTable.GetString(1522900338), out attributeValue))
                {
                    if (attributeValue.Contains("%"))
                    {
                        // A percentage is divided by 100, so "25%" becomes 0.25. A plain "0.25" is
                        // used as is.
                        stop.Thickness = (float)Convert.ToDecimal(attributeValue.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100f;
                    }
                    else
                    {
                        stop.Thickness = (float)Convert.ToDecimal(attributeValue, CultureInfo.InvariantCulture);
                    }
                }
                if (AttributeFormatter.TryGetString(stopAttributes, StringTable.GetString(1522561352), out attributeValue))
                {
                    stop.Tint = ParseColor(attributeValue);
                }
                if (AttributeFormatter.TryGetString(stopAttributes, StringTable.GetString(1522561339), out attributeValue))
                {
                    // NumberStyles.Float accepts exponents, so "5e-1" parses as 0.5.
                    stop.Alpha = (float)decimal.Parse(attributeValue, NumberStyles.Float, CultureInfo.InvariantCulture);
                }

                stops.Add(stop);
            }
        }

        return stops;
    }

    /// <summary>
    /// Copies matching children of the referenced element onto this one. This changes the element,
    /// but a child already present is not added again.
    /// </summary>
    private void AddReferencedChildren(ConfigNode element, string childName)
    {
        Dictionary<int, ConfigNode> children = element.GetChildren();
        Dictionary<string, string> attributes = element.Properties;
        string href = string.Empty;
        bool hasReference;

        if (attributes == null)
        {
            hasReference = false;
        }
        else
        {
            // The link is read only when the element has a property map. Without one, or with an
            // unknown id, nothing changes.
            hasReference = AttributeFormatter.TryGetString(attributes, StringTable.GetString(1522718211), out href);
        }

        if (hasReference)
        {
            string referenceId = PathConverter4.ExtractReferenceId(href);
            ConfigNode referencedElement;
            if (_definedElements.TryGetValue(referenceId, out referencedElement))
            {
                Dictionary<int, ConfigNode> referencedChildren = referencedElement.GetChildren();
                for (int i = 0; i < referencedChildren.Count; i++)
                {
                    ConfigNode childNode = referencedChildren[i];
                    // A child already present is skipped. New children are keyed by the current
                    // Count, which keeps keys contiguous when the existing keys run from 0 to
                    // Count-1, the order GetGradientStops reads.
                    if (childNode.GetName() == childName && !children.ContainsValue(childNode))
                    {
                        children.Add(children.Count, childNode);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a path for the first child, in dictionary order, whose name matches either of two
    /// string-table names. A child of the second kind that has the link attribute is swapped for
    /// its target when the id is known. Returns null when no child matches.
    /// </summary>
    private GarmenixPath BuildReferencedPath(ConfigNode element, SizeF viewBoxSize)
    {
        foreach (KeyValuePair<int, ConfigNode> entry in element.GetChildren())
        {
            ConfigNode childNode = entry.Value;
            if (childNode != null)
            {
                if (childNode.GetName() == StringTable.GetString(1522563048) || childNode.GetName() == StringTable.GetString(1522561300))
                {
                    if (childNode.GetName() == StringTable.GetString(1522561300) && childNode.Properties.ContainsKey(StringTable.GetString(1522718211)))
                    {
                        string referenceId = PathConverter4.ExtractReferenceId(childNode.Properties[StringTable.GetString(1522718211)].ToString());
                        ConfigNode referencedElement;
                        if (_definedElements.TryGetValue(referenceId, out referencedElement))
                        {
                            childNode = referencedElement;
                        }
                    }

                    return _pathConverter.BuildPath(childNode, viewBoxSize);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Adds the single name replacement that GetColorCorrectedName applies.
    /// </summary>
    private void FillRedirectMap()
    {
        _colorRedirectMap.Add(StringTable.GetString(1522933916), StringTable.GetString(1522933941));
    }

    /// <summary>
    /// Lower-cases the name and replaces every redirect key as a substring, so a key inside a
    /// longer name is replaced too.
    /// </summary>
    private string GetColorCorrectedName(string value)
    {
        value = value.ToLower();
        foreach (KeyValuePair<string, string> redirect in _colorRedirectMap)
        {
            value = value.Replace(redirect.Key, redirect.Value);
        }
        return value;
    }

    /// <summary>
    /// Acts only when a pen exists and a string-table attribute has one specific value. The pen
    /// then gets the inverse of the path transform. If the path has none, it gets the inverse of a
    /// scale taken from matrix entries 0 and 3 of the element's or the parent's transform, so a
    /// scale of (2, 4) gives (0.5, 0.25). Only the direct parent is checked.
    /// </summary>
    private void PrepareStrokeTransformMatrix(ConfigNode element, GarmenixPath path)
    {
        Dictionary<string, string> attributes = element.Properties;
        PenStyle2 pen = path.ayje();
        string attributeValue;

        if (pen != null && attributes.TryGetValue(StringTable.GetString(1522561310), out attributeValue) && attributeValue == StringTable.GetString(1522561290))
        {
            Transform2D transform = path.akwu();
            if (transform == null)
            {
                transform = new Transform2D();
                bool hasTransform;

                // The transform is taken from the element or else from its parent
                if (!attributes.TryGetValue(StringTable.GetString(1522931532), out attributeValue))
                {
                    ConfigNode parent = element.GetParent();
                    if (parent == null)
                    {
                        hasTransform = false;
                    }
                    else
                    {
                        hasTransform = parent.Properties.TryGetValue(StringTable.GetString(1522931532), out attributeValue);
                    }
                }
                else
                {
                    hasTransform = true;
                }

                if (hasTransform)
                {
                    float[] elements = _transformParser.BuildMatrix(attributeValue).Elements;
                    transform.Scale(elements[0], elements[3]);
                }
            }

            pen.SetTransform(transform.Inverse());
        }
    }
}
