/*
 * Turns CAD text into drawable geometry. It resolves a font from a drawing's text style and its
 * extended data, cleans the string, and lays it out glyph by glyph. Bezier outlines are flattened
 * into point lists and mapped through the renderer and text transforms. The result is a ShapeGroup
 * of paths, a native text object, or both, with an optional contour attachment. GetTextPolylines
 * makes a plain list of polylines by the same flattening. The small LU solver at the end inverts
 * the 3×3 system that ComputeAffineTransform uses to fit a 2D transform for native text objects.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Stateless helper: every member is static, and the only data shared between calls is what the
/// renderer, its options and the drawing's style table supply.
/// </summary>
internal sealed class TextGeometryHelper : TextLayoutHelper
{
    /// <summary>
    /// Falls back in three stages. A found style gives its font file name, or its big-font file
    /// name when useBigFont is set and one exists. The style's application extended data can then
    /// override that name. A missing style yields styleName itself, and a null styleName yields
    /// defaultFont. The bold and italic outputs stay false unless the extended data carries a flags
    /// entry.
    /// </summary>
    internal static string ResolveFontName(EldeTix eldeTix, string styleName, string defaultFont, bool useBigFont, out bool bold, out bool italic)
    {
        CadStyleTableObject cadStyleTableObject = default;
        string text = default;
        bold = false;
        italic = false;
        try
        {
            if (styleName != null)
            {
                // FindStyle itself falls back to the standard style, so null here means the table
                // is empty or has no standard style.
                var foundStyle = FindStyle(eldeTix, styleName, null);
                cadStyleTableObject = foundStyle;
                if (cadStyleTableObject != null)
                {
                    // Only the file name without its folder or extension is kept, so a primary
                    // font of "fonts/arial.ttf" becomes "arial".
                    text = Path.GetFileNameWithoutExtension(cadStyleTableObject.PrimaryFontName);
                    if (useBigFont && !string.IsNullOrEmpty(cadStyleTableObject.BigFontName))
                    {
                        text = Path.GetFileNameWithoutExtension(cadStyleTableObject.BigFontName);
                    }
                    var CadXdata = cadStyleTableObject.XdataContainer.GetAcadData();
                    if (CadXdata != null && CadXdata.DataList.Count > 0)
                    {
                        for (int j2 = 0; j2 < CadXdata.DataList.Count; j2++)
                        {
                            // The scan stops at the first code-1000 string that differs from the
                            // resource string. Entries before it are ignored, and later entries
                            // are never examined.
                            if (CadXdata.DataList[j2].Code == 1000 && CadXdata.DataList[j2].GetStringValue() != ResourceStrings2.GetString(-923310600))
                            {
                                // A code-1071 integer placed right after the name holds style
                                // flags. The bounds check keeps j2 + 1 inside the list when the
                                // name is the last entry.
                                if (j2 != CadXdata.DataList.Count - 1 && CadXdata.DataList[j2 + 1].Code == 1071)
                                {
                                    int num = CadXdata.DataList[j2 + 1].GetIntValue();
                                    // Bit 0x1000000 marks italic and bit 0x2000000 marks bold. For
                                    // example, a value of 0x3000000 sets both, and 0x2000000 sets
                                    // only bold.
                                    italic = (num & 0x1000000) == 0x1000000;
                                    bold = (num & 0x2000000) == 0x2000000;
                                }
                                string stringValue = CadXdata.DataList[j2].GetStringValue();
                                // An empty extended-data name does not override the font chosen
                                // from the style's font file fields.
                                if (!string.IsNullOrEmpty(stringValue))
                                {
                                    return stringValue;
                                }
                                return text;
                            }
                        }
                    }
                }
                else
                {
                    text = styleName;
                }
            }
            else
            {
                text = defaultFont;
            }
        }
        catch (Exception)
        {
            // Any failure while reading the style or its extended data falls back to the raw style
            // name, or to the default font when no style name was given. The bold and italic
            // values set before the failure are kept.
            text = ((styleName != null) ? styleName : defaultFont);
        }
        return text;
    }

    /// <summary>
    /// Uses the same selection rule as ResolveFontName: the first code-1000 entry not equal to the
    /// resource string. Returns its value, or an empty string when that value is empty, the data is
    /// null, or no entry qualifies.
    /// </summary>
    internal static string GetFirstXdataString(CadXdata xdata)
    {
        string text = string.Empty;
        if (xdata != null && xdata.DataList.Count > 0)
        {
            for (int i = 0; i < xdata.DataList.Count; i++)
            {
                if (xdata.DataList[i].Code == 1000 && xdata.DataList[i].GetStringValue() != ResourceStrings2.GetString(-923310600))
                {
                    string stringValue = xdata.DataList[i].GetStringValue();
                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        return stringValue;
                    }
                    return text;
                }
            }
        }
        return text;
    }

    /// <summary>
    /// Looks a style up by name or by object handle, whichever matches first in table order. A null
    /// font or handle disables that test. Returns null when there is no drawing or the table is
    /// empty.
    /// </summary>
    internal static CadStyleTableObject FindStyle(EldeTix eldeTixCore, string font, string handle)
    {
        // v only carries the current loop item; it is not used after the first loop.
        var v = default(CadStyleTableObject);
        if (eldeTixCore == null || eldeTixCore.Styles == null || eldeTixCore.Styles.Count == 0)
        {
            return null;
        }
        var result = null as CadStyleTableObject;
        foreach (CadStyleTableObject style in eldeTixCore.Styles)
        {
            v = style;
            if (font != null && v.StyleName == font)
            {
                result = v;
                break;
            }
            if (handle != null && v.ObjectHandle == handle)
            {
                result = v;
                break;
            }
        }
        if (result != null)
        {
            return result;
        }
        // When nothing matches, the standard style is used. It is matched either exactly or in
        // upper case, so a table that stores the name in upper case is still found.
        foreach (CadStyleTableObject style2 in eldeTixCore.Styles)
        {
            if (style2.StyleName == CadCommon.STANDARD_STYLE || style2.StyleName == CadCommon.STANDARD_STYLE.ToUpper())
            {
                result = style2;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Shortest entry point: it resolves the font from the style name and draws without underline
    /// and into a fresh ShapeGroup.
    /// </summary>
    public static ShapeGroup BuildTextGeometry(CadPageRenderer renderer, TransformEntry pen, string styleName, string text, double height, Matrix4 textTransform, bool appendLast)
    {
        TextLayout5 font = ResolveTextFormat(renderer, styleName, text);
        return BuildTextGeometry(renderer, pen, font, text, height, textTransform, false, appendLast, null);
    }

    /// <summary>
    /// Resolves the font from the style name, then collects the transformed outline points without
    /// keeping the drawn geometry.
    /// </summary>
    public static List<Vector3D2> GetTextPoints(CadPageRenderer renderer, string styleName, string text, double height, bool appendLast, Matrix4 textTransform)
    {
        TextLayout5 font = ResolveTextFormat(renderer, styleName, text);
        return GetTextPoints(renderer, font, text, height, textTransform, false, appendLast, null);
    }

    /// <summary>
    /// An empty string returns a new empty list without touching the renderer. Otherwise the
    /// renderer's text quality decides how many points each Bezier segment is sampled into.
    /// </summary>
    public static List<Vector3D2> GetTextPoints(CadPageRenderer renderer, TextLayout5 font, string text, double height, Matrix4 textTransform, bool underline, bool appendLast, ShapeGroup textAsLinesSettings)
    {
        if (text.Length == 0)
        {
            return new List<Vector3D2>();
        }
        int resolution = 2;
        // With no rasterization options the text quality counts as Low. Any quality value not
        // listed below keeps the default of 2 samples.
        switch ((renderer.GetRasterizationOptions() == null) ? RasterizationQualityValue.Low : renderer.GetRasterizationOptions().Quality.Text)
        {
            case RasterizationQualityValue.Low:
                resolution = 2;
                break;
            case RasterizationQualityValue.Medium:
                resolution = 4;
                break;
            case RasterizationQualityValue.High:
                resolution = 6;
                break;
        }
        // The black zero-width pen is only a placeholder: only the out list of points is returned,
        // and the built ShapeGroup is discarded.
        BuildTextGeometry(renderer, new TransformEntry(ArgbColor3.Black, 0f), font, text, height, textTransform, underline, resolution, appendLast, out List<Vector3D2> pointsFromMtextCell, textAsLinesSettings);
        return pointsFromMtextCell;
    }

    /// <summary>
    /// Fixed resolution 2 samples each Bezier segment only at t = 0 and t = 1, so curves are
    /// approximated by their end points.
    /// </summary>
    public static List<Vector3D2[]> GetTextOutlinePaths(CadPageRenderer renderer, TextLayout5 font, string text, double height, Matrix4 textTransform, bool underline)
    {
        if (text.Length == 0)
        {
            return new List<Vector3D2[]>();
        }
        GetTextPolylines(renderer, new TransformEntry(ArgbColor3.Black, 0f), font, text, height, textTransform, underline, 2, out List<Vector3D2[]> dxfPointListLines);
        return dxfPointListLines;
    }

    /// <summary>
    /// Returns null for a null or empty string, unlike GetTextPoints, which returns an empty list.
    /// The quality-to-resolution mapping matches GetTextPoints: Low gives 2 samples, Medium 4, High
    /// 6.
    /// </summary>
    public static ShapeGroup BuildTextGeometry(CadPageRenderer renderer, TransformEntry pen, TextLayout5 font, string text, double height, Matrix4 textTransform, bool underline, bool appendLast, ShapeGroup textAsLinesSettings)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        int resolution = 2;
        switch ((renderer.GetRasterizationOptions() == null) ? RasterizationQualityValue.Low : renderer.GetRasterizationOptions().Quality.Text)
        {
            case RasterizationQualityValue.Low:
                resolution = 2;
                break;
            case RasterizationQualityValue.Medium:
                resolution = 4;
                break;
            case RasterizationQualityValue.High:
                resolution = 6;
                break;
        }
        return BuildTextGeometry(renderer, pen, font, text, height, textTransform, underline, resolution, appendLast, out List<Vector3D2> _, textAsLinesSettings);
    }

    /// <summary>
    /// True only for the first render backend with options that opt out of outline text. An options
    /// object that turns off TextAsShapes wins at once. Otherwise the decision rests on a
    /// TextAsLines flag that is false. Options implementing neither interface give false.
    /// </summary>
    private static bool ShouldRenderAsText(CadPageRenderer renderer)
    {
        if (renderer.GetOptions2() == null || renderer.renderBackend != 0)
        {
            return false;
        }
        if (renderer.GetOptions2() is ITextAsShapesOptions && !((ITextAsShapesOptions)renderer.GetOptions2()).TextAsShapes)
        {
            return true;
        }
        if (!(renderer.GetOptions2() is ITextAsLinesOptions) || ((ITextAsLinesOptions)renderer.GetOptions2()).TextAsLines)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Main builder. It prepares the string, sets the fill, the pen and an optional PDF text
    /// object, then takes outline point lists from the renderer's cache or lays them out run by
    /// run. Each point list becomes a path. Finally it may swap the paths for a native text object
    /// and attach contours. pointsFromMtextCell gets every transformed point. textAsLinesSettings
    /// is reused as the result when given.
    /// </summary>
    public static ShapeGroup BuildTextGeometry(CadPageRenderer renderer, TransformEntry pen, TextLayout5 font, string text, double height, Matrix4 textTransform, bool underline, int resolution, bool appendLast, out List<Vector3D2> pointsFromMtextCell, ShapeGroup textAsLinesSettings)
    {
        bool renderAsText = ShouldRenderAsText(renderer);
        string text2 = PrepareTextValue(renderer, text);
        // A string containing Hebrew is reversed character by character before layout. For
        // example, "abc" becomes "cba", so glyphs are placed in reversed order.
        if (TextHelpers2.ContainsHebrew(text2))
        {
            List<char> reversed = new List<char>(text2);
            reversed.Reverse();
            text2 = new string(reversed.ToArray());
        }
        pointsFromMtextCell = new List<Vector3D2>();
        // rotation combines the CAD renderer's current transform with the text's own transform.
        // Other renderer types use a default-constructed Matrix4 in place of the renderer
        // transform.
        Matrix4 rotation = ((renderer is CadRenderer) ? ((CadRenderer)renderer).GetTransform() : new Matrix4()) * textTransform;
        if (textAsLinesSettings == null)
        {
            textAsLinesSettings = new ShapeGroup();
        }
        TextLayout5 fallbackFont = null;
        string defaultFont = (renderer is CadRenderer) ? ((CadRenderer)renderer).GetEldeTix().DefaultFont : null;
        if (defaultFont != null)
        {
            // The fallback font keeps the main font's bold, italic and underline settings but uses
            // the drawing's default font name. SplitRuns receives it for text runs.
            fallbackFont = DeriveFontFormat(font, defaultFont, text);
        }
        textAsLinesSettings.SetFill(HatchFactory.CreateHatchPattern(ResourceStrings2.GetString(-923319220), 0.0, pen.GetOwner(), renderer.GetBackgroundColor(), false));
        // Object precision defaults to High when there are no rasterization options, while text
        // quality earlier defaulted to Low.
        RasterizationQualityValue precision = (renderer.GetRasterizationOptions() == null) ? RasterizationQualityValue.High : renderer.GetRasterizationOptions().Quality.ObjectsPrecision;
        bool textThicknessNormalization = renderer.GetRasterizationOptions() != null && renderer.GetRasterizationOptions().Quality.TextThicknessNormalization;
        // A zero pen scale is replaced by a tiny 1e-6 width with mitre joins. Any other scale
        // keeps its width and uses round joins.
        bool flag = pen.GetScale() == 0f;
        float num = flag ? 1E-06f : pen.GetScale();
        // True only when thickness normalisation is off and the pen scale is non-zero. It is
        // passed on to every path built below.
        bool isCounterNormalizationOnly = !(textThicknessNormalization | flag);
        // With thickness normalisation on, no pen is set, so the paths carry only the fill.
        textAsLinesSettings.SetPen(textThicknessNormalization ? null : new PenSettings(pen.GetOwner(), num, flag ? LineJoinStyle.Miter : LineJoinStyle.Round));
        float num2 = FontScaling.ScaleFontSize(font, height, appendLast);
        // For PDF output on the first backend, a native text object is added ahead of the outline
        // paths.
        if (renderer.renderBackend == 0 && renderer.GetOptions2() != null && renderer.GetOptions2().TargetFormat == FileFormat.Pdf)
        {
            textAsLinesSettings.AddChild(new RasterizedImage(BuildTextObject(renderer, new TextFont2(num2, FontStyle3.Regular, font), text2, rotation, precision), EntityFlags3.TextObject, rotation, precision));
        }
        bool aggregatedWidth = false;
        double num3 = 1.0;
        if (renderer.GetType() == typeof(CadRenderer))
        {
            // The skipped flag is saved, cleared while the transform is read, and then restored,
            // so the renderer's state is the same afterwards.
            bool skipped = ((CadRenderer)renderer).IsSkipped();
            ((CadRenderer)renderer).SetSkipped(false);
            // num3 is the length of the transform's second column, that is, its scale along Y. A
            // rotation of any angle with uniform scale 2 gives num3 = 2.
            num3 = Math.Sqrt(Math.Pow(((CadRenderer)renderer).GetTransform().GetElements()[1, 1], 2.0) + Math.Pow(((CadRenderer)renderer).GetTransform().GetElements()[2, 1], 2.0) + Math.Pow(((CadRenderer)renderer).GetTransform().GetElements()[0, 1], 2.0));
            ((CadRenderer)renderer).SetSkipped(skipped);
        }
        // Very small text on screen switches to coarse mode. For example, size 0.5 × zoom 0.1 ×
        // scale 1 = 0.05, which is below 0.07, so aggregatedWidth is true. A zoom of 0 counts as
        // 1. In coarse mode curves keep only their end points and near points merge within 0.1.
        if ((double)num2 * ((renderer.GetZoom() == 0.0) ? 1.0 : renderer.GetZoom()) * num3 < 7E-2)
        {
            aggregatedWidth = true;
        }
        bool flag2 = false;
        // When the target group is a PathContext, blending follows the coarse-mode flag. flag2
        // also makes points go through AddTransformedPoint, which keeps Z and never merges points.
        PathContext pathContext = textAsLinesSettings as PathContext;
        if (pathContext != null)
        {
            pathContext.SetBlending(aggregatedWidth);
            flag2 = true;
        }
        // The cache key mixes text, font name, style options, height and the three flags,
        // multiplying by 10 at each step. The arithmetic runs in int and is widened to long only
        // at the end, so large hash codes wrap as usual for unchecked int arithmetic.
        long hashCodeParam = (((((text2.GetHashCode() * 10 + font.GetPrimaryName().GetHashCode()) * 10 + font.GetOptions().GetHashCode()) * 10 + height.GetHashCode()) * 10 + (appendLast ? 1 : 0)) * 10 + (underline ? 1 : 0)) * 10 + (aggregatedWidth ? 1 : 0);
        List<List<Vector3D2>> list = null;
        if (renderer.GetBounds() != null)
        {
            // On a cache hit the stored point lists are used as they are, and the layout loop
            // below is skipped.
            list = renderer.GetBounds().GetCachedPolylines(hashCodeParam, renderer.IsThreeDimensional(), aggregatedWidth, rotation, num2, flag2);
            if (list != null)
            {
                foreach (List<Vector3D2> item in list)
                {
                    pointsFromMtextCell.AddRange(item);
                    textAsLinesSettings.AddChild(PathGeometry3.FromPointsAndClosed(item.ToArray(), isCounterNormalizationOnly));
                }
            }
        }
        // In 3D or planar-extrusion mode points keep their Z and are mapped by textTransform
        // alone. Otherwise they use the combined rotation, and their Y is negated.
        bool flag3 = renderer.IsThreeDimensional() || (renderer is CadRenderer && ((CadRenderer)renderer).extrusionMode == ExtrusionMode.Planar);
        if (list == null)
        {
            list = new List<List<Vector3D2>>();
            // The text is split into runs. Each run has its own font, possibly the fallback, so
            // each is laid out separately and placed after the previous runs.
            TextLayoutHelper.TextRun[] array = TextLayoutHelper.SplitRuns(renderer, font, text2, fallbackFont);
            // With underline, every glyph is shifted left by ten times the first glyph's
            // horizontal bearing.
            int num4 = underline ? font.GetWidthMap().GetGlyph(text2[0]).GetHorizontalBearing() : 0;
            double num5 = 0.0;
            foreach (TextLayoutHelper.TextRun run in array)
            {
                if (string.IsNullOrEmpty(run.Text))
                {
                    continue;
                }
                // Each run is scaled by its own font, so mixed fonts of one nominal height may get
                // different point sizes.
                float height2 = FontScaling.ScaleFontSize(run.Font, height, appendLast);
                ShapeGroup runGroup = WrapGroups(ShapeGroup.FromText(run.Text, new TextFont2(height2, font.GetOptions(), run.Font), 1f));
                // The last wrapped child is never drawn. Its transform offset only advances num5
                // after the run.
                for (int i = 0; i < runGroup.ChildCount() - 1; i++)
                {
                    VisitableNode2 node = (VisitableNode2)runGroup[i];
                    for (int j = 0; j < node.ChildCount(); j++)
                    {
                        ShapeGroup glyphGroup = (ShapeGroup)node[j];
                        // The glyph transform is cloned so the two translations below do not
                        // change the glyph's own transform. The bearing shift is prepended, so it
                        // applies in glyph space; the run offset is appended, so it applies after.
                        Transform2 glyphTransform = glyphGroup.GetCurrent().Clone();
                        glyphTransform.Translate(-num4 * 10, 0.0, MatrixOrder.Prepend);
                        glyphTransform.Translate(num5, 0.0, MatrixOrder.Append);
                        for (int k = 0; k < glyphGroup.ChildCount(); k++)
                        {
                            PathGeometry3 path = (PathGeometry3)glyphGroup[k];
                            List<Vector3D2> list2 = new List<Vector3D2>();
                            List<Vector3D2> list3 = new List<Vector3D2>();
                            for (int l = 0; l < path.ChildCount(); l++)
                            {
                                PointSequence3 sequence = path[l] as PointSequence3;
                                if (sequence != null)
                                {
                                    // The points are copied to an array before TransformPoints
                                    // changes them in place, so the sequence's own points are not
                                    // altered.
                                    Vector3D2[] array3 = sequence.GetPoints().ToArray();
                                    glyphTransform.TransformPoints(array3);
                                    foreach (Vector3D2 point in array3)
                                    {
                                        list3.Add(point);
                                        if (flag2)
                                        {
                                            AddTransformedPoint(point, rotation, num2, ref list2);
                                        }
                                        else
                                        {
                                            AddOrientedPointWithBase(flag3, aggregatedWidth, point, flag3 ? textTransform : rotation, num2, ref list2);
                                        }
                                    }
                                }
                                BezierSegment segment = path[l] as BezierSegment;
                                if (segment == null)
                                {
                                    continue;
                                }
                                Vector3D2 startPoint = glyphTransform.TransformPoint(segment.GetCurve().GetStartPoint());
                                Vector3D2 endPoint = glyphTransform.TransformPoint(segment.GetCurve().GetEndPoint());
                                // In coarse mode each Bezier segment keeps only its two end
                                // points, and the handles are ignored.
                                if (aggregatedWidth)
                                {
                                    foreach (Vector3D2 point in new[] { startPoint, endPoint })
                                    {
                                        list3.Add(point);
                                        if (flag2)
                                        {
                                            AddTransformedPoint(point, rotation, num2, ref list2);
                                        }
                                        else
                                        {
                                            AddOrientedPointWithBase(flag3, aggregatedWidth, point, flag3 ? textTransform : rotation, num2, ref list2);
                                        }
                                    }
                                    continue;
                                }
                                Vector3D2 startHandle = glyphTransform.TransformPoint(segment.GetCurve().GetStartHandle());
                                Vector3D2 endHandle = glyphTransform.TransformPoint(segment.GetCurve().GetEndHandle());
                                var point3D = new Point3D(startHandle.GetX(), startHandle.GetY(), 0.0, 1.0);
                                var point3D2 = new Point3D(endHandle.GetX(), endHandle.GetY(), 0.0, 1.0);
                                var pointStart = new Point3D(startPoint.GetX(), startPoint.GetY(), 0.0, 1.0);
                                var pointEnd = new Point3D(endPoint.GetX(), endPoint.GetY(), 0.0, 1.0);
                                for (int m = 0; m < resolution; m++)
                                {
                                    // Samples t = m / (resolution - 1). For resolution 4 that is t
                                    // = 0, 1/3, 2/3 and 1, so both end points are included.
                                    Point3D point3D3 = SplineCurve2.EvaluateBezier((float)m / (float)(resolution - 1), pointStart, point3D, point3D2, pointEnd);
                                    Vector3D2 curvePoint = new Vector3D2(point3D3.X, point3D3.Y, point3D3.Z);
                                    // list3 keeps untransformed glyph-space points, which go to
                                    // the layout list. list2 gets the transformed points, which
                                    // become the path and the output points.
                                    list3.Add(curvePoint);
                                    if (flag2)
                                    {
                                        AddTransformedPoint(curvePoint, rotation, num2, ref list2);
                                    }
                                    else
                                    {
                                        AddOrientedPointWithBase(flag3, aggregatedWidth, curvePoint, flag3 ? textTransform : rotation, num2, ref list2);
                                    }
                                }
                            }
                            // Contours with a single point or none are dropped, both from the
                            // geometry and from the output points.
                            if (list3.Count > 1)
                            {
                                list.Add(list3);
                                pointsFromMtextCell.AddRange(list2);
                                textAsLinesSettings.AddChild(PathGeometry3.FromPointsAndClosed(list2.ToArray(), isCounterNormalizationOnly));
                            }
                        }
                    }
                }
                // Adds the X offset of the last wrapped child's first group to num5, so the next
                // run starts that far to the right.
                num5 += ((ShapeGroup)((VisitableNode2)runGroup[runGroup.ChildCount() - 1])[0]).GetCurrent().GetOffsetX();
            }
        }
        // For native text output the outline paths are discarded. Only their bounding size, from
        // the transformed points, is kept to size a text object placed at the origin. The text is
        // drawn in the pen colour on a pen-coloured background.
        if (renderAsText)
        {
            textAsLinesSettings.ClearChildren();
            FloatRect boundingRectangle = ComputeBounds(pointsFromMtextCell.ToArray());
            TextShape textShape = BuildPositionedTextObject(renderer, new TextFont2(num2, font.GetOptions(), font), text2, rotation, pen.GetOwner(), pen.GetOwner(), new FloatRect(0f, 0f, boundingRectangle.GetWidth(), boundingRectangle.GetHeight()), precision);
            textAsLinesSettings.AddChild(new RasterizedImage(textShape, EntityFlags3.TextObject, rotation, precision));
        }
        // Contour export walks every path child, including paths built from cached lists. It
        // copies each point sequence into a row of the attached RowSet.
        if (renderer.GetOptions2() != null && renderer.GetOptions2().IsContourExportEnabled())
        {
            RowSet rowSet = new RowSet();
            for (int n = 0; n < textAsLinesSettings.ChildCount(); n++)
            {
                PathGeometry3 path = textAsLinesSettings[n] as PathGeometry3;
                if (path == null)
                {
                    continue;
                }
                for (int num6 = 0; num6 < path.ChildCount(); num6++)
                {
                    PointSequence3 sequence = path[num6] as PointSequence3;
                    if (sequence == null)
                    {
                        continue;
                    }
                    List<Vector3D2> list4 = new List<Vector3D2>(sequence.GetPoints());
                    // A closed path whose last point differs from its first gets the first point
                    // appended, so each exported row ends where it starts.
                    bool num7 = path.IsClosed() && !sequence.GetPoints()[0].Equals(sequence.GetPoints()[sequence.GetPoints().Count - 1]);
                    if (num7)
                    {
                        list4.Add(list4[0]);
                    }
                    rowSet.GetRows().Add(list4.ToArray());
                }
            }
            textAsLinesSettings.Attachments.Add(rowSet);
        }
        return textAsLinesSettings;
    }

    /// <summary>
    /// Puts each ShapeGroup child into its own VisitableNode2 at the same index. Positions holding
    /// something other than a ShapeGroup stay null in the array passed to AddChildren.
    /// </summary>
    private static ShapeGroup WrapGroups(ShapeGroup group)
    {
        ShapeGroup child = default;
        VisitableNode2[] array = new VisitableNode2[group.ChildCount()];
        for (int num = group.ChildCount() - 1; num >= 0; num--)
        {
            child = group[num] as ShapeGroup;
            if (child == null)
            {
                continue;
            }
            array[num] = new VisitableNode2();
            array[num].AddChild(child);
        }
        ShapeGroup result = new ShapeGroup();
        NodeBase5[] nodes = array;
        result.AddChildren(nodes);
        return result;
    }

    /// <summary>
    /// Simpler polyline builder. It lays out the whole string in one font, with no runs, fallback,
    /// cache or pen. After each glyph it appends an empty array, so the list marks glyph
    /// boundaries. 3D renderers keep Z through textTransform alone, and others get a flipped 2D
    /// point through the combined matrix.
    /// </summary>
    public static void GetTextPolylines(CadPageRenderer renderer, TransformEntry pen, TextLayout5 font, string text, double height, Matrix4 textTransform, bool underline, int resolution, out List<Vector3D2[]> dxfPointListLines)
    {
        string text2 = PrepareTextValue(renderer, text);
        if (TextHelpers2.ContainsHebrew(text2))
        {
            List<char> list = new List<char>(text2);
            list.Reverse();
            text2 = new string(list.ToArray());
        }
        // Scaling always passes appendLast as true here, whatever the caller uses elsewhere.
        float num = FontScaling.ScaleFontSize(font, height, true);
        Matrix4 matrix = ((renderer is CadRenderer) ? ((CadRenderer)renderer).GetTransform() : new Matrix4()) * textTransform;
        dxfPointListLines = new List<Vector3D2[]>();
        bool flag = false;
        double num2 = 1.0;
        if (renderer.GetType() == typeof(CadRenderer))
        {
            num2 = Math.Sqrt(Math.Pow(((CadRenderer)renderer).GetTransform().GetElements()[1, 1], 2.0) + Math.Pow(((CadRenderer)renderer).GetTransform().GetElements()[2, 1], 2.0) + Math.Pow(((CadRenderer)renderer).GetTransform().GetElements()[0, 1], 2.0));
        }
        // Same coarse-mode test as BuildTextGeometry: font size × zoom × Y scale below 0.07 keeps
        // only Bezier end points and merges points within 0.1.
        if ((double)num * ((renderer.GetZoom() == 0.0) ? 1.0 : renderer.GetZoom()) * num2 < 7E-2)
        {
            flag = true;
        }
        ShapeGroup textGroup = ShapeGroup.FromText(text2, new TextFont2(num, font.GetOptions(), font), 1f);
        int num3 = underline ? font.GetWidthMap().GetGlyph(text2[0]).GetHorizontalBearing() : 0;
        for (int y = 0; y < textGroup.ChildCount(); y++)
        {
            ShapeGroup glyphGroup = (ShapeGroup)textGroup[y];
            // This transform is not cloned, so the bearing translation below is applied to the
            // glyph group's own transform.
            Transform2 glyphTransform = glyphGroup.GetCurrent();
            glyphTransform.Translate(-num3 * 10, 0.0, MatrixOrder.Prepend);
            for (int i = 0; i < glyphGroup.ChildCount(); i++)
            {
                PathGeometry3 path = (PathGeometry3)glyphGroup[i];
                List<Vector3D2> list2 = new List<Vector3D2>();
                for (int j = 0; j < path.ChildCount(); j++)
                {
                    PointSequence3 sequence = path[j] as PointSequence3;
                    if (sequence != null)
                    {
                        foreach (Vector3D2 item in sequence.GetPoints())
                        {
                            Vector3D2 transformed = glyphTransform.TransformPoint(item);
                            Vector3D2 cadPoint2DFixed;
                            if (renderer.IsThreeDimensional())
                            {
                                cadPoint2DFixed = TransformPoint3D(transformed.GetX(), transformed.GetY(), textTransform, num);
                            }
                            else
                            {
                                cadPoint2DFixed = TransformFlipped(transformed.GetX(), transformed.GetY(), matrix, num);
                            }
                            list2.Add(cadPoint2DFixed);
                        }
                    }

                    BezierSegment segment = path[j] as BezierSegment;
                    if (segment == null)
                    {
                        continue;
                    }
                    if (flag)
                    {
                        Vector3D2 startPoint = glyphTransform.TransformPoint(segment.GetCurve().GetStartPoint());
                        Vector3D2 endPoint = glyphTransform.TransformPoint(segment.GetCurve().GetEndPoint());
                        // The flipped 2D points are computed first and replaced by 3D points when
                        // the renderer is three-dimensional. The same pattern is used for sampled
                        // curve points below.
                        Vector3D2 cadPoint2DFixed2 = TransformFlipped(startPoint.GetX(), startPoint.GetY(), matrix, num);
                        Vector3D2 cadPoint2DFixed3 = TransformFlipped(endPoint.GetX(), endPoint.GetY(), matrix, num);
                        if (renderer.IsThreeDimensional())
                        {
                            cadPoint2DFixed2 = TransformPoint3D(startPoint.GetX(), startPoint.GetY(), textTransform, num);
                            cadPoint2DFixed3 = TransformPoint3D(endPoint.GetX(), endPoint.GetY(), textTransform, num);
                        }
                        list2.Add(cadPoint2DFixed2);
                        list2.Add(cadPoint2DFixed3);
                    }
                    else
                    {
                        Vector3D2 startPoint = glyphTransform.TransformPoint(segment.GetCurve().GetStartPoint());
                        Vector3D2 startHandle = glyphTransform.TransformPoint(segment.GetCurve().GetStartHandle());
                        Vector3D2 endHandle = glyphTransform.TransformPoint(segment.GetCurve().GetEndHandle());
                        Vector3D2 endPoint = glyphTransform.TransformPoint(segment.GetCurve().GetEndPoint());
                        var point3D8 = new Point3D(startPoint.GetX(), startPoint.GetY(), 0.0, 1.0);
                        var point3D9 = new Point3D(startHandle.GetX(), startHandle.GetY(), 0.0, 1.0);
                        var point3D10 = new Point3D(endHandle.GetX(), endHandle.GetY(), 0.0, 1.0);
                        var pointEnd = new Point3D(endPoint.GetX(), endPoint.GetY(), 0.0, 1.0);
                        for (int k = 0; k < resolution; k++)
                        {
                            Point3D curvePoint = SplineCurve2.EvaluateBezier((float)k / (float)(resolution - 1), point3D8, point3D9, point3D10, pointEnd);
                            Vector3D2 cadPoint2DFixed4 = TransformFlipped(curvePoint.X, curvePoint.Y, matrix, num);
                            if (renderer.IsThreeDimensional())
                            {
                                cadPoint2DFixed4 = TransformPoint3D(curvePoint.X, curvePoint.Y, textTransform, num);
                            }
                            list2.Add(cadPoint2DFixed4);
                        }
                    }
                }
                if (list2.Count > 1)
                {
                    if (flag)
                    {
                        // Near-duplicate points are removed after each contour: within 0.1 in
                        // coarse mode, otherwise within 1e-6.
                        list2 = TextLayoutHelper.RemoveClosePoints(list2, 0.1f);
                    }
                    else
                    {
                        list2 = TextLayoutHelper.RemoveClosePoints(list2, 1E-06f);
                    }

                    dxfPointListLines.Add(list2.ToArray());
                }
            }
            dxfPointListLines.Add(new Vector3D2[0]);
        }
    }

    /// <summary>
    /// Adds up the measured width of each run. Each run is measured in its own font, scaled to the
    /// height, while the style comes from fontContainer. oldFontContainer only supplies the
    /// fallback font for splitting. An empty split gives 0.
    /// </summary>
    internal static float ComputeTextWidth(CadPageRenderer renderer, TextFont2 fontContainer, TextFont2 oldFontContainer, string text, float height, bool appendLast)
    {
        float num = 0f;
        foreach (TextLayoutHelper.TextRun run in TextLayoutHelper.SplitRuns(renderer, fontContainer.GetFont(), text, oldFontContainer.GetFont()))
        {
            TextFont2 fontContainer2 = new TextFont2(FontScaling.ScaleFontSize(run.Font, height, appendLast), fontContainer.GetStyle(), run.Font);
            num += fontContainer2.MeasureWidth(run.Text);
        }
        return num;
    }

    /// <summary>
    /// Markers are removed first, then special-character codes are decoded. Encoded segments are
    /// replaced using the drawing's code page only when a CAD renderer's drawing names an encoding
    /// other than Unknown.
    /// </summary>
    internal static string PrepareTextValue(CadPageRenderer renderer, string text)
    {
        string text2 = TextHelpers2.RemoveMarkers(text);
        text2 = TextHelpers2.DecodeSpecialCharacters(text2);
        if (renderer != null && renderer is CadRenderer && ((CadRenderer)renderer).GetEldeTix().SpecifiedEncoding != CodePages.Unknown)
        {
            text2 = TextHelpers2.ReplaceEncodedSegments(text2, CodePagesConvertHelper.GetCode(((CadRenderer)renderer).GetEldeTix().SpecifiedEncoding));
        }
        return text2;
    }

    /// <summary>
    /// Builds a native text object with transparent colours and an empty box. BuildTextGeometry
    /// uses it for the PDF text layer.
    /// </summary>
    private static TextShape BuildTextObject(CadPageRenderer renderer, TextFont2 fontContainer, string text, Matrix4 rotation, RasterizationQualityValue precision)
    {
        return CreateTextShape(renderer, fontContainer, text, rotation, ArgbColor3.WhiteTransparent, ArgbColor3.WhiteTransparent, FloatRect.Empty, precision);
    }

    internal static TextShape BuildPositionedTextObject(CadPageRenderer renderer, TextFont2 fontContainer, string text, Matrix4 rotation, ArgbColor3 foreColor, ArgbColor3 backColor, FloatRect boundingBox, RasterizationQualityValue precision)
    {
        return CreateTextShape(renderer, fontContainer, text, rotation, foreColor, backColor, boundingBox, precision);
    }

    /// <summary>
    /// Fits a 2D affine transform to rotation. The reference points (100,100), (100,0) and (0,100)
    /// are mapped through rotation and quantised to the precision. Then the 3×3 system [1, x, y] is
    /// solved for the X and Y coefficients. Returns null only if that system is treated as
    /// singular.
    /// </summary>
    internal static Transform2 ComputeAffineTransform(CadPageRenderer renderer, Matrix4 rotation, RasterizationQualityValue precision)
    {
        Transform2 result = null;
        Point3D point3D = new Point3D(100.0, 100.0, 0.0, 1.0);
        Vector3D2 pointF = new Vector3D2(100.0, 100.0);
        point3D.ApplyTransform(rotation);
        Point3D point3D2 = new Point3D(100.0, 0.0, 0.0, 1.0);
        Vector3D2 pointF2 = new Vector3D2(100.0, 0.0);
        point3D2.ApplyTransform(rotation);
        Point3D point3D3 = new Point3D(0.0, 100.0, 0.0, 1.0);
        Vector3D2 pointF3 = new Vector3D2(0.0, 100.0);
        point3D3.ApplyTransform(rotation);
        Vector3D2 point4D = PointQuantizer2.Quantize(point3D, precision);
        Vector3D2 point4D2 = PointQuantizer2.Quantize(point3D2, precision);
        Vector3D2 point4D3 = PointQuantizer2.Quantize(point3D3, precision);
        // The reference matrix has determinant -10000, far above the 1e-7 threshold, so it can be
        // inverted.
        var matrix = InvertMatrix(new double[,]
        {
                { 1.0, pointF.GetX(), pointF.GetY() },
                { 1.0, pointF2.GetX(), pointF2.GetY() },
                { 1.0, pointF3.GetX(), pointF3.GetY() }
        });
        if (matrix != null)
        {
            // Each target coordinate equals c0 + c1·x + c2·y. Rows 0, 1 and 2 of the inverse give
            // the constant, the x coefficient and the y coefficient. With an identity rotation,
            // and quantising that changes nothing, X' = x and Y' = y: m = 0, m2 = 1, num = 0, m3 =
            // 0, m4 = 0, num2 = 1.
            double m = matrix[0, 0] * point4D.GetX() + matrix[0, 1] * point4D2.GetX() + matrix[0, 2] * point4D3.GetX();
            double m2 = matrix[1, 0] * point4D.GetX() + matrix[1, 1] * point4D2.GetX() + matrix[1, 2] * point4D3.GetX();
            double num = matrix[2, 0] * point4D.GetX() + matrix[2, 1] * point4D2.GetX() + matrix[2, 2] * point4D3.GetX();
            double m3 = matrix[0, 0] * point4D.GetY() + matrix[0, 1] * point4D2.GetY() + matrix[0, 2] * point4D3.GetY();
            double m4 = matrix[1, 0] * point4D.GetY() + matrix[1, 1] * point4D2.GetY() + matrix[1, 2] * point4D3.GetY();
            double num2 = matrix[2, 0] * point4D.GetY() + matrix[2, 1] * point4D2.GetY() + matrix[2, 2] * point4D3.GetY();
            result = new Transform2((float)m2, (float)m4, (float)num, (float)num2, (float)m, (float)m3);
            // Y is negated after fitting, so the text object is flipped vertically compared with
            // the fitted mapping.
            result.Scale(1.0, -1.0);
        }
        return result;
    }

    private static TextShape CreateTextShape(CadPageRenderer renderer, TextFont2 fontContainer, string text, Matrix4 rotation, ArgbColor3 foreColor, ArgbColor3 backColor, FloatRect boundingBox, RasterizationQualityValue precision)
    {
        // The object starts with an empty transform, and it keeps that transform when the affine
        // fit returns null.
        TextShape textShape = new TextShape(fontContainer, foreColor, backColor, new Vector3D2((double)boundingBox.GetX(), (double)boundingBox.GetY()), text, boundingBox.GetSize(), 0f);
        textShape.SetCurrent(new Transform2());
        TextShape result = textShape;
        Transform2 transform = ComputeAffineTransform(renderer, rotation, precision);
        if (transform != null)
        {
            result.SetCurrent(transform);
        }
        return result;
    }

    /// <summary>
    /// The big font is used when the text can be encoded in the drawing's encoding. Bold and italic
    /// come from the style's extended data, and underline is always off.
    /// </summary>
    internal static TextLayout5 ResolveTextFormat(CadPageRenderer renderer, string styleName, string text)
    {
        EldeTix eldeTix = null;
        if (renderer != null && renderer is CadRenderer)
        {
            eldeTix = ((CadRenderer)renderer).GetEldeTix();
        }
        bool useBigFont = eldeTix != null && TextLayoutHelper.IsEncodable(text, eldeTix.SpecifiedEncoding);
        string defaultFont = (eldeTix != null) ? eldeTix.DefaultFont : null;
        string fontName = ResolveFontName(eldeTix, styleName, defaultFont, useBigFont, out bool bold, out bool italic);
        return TextLayoutHelper.LoadFont(fontName, (eldeTix == null) ? null : eldeTix.DefaultFont, text, bold, italic, false);
    }

    /// <summary>
    /// Copies the bold, italic and underline bits from font. A null font gives all three false. The
    /// same name is passed as both font and fallback, and a null name becomes an empty string.
    /// </summary>
    internal static TextLayout5 DeriveFontFormat(TextLayout5 font, string fontName, string text)
    {
        bool flag = false;
        bool flag2 = false;
        bool underline2 = false;
        if (font != null)
        {
            flag = (font.GetOptions() & FontStyle3.Bold) == FontStyle3.Bold;
            flag2 = (font.GetOptions() & FontStyle3.Italic) == FontStyle3.Italic;
            underline2 = (font.GetOptions() & FontStyle3.Underline) == FontStyle3.Underline;
        }
        if (fontName == null)
        {
            fontName = string.Empty;
        }
        return TextLayoutHelper.LoadFont(fontName, fontName, text, flag, flag2, underline2);
    }

    /// <summary>
    /// Fewer than two points gives FloatRect.Empty, which happens for empty text. Coordinates are
    /// narrowed to float, and Z is ignored.
    /// </summary>
    internal static FloatRect ComputeBounds(Vector3D2[] points)
    {
        if (points == null || points.Length < 2)
        {
            return FloatRect.Empty;
        }
        List<PointF> list = new List<PointF>();
        foreach (Vector3D2 point in points)
        {
            list.Add(new PointF((float)point.GetX(), (float)point.GetY()));
        }
        RectangleF rectangleF = GeometryUtils.GetBounds(list.ToArray());
        return new FloatRect(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
    }

    /// <summary>
    /// Mirrors Y about the font size (y' = yOffset - y), maps the point through rotation and keeps
    /// Z. It never merges points, and it creates the list when given null.
    /// </summary>
    internal static void AddTransformedPoint(Vector3D2 point, Matrix4 rotation, float yOffset, ref List<Vector3D2> points)
    {
        if (points == null)
        {
            points = new List<Vector3D2>();
        }
        Point3D point3D = new Point3D(point.GetX(), yOffset - point.GetY(), 0.0, 1.0);
        point3D.Transform(rotation);
        points.Add(new Vector3D2(point3D.X, point3D.Y, point3D.Z));
    }

    /// <summary>
    /// Uses the point's own Z and no Y offset. In 2D mode the transformed Y is negated and Z is set
    /// to 0. A point within the tolerance of the last stored point on both X and Y is dropped: 0.1
    /// in coarse mode, otherwise 1e-6.
    /// </summary>
    internal static void AddOrientedPoint(bool useZCoordinate, bool aggregatedWidth, Vector3D2 point, Matrix4 rotation, ref List<Vector3D2> points)
    {
        if (points == null)
        {
            points = new List<Vector3D2>();
        }
        Point3D point3D = new Point3D(point.GetX(), point.GetY(), point.GetZ(), 1.0);
        point3D.Transform(rotation);
        Vector3D2 cadPoint2DFixed = new Vector3D2(point3D.X, point3D.Y * (useZCoordinate ? 1 : (-1)), useZCoordinate ? point3D.Z : 0.0);
        if (points.Count > 0)
        {
            Vector3D2 cadPoint2DFixed2 = points[points.Count - 1];
            Vector3D2 cadPoint2DFixed3 = cadPoint2DFixed;
            float num = aggregatedWidth ? 0.1f : 1E-06f;
            // For example, in coarse mode a previous point (1.00, 2.00) and a new point (1.05,
            // 2.08) differ by less than 0.1 on both axes, so the new point is skipped.
            if (Math.Abs(cadPoint2DFixed2.GetX() - cadPoint2DFixed3.GetX()) < num && Math.Abs(cadPoint2DFixed2.GetY() - cadPoint2DFixed3.GetY()) < num)
            {
                return;
            }
            points.Add(cadPoint2DFixed3);
            return;
        }
        points.Add(cadPoint2DFixed);
    }

    /// <summary>
    /// Same as AddOrientedPoint, except the input Y is first mirrored about yOffset and the input Z
    /// is replaced by 0 before the transform.
    /// </summary>
    internal static void AddOrientedPointWithBase(bool useZCoordinate, bool aggregatedWidth, Vector3D2 point, Matrix4 rotation, float yOffset, ref List<Vector3D2> points)
    {
        if (points == null)
        {
            points = new List<Vector3D2>();
        }
        Point3D point3D = new Point3D(point.GetX(), yOffset - point.GetY(), 0.0, 1.0);
        point3D.Transform(rotation);
        Vector3D2 cadPoint2DFixed = new Vector3D2(point3D.X, point3D.Y * (useZCoordinate ? 1 : (-1)), useZCoordinate ? point3D.Z : 0.0);
        if (points.Count > 0)
        {
            Vector3D2 cadPoint2DFixed2 = points[points.Count - 1];
            Vector3D2 cadPoint2DFixed3 = cadPoint2DFixed;
            float num = aggregatedWidth ? 0.1f : 1E-06f;
            if (Math.Abs(cadPoint2DFixed2.GetX() - cadPoint2DFixed3.GetX()) < num && Math.Abs(cadPoint2DFixed2.GetY() - cadPoint2DFixed3.GetY()) < num)
            {
                return;
            }
            points.Add(cadPoint2DFixed3);
            return;
        }
        points.Add(cadPoint2DFixed);
    }

    /// <summary>
    /// Mirrors Y about yOffset, maps through rotation, then negates Y again and drops Z, giving a
    /// 2D point.
    /// </summary>
    private static Vector3D2 TransformFlipped(double x, double y, Matrix4 rotation, float yOffset)
    {
        Point3D point3D = new Point3D(x, 0.0 - y + (double)yOffset, 0.0, 1.0);
        point3D.Transform(rotation);
        return new Vector3D2(point3D.X, 0.0 - point3D.Y);
    }

    /// <summary>
    /// Same mirroring and mapping as TransformFlipped, but it keeps the transformed Y and Z
    /// unchanged for 3D output.
    /// </summary>
    private static Vector3D2 TransformPoint3D(double x, double y, Matrix4 rotation, float yOffset)
    {
        Point3D point3D = new Point3D(x, 0.0 - y + (double)yOffset, 0.0, 1.0);
        point3D.Transform(rotation);
        return new Vector3D2(point3D.X, point3D.Y, point3D.Z);
    }

    /// <summary>
    /// The determinant is the permutation sign from DecomposeLu times the U diagonal. Below 1e-7 in
    /// absolute value, null is returned. Otherwise each column j of the inverse solves LU·x =
    /// P·e_j. The permuted unit vector has a 1 where the row permutation P[k] equals j.
    /// </summary>
    private static double[,] InvertMatrix(double[,] matrix)
    {
        int length = matrix.GetLength(0);
        double num = DecomposeLu(matrix, out double[][] b, out int[] a);
        for (int i = 0; i < b.Length; i++)
        {
            num *= b[i][i];
        }
        if (Math.Abs(num) < 1E-07f)
        {
            return null;
        }
        double[,] array = new double[length, length];
        double[] a2 = new double[length];
        for (int j = 0; j < length; j++)
        {
            for (int k = 0; k < length; k++)
            {
                if (j == a[k])
                {
                    a2[k] = 1.0;
                }
                else
                {
                    a2[k] = 0.0;
                }
            }
            double[] array2 = SolveLu(b, a2);
            for (int l = 0; l < length; l++)
            {
                array[l, j] = array2[l];
            }
        }
        return array;
    }

    /// <summary>
    /// Doolittle LU with partial pivoting, on a copy so A is unchanged. Rows are swapped to put the
    /// largest absolute value on the pivot. Each swap is recorded in P and flips the returned sign,
    /// starting at +1. Multipliers are stored below the diagonal as L, with an implied unit
    /// diagonal, and U is stored on and above it.
    /// </summary>
    private static int DecomposeLu(double[,] A, out double[][] R, out int[] P)
    {
        int num = 1;
        int num2 = A.GetLength(0);
        R = new double[num2][];
        for (int i = 0; i < num2; i++)
        {
            R[i] = new double[num2];
        }
        P = new int[num2];
        for (int j = 0; j < num2; j++)
        {
            P[j] = j;
            for (int k = 0; k < num2; k++)
            {
                R[j][k] = A[j, k];
            }
        }
        for (int l = 0; l < num2 - 1; l++)
        {
            double num3 = Math.Abs(R[l][l]);
            int num4 = l;
            for (int m = l + 1; m < num2; m++)
            {
                double num5 = Math.Abs(R[m][l]);
                if (num5 > num3)
                {
                    num3 = num5;
                    num4 = m;
                }
            }
            if (num4 != l)
            {
                double[] array = R[num4];
                R[num4] = R[l];
                R[l] = array;
                int num6 = P[num4];
                P[num4] = P[l];
                P[l] = num6;
                num = -num;
            }
            double num7 = R[l][l];
            // A pivot at or below 1e-7 skips elimination for that column. The near-zero diagonal
            // then makes InvertMatrix's determinant test fail.
            if (Math.Abs(num7) > 1E-07f)
            {
                for (int n = l + 1; n < num2; n++)
                {
                    double num8 = R[n][l] / num7;
                    R[n][l] = num8;
                    for (int num9 = l + 1; num9 < num2; num9++)
                    {
                        R[n][num9] -= num8 * R[l][num9];
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Forward substitution uses the unit lower triangle, so no division is needed. Back
    /// substitution then divides by U's diagonal. b is copied first and left unchanged.
    /// </summary>
    private static double[] SolveLu(double[][] a, double[] b)
    {
        int length = a.Length;
        double[] array = new double[length];
        b.CopyTo(array, 0);
        for (int i = 1; i < length; i++)
        {
            double num = array[i];
            for (int j = 0; j < i; j++)
            {
                num -= a[i][j] * array[j];
            }
            array[i] = num;
        }
        array[length - 1] /= a[length - 1][length - 1];
        for (int num2 = length - 2; num2 >= 0; num2--)
        {
            double num3 = array[num2];
            for (int k = num2 + 1; k < length; k++)
            {
                num3 -= a[num2][k] * array[k];
            }
            array[num2] = num3 / a[num2][num2];
        }
        return array;
    }
}
