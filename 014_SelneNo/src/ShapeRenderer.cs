/*
 * Turns parsed SVG elements into drawable CompositeShape trees for path data, circles, ellipses,
 * lines and rectangles, and adds them to a ShapeGroup2. Path data takes two passes in
 * BuildPathGeometry. The first groups tokens into LookupTables4 figures, with NormalizeSegments
 * splitting surplus coordinates into new figures. The second resolves each figure into absolute
 * points, which collect in a PointBuffer until a curve, an arc or a figure end flushes them into a
 * ClosedShape subpath. Each Render method builds the geometry, attaches a clip from
 * BuildClipGeometry when clip-path or mask is set, applies style through the shared
 * ShapeStyleConverter, and reports exceptions instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

using Newtonsoft.Json;

/// <summary>
/// Builds drawable shapes from SVG elements
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class ShapeRenderer
{
    /// <summary>
    /// Path constants
    /// </summary>
    private static readonly Dictionary<char, PathCommand> SymbolToConstant = new Dictionary<char, PathCommand>
    {
            { 'M', PathCommand.MoveAbsulutlyTo },
            { 'm', PathCommand.MoveRelatively },
            { 'Z', PathCommand.EndLine },
            { 'z', PathCommand.EndLine },
            { 'L', PathCommand.LineAbsolutlyTo },
            { 'l', PathCommand.LineRelatively },
            { 'H', PathCommand.VerticalLineAbsolutlyTo },
            { 'h', PathCommand.VerticalLineRelatively },
            { 'V', PathCommand.HorisontalLineAbsolutlyTo },
            { 'v', PathCommand.HorisontalLineRelatively },
            { 'C', PathCommand.CurveCubicAbsolutlyTo },
            { 'c', PathCommand.CurveCubicRelatively },
            { 'S', PathCommand.CurveCubicSpecialAbsolutlyTo },
            { 's', PathCommand.CurveCubicSpecialRelatively },
            { 'Q', PathCommand.CurveQuadraticAbsolutlyTo },
            { 'q', PathCommand.CurveQuadraticRelatively },
            { 'T', PathCommand.CurveQuadraticSpecialAbsolutlyTo },
            { 't', PathCommand.CurveQuadraticSpecialRelatively },
            { 'A', PathCommand.Arc },
            { 'a', PathCommand.ArcRelatively }
    };

    /// <summary>
    /// Size calculator
    /// </summary>
    [JsonProperty]
    private LengthConverter sizeCalculator;

    /// <summary>
    /// Elements builder
    /// </summary>
    [JsonProperty]
    private PathBuilder3 figureBuilder;

    /// <summary>
    /// Transformator coordinat
    /// </summary>
    [JsonProperty]
    private TransformParser coordinatTransformator;

    /// <summary>
    /// PDF Line Points
    /// </summary>
    [JsonProperty]
    private Dictionary<int, float> pdfLinePoints;

    /// <summary>
    /// Path attributes builder
    /// </summary>
    [JsonProperty]
    private ShapeStyleConverter pathAttributesBuilder;

    /// <summary>
    /// Move terminals
    /// </summary>
    private readonly List<int> moveTerminals;

    /// <summary>
    /// Draw terminals
    /// </summary>
    private readonly List<int> drawTerminals;

    /// <summary>
    /// Path figures
    /// </summary>
    private readonly List<int> pathFigures;

    /// <summary>
    /// Clip path table
    /// </summary>
    [JsonProperty]
    private Dictionary<string, SvgElement2> clipTable;

    /// <summary>
    /// Gets clip table
    /// </summary>
    public Dictionary<string, SvgElement2> GetClipPaths()
    {
        // Returns the dictionary itself, so entries a caller adds or removes are seen by
        // BuildClipGeometry, which looks clip elements up here by the id that ExtractReferenceId
        // produces.
        return this.clipTable;
    }

    /// <summary>
    /// Gets size calculator
    /// </summary>
    internal LengthConverter GetLengthConverter()
    {
        // The same converter instance also turns every numeric path token and every rectangle
        // attribute in this class into a float.
        return this.sizeCalculator;
    }

    /// <summary>
    /// Gets figure builder
    /// </summary>
    public PathBuilder3 GetShapeFactory()
    {
        // BuildClipGeometry and GetElementBounds reach the shape factory through this getter
        // rather than the field.
        return this.figureBuilder;
    }

    /// <summary>
    /// Gets path attributes builder
    /// </summary>
    public ShapeStyleConverter GetPathStyleApplier()
    {
        return this.pathAttributesBuilder;
    }

    /// <summary>
    /// Сross path parser
    /// </summary>
    internal CompositeShape BuildPathGeometry(SvgElement2 element, SizeF elementSize)
    {
        // Builds one composite shape from the element's path data in two passes: tokens are first
        // grouped into command figures, then each figure is turned into absolute geometry, with
        // straight runs collected as point lists and curves and arcs appended as separate
        // children.
        var bitPath = new CompositeShape();
        // Winding (nonzero) fill mode fills overlapping subpaths whatever their direction, rather
        // than alternating filled and empty regions.
        bitPath.SetFillMode(FillMode.Winding);

        // With no d attribute, or an empty one, the method returns an empty shape before the
        // element's transform is set.
        var d = element.Properties.ContainsKey(PresentationAttribute.D) ? element.Properties[PresentationAttribute.D]?.ToString() : null;

        if (string.IsNullOrEmpty(d))
        { 
            return bitPath; 
        }

        // Each token is either a single command letter or a numeric value; ParseCharSymbol maps
        // numeric tokens to PathCommand.Space.
        var symbols = ParseD(d);
        var tempFigures = new List<LookupTables4>();

        // prevFigureTerminalPoint marks that the first command was a relative move turned
        // absolute; prevFigureLastChar counts the tokens consumed so far; prevChar and lastChar
        // hold the command that owns the next numeric value.
        var prevFigureTerminalPoint = false;

        var prevFigureLastChar = 0;
        var prevChar = PathCommand.Space;
        var lastChar = PathCommand.Space;
        var moveToFlag = false;

        foreach (var symbol in symbols)
        {
            var symbolChar = ParseCharSymbol(symbol);

            // On the fourth token, after a leading relative move, a number opens a relative line,
            // so "m 10 20 30 40" yields M(10,20) and l(30,40). Without this, NormalizeSegments
            // would see an absolute move and split the surplus as an absolute line.
            if (prevFigureTerminalPoint && prevFigureLastChar == 3 && symbolChar == PathCommand.Space)
            {
                tempFigures.Add(new LookupTables4(PathCommand.LineRelatively)); // instead move command converting to line command
                prevChar = PathCommand.LineRelatively;
                prevFigureTerminalPoint = false;
            }

            if (symbolChar != PathCommand.Space)
            {
                // A relative move that opens the path has no current point to be relative to, so
                // it is treated as an absolute move.
                if (tempFigures.Count == 0 && symbolChar == PathCommand.MoveRelatively)
                {
                    symbolChar = PathCommand.MoveAbsulutlyTo;
                    prevFigureTerminalPoint = true;
                }
                
                if (symbolChar == PathCommand.MoveRelatively || symbolChar == PathCommand.MoveAbsulutlyTo)
                {
                    // A move that follows drawing commands not ended by Z first ends the previous
                    // figure as open, so each subpath is committed before the next one starts.
                    if (lastChar != PathCommand.Space && lastChar != PathCommand.EndLine)
                    {
                        tempFigures.Add(new LookupTables4(PathCommand.EndOpenFigure));
                    }
                }
                
                tempFigures.Add(new LookupTables4(symbolChar));
                prevChar = symbolChar;
                // Every command letter restarts the x/y alternation tracked by moveToFlag.
                moveToFlag = false;
            }
            else 
            {
                // Numbers are appended to the most recent figure with keys 0, 1, 2 and so on. A
                // number that comes before any command indexes position -1 and throws, and this
                // loop has no catch.
                var lastSet = tempFigures[tempFigures.Count - 1].PrimaryValues;
                var key = lastSet.Count;
                
                // Both branches append the value in the same way; the flag only alternates between
                // the two halves of a coordinate pair, and it stays false inside arc parameter
                // lists.
                if (moveToFlag)
                {
                    lastSet.Add(key, this.sizeCalculator.ParseLength(symbol, string.Empty, element));
                    moveToFlag = false;
                }
                else
                {
                    lastSet.Add(key, this.sizeCalculator.ParseLength(symbol, string.Empty, element));
                    if (prevChar != PathCommand.Arc && prevChar != PathCommand.ArcRelatively)
                    {
                        moveToFlag = true;
                    }
                }
            }

            // Called after every token, so each figure is checked one value at a time. The call
            // may move the newest value into a new figure and change prevChar, for example from a
            // move to a line.
            NormalizeSegments(tempFigures, ref prevChar);
            lastChar = prevChar;

            prevFigureLastChar = prevFigureLastChar + 1;
        }

        // The second pass walks the figures in order. needStrack stays 0 until a figure end that
        // is not the last figure; from then on, a Z no longer appends the subpath start point to
        // the collector.
        int needStrack = 0;
        // Holds the flat x,y list of the straight run in progress; it is flushed into
        // tempLogicalPath once it has at least two points.
        var tempCollector = new PointBuffer();
        // prevAbsolutX/Y is the current point; prevFigureAbsolutX/Y is the start of the current
        // subpath, which Z returns to.
        float prevAbsolutX = 0, prevAbsolutY = 0, prevFigureAbsolutX = 0, prevFigureAbsolutY = 0; 
        var tempLogicalPath = new ClosedShape();
        for (int i = 0; i < tempFigures.Count; i++)
        {
            // The shared pdfLinePoints table is emptied before each figure, so its contents
            // describe only the figure being processed.
            this.pdfLinePoints.Clear();
            // A failure in one figure is reported and the loop continues with the next figure, so
            // a bad command drops only its own segment.
            try
            {
                var currentPath = tempFigures[i];
                LookupTables4 nextFigure = null;
                if (i < tempFigures.Count - 1)
                {
                    nextFigure = tempFigures[i + 1];
                }

                LookupTables4 prevFigure = null;
                if (i > 0)
                {
                    prevFigure = tempFigures[i - 1];
                }

                var points = currentPath.PrimaryValues;
                var bezierPoints = currentPath.SecondaryValues;

                // Each absolute move pair is added as a point; an exact repeat of the previous
                // point is skipped and not recorded in SecondaryValues.
                if (currentPath.Mode == PathCommand.MoveAbsulutlyTo)
                {
                    for (int j = 0; j < points.Count; j += 2)
                    {
                        if (tempCollector.AddPoint(points[j], points[j + 1]))
                        {
                            prevAbsolutX = tempCollector.LastX();
                            prevAbsolutY = tempCollector.LastY();

                            bezierPoints.Add(bezierPoints.Count, prevAbsolutX);
                            bezierPoints.Add(bezierPoints.Count, prevAbsolutY);
                        }
                    }

                    // The last move point becomes the subpath start that a later Z closes back to.
                    prevFigureAbsolutX = prevAbsolutX;
                    prevFigureAbsolutY = prevAbsolutY;
                }
                else if (currentPath.Mode == PathCommand.MoveRelatively)
                {
                    // Each pair is offset from the current point as updated by the previous pair;
                    // from (5,5), "m 1 1 2 2" gives (6,6) and then (8,8).
                    for (int j = 0; j < points.Count; j += 2)
                    {
                        if (tempCollector.AddPoint(prevAbsolutX + points[j], prevAbsolutY + points[j + 1]))
                        {
                            prevAbsolutX = tempCollector.LastX();
                            prevAbsolutY = tempCollector.LastY();

                            bezierPoints.Add(bezierPoints.Count, prevAbsolutX);
                            bezierPoints.Add(bezierPoints.Count, prevAbsolutY);
                        }
                    }

                    prevFigureAbsolutX = prevAbsolutX;
                    prevFigureAbsolutY = prevAbsolutY;
                }
                else if (currentPath.Mode == PathCommand.LineAbsolutlyTo)
                {
                    // Fewer than two values throws, and the catch below reports it and skips this
                    // figure.
                    if (points.Count < 2)
                    {
                        throw new ArgumentException("Line command is not valid for parsing");
                    }

                    // After a curve or arc the collector has been reset, so the current point is
                    // seeded first to keep the line connected to the previous segment.
                    if (prevFigure != null && tempCollector.IsEmpty())
                    {
                        tempCollector.AddPoint(prevAbsolutX, prevAbsolutY);
                    }

                    var newAbsolutX = points[0];
                    var newAbsolutY = points[1];
                    for (var j = 0; j < points.Count; j += 2)
                    {
                        newAbsolutX = points[j];
                        newAbsolutY = points[j + 1];
                        if (tempCollector.AddPoint(newAbsolutX, newAbsolutY))
                        {
                            bezierPoints.Add(bezierPoints.Count, newAbsolutX);
                            bezierPoints.Add(bezierPoints.Count, newAbsolutY);
                        }
                    }

                    // The last pair listed becomes the current point, even when AddPoint skipped
                    // it as a duplicate.
                    prevAbsolutX = newAbsolutX;
                    prevAbsolutY = newAbsolutY;
                }
                else if (currentPath.Mode == PathCommand.LineRelatively)
                {
                    // Each pair moves from the current point left by the previous pair; from
                    // (5,5), "l 10 0 0 10" adds (15,5) and then (15,15).
                    if (prevFigure != null && tempCollector.IsEmpty())
                    {
                        tempCollector.AddPoint(prevAbsolutX, prevAbsolutY);
                    }

                    for (var j = 0; j < points.Count; j += 2)
                    {
                        if (tempCollector.AddPoint(prevAbsolutX + points[j], prevAbsolutY + points[j + 1]))
                        {
                            prevAbsolutX = tempCollector.LastX();
                            prevAbsolutY = tempCollector.LastY();

                            bezierPoints.Add(bezierPoints.Count, prevAbsolutX);
                            bezierPoints.Add(bezierPoints.Count, prevAbsolutY);
                        }
                    }
                }
                else if (currentPath.Mode == PathCommand.VerticalLineAbsolutlyTo)
                {
                    // 'H' maps to this mode: each value replaces x while y stays fixed. Unlike the
                    // other one-axis modes, the loop runs even when this is the first figure.
                    if (prevFigure != null)
                    {
                        tempCollector.AddPoint(prevAbsolutX, prevAbsolutY);
                    }

                    for (var j = 0; j < points.Count; j++)
                    {
                        if (tempCollector.AddPoint(points[j], prevAbsolutY))
                        {
                            prevAbsolutX = tempCollector.LastX();
                            prevAbsolutY = tempCollector.LastY();

                            bezierPoints.Add(bezierPoints.Count, prevAbsolutX);
                            bezierPoints.Add(bezierPoints.Count, prevAbsolutY);
                        }
                    }
                }
                else if (currentPath.Mode == PathCommand.VerticalLineRelatively)
                {
                    // 'h' maps to this mode: each value is added to x. Nothing is drawn when this
                    // is the first figure.
                    if (prevFigure != null)
                    {
                        tempCollector.AddPoint(prevAbsolutX, prevAbsolutY);
                        for (var j = 0; j < points.Count; j++)
                        {
                            if (tempCollector.AddPoint(prevAbsolutX + points[j], prevAbsolutY))
                            {
                                prevAbsolutX = tempCollector.LastX();
                                prevAbsolutY = tempCollector.LastY();

                                bezierPoints.Add(bezierPoints.Count, prevAbsolutX);
                                bezierPoints.Add(bezierPoints.Count, prevAbsolutY);
                            }
                        }   
                    }
                }
                else if (currentPath.Mode == PathCommand.HorisontalLineAbsolutlyTo)
                {
                    // 'V' maps to this mode: each value replaces y while x stays fixed, and only
                    // when a previous figure exists.
                    if (prevFigure != null)
                    {
                        tempCollector.AddPoint(prevAbsolutX, prevAbsolutY);
                        for (var j = 0; j < points.Count; j++)
                        {
                            if (tempCollector.AddPoint(prevAbsolutX, points[j]))
                            {
                                prevAbsolutX = tempCollector.LastX();
                                prevAbsolutY = tempCollector.LastY();

                                bezierPoints.Add(bezierPoints.Count, prevAbsolutX);
                                bezierPoints.Add(bezierPoints.Count, prevAbsolutY);
                            }
                        }
                    }
                }
                else if (currentPath.Mode == PathCommand.HorisontalLineRelatively)
                {
                    // 'v' maps to this mode: each value is added to y, and only when a previous
                    // figure exists.
                    if (prevFigure != null)
                    {
                        tempCollector.AddPoint(prevAbsolutX, prevAbsolutY);
                        for (var j = 0; j < points.Count; j++)
                        {
                            if (tempCollector.AddPoint(prevAbsolutX, prevAbsolutY + points[j]))
                            {
                                prevAbsolutX = tempCollector.LastX();
                                prevAbsolutY = tempCollector.LastY();

                                bezierPoints.Add(bezierPoints.Count, prevAbsolutX);
                                bezierPoints.Add(bezierPoints.Count, prevAbsolutY);
                            }
                        }
                    }
                }
                else if (currentPath.Mode == PathCommand.ArcRelatively || currentPath.Mode == PathCommand.Arc)
                {
                    // The pending straight run is committed before the arc, so the arc segments
                    // follow it in drawing order.
                    if (tempCollector.HasCompleteCurve())
                    {
                        tempLogicalPath.AddChild(tempCollector.ToPathData());
                    }

                    // Arcs take seven values each: rx, ry, x-axis rotation, large-arc flag, sweep
                    // flag, end x and end y.
                    for (var j = 0; j < points.Count; j += 7)
                    {   
                        float deltaAbsolutX = 0, deltaAbsolutY = 0; 

                        // For relative arcs, the end point is offset from the current point as it
                        // stands after any previous arc in the same figure.
                        if (currentPath.Mode == PathCommand.ArcRelatively)
                        {
                            deltaAbsolutX = prevAbsolutX;
                            deltaAbsolutY = prevAbsolutY;
                        }

                        // A flag counts as set when its value is nonzero; the arc segments are
                        // appended straight to the current subpath.
                        ArcGeometry2.AddArcSegments(new PointF(prevAbsolutX, prevAbsolutY), new PointF(points[j + 5] + deltaAbsolutX, points[j + 6] + deltaAbsolutY), new SizeF(points[j], points[j + 1]), points[j + 2], points[j + 3] != 0, points[j + 4] != 0, tempLogicalPath);
                        prevAbsolutX = points[j + 5] + deltaAbsolutX;
                        prevAbsolutY = points[j + 6] + deltaAbsolutY;
                    }

                    // Clearing the collector makes a following line seed itself from the arc end
                    // point.
                    tempCollector.Reset();
                }
                else
                {
                    // Modes whose int value is listed in moveTerminals are built as curve segments
                    // by the figure builder, starting from the current point.
                    if (moveTerminals.Contains((int)currentPath.Mode))
                    {
                        if (tempCollector.HasCompleteCurve())
                        {
                            tempLogicalPath.AddChild(tempCollector.ToPathData());
                        }

                        // The previous figure is passed along, and currentPath is passed by
                        // reference, so the builder can read the preceding command's data and
                        // replace the figure.
                        var tempCfvPath = this.figureBuilder.BuildCurveSegments(element, ref currentPath, prevFigure, true, prevAbsolutX, prevAbsolutY);
                        foreach (var cfvPath in tempCfvPath)
                        {
                            tempLogicalPath.AddChild(cfvPath);
                        }

                        // When the next figure's mode is in drawTerminals, the subpath built so
                        // far is committed now, and a fresh one collects what follows.
                        if (nextFigure != null && drawTerminals.Contains((int)nextFigure.Mode))
                        {
                            if (tempLogicalPath.ChildCount() > 0)
                            {
                                bitPath.AddChild(tempLogicalPath);
                            }

                            tempLogicalPath = new ClosedShape();
                        }

                        tempCollector.Reset();
                        // The end of the last generated segment becomes the current point for the
                        // next figure.
                        prevAbsolutX = tempCfvPath[tempCfvPath.Length - 1].Curve.EndPoint.X;
                        prevAbsolutY = tempCfvPath[tempCfvPath.Length - 1].Curve.EndPoint.Y;
                    }
                    else if (currentPath.Mode == PathCommand.EndLine || currentPath.Mode == PathCommand.EndOpenFigure)
                    {
                        // Z closes and EndOpenFigure leaves open; both commit the pending run and
                        // the subpath to bitPath.
                        if (currentPath.Mode == PathCommand.EndLine)
                        {
                            tempCollector.AddPoint(prevAbsolutX, prevAbsolutY);
                            // For "M 0 0 L 10 0 L 10 10 Z" the collector gets (10,10), which is
                            // skipped as a repeat, and then (0,0), giving a closing edge back to
                            // the start.
                            if (needStrack == 0 && tempCollector.AddPoint(prevFigureAbsolutX, prevFigureAbsolutY))
                            {
                                prevAbsolutX = tempCollector.LastX();
                                prevAbsolutY = tempCollector.LastY();

                                bezierPoints.Add(bezierPoints.Count, prevAbsolutX);
                                bezierPoints.Add(bezierPoints.Count, prevAbsolutY);
                            }
                        }

                        if (tempCollector.HasCompleteCurve())
                        {
                            tempLogicalPath.AddChild(tempCollector.ToPathData());
                        }

                        // Only Z marks the subpath as closed; an EndOpenFigure inserted before a
                        // move leaves it open.
                        tempLogicalPath.SetIsClosed(currentPath.Mode == PathCommand.EndLine);

                        if (tempLogicalPath.ChildCount() > 0)
                        {
                            bitPath.AddChild(tempLogicalPath);
                        }

                        // Later figures go into a new subpath, so each closed or open figure is a
                        // separate child of bitPath.
                        tempLogicalPath = new ClosedShape();
                        if (!tempCollector.IsEmpty())
                        {
                            prevAbsolutX = tempCollector.LastX();
                            prevAbsolutY = tempCollector.LastY();
                            // After Z, the current point becomes the old subpath start, as SVG
                            // requires after a closepath. The last collected point is kept as the
                            // new start for commands that follow without a move.
                            if (currentPath.Mode == PathCommand.EndLine)
                            {
                                float tempX = prevFigureAbsolutX;
                                float tempY = prevFigureAbsolutY;

                                prevFigureAbsolutX = prevAbsolutX;
                                prevFigureAbsolutY = prevAbsolutY;

                                prevAbsolutX = tempX;
                                prevAbsolutY = tempY;
                            }
                        }

                        tempCollector.Reset();
                        // Set only when more figures follow, so a single-figure path keeps the
                        // explicit closing point.
                        if (i < tempFigures.Count - 1)
                        {
                            needStrack = i + 1;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported and swallowed, so the partly built shape is still
                // returned.
                ExceptionReporter.ReportFailure(e);
            }
        }

        // Path data that does not end in Z or a move leaves its last run pending, and it is
        // committed here.
        if (tempCollector.HasCompleteCurve())
        {
            tempLogicalPath.AddChild(tempCollector.ToPathData());
        }

        if (tempLogicalPath.ChildCount() > 0)
        {
            bitPath.AddChild(tempLogicalPath);
        }

        // The element's transform applies to the whole composite, not to individual subpaths.
        bitPath.SetRenderTransform(element.ParsedProperties.GetTransform());
        return bitPath;
    }

    internal void RenderPathElement(SvgElement2 element, ShapeGroup2 bitPath, SizeF elementSize, ITextMeasurer measurer)
    {
        try
        {
            // Builds the path geometry, clips it, styles it, adds it to the group, and then lets
            // three helpers process the element and the finished shape.
            var lastPath = this.BuildPathGeometry(element, elementSize);

            // When only mask is present, BuildClipGeometry skips its clip-path block and the clip
            // set is null.
            if (element.Properties.ContainsKey(PresentationAttribute.ClipPath) || element.Properties.ContainsKey(PresentationAttribute.Mask))
            {
                lastPath.SetClip(this.BuildClipGeometry(elementSize, element));
            }

            this.pathAttributesBuilder.ApplyStyle(lastPath, element, elementSize, bitPath, measurer);

            // A pen that styling leaves at width 0 is widened to 1, so stroked paths stay visible.
            if (lastPath.GetPen() != null && lastPath.GetPen().GetWidth() == 0f)
            {
                lastPath.GetPen().SetWidth(1f);
            }

            bitPath.AddChild(lastPath);

            // The three helpers run only after the shape has been styled and added to bitPath;
            // each receives this renderer and the shared length converter.
            ArcSegmentRenderer filterBuilder = new ArcSegmentRenderer();
            filterBuilder.RenderShape(element, lastPath, bitPath, elementSize, this, this.sizeCalculator, measurer);

            PathFigureBuilder maskBuilder = new PathFigureBuilder();
            maskBuilder.RenderShape(element, lastPath, bitPath, elementSize, this, this.sizeCalculator, measurer);

            ArrowCapWriter markerBuilder = new ArrowCapWriter();
            markerBuilder.RenderShape(element, lastPath, bitPath, elementSize, this, this.sizeCalculator, measurer);
        }
        catch (Exception e)
        {
            ExceptionReporter.ReportFailure(e);
        }
    }

    /// <summary>
    /// Parses a single path command symbol
    /// </summary>
    private static PathCommand ParseCharSymbol(string symbol)
    {
        // Surrounding whitespace is ignored: "L" maps to LineAbsolutlyTo, while "10", "LL" or an
        // unknown letter all return Space, which the caller treats as a numeric token.
        symbol = symbol.Trim();
        if (symbol.Length == 1)
        {
            PathCommand command;
            if (SymbolToConstant.TryGetValue(symbol[0], out command))
            {
                return command;
            }
        }

        return PathCommand.Space;
    }

    /// <summary>
    /// Splits surplus coordinates of the last figure into new figures
    /// </summary>
    internal static void NormalizeSegments(List<LookupTables4> figures, ref PathCommand command)
    {
        try
        {
            // Inspects only the newest figure. Because it runs after every token, at most one
            // surplus value needs splitting at a time, except for smooth cubics.
            var lastFigure = figures[figures.Count - 1];
            var values = lastFigure.PrimaryValues;

            if (command == PathCommand.MoveRelatively || command == PathCommand.MoveAbsulutlyTo)
            {
                // A third value on a move starts a line of the same relativity, so "M 1 2 3 4"
                // becomes M(1,2) and L(3,4), and command switches so later values go to the line.
                if (values.Count > 2)
                {
                    var figure = new LookupTables4(command);
                    if (command == PathCommand.MoveRelatively)
                    {
                        figure.Mode = PathCommand.LineRelatively;
                    }

                    if (command == PathCommand.MoveAbsulutlyTo)
                    {
                        figure.Mode = PathCommand.LineAbsolutlyTo;
                    }

                    command = figure.Mode;
                    // Moves only the newest value; the key removed is the last one, so the
                    // remaining keys stay 0..Count-1.
                    figure.PrimaryValues.Add(figure.PrimaryValues.Count, values[values.Count - 1]);
                    values.Remove(values.Count - 1);
                    figures.Add(figure);
                }
            }

            if (command == PathCommand.CurveCubicRelatively || command == PathCommand.CurveCubicAbsolutlyTo)
            {
                // A seventh value starts another cubic of the same kind, so twelve values after
                // 'C' become two six-value curves.
                if (values.Count > 6)
                {
                    var figure = new LookupTables4(command);
                    figure.Mode = command;
                    figure.PrimaryValues.Add(figure.PrimaryValues.Count, values[values.Count - 1]);
                    values.Remove(values.Count - 1);
                    figures.Add(figure);
                }
            }

            if (command == PathCommand.CurveCubicSpecialAbsolutlyTo || command == PathCommand.CurveCubicSpecialRelatively)
            {
                if (values.Count > 5)
                {
                    // Splitting happens only once a second full group of four exists: with 8
                    // values, segmentCount is 2, so values 4..7 move to a new figure; with 6 or 7
                    // values the loop does not run.
                    int segmentCount = values.Count / 4;
                    int index = 4;
                    for (int k = 1; k < segmentCount; k++)
                    {
                        var figure = new LookupTables4(command);
                        figure.Mode = lastFigure.Mode;
                        figure.PrimaryValues.Add(0, values[index]);
                        figure.PrimaryValues.Add(1, values[index + 1]);
                        figure.PrimaryValues.Add(2, values[index + 2]);
                        figure.PrimaryValues.Add(3, values[index + 3]);
                        figures.Add(figure);

                        // Removes the moved keys from the original figure, so it keeps only its
                        // first four values.
                        values.Remove(index);
                        values.Remove(index + 1);
                        values.Remove(index + 2);
                        values.Remove(index + 3);
                        index += 4;
                    }
                }
            }
        }
        catch (Exception e)
        {
            // An empty figure list throws on the first line; the exception is reported and no
            // split happens.
            ExceptionReporter.ReportFailure(e);
        }
    }

    internal void RenderBasicShape(SvgElement2 element, ShapeGroup2 bitPath, SizeF elementSize, bool strokePath, ITextMeasurer measurer)
    {
        try
        {
            // The shape is added to the group before it is styled or clipped, so those later
            // changes act on the instance already in the group.
            CompositeShape newPath = new CompositeShape();
            bitPath.AddChild(newPath);
            newPath.AddChild(this.figureBuilder.BuildArcPath(element, strokePath, elementSize));

            if (element.Properties.ContainsKey(PresentationAttribute.ClipPath) || element.Properties.ContainsKey(PresentationAttribute.Mask))
            {
                newPath.SetClip(this.BuildClipGeometry(elementSize, element));
            }

            this.pathAttributesBuilder.ApplyStyle(newPath, element, elementSize, bitPath, measurer);
        }
        catch (Exception e)
        {
            ExceptionReporter.ReportFailure(e);
        }
    }

    internal void RenderPathOutline(SvgElement2 element, ShapeGroup2 bitPath, SizeF elementSize, bool strokePath, ITextMeasurer measurer)
    {
        try
        {
            // Rectangle geometry is built without the stroke option that BuildClipGeometry passes
            // for clip rectangles.
            var path = this.figureBuilder.BuildRoundedRectangle(element, false);
            CompositeShape newPath = new CompositeShape();
            newPath.AddChild(path);

            this.pathAttributesBuilder.ApplyStyle(newPath, element, elementSize, bitPath, measurer);
            bitPath.AddChild(newPath);

            // The clip is attached after styling and after the shape is in the group; it is set on
            // the same instance, so the group sees it.
            if (element.Properties.ContainsKey(PresentationAttribute.ClipPath) || element.Properties.ContainsKey(PresentationAttribute.Mask))
            {
                newPath.SetClip(this.BuildClipGeometry(elementSize, element));
            }
        }
        catch (Exception e)
        {
            ExceptionReporter.ReportFailure(e);
        }
    }

    internal void RenderLineWithMarkers(SvgElement2 element, ShapeGroup2 bitPath, SizeF elementSize, bool strokePath, ITextMeasurer measurer)
    {
        try
        {
            // The figure builder returns a complete composite shape here, which is then treated
            // like a path: clip, style, add, then the three helper passes.
            var path = this.figureBuilder.BuildGeometry(element, elementSize, strokePath);

            if (element.Properties.ContainsKey(PresentationAttribute.ClipPath) || element.Properties.ContainsKey(PresentationAttribute.Mask))
            {
                path.SetClip(this.BuildClipGeometry(elementSize, element));
            }

            this.pathAttributesBuilder.ApplyStyle(path, element, elementSize, bitPath, measurer);
            bitPath.AddChild(path);

            ArcSegmentRenderer filterBuilder = new ArcSegmentRenderer();
            filterBuilder.RenderShape(element, path, bitPath, elementSize, this, this.sizeCalculator, measurer);

            PathFigureBuilder maskBuilder = new PathFigureBuilder();
            maskBuilder.RenderShape(element, path, bitPath, elementSize, this, this.sizeCalculator, measurer);

            ArrowCapWriter markerBuilder = new ArrowCapWriter();
            markerBuilder.RenderShape(element, path, bitPath, elementSize, this, this.sizeCalculator, measurer);
        }
        catch (Exception e)
        {
            ExceptionReporter.ReportFailure(e);
        }
    }

    internal void RenderSimpleShape(SvgElement2 element, ShapeGroup2 bitPath, SizeF elementSize, ITextMeasurer measurer)
    {
        try
        {
            // Unlike the path and rectangle methods, an element transform is applied here through
            // the coordinate transformer after the clip is set and before styling.
            CompositeShape newPath = new CompositeShape();
            newPath.AddChild(this.figureBuilder.BuildEllipsePath(element, elementSize));

            if (element.Properties.ContainsKey(PresentationAttribute.ClipPath) || element.Properties.ContainsKey(PresentationAttribute.Mask))
            {
                newPath.SetClip(this.BuildClipGeometry(elementSize, element));
            }

            if (element.Properties.ContainsKey(PresentationAttribute.CoordinateTransform))
            {
                this.coordinatTransformator.ApplyTransform(element, newPath);
            }

            this.pathAttributesBuilder.ApplyStyle(newPath, element, elementSize, bitPath, measurer);
            bitPath.AddChild(newPath);
        }
        catch (Exception e)
        {
            ExceptionReporter.ReportFailure(e);
        }
    }

    internal void RenderRectangle(SvgElement2 element, ShapeGroup2 bitPath, SizeF elementSize, ITextMeasurer measurer)
    {
        try
        {
            CompositeShape newPath = new CompositeShape();
            // Slots hold x, y, width and height in that order; an attribute that is absent leaves
            // its slot at 0, so x=5 and width=20 alone give [5, 0, 20, 0].
            float[] offsets = new float[4];

            // Properties are matched by key name, so their order in the element does not matter
            // and unrelated attributes fall through the switch.
            foreach (var pair in element.Properties)
            {
                string att = pair.Key.ToString();

                switch (att)
                {
                    case PresentationAttribute.X:
                        {
                            offsets[0] = this.sizeCalculator.ParseLength(element.Properties[PresentationAttribute.X].ToString(), PresentationAttribute.X, element);
                            break;
                        }

                    case PresentationAttribute.Y:
                        {
                            offsets[1] = this.sizeCalculator.ParseLength(element.Properties[PresentationAttribute.Y].ToString(), PresentationAttribute.Y, element);
                            break;
                        }

                    case PresentationAttribute.Width:
                        {
                            offsets[2] = this.sizeCalculator.ParseLength(element.Properties[PresentationAttribute.Width].ToString(), PresentationAttribute.Width, element);
                            break;
                        }

                    case PresentationAttribute.Height:
                        {
                            offsets[3] = this.sizeCalculator.ParseLength(element.Properties[PresentationAttribute.Height].ToString(), PresentationAttribute.Height, element);
                            break;
                        }
                }
            }

            // The rectangle is wrapped in a ClosedShape so the composite holds a closed subpath,
            // as a finished path figure would.
            PolylineShape calculator = new PolylineShape(offsets);
            ClosedShape buffer = new ClosedShape();
            buffer.AddChild(calculator);
            newPath.AddChild(buffer);

            if (element.Properties.ContainsKey(PresentationAttribute.CoordinateTransform))
            {
                this.coordinatTransformator.ApplyTransform(element, newPath);
            }

            if (element.Properties.ContainsKey(PresentationAttribute.ClipPath) || element.Properties.ContainsKey(PresentationAttribute.Mask))
            {
                newPath.SetClip(this.BuildClipGeometry(elementSize, element));
            }

            this.pathAttributesBuilder.ApplyStyle(newPath, element, elementSize, bitPath, measurer);
            bitPath.AddChild(newPath);

            // Only two helper passes run for rectangles; the middle pass used for paths and lines
            // is not called.
            ArcSegmentRenderer filterBuilder = new ArcSegmentRenderer();
            filterBuilder.RenderShape(element, newPath, bitPath, elementSize, this, this.sizeCalculator, measurer);

            ArrowCapWriter markerBuilder = new ArrowCapWriter();
            markerBuilder.RenderShape(element, newPath, bitPath, elementSize, this, this.sizeCalculator, measurer);
        }
        catch (Exception e)
        {
            ExceptionReporter.ReportFailure(e);
        }
    }

    /// <summary>
    /// Checks whether the value is a reference
    /// </summary>
    public bool IsUrlReference(string name)
    {
        // Null is not a reference; otherwise either of the two prefixes counts as one.
        if (name == null)
        {
            return false;
        }

        if (name.StartsWith(SvgConstants.UrlReferencePrefix))
        {
            return true;
        }

        return name.StartsWith(SvgConstants.IdReferencePrefix);
    }

    /// <summary>
    /// Parse id element
    /// </summary>
    public static string ExtractReferenceId(string link)
    {
        // Removes every occurrence of the link identifier, cuts at the first ')', trims single
        // quotes and drops one leading '#'. A remainder of "'#a')" becomes "a".
        string logs = link.Replace(SvgConstants.LinkElementIdentifier, string.Empty);
        int end = logs.IndexOf(')');

        if (end != -1)
        {
            logs = logs.Substring(0, end);
        }

        logs = logs.Trim('\'');

        // An empty remainder fails this first-character check with IndexOutOfRangeException, so
        // callers need a non-empty reference.
        if (logs[0] == '#')
        {
            logs = logs.Remove(0, 1);
        }

        return logs;
    }

    /// <summary>
    /// Clipping from clippath property
    /// </summary>
    internal CompositeShape BuildClipGeometry(SizeF elementSize, SvgElement2 element)
    {
        CompositeShape path = null;
        // Only children of these kinds get their attributes rescaled when the clip uses
        // element-relative units.
        List<string> excludeTags = new List<string> { StructElementType.Circle, StructElementType.Ellipse, StructElementType.Path, StructElementType.Line, StructElementType.Rect };
        if (element.Properties.ContainsKey(PresentationAttribute.ClipPath))
        {
            // Several references may be listed in one clip-path value; empty pieces between
            // separators are dropped.
            foreach (var id in element.Properties[PresentationAttribute.ClipPath].ToString().Split(new[] { SvgConstants.OperationSeparatorIdentifier }, StringSplitOptions.RemoveEmptyEntries))
            {
                var prop = ExtractReferenceId(id);
                // Ids that are not in clipTable are skipped without a report.
                if (this.clipTable.ContainsKey(prop))
                {
                    var tempElement = this.clipTable[prop];

                    // Relative units are detected by an exact string match of the clip element's
                    // units attribute against the pattern.
                    bool isRelative = tempElement.Properties.ContainsKey(PropertyTag.elementUnits) && tempElement.Properties[PropertyTag.elementUnits].ToString() == SvgConstants.ElementUnitsPattern;

                    RectangleF currentRelativeBounds = default(RectangleF);

                    if (isRelative)
                    {
                        // Only the size of the clipped element is used; GetElementBounds leaves
                        // the location at 0,0.
                        currentRelativeBounds = this.GetElementBounds(element, elementSize);
                    }

                    // Each matched id starts a new composite, so with several matched ids only the
                    // last one's shapes are returned.
                    path = new CompositeShape();
                    foreach (var child in tempElement.GetChildren())
                    {
                        var value = child.Value;
                        Dictionary<string, string> savedProperties = null;
                        // The original attribute dictionary is saved so it can be put back once
                        // the scaled copy has been used to build geometry.
                        if (isRelative && excludeTags.Contains(value.GetSvgName()))
                        {
                            savedProperties = value.Properties;
                            this.RelativeBound(ref value, currentRelativeBounds);
                        }

                        switch (value.GetSvgName())
                        {
                            case StructElementType.Circle:
                                path.AddChild(GetShapeFactory().BuildArcPath(value, true, elementSize));
                                break;
                            case StructElementType.Ellipse:
                                path.AddChild(GetShapeFactory().BuildEllipsePath(value, elementSize));
                                break;
                            case StructElementType.Path:
                                path.AddChild(this.BuildPathGeometry(value, elementSize));
                                break;
                            case StructElementType.Line:
                                // A line child replaces the composite built so far instead of
                                // being added to it, so earlier children of this clip element are
                                // dropped.
                                path = GetShapeFactory().BuildGeometry(value, elementSize, true);
                                break;
                            case StructElementType.Rect:
                                path.AddChild(GetShapeFactory().BuildRoundedRectangle(value, true));
                                break;
                        }
                        // Restoring the saved dictionary leaves the shared clip element unchanged
                        // for the next element that uses the same clip.
                        if (savedProperties != null)
                        {
                            value.Properties = savedProperties;
                        }
                    }

                    // The clip element's own transform is applied to the whole clip composite
                    // after all children are built.
                    if (tempElement.Properties.ContainsKey(PresentationAttribute.CoordinateTransform))
                    {
                        this.coordinatTransformator.ApplyTransform(tempElement, path);
                    }
                }
            }
        }

        // Both a missing clip-path attribute and clips with no usable children give null, which
        // callers pass to SetClip.
        if (path == null || path.ChildCount() == 0)
        {
            return null;
        }

        return path;
    }

    /// <summary>
    /// Scales relative clip element attributes to the given bounds
    /// </summary>
    private void RelativeBound(ref SvgElement2 tempElement, RectangleF bound)
    {
        // The first list holds horizontal attributes, scaled by width; the second holds vertical
        // attributes, scaled by height.
        List<string> boundAtt = new List<string> { PresentationAttribute.X1, PresentationAttribute.X2, PresentationAttribute.RadiusX, PresentationAttribute.CoordinateX };
        List<string> boundBtt = new List<string> { PresentationAttribute.Y1, PresentationAttribute.Y2, PresentationAttribute.RadiusY };

        Dictionary<string, string> tempProp = new Dictionary<string, string>();
        foreach (var pair in tempElement.Properties)
        {
            string att = pair.Key.ToString();

            //// transform for attribute
            if (boundAtt.Contains(att) || boundBtt.Contains(att))
            {
                // Values are parsed with the invariant culture; a non-numeric value throws
                // FormatException, which leaves BuildClipGeometry and is reported by the calling
                // Render method.
                float val = (float)Convert.ToDecimal(pair.Value.ToString(), CultureInfo.InvariantCulture);
                if (boundAtt.Contains(att))
                {
                    val *= bound.Width;
                }

                if (boundBtt.Contains(att))
                {
                    val *= bound.Height;
                }

                // With X1 = "0.5" and a bound width of 200, the stored value is "100px".
                tempProp.Add(att, val.ToString() + "px");
            }
        }

        // A new dictionary is assigned rather than the old one edited, so the reference saved by
        // BuildClipGeometry still holds the original values. Attributes not in either list are
        // dropped from the scaled copy.
        tempElement.Properties = new Dictionary<string, string>(tempProp);
    }

    /// <summary>
    /// Get bounds from current element in clippath property
    /// </summary>
    internal RectangleF GetElementBounds(SvgElement2 currentElement, SizeF currentSize)
    {
        // Builds the element's geometry the same way the Render methods do and keeps only the size
        // of its bounds; the location stays at 0,0.
        RectangleF currentRelativeBounds = default(RectangleF);
        CompositeShape buffer;

        switch (currentElement.GetSvgName())
        {
            case StructElementType.Circle:
                {
                    var tempBuffer = new CompositeShape();
                    tempBuffer.AddChild(this.GetShapeFactory().BuildArcPath(currentElement, true, currentSize));
                    currentRelativeBounds.Size = GetGeometryBounds(tempBuffer).Size;
                    break;
                }

            case StructElementType.Ellipse:
                {
                    var tempBuffer = new CompositeShape();
                    tempBuffer.AddChild(this.GetShapeFactory().BuildEllipsePath(currentElement, currentSize));
                    currentRelativeBounds.Size = GetGeometryBounds(tempBuffer).Size;
                    break;
                }

            case StructElementType.Path:
                buffer = this.BuildPathGeometry(currentElement, currentSize);
                currentRelativeBounds.Size = GetGeometryBounds(buffer).Size;
                break;
            case StructElementType.Line:
                buffer = this.GetShapeFactory().BuildGeometry(currentElement, currentSize, true);
                currentRelativeBounds.Size = GetGeometryBounds(buffer).Size;
                break;
            case StructElementType.Polygon:
                buffer = this.GetShapeFactory().BuildGeometry(currentElement, currentSize, true);
                currentRelativeBounds.Size = GetGeometryBounds(buffer).Size;
                break;
            case StructElementType.Rect:
                {
                    var tempBuffer = new CompositeShape();
                    tempBuffer.AddChild(this.GetShapeFactory().BuildRoundedRectangle(currentElement, true));
                    currentRelativeBounds.Size = GetGeometryBounds(tempBuffer).Size;
                    break;
                }
        }

        // Element kinds not listed above return an empty rectangle, so relative clip attributes
        // scale to 0.
        return currentRelativeBounds;
    }

    /// <summary>
    /// Get bounds of a shape
    /// </summary>
    internal RectangleF GetGeometryBounds(CompositeShape path)
    {
        // Bounds come from converting the composite into a graphics path and measuring that, so
        // the result covers every child subpath.
        GraphicsPathBuilder tempD2DPath = new GraphicsPathBuilder();
        path.ToD2D1Path(tempD2DPath);

        return tempD2DPath.GetPath().GetBounds();
    }

    /// <summary>
    /// Help struct
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class PointBuffer
    {
        /// <summary>
        /// To float collector
        /// </summary>
        [JsonProperty]
        private List<float> temp = new List<float>();

        [JsonProperty]
        private int Count => this.temp.Count;

        public bool HasCompleteCurve()
        {
            // Two points (four floats) are the least that forms a drawable run; a single move
            // point alone is never flushed.
            return this.temp.Count >= 4;
        }

        public bool IsEmpty()
        {
            return this.Count == 0;
        }

        public float LastX()
        {
            // LastX and LastY read the last pair and throw on an empty buffer, so callers check
            // IsEmpty or call them right after a successful AddPoint.
            return this.temp[this.Count - 2];
        }

        public float LastY()
        {
            return this.temp[this.Count - 1];
        }

        public void Reset()
        {
            this.temp.Clear();
        }

        public bool AddPoint(float x, float y)
        {
            // A point equal to the previous one is rejected and the call returns false, which is
            // how BuildPathGeometry avoids zero-length segments and duplicate SecondaryValues
            // entries.
            if (this.Count != 0)
            {
                if (this.temp[this.Count - 2] == x && this.temp[this.Count - 1] == y)
                {
                    return false;
                }
            }

            this.temp.Add(x);
            this.temp.Add(y);
            return true;
        }

        public PolylineShape ToPathData()
        {
            // The flat list is passed in x,y order, two floats per point, as it was collected.
            return new PolylineShape(this.temp);
        }
    }
}
