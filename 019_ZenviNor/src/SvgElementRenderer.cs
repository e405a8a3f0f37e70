/*
 * Turns parsed document nodes into renderable shape groups. BuildShapes first tokenizes a path
 * string into a table of commands keyed 0..n-1. It then replays that table through a point
 * accumulator, emitting polylines, arc and curve segments into PathGeometry3 children of one
 * ShapeGroup. The Emit methods and RenderElement each build a group through the shape factory,
 * attach effect shapes from ResolveEffects, apply the image store, pass the group to the styler
 * and add it to the parent, and some also run the symbol builders. RenderElement may instead
 * rasterize and blur the group and add it as a PNG texture. The value parser, shape factory,
 * styler and definitions fields are shared with collaborators through the getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Per-element shape builder. Its collaborators are reached both directly and through the getters,
/// because the symbol builders receive this instance and call back into it.
/// </summary>
internal sealed class SvgElementRenderer
{
    private UnitConverter6 valueParser;
    private CurveBuilder3 shapeFactory;
    /// <summary>
    /// Applied to a group whenever the node, or a referenced definition, carries the attribute key
    /// checked before each Apply call.
    /// </summary>
    private readonly ImageStore imageStore = new ImageStore();
    /// <summary>
    /// Cleared at the start of every command iteration in BuildShapes, so no value carries over
    /// from one command to the next.
    /// </summary>
    private readonly Dictionary<int, float> scratchValues = new Dictionary<int, float>();
    private SvgRenderer styler;
    private DiagramImporter postProcessor;
    /// <summary>
    /// Characters in this list are surrounded by the padding string during tokenizing, so they
    /// split off as tokens of their own even when written against a number.
    /// </summary>
    private static List<char> separatorChars;
    /// <summary>
    /// CommandKind values, stored as ints, that BuildShapes hands to shapeFactory.BuildCurveSegment
    /// instead of the polyline accumulator.
    /// </summary>
    private readonly List<int> curveCommands;
    /// <summary>
    /// When the command after a curve has a kind in this list, the geometry built so far is
    /// finished and a new one is started.
    /// </summary>
    private readonly List<int> curveBreakCommands;
    private readonly List<int> reservedCommands;
    /// <summary>
    /// Maps ids, as produced by ExtractId, to definition nodes. ResolveEffects looks ids up here,
    /// and GetDefinitions returns this same dictionary instance.
    /// </summary>
    private readonly Dictionary<string, ConfigNode2> definitions;
    private static int instanceCounter;

    public Dictionary<string, ConfigNode2> GetDefinitions()
    {
        return this.definitions;
    }

    internal UnitConverter6 GetValueParser()
    {
        return this.valueParser;
    }

    public CurveBuilder3 GetShapeFactory()
    {
        return this.shapeFactory;
    }

    public SvgRenderer GetStyler()
    {
        return this.styler;
    }

    public DiagramImporter GetPostProcessor()
    {
        return this.postProcessor;
    }

    /// <summary>
    /// Two phases: the attribute string is tokenized into a command table, then the table is
    /// replayed with a current point and a subpath start point. Polylines, arcs and curves are
    /// collected into PathGeometry3 objects, and each non-empty one is added to the returned group.
    /// </summary>
    internal ShapeGroup BuildShapes(ConfigNode2 node, FloatPoint boundRect)
    {
        string normalized = string.Empty;
        // Hashtable lookup: if the attribute is missing this yields null and ToString throws.
        // BuildShapes does not catch that, so it reaches the caller.
        string pathData = node.GetAttributes()[ResourceStrings2.GetString(-923349890)].ToString();
        for (int i = 0; i < pathData.Length; i++)
        {
            char c = pathData[i];
            string symbol = c.ToString();
            // A character equal to one resource string is swapped for another unless the text
            // built so far ends, ignoring case, with a third string. The check looks at normalized
            // output, not at the raw input.
            if (symbol == ResourceStrings2.GetString(-923331280) && !normalized.EndsWith(ResourceStrings2.GetString(-923454877), true, CultureInfo.InvariantCulture))
            {
                symbol = ResourceStrings2.GetString(-922768948);
            }
            // Separator characters are wrapped in the padding string on both sides. With separator
            // X, the input X10 becomes padding, X, padding, 10, so the split below yields X and 10
            // as separate tokens.
            if (SvgElementRenderer.separatorChars.IndexOf(c) > -1)
            {
                normalized = normalized + ResourceStrings2.GetString(-923334665) + symbol + ResourceStrings2.GetString(-923334665);
            }
            else
            {
                normalized += symbol;
            }
        }
        // Splitting on five strings and dropping empty entries leaves only command and number
        // tokens. SplitNumbers then breaks up run-together decimals such as 1.5.5.
        List<string> tokens = SplitNumbers(normalized.Split(new string[]
        {
            ResourceStrings2.GetString(-923334665),
            ResourceStrings2.GetString(-923330500),
            ResourceStrings2.GetString(-923330462),
            ResourceStrings2.GetString(-923330412),
            ResourceStrings2.GetString(-923330448)
        }, StringSplitOptions.RemoveEmptyEntries));
        // Keys are always 0..Count-1 in insertion order. The replay loop, NormalizeCommands and
        // the commands[Count - 1] lookups all depend on that.
        Dictionary<int, LayerSettings> commands = new Dictionary<int, LayerSettings>();
        CommandKind currentKind = CommandKind.None;
        // Set only when the first command is MoveToRelative. With tokens MoveToRelative, 10, 20,
        // 30, the fourth token (index 3) is a number, so a LineToRelative command is inserted
        // first and 30 lands in it rather than in the move.
        bool implicitLineTo = false;
        // Both branches below append the converted value at the next index. This flag only
        // alternates between values, and stays false while the current command is an arc.
        bool valueToggle = false;
        int tokenIndex = 0;
        CommandKind previousKind = CommandKind.None;
        foreach (string token in tokens)
        {
            CommandKind tokenKind = ParseCommand(token);
            // tokenIndex == 3 is the first value after a command token and two coordinates. That
            // only matches the layout of a leading move.
            if (implicitLineTo && tokenIndex == 3 && tokenKind == CommandKind.None)
            {
                commands.Add(commands.Count, new LayerSettings(CommandKind.LineToRelative, new Dictionary<int, double>()));
                currentKind = CommandKind.LineToRelative;
                implicitLineTo = false;
            }
            if (tokenKind != CommandKind.None)
            {
                // With no current point yet, offsets from the origin equal absolute coordinates,
                // so the first relative move is stored as MoveTo.
                if (commands.Count == 0 && tokenKind == CommandKind.MoveToRelative)
                {
                    tokenKind = CommandKind.MoveTo;
                    implicitLineTo = true;
                }
                if (tokenKind == CommandKind.MoveToRelative || tokenKind == CommandKind.MoveTo)
                {
                    // A new move after drawing commands gets a ClosePath inserted before it, but
                    // only when a close token appears at or after the current token position.
                    // List.IndexOf with a start index scans from tokenIndex onward.
                    if (previousKind != CommandKind.None && previousKind != CommandKind.ClosePath && (tokens.IndexOf(ResourceStrings2.GetString(-923394491), tokenIndex) >= 0 || tokens.IndexOf(ResourceStrings2.GetString(-923394483), tokenIndex) >= 0))
                    {
                        commands.Add(commands.Count, new LayerSettings(CommandKind.ClosePath, new Dictionary<int, double>()));
                    }
                }
                // A command token starts a new entry with an empty value table. Following number
                // tokens fill it until the next command token or a NormalizeCommands split.
                commands.Add(commands.Count, new LayerSettings(tokenKind, new Dictionary<int, double>()));
                currentKind = tokenKind;
                valueToggle = false;
            }
            else
            {
                // The next free key in the last command's value table. A number before any command
                // token makes commands[-1] throw KeyNotFoundException, which leaves BuildShapes.
                int count = commands[commands.Count - 1].primary.Count;
                if (valueToggle)
                {
                    commands[commands.Count - 1].primary.Add(count, this.valueParser.ToPoints(token, string.Empty, node));
                    valueToggle = false;
                }
                else
                {
                    commands[commands.Count - 1].primary.Add(count, this.valueParser.ToPoints(token, string.Empty, node));
                    if (currentKind != CommandKind.ArcTo && currentKind != CommandKind.ArcToRelative)
                    {
                        valueToggle = true;
                    }
                }
            }
            // Runs after every token, so an over-long command is split as soon as one value too
            // many arrives. Example: MoveTo 1 2 3 moves 3 into a new LineTo and switches
            // currentKind, so a following 4 joins the LineTo.
            NormalizeCommands(ref commands, ref currentKind);
            // Recorded after normalization, so the ClosePath insertion test above sees the kind
            // that is actually collecting values.
            previousKind = currentKind;
            tokenIndex++;
        }
        // Replay state: builder collects polyline points, currentX and currentY are the pen
        // position, and startX and startY are where the current subpath began.
        SvgElementRenderer.PathBuilder builder = new SvgElementRenderer.PathBuilder();
        double currentX = 0.0;
        double currentY = 0.0;
        double startX = 0.0;
        double startY = 0.0;
        ShapeGroup result = new ShapeGroup();
        // Index of the command that starts the current subpath. While it is 0, ClosePath also
        // appends the first command's recorded point.
        int subpathStart = 0;
        PathGeometry3 geometry = new PathGeometry3();
        for (int index = 0; index < commands.Count; index++)
        {
            this.scratchValues.Clear();
            LayerSettings previous = null;
            // Each command is in its own try block. A command that throws, for example by reading
            // a missing odd value, is skipped along with the rest of its work, but any points
            // already added stay and the loop continues.
            try
            {
                LayerSettings command = commands[index];
                LayerSettings next = null;
                if (index < commands.Count - 1)
                {
                    next = commands[index + 1];
                }
                if (index > 0)
                {
                    previous = commands[index - 1];
                }
                if (command.kind == CommandKind.MoveTo)
                {
                    // IsFull means at least two points. A pending polyline is flushed, its
                    // geometry is marked closed and added if non-empty, and a fresh geometry
                    // starts for the new subpath.
                    if (builder.IsFull())
                    {
                        geometry.AddChild(builder.ToPolyline());
                        geometry.SetClosed(true);
                        builder.Reset();
                        if (geometry.ChildCount() > 0)
                        {
                            result.AddChild(geometry);
                        }
                        geometry = new PathGeometry3();
                    }
                    // Values are read in x,y pairs. When AddPoint rejects a pair as a repeat of
                    // the last point, the pen does not move and nothing is recorded. The secondary
                    // table keeps the absolute points that ClosePath later reads from commands[0].
                    for (int j = 0; j < command.primary.Count; j += 2)
                    {
                        if (builder.AddPoint(command.primary[j], command.primary[j + 1]))
                        {
                            currentX = builder.GetLastX();
                            currentY = builder.GetLastY();
                            command.secondary.Add(command.secondary.Count, currentX);
                            command.secondary.Add(command.secondary.Count, currentY);
                        }
                    }
                    // The subpath start is the last accepted point of the move, or the earlier pen
                    // position if every pair was rejected.
                    startX = currentX;
                    startY = currentY;
                }
                else if (command.kind == CommandKind.MoveToRelative)
                {
                    if (builder.IsFull())
                    {
                        geometry.AddChild(builder.ToPolyline());
                        geometry.SetClosed(true);
                        builder.Reset();
                        if (geometry.ChildCount() > 0)
                        {
                            result.AddChild(geometry);
                        }
                        geometry = new PathGeometry3();
                    }
                    for (int j = 0; j < command.primary.Count; j += 2)
                    {
                        // Each pair is offset from the pen, which moves after every accepted
                        // point, so pairs chain. From (10,10), pairs (5,0) and (5,0) give (15,10)
                        // and then (20,10).
                        if (builder.AddPoint(currentX + command.primary[j], currentY + command.primary[j + 1]))
                        {
                            currentX = builder.GetLastX();
                            currentY = builder.GetLastY();
                            command.secondary.Add(command.secondary.Count, currentX);
                            command.secondary.Add(command.secondary.Count, currentY);
                        }
                    }
                    startX = currentX;
                    startY = currentY;
                }
                else if (command.kind == CommandKind.LineTo)
                {
                    // A LineTo with no complete pair throws. The per-command catch turns that into
                    // skipping the command.
                    if (command.primary.Count < 2)
                    {
                        throw new ArgumentException(ResourceStrings2.GetString(-922768941));
                    }
                    // After a flush or a curve reset the builder is empty. Seeding it with the pen
                    // position makes the next polyline start where the previous segment ended.
                    if (previous != null && builder.IsEmpty())
                    {
                        builder.AddPoint(currentX, currentY);
                    }
                    // lastX and lastY follow every pair, including rejected repeats, and the pen
                    // is moved to the final pair once the loop ends.
                    double lastX = command.primary[0];
                    double lastY = command.primary[1];
                    for (int j = 0; j < command.primary.Count; j += 2)
                    {
                        lastX = command.primary[j];
                        lastY = command.primary[j + 1];
                        if (builder.AddPoint(lastX, lastY))
                        {
                            command.secondary.Add(command.secondary.Count, currentX);
                            command.secondary.Add(command.secondary.Count, currentY);
                        }
                    }
                    currentX = lastX;
                    currentY = lastY;
                }
                else if (command.kind == CommandKind.LineToRelative)
                {
                    // Same seeding as LineTo, so a relative run after a curve or arc stays
                    // attached to it.
                    if (previous != null && builder.IsEmpty())
                    {
                        builder.AddPoint(currentX, currentY);
                    }
                    for (int j = 0; j < command.primary.Count; j += 2)
                    {
                        if (builder.AddPoint(currentX + command.primary[j], currentY + command.primary[j + 1]))
                        {
                            currentX = builder.GetLastX();
                            currentY = builder.GetLastY();
                            command.secondary.Add(command.secondary.Count, currentX);
                            command.secondary.Add(command.secondary.Count, currentY);
                        }
                    }
                }
                else if (command.kind == CommandKind.HorizontalLineTo)
                {
                    // Each value is an absolute x at the unchanged y. Seeding the pen point is
                    // harmless when it is already last, because AddPoint drops exact repeats.
                    if (previous != null)
                    {
                        builder.AddPoint(currentX, currentY);
                    }
                    for (int j = 0; j < command.primary.Count; j++)
                    {
                        if (builder.AddPoint(command.primary[j], currentY))
                        {
                            currentX = builder.GetLastX();
                            currentY = builder.GetLastY();
                            command.secondary.Add(command.secondary.Count, currentX);
                            command.secondary.Add(command.secondary.Count, currentY);
                        }
                    }
                }
                else if (command.kind == CommandKind.HorizontalLineToRelative)
                {
                    // Only runs when a command precedes it. From (10,5), values 3 and 4 give
                    // (13,5) and then (17,5).
                    if (previous != null)
                    {
                        builder.AddPoint(currentX, currentY);
                        for (int j = 0; j < command.primary.Count; j++)
                        {
                            if (builder.AddPoint(currentX + command.primary[j], currentY))
                            {
                                currentX = builder.GetLastX();
                                currentY = builder.GetLastY();
                                command.secondary.Add(command.secondary.Count, currentX);
                                command.secondary.Add(command.secondary.Count, currentY);
                            }
                        }
                    }
                }
                else if (command.kind == CommandKind.VerticalLineTo)
                {
                    // Each value is an absolute y with x held. Like the relative horizontal case,
                    // it does nothing as the first command.
                    if (previous != null)
                    {
                        builder.AddPoint(currentX, currentY);
                        for (int j = 0; j < command.primary.Count; j++)
                        {
                            if (builder.AddPoint(currentX, command.primary[j]))
                            {
                                currentX = builder.GetLastX();
                                currentY = builder.GetLastY();
                                command.secondary.Add(command.secondary.Count, currentX);
                                command.secondary.Add(command.secondary.Count, currentY);
                            }
                        }
                    }
                }
                else if (command.kind == CommandKind.VerticalLineToRelative)
                {
                    // From (2,8), values -3 and 1 give (2,5) and then (2,6).
                    if (previous != null)
                    {
                        builder.AddPoint(currentX, currentY);
                        for (int j = 0; j < command.primary.Count; j++)
                        {
                            if (builder.AddPoint(currentX, currentY + command.primary[j]))
                            {
                                currentX = builder.GetLastX();
                                currentY = builder.GetLastY();
                                command.secondary.Add(command.secondary.Count, currentX);
                                command.secondary.Add(command.secondary.Count, currentY);
                            }
                        }
                    }
                }
                else if (command.kind == CommandKind.ArcTo || command.kind == CommandKind.ArcToRelative)
                {
                    // The pending polyline is flushed before the arc so geometry children stay in
                    // drawing order. The builder is cleared after all arcs are appended.
                    if (builder.IsFull())
                    {
                        geometry.AddChild(builder.ToPolyline());
                    }
                    int j = 0;
                    // Each arc consumes seven values. Values j and j+1 form a FloatPoint, j+2 is
                    // passed as a float, j+3 and j+4 become booleans by a nonzero test, and j+5
                    // and j+6 give the end point. An incomplete trailing group throws and is
                    // caught, and arcs appended before it remain.
                    while (j < command.primary.Count)
                    {
                        double offsetX = 0.0;
                        double offsetY = 0.0;
                        // For the relative kind the end point is offset from the pen. From
                        // (10,10), end values (5,0) end at (15,10), and that becomes the pen
                        // position for the next arc in the run.
                        if (command.kind == CommandKind.ArcToRelative)
                        {
                            offsetX = currentX;
                            offsetY = currentY;
                        }
                        ArcGeometry4.AppendArcBeziers(new Offset2D((float)currentX, (float)currentY), new Offset2D((float)(command.primary[j + 5] + offsetX), (float)(command.primary[j + 6] + offsetY)), new FloatPoint((float)command.primary[j], (float)command.primary[j + 1]), (float)command.primary[j + 2], command.primary[j + 3] != 0.0, command.primary[j + 4] != 0.0, geometry);
                        currentX = command.primary[j + 5] + offsetX;
                        currentY = command.primary[j + 6] + offsetY;
                        j += 7;
                    }
                    builder.Reset();
                }
                else if (this.curveCommands.Contains((int)command.kind))
                {
                    if (builder.IsFull())
                    {
                        geometry.AddChild(builder.ToPolyline());
                    }
                    // The command is passed by ref, together with the previous command and the pen
                    // position as floats. The returned segment's curve end point becomes the new
                    // pen position below.
                    BezierSegment segment = this.shapeFactory.BuildCurveSegment(node, ref command, previous, true, (float)currentX, (float)currentY);
                    geometry.AddChild(segment);
                    // A following command whose kind is in curveBreakCommands ends the current
                    // geometry here, so the curve is not joined with what follows.
                    if (next != null && this.curveBreakCommands.Contains((int)next.kind))
                    {
                        if (geometry.ChildCount() > 0)
                        {
                            result.AddChild(geometry);
                        }
                        geometry = new PathGeometry3();
                    }
                    builder.Reset();
                    currentX = segment.GetCurve().GetEndPoint().GetX();
                    currentY = segment.GetCurve().GetEndPoint().GetY();
                }
                else if (command.kind == CommandKind.ClosePath)
                {
                    // The pen point goes in first. For the first subpath only, the first command's
                    // first recorded point is then appended to close the loop. If that command
                    // recorded nothing, the lookup throws and the rest of the close is skipped.
                    builder.AddPoint(currentX, currentY);
                    if (subpathStart == 0 && builder.AddPoint(commands[0].secondary[0], commands[0].secondary[1]))
                    {
                        currentX = builder.GetLastX();
                        currentY = builder.GetLastY();
                        command.secondary.Add(command.secondary.Count, currentX);
                        command.secondary.Add(command.secondary.Count, currentY);
                    }
                    if (builder.IsFull())
                    {
                        geometry.AddChild(builder.ToPolyline());
                    }
                    // Every closed subpath becomes its own closed geometry, and a new one is
                    // started for whatever follows.
                    geometry.SetClosed(true);
                    if (geometry.ChildCount() > 0)
                    {
                        result.AddChild(geometry);
                    }
                    geometry = new PathGeometry3();
                    // The subpath start and pen are exchanged: start takes the builder's last
                    // point and the pen returns to the saved start. The next command therefore
                    // continues from the start of the subpath just closed.
                    currentX = builder.GetLastX();
                    currentY = builder.GetLastY();
                    double savedX = startX;
                    double savedY = startY;
                    startX = currentX;
                    startY = currentY;
                    currentX = savedX;
                    currentY = savedY;
                    builder.Reset();
                    // subpathStart only advances when another command follows, so a trailing close
                    // leaves it unchanged.
                    if (index < commands.Count - 1)
                    {
                        subpathStart = index + 1;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        // Leftover points from an open path are flushed without SetClosed, and the last geometry
        // is added only if it has children.
        if (builder.IsFull())
        {
            geometry.AddChild(builder.ToPolyline());
        }
        if (geometry.ChildCount() > 0)
        {
            result.AddChild(geometry);
        }
        if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
        {
            this.imageStore.Apply(node, result, boundRect);
        }
        return result;
    }

    internal void RenderElement(ConfigNode2 node, VisitableNode2 parent, FloatPoint boundRect, IRenderer renderer)
    {
        try
        {
            ShapeGroup group = this.BuildShapes(node, boundRect);
            // Either attribute key triggers ResolveEffects, but ResolveEffects only reads the
            // first key. With only the second key present, the nested entity is set to null.
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768996)) || node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769044)))
            {
                group.SetNestedEntity(this.ResolveEffects(boundRect, node));
                // The group's current value is pushed down to the effect shapes only when both
                // exist.
                if (group.GetCurrent() != null && group.GetNestedEntity() != null)
                {
                    group.GetNestedEntity().PropagateToChildren(group.GetCurrent());
                }
            }
            // The styler runs before the zero-width check. A stroke it leaves at width 0 is raised
            // to 1.
            this.styler.RenderElement(group, node, boundRect, parent, renderer);
            if (group.GetStroke() != null && group.GetStroke().GetWidth() == 0f)
            {
                group.GetStroke().SetWidth(1f);
            }
            string filterId = null;
            string filterValue = null;
            // The raster path applies only when the attribute value starts with the same prefix
            // IsReference tests first. The extracted id must also be found in the styler's
            // definitions.
            if (node.GetAttributes().Contains(ResourceStrings2.GetString(-922769031)))
            {
                filterValue = (string)node.GetAttributes()[ResourceStrings2.GetString(-922769031)];
                if (filterValue.StartsWith(ResourceStrings2.GetString(-922769076)))
                {
                    ScopedDictionary<string, ConfigNode2> scopedDefinitions = this.styler.GetDefinitions();
                    filterId = this.ExtractId(filterValue);
                    if (scopedDefinitions.ContainsInAnyScope(filterId))
                    {
                        // Only children of one particular name are used. The first one that gets
                        // through to rasterizing returns from the method, so later matching
                        // children are never reached.
                        foreach (DictionaryEntry entry in this.styler.GetDefinitions()[filterId].GetChildren())
                        {
                            if (((ConfigNode2)entry.Value).GetName() != ResourceStrings2.GetString(-922769072))
                            {
                                continue;
                            }
                            PathRecorder2 recorder = new PathRecorder2();
                            group.Visit(recorder);
                            PathBuilder5 pathBuilder = recorder.GetRecorder();
                            // Bounds are taken in the group's own transform, or with a default
                            // matrix when the group has no current value.
                            AffineMatrix8 matrix = (group.GetCurrent() == null) ? new AffineMatrix8() : TransformHexConverter.ToMatrix(group.GetCurrent());
                            FloatRect bounds = pathBuilder.GetBounds(matrix);
                            FloatRect area = bounds;
                            float size = bounds.GetWidth() * bounds.GetHeight();
                            // Above 4e6 square units, for example 2500 by 2000, the loop stops and
                            // the group is emitted as vectors instead.
                            if (size > 4e+06f)
                            {
                                break;
                            }
                            BitmapRenderVisitor visitor = new BitmapRenderVisitor();
                            try
                            {
                                float blurScale = 1f;
                                ConfigNode2 filterNode = (ConfigNode2)entry.Value;
                                if (filterNode.GetAttributes().Contains(ResourceStrings2.GetString(-922769109)))
                                {
                                    // A value that decimal.Parse rejects throws out to the outer
                                    // catch. In that case neither the texture nor the group is
                                    // added to the parent.
                                    blurScale = (float)decimal.Parse((string)filterNode.GetAttributes()[ResourceStrings2.GetString(-922769109)], CultureInfo.InvariantCulture);
                                }
                                area.Inflate(blurScale, blurScale);
                                // The bitmap is 1.25 times the inflated area. Example: an area of
                                // 100 by 80 gives a 125 by 100 image.
                                RasterImage3 image = new RasterImage3((int)(area.GetWidth() * 1.25f), (int)(area.GetHeight() * 1.25f), PixelFormat3.Format32bppArgb);
                                try
                                {
                                    image.SetResolution(120f, 120f);
                                    RenderBridge bridge = RenderBridge.FromHandle(image);
                                    try
                                    {
                                        // The default brush is white at alpha 1. A solid fill
                                        // keeps its red, green and blue but is forced to alpha 1.
                                        DisposableResource brush = new PathAdapter(Color2.FromArgb(1, 255, 255, 255));
                                        SolidFill solidFill = group.GetPaint() as SolidFill;
                                        if (solidFill != null)
                                        {
                                            PathAdapter solidBrush = (PathAdapter)BrushConverter2.CreateBrush(solidFill);
                                            solidBrush.SetPath(Color2.FromArgb(1,
                                                solidBrush.GetPath().GetRed(),
                                                solidBrush.GetPath().GetGreen(),
                                                solidBrush.GetPath().GetBlue()));
                                            brush = solidBrush;
                                        }
                                        else
                                        {
                                            LinearGradientFill gradient = group.GetPaint() as LinearGradientFill;
                                            if (gradient != null)
                                            {
                                                // Stop alphas are saved and set to 0 so the brush is
                                                // created from transparent stops. They are restored
                                                // afterwards, which leaves the group's gradient as
                                                // it was.
                                                int[] alphas = new int[gradient.GetSegments().Length];
                                                for (int i = 0; i < gradient.GetSegments().Length; i++)
                                                {
                                                    UnitScaleInfo stop = gradient.GetSegments()[i];
                                                    alphas[i] = stop.GetUnits().Alpha();
                                                    stop.SetUnits(ArgbColor3.FromArgb(0, stop.GetUnits().Red2(), stop.GetUnits().Green2(), stop.GetUnits().Blue2()));
                                                }
                                                brush = (ShapePath)BrushConverter2.CreateBrush(gradient);
                                                for (int i = 0; i < gradient.GetSegments().Length; i++)
                                                {
                                                    UnitScaleInfo stop = gradient.GetSegments()[i];
                                                    stop.SetUnits(ArgbColor3.FromArgb(alphas[i], stop.GetUnits().Red2(), stop.GetUnits().Green2(), stop.GetUnits().Blue2()));
                                                }
                                            }
                                        }
                                        // The brush is applied over a rect covering the whole
                                        // bitmap before the transform is set.
                                        bridge.Resize(brush, new FloatRect(0f, 0f, (float)image.GetWidth(), (float)image.GetHeight()));
                                        // Scale 0.75 with the area origin shifted to 0. With the
                                        // area at (20,10) and 100 by 80 in size, (20,10) maps to
                                        // (0,0) and (120,90) maps to (75,60) in the 125 by 100
                                        // bitmap.
                                        bridge.SetTarget(new AffineMatrix8(0.75f, 0f, 0f, 0.75f, -area.GetX() * 0.75f, -area.GetY() * 0.75f));
                                        RenderContext2 context = new RenderContext2(image, bridge);
                                        visitor.RenderWith(group, context);
                                    }
                                    finally
                                    {
                                        // The bridge is disposed before blurring, so all drawing
                                        // is finished before the image is read.
                                        if (bridge != null)
                                        {
                                            ((IDisposable)bridge).Dispose();
                                        }
                                    }
                                    float intensity = 1f;
                                    // Intensity comes from the element node, not from the filter
                                    // child, and defaults to 1.
                                    if (node.GetAttributes().Contains(ResourceStrings2.GetString(-923511329)))
                                    {
                                        intensity = (float)decimal.Parse((string)node.GetAttributes()[ResourceStrings2.GetString(-923511329)], CultureInfo.InvariantCulture);
                                    }
                                    int kernelSize;
                                    // Kernel widths: a 5 by 400 bound gets 3 because one side is
                                    // under 10, a 1500 by 800 bound (1.2e6) gets 3, and a 200 by
                                    // 150 bound (30000) gets 17.
                                    if (bounds.GetWidth() < 10f || bounds.GetHeight() < 10f)
                                    {
                                        kernelSize = 3;
                                    }
                                    else if (size > 1e+06f)
                                    {
                                        kernelSize = 3;
                                    }
                                    else if (size > 5e+06f)
                                    {
                                        kernelSize = 15;
                                    }
                                    else
                                    {
                                        kernelSize = 17;
                                    }
                                    RasterImage3 blurred = GaussianBlur.ApplyConvolution(image, GaussianBlur.CreateGaussianKernel(kernelSize, blurScale), intensity, 1.0, 0);
                                    try
                                    {
                                        MemoryStream stream = new MemoryStream();
                                        blurred.Write6(stream, ImageFormatId.GetPng());
                                        byte[] data = stream.ToArray();
                                        // The PNG bytes are positioned at the inflated area's
                                        // location and size. Returning here skips adding the
                                        // vector group and building symbols. The finally blocks
                                        // dispose the blurred image, the source image and the
                                        // visitor.
                                        BitmapTexture texture = new BitmapTexture((Vector3D2)area.GetLocation(), area.GetSize(), data);
                                        parent.AddChild(texture);
                                        return;
                                    }
                                    finally
                                    {
                                        if (blurred != null)
                                        {
                                            ((IDisposable)blurred).Dispose();
                                        }
                                    }
                                }
                                finally
                                {
                                    if (image != null)
                                    {
                                        ((IDisposable)image).Dispose();
                                    }
                                }
                            }
                            finally
                            {
                                if (visitor != null)
                                {
                                    ((IDisposable)visitor).Dispose();
                                }
                            }
                        }
                    }
                }
            }
            // Normal output: the styled group is added, then line, curve and arrow symbols are
            // built against it, with this instance and the value parser passed in.
            parent.AddChild(group);
            new LinePathRenderer().BuildSymbol(node, group, parent, boundRect, this, this.valueParser, renderer);
            new CurvePathBuilder().BuildSymbol(node, group, parent, boundRect, this, this.valueParser, renderer);
            new ArrowRenderer().BuildSymbol(node, group, parent, boundRect, this, this.valueParser, renderer);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Exact, case-sensitive comparison against resource strings. Two different strings map to
    /// ClosePath. Any other token returns None and is treated as a value by BuildShapes.
    /// </summary>
    private CommandKind ParseCommand(string token)
    {
        if (token == ResourceStrings2.GetString(-923394475))
        {
            return CommandKind.MoveTo;
        }
        if (token == ResourceStrings2.GetString(-923292522))
        {
            return CommandKind.MoveToRelative;
        }
        if (token == ResourceStrings2.GetString(-923394491) || token == ResourceStrings2.GetString(-923394483))
        {
            return CommandKind.ClosePath;
        }
        if (token == ResourceStrings2.GetString(-923300909))
        {
            return CommandKind.LineTo;
        }
        if (token == ResourceStrings2.GetString(-923305508))
        {
            return CommandKind.LineToRelative;
        }
        if (token == ResourceStrings2.GetString(-923394467))
        {
            return CommandKind.HorizontalLineTo;
        }
        if (token == ResourceStrings2.GetString(-923394523))
        {
            return CommandKind.HorizontalLineToRelative;
        }
        if (token == ResourceStrings2.GetString(-923394515))
        {
            return CommandKind.VerticalLineTo;
        }
        if (token == ResourceStrings2.GetString(-923394507))
        {
            return CommandKind.VerticalLineToRelative;
        }
        if (token == ResourceStrings2.GetString(-923301322))
        {
            return CommandKind.CurveTo;
        }
        if (token == ResourceStrings2.GetString(-923349898))
        {
            return CommandKind.CurveToRelative;
        }
        if (token == ResourceStrings2.GetString(-923454745))
        {
            return CommandKind.SmoothCurveTo;
        }
        if (token == ResourceStrings2.GetString(-923338919))
        {
            return CommandKind.SmoothCurveToRelative;
        }
        if (token == ResourceStrings2.GetString(-923455209))
        {
            return CommandKind.QuadraticCurveTo;
        }
        if (token == ResourceStrings2.GetString(-923454853))
        {
            return CommandKind.QuadraticCurveToRelative;
        }
        if (token == ResourceStrings2.GetString(-923324919))
        {
            return CommandKind.SmoothQuadraticCurveTo;
        }
        if (token == ResourceStrings2.GetString(-923305564))
        {
            return CommandKind.SmoothQuadraticCurveToRelative;
        }
        if (token == ResourceStrings2.GetString(-923306869))
        {
            return CommandKind.ArcTo;
        }
        if (token == ResourceStrings2.GetString(-923394499))
        {
            return CommandKind.ArcToRelative;
        }
        return CommandKind.None;
    }

    /// <summary>
    /// Splits the last command when it holds more values than one instance takes. Any exception,
    /// such as an empty table making commands[-1] fail, is swallowed and the table is left as it
    /// is.
    /// </summary>
    internal static void NormalizeCommands(ref Dictionary<int, LayerSettings> commands, ref CommandKind kind)
    {
        try
        {
            LayerSettings last = commands[commands.Count - 1];
            if (kind == CommandKind.MoveToRelative || kind == CommandKind.MoveTo)
            {
                // More than two values: the last value moves into a new LineTo or LineToRelative,
                // and kind is switched so following values collect there. Remove takes key Count -
                // 1, which is the last key because keys are contiguous.
                if (last.primary.Count > 2)
                {
                    LayerSettings split = new LayerSettings(kind, new Dictionary<int, double>());
                    if (kind == CommandKind.MoveToRelative)
                    {
                        split.kind = CommandKind.LineToRelative;
                    }
                    if (kind == CommandKind.MoveTo)
                    {
                        split.kind = CommandKind.LineTo;
                    }
                    kind = split.kind;
                    split.primary.Add(split.primary.Count, last.primary[last.primary.Count - 1]);
                    last.primary.Remove(last.primary.Count - 1);
                    commands.Add(commands.Count, split);
                }
            }
            if (kind == CommandKind.CurveToRelative || kind == CommandKind.CurveTo)
            {
                // A seventh value moves into a new command of the same kind, which then collects
                // the next values.
                if (last.primary.Count > 6)
                {
                    LayerSettings split = new LayerSettings(kind, new Dictionary<int, double>());
                    if (kind == CommandKind.CurveToRelative)
                    {
                        split.kind = CommandKind.CurveToRelative;
                    }
                    if (kind == CommandKind.CurveTo)
                    {
                        split.kind = CommandKind.CurveTo;
                    }
                    kind = split.kind;
                    split.primary.Add(split.primary.Count, last.primary[last.primary.Count - 1]);
                    last.primary.Remove(last.primary.Count - 1);
                    commands.Add(commands.Count, split);
                }
            }
            if (kind == CommandKind.SmoothCurveTo || kind == CommandKind.SmoothCurveToRelative)
            {
                // Counted in groups of four. When an eighth value arrives, groupCount is 2, so
                // keys 4 to 7 are copied into a new command of the last command's kind and removed
                // from the last one.
                if (last.primary.Count > 5)
                {
                    int groupCount = last.primary.Count / 4;
                    int offset = 4;
                    int groupIndex = 1;
                    while (groupIndex < groupCount)
                    {
                        LayerSettings split = new LayerSettings(kind, new Dictionary<int, double>());
                        split.kind = last.kind;
                        split.primary.Add(0, last.primary[offset]);
                        split.primary.Add(1, last.primary[offset + 1]);
                        split.primary.Add(2, last.primary[offset + 2]);
                        split.primary.Add(3, last.primary[offset + 3]);
                        commands.Add(commands.Count, split);
                        last.primary.Remove(offset);
                        last.primary.Remove(offset + 1);
                        last.primary.Remove(offset + 2);
                        last.primary.Remove(offset + 3);
                        groupIndex++;
                        offset += 4;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The group is added to the parent before it is filled and styled. An exception is swallowed,
    /// so a partly built group can remain in the parent.
    /// </summary>
    internal void EmitShapes(ConfigNode2 node, VisitableNode2 parent, FloatPoint boundRect, bool flag, IRenderer renderer)
    {
        try
        {
            ShapeGroup group = new ShapeGroup();
            parent.AddChild(group);
            group.AddChild(this.shapeFactory.BuildCurvePath(node, flag, boundRect));
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768996)) || node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769044)))
            {
                group.SetNestedEntity(this.ResolveEffects(boundRect, node));
            }
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
            {
                this.imageStore.Apply(node, group, boundRect);
            }
            this.styler.RenderElement(group, node, boundRect, parent, renderer);
        }
        catch (Exception)
        {
        }
    }

    internal void EmitPath(ConfigNode2 node, VisitableNode2 parent, FloatPoint boundRect, bool flag, IRenderer renderer)
    {
        try
        {
            // The styler runs before the group is attached. Effects are set after the group is
            // already in the parent.
            PathGeometry3 geometry = this.shapeFactory.BuildStrokePath(node, boundRect);
            ShapeGroup group = new ShapeGroup();
            group.AddChild(geometry);
            this.styler.RenderElement(group, node, boundRect, parent, renderer);
            parent.AddChild(group);
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768996)) || node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769044)))
            {
                group.SetNestedEntity(this.ResolveEffects(boundRect, node));
            }
        }
        catch (Exception)
        {
        }
    }

    internal void EmitGroup(ConfigNode2 node, VisitableNode2 parent, FloatPoint boundRect, bool flag, IRenderer renderer)
    {
        try
        {
            // The shape factory builds the whole group. Effects are attached before styling, and
            // all three symbol builders run once it is added.
            ShapeGroup group = this.shapeFactory.BuildShape(node, boundRect, flag);
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768996)) || node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769044)))
            {
                group.SetNestedEntity(this.ResolveEffects(boundRect, node));
            }
            this.styler.RenderElement(group, node, boundRect, parent, renderer);
            parent.AddChild(group);
            new LinePathRenderer().BuildSymbol(node, group, parent, boundRect, this, this.valueParser, renderer);
            new CurvePathBuilder().BuildSymbol(node, group, parent, boundRect, this, this.valueParser, renderer);
            new ArrowRenderer().BuildSymbol(node, group, parent, boundRect, this, this.valueParser, renderer);
        }
        catch (Exception)
        {
        }
    }

    internal void EmitText(ConfigNode2 node, VisitableNode2 parent, FloatPoint boundRect, IRenderer renderer)
    {
        try
        {
            ShapeGroup group = new ShapeGroup();
            // Effects and the image store are applied before styling, and the group is added last.
            group.AddChild(this.shapeFactory.BuildArcPath(node, boundRect));
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768996)) || node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769044)))
            {
                group.SetNestedEntity(this.ResolveEffects(boundRect, node));
            }
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
            {
                this.imageStore.Apply(node, group, boundRect);
            }
            this.styler.RenderElement(group, node, boundRect, parent, renderer);
            parent.AddChild(group);
        }
        catch (Exception)
        {
        }
    }

    internal void EmitPolygon(ConfigNode2 node, VisitableNode2 parent, FloatPoint boundRect, IRenderer renderer)
    {
        try
        {
            ShapeGroup group = new ShapeGroup();
            double[] values = new double[4];
            // Four attributes fill fixed slots 0 to 3, and any that are missing stay 0. The array
            // has the same flat form that PathBuilder.ToPolyline passes to PointSequence3.
            foreach (DictionaryEntry entry in node.GetAttributes())
            {
                string key = entry.Key.ToString();
                if (key != null)
                {
                    if (key == ResourceStrings2.GetString(-922769286))
                    {
                        values[0] = this.valueParser.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-922769286)].ToString(), ResourceStrings2.GetString(-922769286), node);
                    }
                    else if (key == ResourceStrings2.GetString(-922769343))
                    {
                        values[1] = this.valueParser.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-922769343)].ToString(), ResourceStrings2.GetString(-922769343), node);
                    }
                    else if (key == ResourceStrings2.GetString(-923522838))
                    {
                        values[2] = this.valueParser.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923522838)].ToString(), ResourceStrings2.GetString(-923522838), node);
                    }
                    else if (key == ResourceStrings2.GetString(-922769336))
                    {
                        values[3] = this.valueParser.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-922769336)].ToString(), ResourceStrings2.GetString(-922769336), node);
                    }
                }
            }
            PointSequence3 sequence = new PointSequence3(values);
            PathGeometry3 geometry = new PathGeometry3();
            geometry.AddChild(sequence);
            group.AddChild(geometry);
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
            {
                this.imageStore.Apply(node, group, boundRect);
            }
            if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768996)) || node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769044)))
            {
                group.SetNestedEntity(this.ResolveEffects(boundRect, node));
            }
            this.styler.RenderElement(group, node, boundRect, parent, renderer);
            parent.AddChild(group);
            // Only the line and arrow symbol builders run here, not the curve one.
            new LinePathRenderer().BuildSymbol(node, group, parent, boundRect, this, this.valueParser, renderer);
            new ArrowRenderer().BuildSymbol(node, group, parent, boundRect, this, this.valueParser, renderer);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns false for null, and true when the value starts with either of two prefixes.
    /// </summary>
    public bool IsReference(string value)
    {
        string text = value;
        if (text != null)
        {
            if (value.StartsWith(ResourceStrings2.GetString(-922769076)))
            {
                return true;
            }
            if (value.StartsWith(ResourceStrings2.GetString(-922769096)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes every occurrence of a resource string, cuts at the first ')', trims single quotes
    /// and drops one leading '#'. Once the removed string is gone, '#a') becomes a. An empty result
    /// makes text[0] throw.
    /// </summary>
    public string ExtractId(string value)
    {
        string text = string.Empty;
        text = value.Replace(ResourceStrings2.GetString(-923505215), string.Empty);
        int end = text.IndexOf(')');
        if (end != -1)
        {
            text = text.Substring(0, end);
        }
        text = text.Trim(new char[]
        {
            '\''
        });
        if (text[0] == '#')
        {
            text = text.Remove(0, 1);
        }
        return text;
    }

    internal ShapeGroup ResolveEffects(FloatPoint boundRect, ConfigNode2 node)
    {
        ShapeGroup group = null;
        // Child names that get relative-unit scaling and that the loop below knows how to build.
        List<string> shapeNames = new List<string>(new string[]
        {
            ResourceStrings2.GetString(-923330830),
            ResourceStrings2.GetString(-923330623),
            ResourceStrings2.GetString(-923354188),
            ResourceStrings2.GetString(-922773645),
            ResourceStrings2.GetString(-923512369)
        });
        if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922768996)))
        {
            // The first attribute's value is split into references, and each id is looked up in
            // this instance's definitions.
            string[] references = node.GetAttributes()[ResourceStrings2.GetString(-922768996)].ToString().Split(new string[]
            {
                ResourceStrings2.GetString(-923309886)
            }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < references.Length; i++)
            {
                string reference = references[i];
                string id = this.ExtractId(reference);
                if (this.definitions.ContainsKey(id))
                {
                    ConfigNode2 definition = this.definitions[id];
                    // True only when the definition's attribute equals one particular value. In
                    // that case child sizes are scaled by the element's measured size.
                    bool relativeUnits = definition.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922769141)) && definition.GetAttributes()[ResourceStrings2.GetString(-922769141)].ToString() == ResourceStrings2.GetString(-922768665);
                    FloatRect elementBounds = default(FloatRect);
                    if (relativeUnits)
                    {
                        elementBounds = this.MeasureElement(node, boundRect);
                    }
                    // Each matching definition starts a fresh group, so the returned group holds
                    // only the last matching definition's shapes.
                    group = new ShapeGroup();
                    foreach (DictionaryEntry entry in definition.GetChildren())
                    {
                        ConfigNode2 child = (ConfigNode2)entry.Value;
                        Hashtable savedAttributes = null;
                        if (relativeUnits && shapeNames.Contains(child.GetName()))
                        {
                            // The original Hashtable is kept so it can be put back after building.
                            // ScaleRelativeAttributes replaces the attributes with a table holding
                            // only the scaled keys.
                            savedAttributes = child.GetAttributes();
                            this.ScaleRelativeAttributes(ref child, elementBounds);
                        }
                        string childName = child.GetName();
                        if (childName != null)
                        {
                            if (childName == ResourceStrings2.GetString(-923330830))
                            {
                                group.AddChild(this.GetShapeFactory().BuildCurvePath(child, true, boundRect));
                            }
                            else if (childName == ResourceStrings2.GetString(-923330623))
                            {
                                group.AddChild(this.GetShapeFactory().BuildArcPath(child, boundRect));
                            }
                            else if (childName == ResourceStrings2.GetString(-923354188))
                            {
                                // These two child names replace the group instead of adding to it,
                                // which discards children built earlier from the same definition.
                                group = this.BuildShapes(child, boundRect);
                            }
                            else if (childName == ResourceStrings2.GetString(-922773645))
                            {
                                group = this.GetShapeFactory().BuildShape(child, boundRect, true);
                            }
                            else if (childName == ResourceStrings2.GetString(-923512369))
                            {
                                group.AddChild(this.GetShapeFactory().BuildStrokePath(child, boundRect));
                            }
                        }
                        if (savedAttributes != null)
                        {
                            child.SetAttributes(savedAttributes);
                        }
                    }
                    if (definition.GetAttributes().Contains(ResourceStrings2.GetString(-923336536)))
                    {
                        this.imageStore.Apply(definition, group, boundRect);
                    }
                }
            }
        }
        // An empty group is reported as null, so callers set no nested entity.
        if (group != null && group.ChildCount() != 0)
        {
            return group;
        }
        return null;
    }

    /// <summary>
    /// Multiplies horizontal keys by the bounds width and vertical keys by the height. For example,
    /// 0.5 with width 200 becomes 100 followed by the suffix string. The node keeps only these keys
    /// until its caller restores the saved table.
    /// </summary>
    private void ScaleRelativeAttributes(ref ConfigNode2 node, FloatRect bounds)
    {
        List<string> horizontalKeys = new List<string>(new string[]
        {
            ResourceStrings2.GetString(-923320733),
            ResourceStrings2.GetString(-923301016),
            ResourceStrings2.GetString(-923392297),
            ResourceStrings2.GetString(-923301025)
        });
        List<string> verticalKeys = new List<string>(new string[]
        {
            ResourceStrings2.GetString(-923301314),
            ResourceStrings2.GetString(-923300993),
            ResourceStrings2.GetString(-923301044)
        });
        Dictionary<string, string> scaled = new Dictionary<string, string>();
        foreach (DictionaryEntry entry in node.GetAttributes())
        {
            if (horizontalKeys.Contains(entry.Key.ToString()) || verticalKeys.Contains(entry.Key.ToString()))
            {
                // Parsed with the invariant culture. A non-numeric value throws out through
                // ResolveEffects to the calling Emit or Render method.
                float value = (float)Convert.ToDecimal(entry.Value.ToString(), CultureInfo.InvariantCulture);
                if (horizontalKeys.Contains(entry.Key.ToString()))
                {
                    value *= (float)bounds.GetWidth();
                }
                if (verticalKeys.Contains(entry.Key.ToString()))
                {
                    value *= (float)bounds.GetHeight();
                }
                scaled.Add(entry.Key.ToString(), value.ToString(CultureInfo.InvariantCulture) + ResourceStrings2.GetString(-923457174));
            }
        }
        node.SetAttributes(new Hashtable(scaled));
    }

    /// <summary>
    /// Builds the node's shape by its name and returns only the size of its bounds, with the
    /// location left at the default. An unrecognized or null name yields an empty rect.
    /// </summary>
    internal FloatRect MeasureElement(ConfigNode2 node, FloatPoint boundRect)
    {
        FloatRect result = default(FloatRect);
        string name = node.GetName();
        ShapeGroup group;
        FloatRect bounds;
        if (name != null)
        {
            if (name == ResourceStrings2.GetString(-923330830))
            {
                group = new ShapeGroup();
                group.AddChild(this.GetShapeFactory().BuildCurvePath(node, true, boundRect));
                bounds = this.GetBoundsOf(group);
                result.SetSize(bounds.GetSize());
            }
            else if (name == ResourceStrings2.GetString(-923330623))
            {
                group = new ShapeGroup();
                group.AddChild(this.GetShapeFactory().BuildArcPath(node, boundRect));
                bounds = this.GetBoundsOf(group);
                result.SetSize(bounds.GetSize());
            }
            else if (name == ResourceStrings2.GetString(-923354188))
            {
                group = this.BuildShapes(node, boundRect);
                bounds = this.GetBoundsOf(group);
                result.SetSize(bounds.GetSize());
            }
            else if (name == ResourceStrings2.GetString(-922773645))
            {
                group = this.GetShapeFactory().BuildShape(node, boundRect, true);
                bounds = this.GetBoundsOf(group);
                result.SetSize(bounds.GetSize());
            }
            else if (name == ResourceStrings2.GetString(-922768641))
            {
                group = this.GetShapeFactory().BuildShape(node, boundRect, true);
                bounds = this.GetBoundsOf(group);
                result.SetSize(bounds.GetSize());
            }
            else if (name == ResourceStrings2.GetString(-923512369))
            {
                PathGeometry3 geometry = this.GetShapeFactory().BuildStrokePath(node, boundRect);
                group = new ShapeGroup();
                group.AddChild(geometry);
                bounds = this.GetBoundsOf(group);
                result.SetSize(bounds.GetSize());
            }
        }
        return result;
    }

    internal FloatRect GetBoundsOf(ShapeGroup group)
    {
        // Bounds of the recorded path with no transform, unlike the matrix-based bounds used for
        // the raster filter.
        PathRecorder2 recorder = new PathRecorder2();
        group.Visit(recorder);
        return recorder.GetRecorder().GetBounds();
    }

    private static List<string> SplitNumbers(string[] tokens)
    {
        List<string> list = new List<string>(tokens);
        for (int i = 0; i < list.Count; i++)
        {
            string text = list[i];
            int firstDot = text.IndexOf('.');
            if (firstDot >= 0)
            {
                int secondDot = text.IndexOf('.', firstDot + 1);
                if (secondDot >= 0)
                {
                    list[i] = text.Substring(0, secondDot);
                    list.Insert(i + 1, text.Substring(secondDot));
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Flat coordinate store: x at even keys and y at odd keys, with count as the next key.
    /// </summary>
    private sealed class PathBuilder
    {

        public PathBuilder()
        {
        }

        public bool IsFull()
        {
            // At least two points (four values), so a lone point is never flushed as a polyline.
            return this.points.Count >= 4;
        }

        public bool IsEmpty()
        {
            return this.count == 0;
        }

        public double GetLastX()
        {
            // Needs at least one point. When count is 0 the key is -2 and the lookup throws.
            return this.points[this.count - 2];
        }

        public double GetLastY()
        {
            return this.points[this.count - 1];
        }

        public void Reset()
        {
            this.points.Clear();
            this.count = 0;
        }

        public bool AddPoint(double x, double y)
        {
            // Compares only with the last point, using exact double equality. A repeat is dropped
            // and the method returns false, which callers use to decide whether to move the pen.
            if (this.count == 0 || this.points[this.count - 2] != x || this.points[this.count - 1] != y)
            {
                this.points.Add(this.count++, x);
                this.points.Add(this.count++, y);
                return true;
            }
            return false;
        }

        public PointSequence3 ToPolyline()
        {
            // Copies keys 0..count-1 into an array, x,y interleaved, which is the form
            // PointSequence3 receives.
            double[] array = new double[this.count];
            for (int i = 0; i < this.count; i++)
            {
                array[i] = this.points[i];
            }
            return new PointSequence3(array);
        }

        private readonly Dictionary<int, double> points = new Dictionary<int, double>();

        /// <summary>
        /// Matches points.Count, because AddPoint and Reset always change both together.
        /// </summary>
        private int count;
    }
}
