/*
 * Rebuilds a GarmenixNode tree from nested frames and lets node handlers pull typed values out of
 * them. PushFrame stacks a NodeContext. PopFrame either asks the frame's handler to build a node,
 * calling ReadNode while currentFrame still points at the popped frame, or hands a handler-less
 * frame to its parent as a child. The TryRead methods resolve names against currentFrame when no
 * ExecutionScope is active, and against the active scope's context otherwise. The composite
 * readers open an ExecutionScope on a named child frame, so the reads nested inside them resolve
 * against that child, and the using block disposes the scope on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using Aspose.Rendering;
using Aspose.Drawing;
using Enum = System.Enum;

    /// <summary>
    /// Builds an GarmenixNode tree from nested frames. Each PushFrame must be matched by a PopFrame, and
    /// the outermost frame's node becomes the result.
    /// </summary>
    internal sealed class GarmenixNodeReader : ReaderBase
    {
        /// <summary>
        /// Holds every open frame; after a push, the top of the stack is the frame just created,
        /// which is also currentFrame.
        /// </summary>
        private Stack<NodeContext> frameStack = new Stack<NodeContext>();
        /// <summary>
        /// Frame that reads consult when no ExecutionScope is active. PopFrame moves it to the
        /// parent, and it becomes null after the outermost frame pops.
        /// </summary>
        private NodeContext currentFrame;
        /// <summary>
        /// Set only when a frame with a handler pops with no parent. It stays null if the outermost
        /// frame has no handler or has not popped yet.
        /// </summary>
        private GarmenixNode result;

        public GarmenixNodeReader()
        {
        }

        /// <summary>
        /// A frame pushed with a handler is turned into a node when popped; source supplies the
        /// strings TryReadString finds while no scope is active.
        /// </summary>
        public void PushFrame(String name, ItemRegistry2 source, NodeSerializerBase handler)
        {
            currentFrame = new NodeContext(name, handler, source);
            frameStack.Push(currentFrame);
        }

        /// <summary>
        /// A frame without a handler never becomes a node itself. On pop it is kept as a named
        /// child of its parent, where TryFindFrame and the composite readers look it up.
        /// </summary>
        public void PushFrame(String name, ItemRegistry2 source)
        {
            currentFrame = new NodeContext(name, source);
            frameStack.Push(currentFrame);
        }

        /// <summary>
        /// Must match an earlier PushFrame: with an empty stack, Stack.Pop throws
        /// InvalidOperationException before anything else happens.
        /// </summary>
        public void PopFrame()
        {
            NodeContext parent = null;

            // The frame is removed from the stack before ReadNode runs, but currentFrame still
            // refers to it, so the handler's scope-less reads see this frame's source, children
            // and bindings.
            frameStack.Pop();

            // get parent builder
            if (frameStack.Count != 0)
                parent = frameStack.Peek();

            // create template from builder
            if (currentFrame.HasHandler())
            {
                // create a template
                GarmenixNode node = currentFrame.Handler().ReadNode(this);
                // attach sub-templates to composite template
                if (currentFrame.HasBindings())
                {
                    // Nodes bound by inner handler frames become children only when this handler
                    // returned a GarmenixCompositeNode; other node types do not receive them.
                    GarmenixCompositeNode composite = node as GarmenixCompositeNode;
                    if (composite != null)
                    {
                        foreach (GarmenixNode child in currentFrame.BindingNodes())
                        {
                            composite.AddChild(child);
                        }
                    }
                }
                // attach this builder template to parent builder
                if (parent != null)
                {
                    // The node is stored under this frame's name, so the parent's handler can
                    // later fetch it through TryFindNode or TryReadPath.
                    parent.AddBinding(currentFrame.Name(), node);
                }
                // save resultant template
                else
                {
                    result = node;
                }
            }
            // attach sub-templates to parent builder
            else if (parent != null)
            {
                // An outermost frame without a handler is not kept anywhere once it pops.
                parent.AddChild(currentFrame);
            }

            // set parent builder as current
            currentFrame = parent;
        }

        /// <summary>
        /// Text goes to the innermost open frame as its label and is ignored when no frame is open.
        /// TryReadStringOrEmpty, GetCurrentName and TryReadStringList read these labels.
        /// </summary>
        public void AppendText(String text)
        {
            if (this.currentFrame != null)
            {
                currentFrame.SetLabel(text);
            }
        }

        public GarmenixNode GetResult()
        {
            return result;
        }

        public Boolean TryReadFloat(String name, out float value)
        {
            String text;
            if (TryReadString(name, out text))
            {
                // float.Parse uses cwjw as the format provider and throws FormatException on
                // malformed text, so a false return means only that the name was absent.
                value = float.Parse(text, cwjw);
                return true;
            }
            value = 0f;
            return false;
        }

        public Boolean TryReadDouble(String name, out double value)
        {
            String text;
            if (TryReadString(name, out text))
            {
                value = double.Parse(text, cwjw);
                return true;
            }
            value = 0;
            return false;
        }

        public Boolean TryReadInt32(String name, out int value)
        {
            String text;
            if (TryReadString(name, out text))
            {
                value = int.Parse(text, cwjw);
                return true;
            }
            value = 0;
            return false;
        }

        public Boolean TryReadBoolean(String name, out bool value)
        {
            String text;
            if (TryReadString(name, out text))
            {
                // bool.Parse takes no format provider and accepts True or False in any letter
                // case.
                value = bool.Parse(text);
                return true;
            }
            value = false;
            return false;
        }

        public Boolean TryReadEnum(String name, ref Enum value)
        {
            String text;
            if (TryReadString(name, out text))
            {
                // The enum type comes from the runtime type of value, so callers seed value with a
                // member of the target enum. On a miss, value keeps that seed, which then serves
                // as the default.
                value = EnumSerializerRegistry.Parse(value.GetType(), text);
                return true;
            }
            return false;
        }

        public Boolean TryReadFloat(String name, out float[] values)
        {
            String text;
            if (TryReadString(name, out text))
            {

                // Values must be separated by single spaces. For example, "1 2.5" gives {1, 2.5},
                // while two adjacent spaces leave an empty part that makes float.Parse throw.
                String[] parts = text.Split(' ');
                values = new float[parts.Length];
                for (int index = 0; index < parts.Length; ++index)
                {
                    values[index] = float.Parse(parts[index], cwjw);
                }
                return true;
            }
            values = null;
            return false;
        }

        public Boolean TryReadMatrix(String name, out Transform2D matrix)
        {
            String text;
            if (TryReadString(name, out text))
            {
                // The first six space-separated numbers become the Transform2D arguments in order.
                // Fewer than six throws IndexOutOfRangeException, and any numbers after the sixth
                // are ignored.
                String[] parts = text.Split(' ');
                matrix = new Transform2D(
                    float.Parse(parts[0], cwjw),
                    float.Parse(parts[1], cwjw),
                    float.Parse(parts[2], cwjw),
                    float.Parse(parts[3], cwjw),
                    float.Parse(parts[4], cwjw),
                    float.Parse(parts[5], cwjw)
                    );
                return true;
            }
            matrix = null;
            return false;
        }

        public Boolean TryReadHexColor(String name, out ArgbColor color)
        {
            String text;
            if (TryReadString(name, out text))
            {
                // The first character of the stored text is dropped before bsup converts the rest
                // to an ARGB integer; an empty string makes Substring throw.
                int argb = HexEncoder.bsup(text.Substring(1));
                color = new ArgbColor(argb);
                return true;
            }
            color = null;
            return false;
        }

        public Boolean TryReadString(String name, out String value)
        {
            // Without a scope, the lookup uses the ItemRegistry2 passed to PushFrame, which needs
            // an open frame. Inside a scope it uses the scope's context and treats a null result
            // as absent.
            if (ExecutionScope.GetCurrent() == null)
            {
                if (currentFrame.Source().Contains(name))
                {
                    value = currentFrame.Source().LookupName(name);
                    return true;
                }
            }
            else
            {
                NodeContext context = ExecutionScope.GetCurrent().GetContext();
                if (context.HasEntries())
                {
                    value = context.ResolveString(name);
                    return value != null;
                }
            }
            value = null;
            return false;
        }

        public Boolean TryReadStringOrEmpty(String name, out String value)
        {

            // Reads the label of a child frame rather than a value from the source, and returns an
            // empty string for a child that exists but has no label.
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                value = frame.Label() ?? String.Empty;
                return true;
            }
            value = null;
            return false;
        }

        public String GetCurrentName()
        {
            // Needs an active ExecutionScope and reads the label of that scope's context;
            // TryReadStringList calls it once for each child.
            return ExecutionScope.GetCurrent().GetContext().Label();
        }

        public Boolean TryReadPoint(String name, out System.Drawing.PointF point)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                // Inside the scope, the parameterless overload reads its two keys from the named
                // child frame rather than from the current one.
                using (new ExecutionScope(frame))
                {
                    return TryReadPoint(out point);
                }
            }
            else
            {
                point = System.Drawing.Point.Empty;
                return false;
            }
        }

        public Boolean TryReadSize(String name, out System.Drawing.SizeF size)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    return TryReadSize(out size);
                }
            }
            else
            {
                size = System.Drawing.SizeF.Empty;
                return false;
            }
        }

        public Boolean TryReadPoint(out System.Drawing.PointF point)
        {
            float x;
            float y;
            // Both coordinates must be present. The && short-circuits, so the second key is not
            // read when the first is missing, and the point is left Empty.
            if (TryReadFloat(StringTable.GetString(1523047358), out x) &&
                TryReadFloat(StringTable.GetString(1522989671), out y))
            {
                point = new System.Drawing.PointF(x, y);
                return true;
            }
            point = System.Drawing.PointF.Empty;
            return false;
        }

        public Boolean TryReadSize(out System.Drawing.SizeF size)
        {
            float width;
            float height;
            // These are the same keys that TryReadRectangleF and TryReadPen read for their width
            // and height values.
            if (TryReadFloat(StringTable.GetString(1522692843), out width) &&
                TryReadFloat(StringTable.GetString(1522692831), out height))
            {
                size = new System.Drawing.SizeF(width, height);
                return true;
            }
            size = System.Drawing.SizeF.Empty;
            return false;
        }

        public Boolean TryReadRectangleF(String name, out System.Drawing.RectangleF rect)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    float x;
                    float y;
                    float width;
                    float height;
                    // The keys are those of TryReadPoint followed by those of TryReadSize, so a
                    // rectangle frame holds the same four values that a point frame and a size
                    // frame would hold.
                    if (TryReadFloat(StringTable.GetString(1523047358), out x) &&
                        TryReadFloat(StringTable.GetString(1522989671), out y) &&
                        TryReadFloat(StringTable.GetString(1522692843), out width) &&
                        TryReadFloat(StringTable.GetString(1522692831), out height))
                    {
                        rect = new System.Drawing.RectangleF(x, y, width, height);
                        return true;
                    }
                }
            }
            rect = System.Drawing.RectangleF.Empty;
            return false;
        }

        public Boolean TryReadShape(String name, out PageLink link)
        {
            link = null;
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    System.Drawing.RectangleF bounds;
                    // The bounds are a child frame of the shape frame, found here because the
                    // shape's scope is active; without bounds, no link is created.
                    if (!TryReadRectangleF(StringTable.GetString(1522550618), out bounds))
                        return false;
                    Enum jumpType = GarmenixJumpType.NoJump;
                    // A shape is accepted only when its jump type is present. A page index wins
                    // over a target string, and with neither, the link carries only the jump type.
                    // For example, a frame with an index of 3 yields PageLink(bounds, 3) whatever
                    // target it also holds.
                    if (TryReadEnum(StringTable.GetString(1522550581), ref jumpType))
                    {
                        int pageIndex;
                        if (TryReadInt32(StringTable.GetString(1522989163), out pageIndex))
                        {
                            link = new PageLink(bounds, pageIndex);
                            return true;
                        }
                        String target;
                        if (TryReadString(StringTable.GetString(1522550586), out target))
                        {
                            link = new PageLink(bounds, target);
                            return true;
                        }
                        link = new PageLink(bounds, (GarmenixJumpType)jumpType);
                        return true;
                    }
                }
            }
            return false;
        }

        public Boolean TryReadDoubleRect(String name, out CropRegion region)
        {
            region = null;
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    double first;
                    double second;
                    double third;
                    double fourth;
                    // All four doubles are required, and they go to the CropRegion constructor in
                    // the order they are read.
                    if (TryReadDouble(StringTable.GetString(1522550569), out first) &&
                        TryReadDouble(StringTable.GetString(1522550558), out second) &&
                        TryReadDouble(StringTable.GetString(1522550542), out third) &&
                        TryReadDouble(StringTable.GetString(1522550780), out fourth))
                    {
                        region = new CropRegion(first, second, third, fourth);
                        return true;
                    }
                }
            }
            return false;
        }

        public Boolean TryReadColorPair(String name, out ColorRange range)
        {
            range = null;
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    ArgbColor firstColor;
                    ArgbColor secondColor;
                    if (TryReadHexColor(StringTable.GetString(1522550767), out firstColor) &&
                        TryReadHexColor(StringTable.GetString(1522550751), out secondColor))
                    {
                        // The color read under the second key becomes the constructor's first
                        // argument, and the color read first becomes its second.
                        range = new ColorRange(secondColor, firstColor);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true even when the frame's first binding, or the named node, is not an GarmenixPath,
        /// in which case path is null. Callers must check for null as well as the return value.
        /// </summary>
        public Boolean TryReadPath(String name, out GarmenixPath path)
        {
            // A child frame with this name takes precedence over a bound node of the same name,
            // and only the first binding of that frame is considered.
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                path = frame.FirstBinding() as GarmenixPath;
                return true;
            }
            GarmenixNode node;
            if (TryFindNode(name, out node))
            {
                path = node as GarmenixPath;
                return true;
            }
            path = null;
            return false;
        }

        public Boolean TryReadPen(String name, out PenStyle2 pen)
        {
            pen = null;
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    // The pen starts from ArgbColor.Color00000000, and each property below is
                    // applied only when its key is present, so absent keys leave the PenStyle2
                    // defaults. The enum locals only fix the type that TryReadEnum parses into.
                    pen = new PenStyle2(ArgbColor.Color00000000);
                    Enum alignment = DrPenAlignment.Left;
                    if (TryReadEnum(StringTable.GetString(1522909045), ref alignment))
                        pen.SetAlignment((DrPenAlignment)alignment);
                    float[] compoundArray;
                    if (TryReadFloat(StringTable.GetString(1522550732), out compoundArray))
                        pen.SetCompoundArray(compoundArray);
                    Enum dashCap = DashCap.Flat;
                    if (TryReadEnum(StringTable.GetString(1522550712), ref dashCap))
                        pen.SetDashCap((DashCap)dashCap);
                    float dashOffset;
                    if (TryReadFloat(StringTable.GetString(1522550702), out dashOffset))
                        pen.SetDashOffset(dashOffset);
                    float[] dashPattern;
                    if (TryReadFloat(StringTable.GetString(1522550681), out dashPattern))
                        pen.SetDashPattern(dashPattern);
                    Enum dashStyle = DashStyle.Solid;
                    if (TryReadEnum(StringTable.GetString(1522550667), ref dashStyle))
                        pen.SetDashStyle((DashStyle)dashStyle);
                    Enum endCap = LineCap.Flat;
                    if (TryReadEnum(StringTable.GetString(1522550395), ref endCap))
                        pen.SetEndCap((LineCap)endCap);
                    Enum lineJoin = LineJoin.Bevel;
                    if (TryReadEnum(StringTable.GetString(1522753299), ref lineJoin))
                        pen.SetLineJoin((LineJoin)lineJoin);
                    float miterLimit;
                    if (TryReadFloat(StringTable.GetString(1522753531), out miterLimit))
                        pen.SetMiterLimit(miterLimit);
                    Enum startCap = LineCap.Flat;
                    if (TryReadEnum(StringTable.GetString(1522550382), ref startCap))
                        pen.SetStartCap((LineCap)startCap);
                    float width;
                    if (TryReadFloat(StringTable.GetString(1522692843), out width))
                        pen.SetWidth(width);
                    BrushBase brush;
                    // The brush is a child frame of the pen frame, read through TryReadBrush while
                    // the pen's scope is active.
                    if (TryReadBrush(StringTable.GetString(1522912036), out brush))
                        pen.SetBrush(brush);
                    // The pen is returned once its frame exists, even when no property was found.
                    return true;
                }
            }
            return false;
        }

        public Boolean TryReadBrush(String name, out BrushBase brush)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    // BrushReader.wgi reads through this reader, so its lookups resolve against
                    // the brush frame while this scope is active.
                    return new BrushReader(this).wgi(out brush);
                }
            }
            brush = null;
            return false;
        }

        public Boolean TryReadFont(String name, out TextFont font)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    float size;
                    Enum style = System.Drawing.FontStyle.Regular;
                    String familyName;
                    // Size, style and family name are all required. Capitals is optional and stays
                    // Normal when missing, because the result of its read is ignored.
                    if (TryReadFloat(StringTable.GetString(1522550367), out size) &&
                        TryReadEnum(StringTable.GetString(1522550350), ref style) &&
                        TryReadString(StringTable.GetString(1523040894), out familyName))
                    {
                        Enum capitals = FontCapitals.Normal;
                        int dataIndex;
                        TryReadEnum(StringTable.GetString(1522550322), ref capitals);
                        // A data index means embedded font bytes: they are fetched with
                        // cwjy().bszo and parsed, and the family name read above is not used.
                        // Without an index, the font is looked up by family name through
                        // FontFactory2.
                        if (TryReadInt32(StringTable.GetString(1522550307), out dataIndex))
                        {
                            FontDataHandle fontData = new FontDataHandle(cwjy().bszo(dataIndex));
                            FontFileParser parser = new FontFileParser();
                            FontMetrics2 metrics = parser.pjz((FontDataSource)fontData, String.Empty);
                            font = new TextFont(size, (System.Drawing.FontStyle)style, metrics, (FontCapitals)capitals);
                        }
                        else
                        {
                            font = FontFactory2.bajj().qky(familyName, size, (System.Drawing.FontStyle)style, (FontCapitals)capitals);
                        }
                        return true;
                    }
                }
            }
            font = null;
            return false;
        }

        public Boolean TryReadBytes(String name, out byte[] data)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (new ExecutionScope(frame))
                {
                    int dataIndex;
                    // The index is resolved through cwjy().bszo; this is the same key under which
                    // BrushSerializer3 writes the index returned by bszn.
                    if (TryReadInt32(StringTable.GetString(1522550307), out dataIndex))
                    {
                        data = cwjy().bszo(dataIndex);
                        return true;
                    }
                }
            }
            data = null;
            return false;
        }

        public Boolean TryReadStringList(String name, out List<string> values)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (ExecutionScope scope = new ExecutionScope(frame))
                {
                    values = new List<string>();
                    // Each child frame contributes its label, in child order. A found frame with
                    // no children gives an empty list and still returns true.
                    foreach (NodeContext child in scope.GetContext().Children())
                    {
                        using (new ExecutionScope(child))
                        {
                            values.Add(GetCurrentName());
                        }
                    }
                    return true;
                }
            }
            values = null;
            return false;
        }

        public Boolean TryReadDictionary(String name, out Dictionary<string, string> values)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (ExecutionScope scope = new ExecutionScope(frame))
                {
                    values = new Dictionary<string, string>();
                    foreach (NodeContext child in scope.GetContext().Children())
                    {
                        using (new ExecutionScope(child))
                        {
                            String key;
                            String value;
                            // Children missing either value are skipped, and a repeated key makes
                            // Dictionary.Add throw ArgumentException.
                            if (TryReadString(StringTable.GetString(1523055121), out key) && TryReadString(StringTable.GetString(1522550653), out value))
                                values.Add(key, value);
                        }
                    }
                    return true;
                }
            }
            values = null;
            return false;
        }

        public Boolean TryReadColors(String name, out ArgbColor[] colors)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (ExecutionScope scope = new ExecutionScope(frame))
                {
                    List<ArgbColor> colorList = new List<ArgbColor>();
                    foreach (NodeContext child in scope.GetContext().Children())
                    {
                        using (new ExecutionScope(child))
                        {
                            ArgbColor color;
                            // Children without the color key are skipped, so the array can be
                            // shorter than the child count, or empty.
                            if (TryReadHexColor(StringTable.GetString(1522550653), out color))
                                colorList.Add(color);
                        }
                    }
                    colors = colorList.ToArray();
                    return true;
                }
            }
            colors = null;
            return false;
        }

        public Boolean TryReadColorStops(String name, out ColorStop[] stops)
        {
            NodeContext frame;
            if (TryFindFrame(name, out frame))
            {
                using (ExecutionScope scope = new ExecutionScope(frame))
                {
                    List<ColorStop> stopList = new List<ColorStop>();
                    foreach (NodeContext child in scope.GetContext().Children())
                    {
                        using (new ExecutionScope(child))
                        {
                            ArgbColor color;
                            float position;
                            // A stop needs both its color and its position; children missing
                            // either are skipped.
                            if (TryReadHexColor(StringTable.GetString(1522729989), out color) && TryReadFloat(StringTable.GetString(1522550290), out position))
                                stopList.Add(new ColorStop(color, position));
                        }
                    }
                    stops = stopList.ToArray();
                    return true;
                }
            }
            stops = null;
            return false;
        }

        public Boolean TryFindFrame(String name, out NodeContext frame)
        {
            frame = null;
            // Uses the same two-mode choice as TryReadString, but over child frames; with no
            // scope, an open frame is required.
            if (ExecutionScope.GetCurrent() == null)
            {
                if (currentFrame.HasChildren())
                    frame = currentFrame.GetChild(name);
            }
            else
            {
                frame = null;
                NodeContext context = ExecutionScope.GetCurrent().GetContext();
                if (context.HasChildren())
                    frame = context.GetChild(name);
            }
            return frame != null;
        }

        public Boolean TryFindNode(String name, out GarmenixNode node)
        {
            node = null;
            // Searches bindings, which are the nodes that handler frames registered under their
            // names when they popped inside this frame.
            if (ExecutionScope.GetCurrent() == null)
            {
                if (currentFrame.HasBindings())
                    node = currentFrame.GetBinding(name);
            }
            else
            {
                node = null;
                NodeContext context = ExecutionScope.GetCurrent().GetContext();
                if (context.HasBindings())
                    node = context.GetBinding(name);
            }
            return node != null;
        }

        public IEnumerable<NodeContext> EnumerateChildFrames(String name)
        {
            // Unlike TryFindFrame, this yields every child frame with the name, so repeated names
            // are all visited.
            if (ExecutionScope.GetCurrent() == null)
                return currentFrame.ChildrenNamed(name);
            else
                return ExecutionScope.GetCurrent().GetContext().ChildrenNamed(name);
        }
    }
