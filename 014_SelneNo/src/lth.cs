/*
 * Turns element data into drawable paths and adds them to a canvas. Path data text is split into
 * tokens and grouped into command segments, and extra numbers after move, cubic and smooth cubic
 * commands are moved into segments of their own. A second pass walks those segments with a running
 * current point and builds figures of polylines, arcs and curves. The Render methods get their
 * geometry from the shared PathGeometryBuilder, attach a clip path taken from the definitions
 * dictionary when the element names one, and pass the path to the ElementRenderer for styling. A
 * second class maps a border side to its colour and width properties.
 */
using Aspose.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;

/// <summary>
/// Converts path data and basic shapes into GarmenixPath objects, attaches clip paths and transforms,
/// and hands each result to the ElementRenderer for fill and stroke styling.
/// </summary>
internal sealed class PathConverter4
{
    #region Constructors

    /// <summary>
    /// Sets only the fields that have initialisers; svgService, shape, pathService and renderer
    /// stay null, so the internal constructor below is the one that makes a working instance.
    /// </summary>
    private PathConverter4()
    {
    }

    /// <summary>
    /// Both collaborators are shared: the same UnitConverter and TransformParser are handed to the
    /// PathGeometryBuilder, the ElementRenderer and this class's own parsing and transform calls.
    /// </summary>
    internal PathConverter4(UnitConverter factory, TransformParser path)
    {
        this.svgService = factory;
        this.shape = new PathGeometryBuilder(factory, path);
        pathService = path;
        // Created last because it takes this instance plus the two services, which must already be
        // assigned when it is built.
        renderer = new ElementRenderer(this, svgService, pathService);
    }

    #endregion

    #region Static Fields

    /// <summary>
    /// Lookup for single-letter path commands, used both to pad command letters with spaces in
    /// Tokenize and to recognise command tokens in ParseCommand; upper and lower case Z both map to
    /// ClosePath.
    /// </summary>
    private static readonly Dictionary<char, FilterMode> commandCharMap = new Dictionary<char, FilterMode>
            {
                { 'M', FilterMode.MoveToAbs },
                { 'm', FilterMode.MoveToRel },
                { 'Z', FilterMode.ClosePath },
                { 'z', FilterMode.ClosePath },
                { 'L', FilterMode.LineToAbs },
                { 'l', FilterMode.LineToRel },
                { 'H', FilterMode.HorizontalLineToAbs },
                { 'h', FilterMode.HorizontalLineToRel },
                { 'V', FilterMode.VerticalLineToAbs },
                { 'v', FilterMode.VerticalLineToRel },
                { 'C', FilterMode.CurveToAbs },
                { 'c', FilterMode.CurveToRel },
                { 'S', FilterMode.SmoothCurveToAbs },
                { 's', FilterMode.SmoothCurveToRel },
                { 'Q', FilterMode.QuadraticCurveToAbs },
                { 'q', FilterMode.QuadraticCurveToRel },
                { 'T', FilterMode.SmoothQuadraticCurveToAbs },
                { 't', FilterMode.SmoothQuadraticCurveToRel },
                { 'A', FilterMode.ArcAbs },
                { 'a', FilterMode.ArcRel },
            };

    #endregion

    #region Fields

    /// <summary>
    /// Definitions keyed by id. BuildClipPath resolves references here, and GetDefinitions hands
    /// out this same dictionary instance, so anything added through that reference is seen here.
    /// </summary>
    private Dictionary<string, ConfigNode> resultGroupsStore = new Dictionary<string, ConfigNode>();
    private UnitConverter svgService;
    private PathGeometryBuilder shape;
    private TransformParser pathService;

    /// <summary>
    /// Integer values of FilterMode; BuildPath sends any segment whose mode value is in this list
    /// to PathGeometryBuilder.BuildSegments.
    /// </summary>
    readonly List<int> types = new List<int> { 10, 11, 12, 13, 14, 15, 16, 17 };
    /// <summary>
    /// Mode values checked on the segment after a curve-built segment; a match makes BuildPath
    /// close off the current figure.
    /// </summary>
    readonly List<int> typeMS = new List<int> { 0, 1 };
    readonly List<int> typeM = new List<int> { 11, 19, 7, 5, 1, 15, 13, 17, 9 };

    private Dictionary<int, float> points = new Dictionary<int, float>();
    private ElementRenderer renderer;

    #endregion

    #region Methods

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<string, ConfigNode> GetDefinitions()
    {
        return this.resultGroupsStore;
    }

    internal UnitConverter GetFontProvider()
    {
        return this.svgService;
    }

    public PathGeometryBuilder GetShapeFactory()
    {
        return this.shape;
    }

    public ElementRenderer GetPainter()
    {
        return this.renderer;
    }

    /// <summary>
    /// Splits path data into command letters and number strings, inserting separators where the
    /// text runs values together, since numbers may be written without spaces.
    /// </summary>
    public static string[] Tokenize(string data)
    {
        // split each command
        char[] splitChars = { ' ', ',', '\r', '\n', '\t' };

        // Preallocates room for the separator characters added below; the 1.4 factor only sizes
        // the buffer and does not limit the input.
        var str = new StringBuilder((int)Math.Round(data.Length * 1.4));
        char prevChar = '\0';

        foreach (var chr in data)
        {
            // if it's a '-' and previous character is not 'e' then insert space before '-' to split the value correctly.
            if (chr == '-' && (char.ToLowerInvariant(prevChar) != 'e'))
            {
                // Because prevChar is lowered first, both 1e-5 and 1E-5 stay whole; any empty
                // tokens this extra space creates are removed by the final split.
                str.Append(' ');
            }

            // A second decimal point in the same number starts a new number. The loop walks back
            // over the current token only, stopping at the first separator; if it meets a '.'
            // first, a space is inserted before this one.
            if (chr == '.')
            {
                for (var i = str.Length - 1; i >= 0; i--)
                {
                    var c = str[i];

                    if (Array.IndexOf(splitChars, c) >= 0)
                    {
                        break;
                    }

                    if (c == '.')
                    {
                        str.Append(' ');
                        break;
                    }
                }
            }

            // Command letters get spaces on both sides so they become one-character tokens that
            // ParseCommand can match.
            if (commandCharMap.ContainsKey(chr))
            {
                str.Append(' ')
                   .Append(chr)
                   .Append(' ');
            }
            else
            {
                str.Append(chr);
            }

            prevChar = chr;
        }

        // Trace for "M10-5.5.5z": the output becomes " M 10 -5.5 .5 z ", which splits into M, 10,
        // -5.5, .5 and z.
        return str
              .ToString()
              .Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Works in two passes: tokens are first grouped into FilterTable segments holding their raw
    /// numbers, then the segments are walked with a current point to build figures. Segment
    /// failures are logged and skipped, so a bad segment leaves the rest of the path in place.
    /// </summary>
    internal GarmenixPath BuildPath(ConfigNode styleData, SizeF viewport)
    {
        var result = new GarmenixPath();
        result.SetFillMode(FillMode.Winding);
        var prevType = FilterMode.Unknown;
        // A missing or empty value returns the empty winding path at once, so the transform set at
        // the end is not applied in that case.
        var path = styleData.Properties.ContainsKey(StringTable.GetString(1523046958))
            ? styleData.Properties[StringTable.GetString(1523046958)]?.ToString()
            : null;
        if (string.IsNullOrEmpty(path))
        {
            return result;
        }

        var pairs = Tokenize(path);

        var parts = new List<FilterTable>();
        var flagM = false; // признак команды 'm'
        var skip = false;
        var indx = 0;
        var prevt = FilterMode.Unknown;
        foreach (var pair in pairs)
        {
            // Разбираем данные
            var type = ParseCommand(pair);
            // Implicit line after a leading "m". Token 0 is the command and tokens 1 and 2 its
            // point, so a number at token 3 means more pairs follow. For "m 10 20 30 40" this
            // yields a move to (10,20) and a relative line by (30,40). The check only fires at
            // that one position.
            if (flagM && indx == 3 && type == FilterMode.Unknown)
            {
                parts.Add(new FilterTable(FilterMode.LineToRel));
                prevType = FilterMode.LineToRel;
                flagM = false;
            }

            if (type != FilterMode.Unknown)
            {
                // A relative move that opens the path has no earlier point to be relative to, so
                // it is treated as absolute; flagM lets the following pairs still be read as
                // relative lines.
                if (parts.Count == 0 && type == FilterMode.MoveToRel)
                {
                    type = FilterMode.MoveToAbs;
                    flagM = true;
                }

                if (type == FilterMode.MoveToRel || type == FilterMode.MoveToAbs)
                {
                    // A move after any segment other than a close first gets an EndFigure, so the
                    // open figure before it is finished in the second pass.
                    if (prevt != FilterMode.Unknown && prevt != FilterMode.ClosePath)
                        parts.Add(new FilterTable(FilterMode.EndFigure));
                }

                parts.Add(new FilterTable(type));
                prevType = type;
                skip = false;
            }
            else
            {
                // Numbers always go to the newest segment. Data that starts with a number indexes
                // an empty list here, and that exception is not caught inside BuildPath.
                var data = parts[parts.Count - 1].Weights;
                var count = data.Count;
                if (skip)
                {
                    data.Add(count, svgService.ParseLength(pair, string.Empty, styleData));
                    skip = false;
                }
                else
                {
                    data.Add(count, svgService.ParseLength(pair, string.Empty, styleData));

                    if (prevType != FilterMode.ArcAbs && prevType != FilterMode.ArcRel)
                        skip = true;
                }
            }

            // Runs after every token, so a segment is split the moment it gets one number too many
            // instead of after the whole list is built.
            NormalizeSegments(parts, ref prevType);
            prevt = prevType;
            indx++;
        }

        // State for the second pass: buffer collects straight-line points for the current figure,
        // currX/currY is the current point, firstX/firstY is the start of the current subpath, and
        // figureStart is the index of the first segment after the last close or figure end.
        var buffer = new PathPointBuffer();
        var currX = 0f;
        var currY = 0f;
        var firstX = 0f;
        var firstY = 0f;
        var figureStart = 0;

        GarmenixPathFigure figure = new GarmenixPathFigure();
        for (var objIndex = 0; objIndex < parts.Count; objIndex++)
        {
            points.Clear();
            try
            {
                // Each segment runs in its own try, so the catch at the end of the loop logs a
                // failure and the next segment continues from whatever current point was reached.
                var obj = parts[objIndex];
                FilterTable nextSeg = null;
                if (objIndex < parts.Count - 1) nextSeg = parts[objIndex + 1];
                FilterTable prevSeg = null;
                if (objIndex > 0) prevSeg = parts[objIndex - 1];
                var pointArr = obj.Weights;
                // Offsets records the absolute points this segment actually added, so a later
                // reader of the segment gets resolved coordinates instead of relative ones.
                var data = obj.Offsets;

                // Each pair is added as a point. The current point only moves when AddPoint
                // accepts it, which it does unless the pair repeats the last buffered point.
                if (obj.mode == FilterMode.MoveToAbs)
                {
                    for (var i = 0; i < pointArr.Count; i += 2)
                    {
                        if (buffer.AddPoint(pointArr[i], pointArr[i + 1]))
                        {
                            currX = buffer.LastX();
                            currY = buffer.LastY();
                            data.Add(data.Count, currX);
                            data.Add(data.Count, currY);
                        }
                    }

                    // The move's final point becomes the subpath start that a later ClosePath
                    // returns to.
                    firstX = currX;
                    firstY = currY;
                }
                else if (obj.mode == FilterMode.MoveToRel)
                {
                    // Each pair is relative to the point reached by the previous pair, not to the
                    // segment's start: "m 5 5 5 5" from (0,0) ends at (10,10).
                    for (var i = 0; i < pointArr.Count; i += 2)
                    {
                        if (buffer.AddPoint(currX + pointArr[i], currY + pointArr[i + 1]))
                        {
                            currX = buffer.LastX();
                            currY = buffer.LastY();
                            data.Add(data.Count, currX);
                            data.Add(data.Count, currY);
                        }
                    }

                    firstX = currX;
                    firstY = currY;
                }
                else if (obj.mode == FilterMode.LineToAbs)
                {
                    // A line needs at least one pair; this exception is logged by the catch below
                    // and the segment is skipped.
                    if (pointArr.Count < 2)
                    {
                        throw new ArgumentException(StringTable.GetString(1522561517));
                    }

                    // After an arc, curve or close has cleared the buffer, the current point is
                    // put back first so the new polyline starts where the last piece ended.
                    if (prevSeg != null && buffer.IsEmpty())
                    {
                        buffer.AddPoint(currX, currY);
                    }

                    var endX = pointArr[0];
                    var endY = pointArr[1];
                    for (var i = 0; i < pointArr.Count; i += 2)
                    {
                        endX = pointArr[i];
                        endY = pointArr[i + 1];
                        if (buffer.AddPoint(endX, endY))
                        {
                            data.Add(data.Count, endX);
                            data.Add(data.Count, endY);
                        }
                    }

                    // The current point takes the last pair even when AddPoint dropped it as a
                    // duplicate, which gives the same coordinates anyway.
                    currX = endX;
                    currY = endY;
                }
                else if (obj.mode == FilterMode.LineToRel)
                {
                    if (prevSeg != null && buffer.IsEmpty())
                    {
                        buffer.AddPoint(currX, currY);
                    }

                    // Pairs chain like the relative move: from (10,10), "l 5 0 0 5" adds (15,10)
                    // and then (15,15).
                    for (var i = 0; i < pointArr.Count; i += 2)
                    {
                        if (buffer.AddPoint(currX + pointArr[i], currY + pointArr[i + 1]))
                        {
                            currX = buffer.LastX();
                            currY = buffer.LastY();
                            data.Add(data.Count, currX);
                            data.Add(data.Count, currY);
                        }
                    }
                }
                else if (obj.mode == FilterMode.HorizontalLineToAbs)
                {
                    // Adding the current point is harmless when it is already the last buffered
                    // point, because AddPoint rejects exact repeats.
                    if (prevSeg != null)
                    {
                        buffer.AddPoint(currX, currY);
                    }

                    for (var i = 0; i < pointArr.Count; i++)
                    {
                        if (buffer.AddPoint(pointArr[i], currY))
                        {
                            currX = buffer.LastX();
                            currY = buffer.LastY();
                            data.Add(data.Count, currX);
                            data.Add(data.Count, currY);
                        }
                    }
                }
                else if (obj.mode == FilterMode.HorizontalLineToRel)
                {
                    // Unlike the absolute horizontal case, this and both vertical cases do nothing
                    // when the segment is the first one in the list.
                    if (prevSeg != null)
                    {
                        buffer.AddPoint(currX, currY);
                        for (var i = 0; i < pointArr.Count; i++)
                        {
                            if (buffer.AddPoint(currX + pointArr[i], currY))
                            {
                                currX = buffer.LastX();
                                currY = buffer.LastY();
                                data.Add(data.Count, currX);
                                data.Add(data.Count, currY);
                            }
                        }
                    }
                }
                else if (obj.mode == FilterMode.VerticalLineToAbs)
                {
                    if (prevSeg != null)
                    {
                        buffer.AddPoint(currX, currY);
                        for (var i = 0; i < pointArr.Count; i++)
                        {
                            if (buffer.AddPoint(currX, pointArr[i]))
                            {
                                currX = buffer.LastX();
                                currY = buffer.LastY();
                                data.Add(data.Count, currX);
                                data.Add(data.Count, currY);
                            }
                        }
                    }
                }
                else if (obj.mode == FilterMode.VerticalLineToRel)
                {
                    if (prevSeg != null)
                    {
                        buffer.AddPoint(currX, currY);
                        for (var i = 0; i < pointArr.Count; i++)
                        {
                            if (buffer.AddPoint(currX, currY + pointArr[i]))
                            {
                                currX = buffer.LastX();
                                currY = buffer.LastY();
                                data.Add(data.Count, currX);
                                data.Add(data.Count, currY);
                            }
                        }
                    }
                }
                else if (obj.mode == FilterMode.ArcAbs || obj.mode == FilterMode.ArcRel)
                {
                    // Arcs are appended to the figure directly, so the polyline gathered so far is
                    // flushed first to keep the pieces in drawing order; a buffer holding only one
                    // point is not flushed.
                    if (buffer.HasCompleteSegment())
                    {
                        figure.AddChild(buffer.ToPolyLineSegment());
                    }

                    // Each arc uses seven numbers: radius x and y, rotation angle, large-arc flag,
                    // sweep flag, and end x and y. A flag counts as set when it is any nonzero
                    // value.
                    for (var i = 0; i < pointArr.Count; i += 7)
                    {
                        var offsetX = 0f;
                        var offsetY = 0f;
                        if (obj.mode == FilterMode.ArcRel)
                        {
                            offsetX = currX;
                            offsetY = currY;
                        }

                        // For ArcRel only the end point is offset by the current point; radii,
                        // angle and flags are used as given. Successive arcs chain because
                        // currX/currY is updated after each one.
                        ArcGeometry.AppendArc(
                            new PointF(currX, currY),
                            new PointF(pointArr[i + 5] + offsetX, pointArr[i + 6] + offsetY),
                            new SizeF(pointArr[i], pointArr[i + 1]),
                            pointArr[i + 2],
                            pointArr[i + 3] != 0f,
                            pointArr[i + 4] != 0f,
                            figure);
                        currX = pointArr[i + 5] + offsetX;
                        currY = pointArr[i + 6] + offsetY;
                    }

                    // Clearing means the next line segment seeds the buffer with the arc's end
                    // point instead of continuing an older polyline.
                    buffer.Clear();
                }
                else if (types.Contains((int)obj.mode))
                {
                    // Curve segments are built by BuildSegments from the current point and the
                    // previous segment, after the pending polyline is flushed to keep order.
                    if (buffer.HasCompleteSegment())
                    {
                        figure.AddChild(buffer.ToPolyLineSegment());
                    }

                    // obj is passed by ref, so BuildSegments can replace the segment object this
                    // loop works with.
                    var curves = shape.BuildSegments(styleData, ref obj, prevSeg, true, currX, currY);
                    foreach (var curve in curves)
                    {
                        figure.AddChild(curve);
                    }

                    // When the next segment's mode value is in typeMS, the figure is finished here
                    // so the curves do not share a figure with what that segment draws; an empty
                    // figure is dropped.
                    if (nextSeg != null && typeMS.Contains((int)nextSeg.mode))
                    {
                        if (figure.ChildCount() > 0)
                        {
                            result.AddChild(figure);
                        }

                        figure = new GarmenixPathFigure();
                    }

                    buffer.Clear();
                    // The end of the last curve returned becomes the current point, so the next
                    // segment starts where the curves stopped.
                    var end = curves[curves.Length - 1].GetCurve().GetEnd();
                    currX = end.X;
                    currY = end.Y;
                }
                else if (obj.mode == FilterMode.ClosePath || obj.mode == FilterMode.EndFigure)
                {
                    // ClosePath always buffers the current point first, so the buffer is never
                    // empty below for a close.
                    if (obj.mode == FilterMode.ClosePath)
                    {
                        buffer.AddPoint(currX, currY);
                        // The start point is appended as an explicit closing point only while
                        // figureStart is still zero, that is, for the first figure; later figures
                        // get only the closed flag set below.
                        if (figureStart == 0 && buffer.AddPoint(firstX, firstY))
                        {
                            currX = buffer.LastX();
                            currY = buffer.LastY();
                            data.Add(data.Count, currX);
                            data.Add(data.Count, currY);
                        }
                    }

                    // Two or more points make a polyline; a single point is discarded.
                    if (buffer.HasCompleteSegment())
                    {
                        figure.AddChild(buffer.ToPolyLineSegment());
                    }

                    // EndFigure leaves the figure open, and ClosePath marks it closed.
                    figure.SetClosed(obj.mode == FilterMode.ClosePath);
                    if (figure.ChildCount() > 0)
                    {
                        result.AddChild(figure);
                    }

                    figure = new GarmenixPathFigure();
                    // After a close the current point goes back to the subpath start. For "M 0 0 L
                    // 10 0 Z M 20 0 L 30 0 Z", at the second Z the buffer ends at (30,0), so
                    // firstX/firstY becomes (30,0) and currX/currY becomes (20,0).
                    if (!buffer.IsEmpty())
                    {
                        currX = buffer.LastX();
                        currY = buffer.LastY();
                        if (obj.mode == FilterMode.ClosePath)
                        {
                            var tempX = firstX;
                            var tempY = firstY;
                            firstX = currX;
                            firstY = currY;
                            currX = tempX;
                            currY = tempY;
                        }
                    }

                    buffer.Clear();
                    // Records where the next figure begins; it stays nonzero from now on, which is
                    // what turns off the explicit closing point above.
                    if (objIndex < parts.Count - 1)
                    {
                        figureStart = objIndex + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger2.Log(ex);
            }
        }

        // Path data that does not end in a close still has its trailing points and figure added
        // here.
        if (buffer.HasCompleteSegment())
        {
            figure.AddChild(buffer.ToPolyLineSegment());
        }

        if (figure.ChildCount() > 0)
        {
            result.AddChild(figure);
        }

        // Only the element's own layout transform is set here; the early return above skips it.
        result.SetTransform(styleData.Layout.GetTransform());
        return result;
    }

    /// <summary>
    /// Builds the path, attaches a clip, styles it, puts it on the canvas and then calls three
    /// helpers with the same arguments. Any failure along the way is logged and the element is
    /// skipped.
    /// </summary>
    internal void RenderElement(ConfigNode styleData, GarmenixCanvas canvas, SizeF viewport, IRenderer2 elementEval)
    {
        try
        {
            var path = BuildPath(styleData, viewport);

            // Either key triggers the clip step, but BuildClipPath reads only the first key, so
            // with only the second key present it returns null and SetClip receives null.
            if (styleData.Properties.ContainsKey(StringTable.GetString(1522561450))
                || styleData.Properties.ContainsKey(StringTable.GetString(1522561434)))
            {
                path.SetClip(BuildClipPath(viewport, styleData));
            }

            this.renderer.RenderShape(path, styleData, viewport, canvas, elementEval);
            // This runs after styling, so a zero pen width set by RenderShape is raised to 1
            // before the path goes on the canvas.
            if (path.GetPen() != null && path.GetPen().GetWidth() == 0f)
            {
                path.GetPen().SetWidth(1f);
            }

            canvas.AddChild(path);

            // The helpers run in this order, and only after the path has been added to the canvas.
            var pseudoBefore = new ArcPathSegment();
            pseudoBefore.RenderWithStyle(styleData, path, canvas, viewport, this, this.svgService, elementEval);
            var pseudoAfter = new CurveSegmentBuilder();
            pseudoAfter.RenderWithStyle(styleData, path, canvas, viewport, this, this.svgService, elementEval);
            var promp = new ArcPathEmitter();
            promp.RenderWithStyle(styleData, path, canvas, viewport, this, this.svgService, elementEval);

        }
        catch (Exception ex)
        {
            ErrorLogger2.Log(ex);
        }
    }

    /// <summary>
    /// Only a single-character token that is a known command letter counts as a command; every
    /// number token and anything else returns Unknown.
    /// </summary>
    private static FilterMode ParseCommand(string pair)
    {
        pair = pair.Trim();
        if (pair.Length == 1 && commandCharMap.TryGetValue(pair[0], out var type))
        {
            return type;
        }

        return FilterMode.Unknown;
    }

    /// <summary>
    /// Moves surplus numbers out of the newest segment into a new segment. prevType is updated by
    /// ref so the caller tags later numbers with the right command. Failures are logged, not
    /// thrown.
    /// </summary>
    internal static void NormalizeSegments(List<FilterTable> parts, ref FilterMode prevType)
    {
        try
        {
            var last = parts[parts.Count - 1];
            var data = last.Weights;

            // A third number after a move starts an implied line of the same kind: "M 10 20 30 40"
            // becomes a move to (10,20) and an absolute line to (30,40), with 40 appended later to
            // the new line segment.
            if (prevType == FilterMode.MoveToRel || prevType == FilterMode.MoveToAbs)
            {
                if (data.Count > 2)
                {
                    var newSeg = new FilterTable(prevType);
                    if (prevType == FilterMode.MoveToRel)
                        newSeg.mode = FilterMode.LineToRel;
                    if (prevType == FilterMode.MoveToAbs)
                        newSeg.mode = FilterMode.LineToAbs;

                    prevType = newSeg.mode;
                    newSeg.Weights.Add(newSeg.Weights.Count, data[data.Count - 1]);
                    data.Remove(data.Count - 1);

                    parts.Add(newSeg);
                }
            }

            // A seventh number starts a new cubic segment of the same mode: "C 1 2 3 4 5 6 7 8 9
            // 10 11 12" ends up as two segments, 1 to 6 and 7 to 12.
            if (prevType == FilterMode.CurveToRel || prevType == FilterMode.CurveToAbs)
            {
                if (data.Count > 6)
                {
                    var newSeg = new FilterTable(prevType);
                    if (prevType == FilterMode.CurveToRel)
                        newSeg.mode = FilterMode.CurveToRel;
                    if (prevType == FilterMode.CurveToAbs)
                        newSeg.mode = FilterMode.CurveToAbs;

                    prevType = newSeg.mode;
                    newSeg.Weights.Add(newSeg.Weights.Count, data[data.Count - 1]);
                    data.Remove(data.Count - 1);

                    parts.Add(newSeg);
                }
            }

            // A split happens when the segment reaches eight numbers: val is then 2, and the four
            // numbers at keys 4 to 7 move to a new segment of the same mode, leaving 0 to 3. At
            // six or seven numbers val is 1 and the loop does not run.
            if (prevType == FilterMode.SmoothCurveToAbs || prevType == FilterMode.SmoothCurveToRel)
            {
                if (data.Count > 5)
                {
                    var val = data.Count / 4;
                    var indx = 4;
                    for (var i = 1; i < val; i++)
                    {
                        var newSeg = new FilterTable(prevType);
                        newSeg.mode = last.mode;
                        newSeg.Weights.Add(0, data[indx]);
                        newSeg.Weights.Add(1, data[indx + 1]);
                        newSeg.Weights.Add(2, data[indx + 2]);
                        newSeg.Weights.Add(3, data[indx + 3]);

                        parts.Add(newSeg);

                        data.Remove(indx);
                        data.Remove(indx + 1);
                        data.Remove(indx + 2);
                        data.Remove(indx + 3);
                        indx = indx + 4;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger2.Log(ex);
        }
    }

    /// <summary>
    /// The empty path is put on the canvas before its figure, clip and styling are added, so the
    /// canvas holds this same object while it is being filled in.
    /// </summary>
    internal void RenderRectangle(ConfigNode styleData, GarmenixCanvas canvas, SizeF viewport, bool isRoot, IRenderer2 elementEval)
    {
        try
        {
            var path0 = new GarmenixPath();
            canvas.AddChild(path0);
            path0.AddChild(shape.ParseArcFigure(styleData, isRoot, viewport));

            if (styleData.Properties.ContainsKey(StringTable.GetString(1522561450)) || styleData.Properties.ContainsKey(StringTable.GetString(1522561434)))
            {
                path0.SetClip(BuildClipPath(viewport, styleData));
            }

            this.renderer.RenderShape(path0, styleData, viewport, canvas, elementEval);
        }
        catch (Exception ex)
        {
            ErrorLogger2.Log(ex);
        }
    }

    /// <summary>
    /// Here the clip is attached after styling and after the path is on the canvas, the reverse of
    /// the order used by the other Render methods.
    /// </summary>
    internal void RenderPolygon(ConfigNode styleData, GarmenixCanvas canvas, SizeF viewport, bool isTop, IRenderer2 elementEval)
    {
        try
        {
            var figure = this.shape.BuildRoundedRectFigure(styleData, false);
            var result = new GarmenixPath();
            result.AddChild(figure);

            renderer.RenderShape(result, styleData, viewport, canvas, elementEval);
            canvas.AddChild(result);

            if (styleData.Properties.ContainsKey(StringTable.GetString(1522561450)) || styleData.Properties.ContainsKey(StringTable.GetString(1522561434)))
                result.SetClip(BuildClipPath(viewport, styleData));
        }
        catch (Exception ex)
        {
            ErrorLogger2.Log(ex);
        }
    }

    /// <summary>
    /// The whole path comes from BuildPolylinePath. After the clip and styling, the same three
    /// helpers as in RenderElement run in the same order.
    /// </summary>
    internal void RenderEllipse(ConfigNode styleData, GarmenixCanvas canvas, SizeF viewport, bool isTop, IRenderer2 elementEval)
    {
        try
        {
            var path0 = this.shape.BuildPolylinePath(styleData, viewport, isTop);
            if (styleData.Properties.ContainsKey(StringTable.GetString(1522561450)) || styleData.Properties.ContainsKey(StringTable.GetString(1522561434)))
            {
                path0.SetClip(BuildClipPath(viewport, styleData));
            }

            this.renderer.RenderShape(path0, styleData, viewport, canvas, elementEval);
            canvas.AddChild(path0);

            var pseudoBefore = new ArcPathSegment();
            pseudoBefore.RenderWithStyle(styleData, path0, canvas, viewport, this, this.svgService, elementEval);
            var pseudoAfter = new CurveSegmentBuilder();
            pseudoAfter.RenderWithStyle(styleData, path0, canvas, viewport, this, this.svgService, elementEval);
            var prompt = new ArcPathEmitter();
            prompt.RenderWithStyle(styleData, path0, canvas, viewport, this, this.svgService, elementEval);
        }
        catch (Exception ex)
        {
            ErrorLogger2.Log(ex);
        }
    }

    /// <summary>
    /// The clip is attached before the element's own transform is applied, and both happen before
    /// styling.
    /// </summary>
    internal void RenderLine(ConfigNode styleData, GarmenixCanvas canvas, SizeF viewport, IRenderer2 elementEval)
    {
        try
        {
            var path = new GarmenixPath();
            path.AddChild(this.shape.BuildEllipseFigure(styleData, viewport));
            if (styleData.Properties.ContainsKey(StringTable.GetString(1522561450)) || styleData.Properties.ContainsKey(StringTable.GetString(1522561434)))
            {
                path.SetClip(BuildClipPath(viewport, styleData));
            }

            if (styleData.Properties.ContainsKey(StringTable.GetString(1522931532)))
                pathService.ApplyTransform(styleData, path);

            this.renderer.RenderShape(path, styleData, viewport, canvas, elementEval);
            canvas.AddChild(path);
        }
        catch (Exception ex)
        {
            ErrorLogger2.Log(ex);
        }
    }

    /// <summary>
    /// Four coordinates are read into a single polyline segment holding two points. A coordinate
    /// whose property is missing stays 0.
    /// </summary>
    internal void RenderLineSegments(ConfigNode styleData, GarmenixCanvas canvas, SizeF viewport, IRenderer2 elementEval)
    {
        try
        {
            var x = new GarmenixPath();
            var parts = new float[4];
            // Each value is parsed with its own key as the second ParseLength argument, so the
            // converter knows which attribute it is reading.
            foreach (var at in styleData.Properties)
            {
                var key = at.Key.ToString();
                if (key == StringTable.GetString(1522562710))
                {
                    parts[0] = svgService.ParseLength(styleData.Properties[StringTable.GetString(1522562710)].ToString(), StringTable.GetString(1522562710), styleData);
                }
                else if (key == StringTable.GetString(1522562713))
                {
                    parts[1] = svgService.ParseLength(styleData.Properties[StringTable.GetString(1522562713)].ToString(), StringTable.GetString(1522562713), styleData);
                }
                else if (key == StringTable.GetString(1522543414))
                {
                    parts[2] = svgService.ParseLength(styleData.Properties[StringTable.GetString(1522543414)].ToString(), StringTable.GetString(1522543414), styleData);
                }
                else if (key == StringTable.GetString(1522562688))
                {
                    parts[3] = svgService.ParseLength(styleData.Properties[StringTable.GetString(1522562688)].ToString(), StringTable.GetString(1522562688), styleData);
                }
            }

            var path = new GarmenixPolyLineSegment(parts);
            var figure = new GarmenixPathFigure();
            figure.AddChild(path);
            x.AddChild(figure);
            // Here the transform is applied before the clip, the reverse of RenderLine. Only two
            // of the three helpers run afterwards.
            if (styleData.Properties.ContainsKey(StringTable.GetString(1522931532)))
                pathService.ApplyTransform(styleData, x);
            if (styleData.Properties.ContainsKey(StringTable.GetString(1522561450)) || styleData.Properties.ContainsKey(StringTable.GetString(1522561434)))
            {
                x.SetClip(BuildClipPath(viewport, styleData));
            }

            this.renderer.RenderShape(x, styleData, viewport, canvas, elementEval);
            canvas.AddChild(x);

            var pseudoBefore = new ArcPathSegment();
            pseudoBefore.RenderWithStyle(styleData, x, canvas, viewport, this, this.svgService, elementEval);
            var pseudoAfter = new ArcPathEmitter();
            pseudoAfter.RenderWithStyle(styleData, x, canvas, viewport, this, this.svgService, elementEval);
        }
        catch (Exception ex)
        {
            ErrorLogger2.Log(ex);
        }
    }

    /// <summary>
    /// A null key is rejected before the prefix checks, so no exception is thrown for it.
    /// </summary>
    public bool IsFunctionReference(string key)
    {
        return key != null && (key.StartsWith(StringTable.GetString(1522561143)) || key.StartsWith(StringTable.GetString(1522561147)));
    }

    /// <summary>
    /// Strips the fixed text first, then cuts at the first ')', removes surrounding single quotes
    /// and one leading '#'. After the removal, a remainder such as '#a') yields a.
    /// </summary>
    public static string ExtractReferenceId(string value)
    {
        var str = value.Replace(StringTable.GetString(1522944541), string.Empty);
        int i;
        if ((i = str.IndexOf(')')) != -1)
        {
            str = str.Substring(0, i);
        }

        str = str.Trim('\'');
        // A value that reduces to an empty string makes this index throw.
        if (str[0] == '#')
        {
            str = str.Remove(0, 1);
        }

        return str;
    }

    /// <summary>
    /// Resolves the clip reference against the definitions dictionary. A definition whose child
    /// elements have one of five names becomes a path, optionally rescaled to the referencing
    /// element's size. Returns null when nothing is found or the resulting path has no children.
    /// </summary>
    internal GarmenixPath BuildClipPath(SizeF viewport, ConfigNode styleData)
    {
        GarmenixPath result = null;
        string key;
        ConfigNode val;
        bool relative;
        // Only children with these names are rescaled in relative mode; the same names choose the
        // builder below.
        var patternAtrs = new List<string>
        {
            StringTable.GetString(1522940135),
            StringTable.GetString(1522704386),
            StringTable.GetString(1522563048),
            StringTable.GetString(1522563037),
            StringTable.GetString(1522948059),
        };

        if (styleData.Properties.ContainsKey(StringTable.GetString(1522561450)))
        {
            var defId = styleData.Properties[StringTable.GetString(1522561450)].ToString();
            // The value may hold several references; each is resolved in turn, and each match
            // creates a new result, so only the last matching reference is returned.
            var parts = defId.Split(new[] { StringTable.GetString(1522883709) }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                key = ExtractReferenceId(part);
                if (resultGroupsStore.ContainsKey(key))
                {
                    val = resultGroupsStore[key];
                    // In relative mode, child coordinates are treated as fractions of the
                    // referencing element's size, which MeasureBounds supplies with its location
                    // left at zero.
                    relative = val.Properties.ContainsKey(StringTable.GetString(1522561134)) && val.Properties[StringTable.GetString(1522561134)].ToString() == StringTable.GetString(1522561114);
                    var vb = new RectangleF();
                    if (relative)
                    {
                        vb = MeasureBounds(styleData, viewport);
                    }

                    result = new GarmenixPath();
                    foreach (var keyValuePair in val.GetChildren())
                    {
                        var innEle = keyValuePair.Value;
                        Dictionary<string, string> savedProperties = null;
                        // The child's properties are swapped for scaled copies only while its
                        // geometry is built, then restored, so the shared definition keeps its
                        // original values for the next use.
                        if (relative && patternAtrs.Contains(innEle.GetName()))
                        {
                            savedProperties = innEle.Properties;
                            ScaleRelativeAttributes(ref innEle, vb);
                        }

                        var type1 = innEle.GetName();
                        if (type1 == StringTable.GetString(1522940135))
                        {
                            result.AddChild(shape.ParseArcFigure(innEle, true, viewport));
                        }
                        else if (type1 == StringTable.GetString(1522704386))
                        {
                            result.AddChild(shape.BuildEllipseFigure(innEle, viewport));
                        }
                        else if (type1 == StringTable.GetString(1522563048))
                        {
                            result.AddChild(BuildPath(innEle, viewport));
                        }
                        else if (type1 == StringTable.GetString(1522563037))
                        {
                            // This branch replaces the result instead of adding to it, dropping
                            // any children built from earlier siblings.
                            result = shape.BuildPolylinePath(innEle, viewport, true);
                        }
                        else if (type1 == StringTable.GetString(1522948059))
                        {
                            result.AddChild(shape.BuildRoundedRectFigure(innEle, true));
                        }
                        if (savedProperties != null)
                        {
                            innEle.Properties = savedProperties;
                        }
                    }

                    // The definition's own transform is applied to the combined clip after all
                    // children are added.
                    if (val.Properties.ContainsKey(StringTable.GetString(1522931532)))
                        pathService.ApplyTransform(val, result);
                }
            }
        }

        if (result == null || result.ChildCount() == 0)
        {
            return null;
        }

        return result;
    }

    /// <summary>
    /// Replaces the child's properties with a new dictionary holding only the listed position and
    /// size keys, each multiplied by the bounds. All other properties are left out until the caller
    /// restores the saved set.
    /// </summary>
    private void ScaleRelativeAttributes(ref ConfigNode innEle, RectangleF vb)
    {
        var posAtrs = new List<string>
                      {
                          StringTable.GetString(1523047070),
                          StringTable.GetString(1522564259),
                          StringTable.GetString(1523047094),
                          StringTable.GetString(1522934845),
                      };
        var sizeAtrs = new List<string>
                       {
                           StringTable.GetString(1523047046),
                           StringTable.GetString(1522564266),
                           StringTable.GetString(1522935915),
                       };
        var newStyles = new Dictionary<string, string>();

        foreach (var at in innEle.Properties)
        {
            var key = at.Key.ToString();
            if (posAtrs.Contains(key) || sizeAtrs.Contains(key))
            {
                // Values are parsed as invariant-culture decimals, so they must be plain numbers
                // without units.
                var val = (float)System.Convert.ToDecimal(at.Value.ToString(), CultureInfo.InvariantCulture);
                if (posAtrs.Contains(key))
                    val = val * vb.Width;
                if (sizeAtrs.Contains(key))
                    val = val * vb.Height;
                // Position keys scale by width and size keys by height: 0.5 with a width of 200
                // gives 100, written back with the fixed suffix.
                newStyles.Add(key, val + StringTable.GetString(1522925897));
            }
        }

        // A fresh dictionary is assigned instead of editing the old one in place, which keeps the
        // reference saved by BuildClipPath unchanged for its restore.
        innEle.Properties = new Dictionary<string, string>(newStyles);
    }

    /// <summary>
    /// Builds a throwaway path of the element's kind only to measure it; only the size is filled in
    /// and the location stays zero.
    /// </summary>
    internal RectangleF MeasureBounds(ConfigNode styleData, SizeF viewport)
    {
        var result = new RectangleF();
        var type = styleData.GetName();
        if (type == StringTable.GetString(1522940135))
        {
            var circle0 = new GarmenixPath();
            circle0.AddChild(this.shape.ParseArcFigure(styleData, true, viewport));
            result.Size = GetPathBounds(circle0).Size;
        }
        else if (type == StringTable.GetString(1522704386))
        {
            var rect0 = new GarmenixPath();
            rect0.AddChild(this.shape.BuildEllipseFigure(styleData, viewport));
            result.Size = GetPathBounds(rect0).Size;
        }
        else if (type == StringTable.GetString(1522563048))
        {
            var path0 = this.BuildPath(styleData, viewport);
            result.Size = GetPathBounds(path0).Size;
        }
        else if (type == StringTable.GetString(1522563037))
        {
            var polygon0 = this.shape.BuildPolylinePath(styleData, viewport, true);
            result.Size = GetPathBounds(polygon0).Size;
        }
        else if (type == StringTable.GetString(1522561074))
        {
            var polyline0 = this.shape.BuildPolylinePath(styleData, viewport, true);
            result.Size = GetPathBounds(polyline0).Size;
        }
        else if (type == StringTable.GetString(1522948059))
        {
            var figure = this.shape.BuildRoundedRectFigure(styleData, true);
            var ellipse0 = new GarmenixPath();
            ellipse0.AddChild(figure);
            result.Size = GetPathBounds(ellipse0).Size;
        }

        // Element names that match no branch return an empty rectangle, which makes relative clip
        // scaling multiply by zero.
        return result;
    }

    /// <summary>
    /// Turns the path into a drawable path by visiting it with the builder, then measures that
    /// path.
    /// </summary>
    internal RectangleF GetPathBounds(GarmenixPath path)
    {
        var pc = new GraphicsPathBuilder2();
        path.Visit(pc);
        return pc.GetPath().GetBounds();
    }
    #endregion

    /// <summary>
    /// Holds the points of the polyline being built as alternating x and y values, and never stores
    /// the same point twice in a row.
    /// </summary>
    private sealed class PathPointBuffer
    {
        private List<float> coordinates = new List<float>();

        public PathPointBuffer()
        {
        }

        private int Count
        {
            get
            {
                return coordinates.Count;
            }
        }

        /// <summary>
        /// Four coordinates are two points, the least a polyline needs.
        /// </summary>
        public bool HasCompleteSegment()
        {
            return coordinates.Count >= 4;
        }

        public bool IsEmpty()
        {
            return Count == 0;
        }

        /// <summary>
        /// LastX and LastY expect a non-empty buffer; on an empty one the index is negative and the
        /// list throws.
        /// </summary>
        public float LastX()
        {
            return coordinates[Count - 2];
        }

        public float LastY()
        {
            return coordinates[Count - 1];
        }

        public void Clear()
        {
            coordinates.Clear();
        }

        /// <summary>
        /// Adds the point unless it exactly equals the last one and reports whether it was added.
        /// BuildPath moves the current point only on true.
        /// </summary>
        public bool AddPoint(float x, float y)
        {
            if (Count == 0 || coordinates[Count - 2] != x || coordinates[Count - 1] != y)
            {
                coordinates.Add(x);
                coordinates.Add(y);
                return true;
            }

            return false;
        }

        public GarmenixPolyLineSegment ToPolyLineSegment()
        {
            return new GarmenixPolyLineSegment(coordinates);
        }
    }
}

internal sealed partial class BorderSideProperty : StyleResolverBase
{
    /// <summary>
    /// Fixed at creation; every lookup below branches on it.
    /// </summary>
    private readonly BorderSide side;

    /// <summary>
    /// Private so that instances are made only through Create.
    /// </summary>
    private BorderSideProperty(CssPropertyRules rules, BorderSide side) : base(rules)
    {
        this.side = side;
    }

    /// <summary>
    /// Always returns a new instance; nothing is cached per side.
    /// </summary>
    internal static BorderSideProperty Create(CssPropertyRules rules, BorderSide side)
    {
        return new BorderSideProperty(rules, side);
    }

    /// <summary>
    /// Получает цвет разделительной линии блока
    /// </summary>
    public Color GetColor()
    {
        // Each known side reads its own border colour property; any other side value returns black
        // without reading a property.
        switch (side)
        {
            case BorderSide.Left2:
                {
                    return GetColor(CssProperty2.BorderLeftColor);
                }

            case BorderSide.Right2:
                {
                    return GetColor(CssProperty2.BorderRightColor);
                }

            case BorderSide.Top2:
                {
                    return GetColor(CssProperty2.BorderTopColor);
                }

            case BorderSide.Bottom2:
                {
                    return GetColor(CssProperty2.BorderBottomColor);
                }

            default:
                {
                    return Color.Black;
                }
        }
    }

    /// <summary>
    /// Each known side wraps its own border width value in a LengthValue.
    /// </summary>
    public LengthValue GetWidth()
    {
        switch (side)
        {
            case BorderSide.Left2:
                {
                    return LengthValue.FromValue(GetPropertyValue(CssProperty2.BorderLeftWidth));
                }

            case BorderSide.Right2:
                {
                    return LengthValue.FromValue(GetPropertyValue(CssProperty2.BorderRightWidth));
                }

            case BorderSide.Top2:
                {
                    return LengthValue.FromValue(GetPropertyValue(CssProperty2.BorderTopWidth));
                }

            case BorderSide.Bottom2:
                {
                    return LengthValue.FromValue(GetPropertyValue(CssProperty2.BorderBottomWidth));
                }

            default:
                {
                    // Unlike GetColor there is no fallback here, so callers must handle null for
                    // any other side value.
                    return null;
                }
        }
    }
}
