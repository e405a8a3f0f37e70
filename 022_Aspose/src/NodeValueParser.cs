/*
 * Builds a tree of document nodes from paired BeginNode and EndNode calls and converts nodes that
 * carry a serializer into Garmenix nodes, keeping the last outermost result as the root. During
 * conversion the serializer calls back into the TryGet methods. These read named values from the
 * node being closed or, while a ContextScope is open, from that scope's node. Compound readers
 * open a scope on a named child so their nested lookups resolve inside it, and scopes nest for
 * lists and regions. The numeric and Boolean readers report only presence; a present value that
 * fails to parse throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Aspose.Rendering;

internal sealed class NodeValueParser : ItemLocatorBase
{
    /// <summary>
    /// The node most recently begun, or restored by EndNode. It is null before the first BeginNode
    /// and after the outermost node ends.
    /// </summary>
    private DocumentNode currentState;

    /// <summary>
    /// Open nodes, innermost on top. Between calls its top is currentState, so BeginNode and
    /// EndNode must be balanced.
    /// </summary>
    private readonly Stack<DocumentNode> converterStates = new Stack<DocumentNode>();

    /// <summary>
    /// Set only when an outermost node with a parent ends; it stays null if the outermost node has
    /// none.
    /// </summary>
    private GarmenixNode convertedNode;

    public NodeValueParser()
    {
    }

    /// <summary>
    /// Pushes a new node that becomes the current state. The serializer decides later, in EndNode,
    /// whether the node turns into a converted GarmenixNode or stays a raw child.
    /// </summary>
    public void BeginNode(string name, NamedItemRegistry2 parameters, NodeSerializer serializer)
    {
        this.currentState = new DocumentNode(name, serializer, parameters);
        this.converterStates.Push(this.currentState);
    }

    public void BeginNode(string name, NamedItemRegistry2 parameters)
    {
        // Nodes begun without a serializer stay raw and are attached to their enclosing node as
        // children when they end.
        this.currentState = new DocumentNode(name, parameters);
        this.converterStates.Push(this.currentState);   
    }

    /// <summary>
    /// Closes the current node. A node with a parent is converted through it into an GarmenixNode and
    /// handed to the enclosing node by name; a node without one is kept as a raw child of the
    /// enclosing node.
    /// </summary>
    public void EndNode()
    {
        DocumentNode prevState = null;
        // The closed node is popped first so that Peek yields its enclosing node, or nothing for
        // the outermost one.
        this.converterStates.Pop();
        if(this.converterStates.Count != 0)
        {
            prevState = this.converterStates.Peek();
        }

        if (this.currentState.HasParent())
        {
            // ReadNode runs before converted children are attached, so it sees them only by name
            // through TryGetGarmenixNode. Afterwards every converted child is also added to a
            // composite result.
            GarmenixNode node = this.currentState.GetParent().ReadNode(this);
            if (this.currentState.HasNodes())
            {
                GarmenixCompositeNode compositeNode = node as GarmenixCompositeNode;
                // Children are attached only when the result is composite; otherwise they are left
                // out of it.
                if (compositeNode != null)
                {
                    foreach (GarmenixNode child in this.currentState.EnumerateNodes())
                    {
                        compositeNode.AddNode(child);
                    }
                }
            }

            if (prevState != null)
            {
                // The converted node is stored under the closed node's name, where the enclosing
                // node's own conversion can later find it.
                prevState.AddNode(this.currentState.GetName(), node);
            }
            else
            {
                // Each outermost converted node overwrites the previous root.
                this.convertedNode = node;
            }
        }
        else
        {
            if (prevState != null)
            {
                // Raw children remain searchable by name through TryGetNode; an outermost raw node
                // is not kept anywhere.
                prevState.AddChild(this.currentState);
            }
        }

        this.currentState = prevState;
    }

    public void SetNodeText(string name)
    {
        // Text is ignored when no node is open.
        if(this.currentState != null)
            this.currentState.SetLabel(name);
    }

    public GarmenixNode GetRootNode()
    {
        return this.convertedNode;
    }
    
    public bool TryGetSingle(string name, out float value)
    {
        string val;
        if (this.TryGetString(name, out val))
        {
            // Parsing uses the base class Culture; a present but malformed value throws instead of
            // returning false.
            value = float.Parse(val, this.Culture);
            return true;
        }

        value = 0;
        return false;
    }
    
    public bool TryGetDouble(string name, out double value)
    {
        string val;
        if (this.TryGetString(name, out val))
        {
            value = double.Parse(val, this.Culture);
            return true;
        }

        value = 0;
        return false;
    }

    public bool TryGetInt32(string name, out int value)
    {
        string val;
        if (this.TryGetString(name, out val))
        {
            value = Int32.Parse(val, this.Culture);
            return true;
        }

        value = 0;
        return false;
    }

    public bool TryGetBoolean(string name, out bool value)
    {
        string val;
        if (this.TryGetString(name, out val))
        {
            // Boolean.Parse ignores Culture and accepts only True or False in any letter case,
            // with surrounding whitespace allowed.
            value = Boolean.Parse(val);
            return true;
        }

        value = false;
        return false;
    }

    public bool TryGetEnum(string name, ref Enum value)
    {
        string val;
        if (this.TryGetString(name, out val))
        {
            // value must be non-null on entry, because its runtime enum type selects the type to
            // parse. On a miss it keeps the caller's default.
            value = EnumConverterRegistry.ParseEnumValue(value.GetType(), val);
            return true;
        }

        return false;
    }

    public bool TryGetSingleArray(string name, out float[] value)
    {
        string val;
        if (this.TryGetString(name, out val))
        {
            // Example: "1 2.5 4" gives {1, 2.5, 4}. Values must be separated by single spaces.
            string[] vals = val.Split(' ');
            value = new float[vals.Length];
            for (int i = 0; i < vals.Length; i++)
            {
                value[i] = float.Parse(vals[i], this.Culture);
            }
            return true;
        }

        value = null;
        return false;
    }

    public bool TryGetMatrix(string name, out AffineMatrix2 value)
    {
        string val;
        if (this.TryGetString(name, out val))
        {
            // The first six space-separated values go to the AffineMatrix2 constructor in order;
            // extra values are ignored, and fewer than six throw.
            string[] v = val.Split(' ');
            value = new AffineMatrix2(
                float.Parse(v[0], this.Culture),
                float.Parse(v[1], this.Culture),
                float.Parse(v[2], this.Culture),
                float.Parse(v[3], this.Culture),
                float.Parse(v[4], this.Culture),
                float.Parse(v[5], this.Culture));
            return true;
        }

        value = null;
        return false;
    }

    public bool TryGetId(string name, out RgbColor value)
    {
        string val;
        if (this.TryGetString(name, out val))
        {
            // The first character is dropped and the rest is read as hex, so "#FF00FF" passes
            // "FF00FF" to ParseHexInt.
            string arg = val.Substring(1);
            int argb = ValueConverter2.ParseHexInt(arg);
            value = new RgbColor(argb);
            return true;
        }

        value = null;
        return false;
    }
    
    public bool TryGetString(string name, out string value)
    {
        // Without an open scope, names come from the parameters of the node being built. Inside a
        // scope they come from the scope node's symbols, with no fallback to currentState.
        if (ContextScope.Current() == null)
        {
            if (this.currentState.GetContext().ContainsName(name))
            {
                // ContainsName is checked first, so an absent name leaves value null and returns
                // false.
                value = this.currentState.GetContext().FindItemValue(name);
                return true;
            }
        }
        else
        {
            DocumentNode n = ContextScope.Current().Context();
            if (n.HasSymbols())
            {
                value = n.ResolveName(name);
                // A name the symbols cannot resolve gives null, and therefore false.
                return value != null;
            }
        }
        value = null;
        return false;
    }

    public bool TryGetStringOrEmpty(string name, out string value)
    {
        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            // Reads a child node's label rather than a named value; a child without a label yields
            // an empty string.
            value = state.GetLabel() ?? String.Empty;
            return true;
        }
        
        value = null;    
        return false;
    }

    public string GetCurrentText()
    {
        // Valid only inside an open ContextScope; the list readers call it with a scope open on
        // each child.
        return ContextScope.Current().Context().GetLabel();    
    }

    public bool TryGetPointF(string name, out PointF value)
    {
        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            // The scope makes the nested reads resolve against the child node, and the using block
            // disposes it on every exit path, including the return.
            using(ContextScope logic = new ContextScope(state))
            {
                return this.TryReadPointF(out value);
            }
        }

        value = Point.Empty;
        return false;
    }

    public bool TryGetSizeF(string name, out SizeF value)
    {
        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            using (ContextScope logic = new ContextScope(state))
            {
                return this.TryReadSizeF(out value);
            }
        }

        value = SizeF.Empty;
        return false;
    }

    public bool TryReadPointF(out PointF point)
    {
        float x, y;
        // Both decoded names must be present; if the first is missing, the second is not read.
        if (TryGetSingle(StringTable.DecodeString(2109493925), out x) && TryGetSingle(StringTable.DecodeString(2109489797), out y))
        {
            point = new PointF(x, y);
            return true;
        }
        
        point = PointF.Empty;
        return false;
    }

    public bool TryReadSizeF(out SizeF size)
    {
        float w, h;
        // Same shape as TryReadPointF but with two other decoded names; both must be present.
        if (TryGetSingle(StringTable.DecodeString(2109501654), out w) && TryGetSingle(StringTable.DecodeString(2109501807), out h))
        {
            size = new SizeF(w, h);
            return true;
        }

        size = SizeF.Empty;
        return false;
    }

    public bool TryGetRectangleF(string name, out RectangleF rect)
    {
        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            using ( ContextScope logic = new ContextScope(state))
            {
                float x, y, w, h;
                
                // All four values are required; any missing one leaves rect empty and returns
                // false.
                if (TryGetSingle(StringTable.DecodeString(2109493925), out x) && TryGetSingle(StringTable.DecodeString(2109489797), out y)
                        && TryGetSingle(StringTable.DecodeString(2109501654), out w) && TryGetSingle(StringTable.DecodeString(2109501807), out h))
                {
                    rect = new RectangleF(x, y, w, h);
                    return true;
                }
            }
        }

        rect = RectangleF.Empty;
        return false;
    }

    public bool TryGetRegion(string name, out JumpLink value)
    {
        value = null;

        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            using (ContextScope logic = new ContextScope(state))
            {
                RectangleF rect;
                // This opens a second scope on a child of the region node, so the rectangle lives
                // one level below it.
                if (!this.TryGetRectangleF(StringTable.DecodeString(2109716858), out rect))
                    return false;

                Enum type = GarmenixJumpType.NoJump;
                // With the type present, a numeric id wins over a node name, and the bare jump
                // type is used only when neither exists. A missing type returns false even when
                // the rectangle was read.
                if (this.TryGetEnum(StringTable.DecodeString(2109716843), ref type))
                {
                    int nodeId;
                    if (this.TryGetInt32(StringTable.DecodeString(2109584033), out nodeId))
                    {
                        value = new JumpLink(rect, nodeId);
                        return true;
                    }

                    string nodeName;
                    if (this.TryGetString(StringTable.DecodeString(2109716634), out nodeName))
                    {
                        value = new JumpLink(rect, nodeName);
                        return true;
                    }

                    value = new JumpLink(rect, (GarmenixJumpType)type);
                    return true;
                }
            }
        }

        return false;
    }

    public bool TryGetDoubleRect(string name, out RelativeBounds value)
    {
        value = null;

        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            using (ContextScope logic = new ContextScope(state))
            {
                double left, top, right, bottom;
                // All four doubles are required and are read in left, top, right, bottom order.
                if (this.TryGetDouble(StringTable.DecodeString(2109716615), out left)
                        && this.TryGetDouble(StringTable.DecodeString(2109716662), out top)
                        && this.TryGetDouble(StringTable.DecodeString(2109716646), out right)
                        && this.TryGetDouble(StringTable.DecodeString(2109716688), out bottom))
                {
                    value = new RelativeBounds(left, top, right, bottom);
                    return true;
                }
            }
        }

        return false;
    }

    public bool TryGetPointPair(string name, out ColorRange value)
    {
        value = null;

        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            using (ContextScope logic = new ContextScope(state))
            {
                RgbColor first, second;
                if (this.TryGetId(StringTable.DecodeString(2109716673), out first)
                        && this.TryGetId(StringTable.DecodeString(2109716721), out second))
                {
                    // The color read second is passed first to ColorRange.
                    value = new ColorRange(second, first);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A raw child node wins over an already converted node with the same name. When the found
    /// object is not an GarmenixPath, value is null even though the method returns true.
    /// </summary>
    public bool TryGetPath(string name, out GarmenixPath value)
    {
        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            value = state.GetFirstNode() as GarmenixPath;
            return true;
        }

        GarmenixNode node;
        if (this.TryGetGarmenixNode(name, out node))
        {
            value = node as GarmenixPath;
            return true;
        }

        value = null;
        return false;
    }

    public bool TryGetPen(string name, out StrokeStyle value)
    {
        value = null;

        DocumentNode state;
        if (!this.TryGetNode(name, out state))
            return false;
        
        using (ContextScope logic = new ContextScope(state))
        {
            // Once the child exists the method returns true, even if no attribute is found. The
            // stroke starts from RgbColor.Empty, and each attribute below replaces a default only
            // when present.
            value = new StrokeStyle(RgbColor.Empty);

            // Each Enum local holds a default whose runtime type also tells TryGetEnum which enum
            // to parse.
            Enum align = Aspose.Drawing.DrPenAlignment.Left;
            if (this.TryGetEnum(StringTable.DecodeString(2109716704), ref align))
            {
                value.Alignment((Aspose.Drawing.DrPenAlignment) align);
            }

            float[] customDashPattern;
            if (this.TryGetSingleArray(StringTable.DecodeString(2109716496), out customDashPattern))
            {
                value.CompoundPattern(customDashPattern);
            }

            Enum dashCap = DashCap.Flat;
            if (this.TryGetEnum(StringTable.DecodeString(2109716484), ref dashCap))
            {
                value.CapStyle((DashCap) dashCap);
            }

            float dashOffset;
            if (this.TryGetSingle(StringTable.DecodeString(2109716534), out dashOffset))
            {
                value.DashOffset(dashOffset);
            }

            float[] dashPattert;
            if (this.TryGetSingleArray(StringTable.DecodeString(2109716519), out dashPattert))
            {
                value.DashPattern(dashPattert);
            }

            Enum dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            if (this.TryGetEnum(StringTable.DecodeString(2109716565), ref dashStyle))
            {
                value.DashStyle((System.Drawing.Drawing2D.DashStyle) dashStyle);
            }

            Enum lsCap = LineCap.Flat;
            if (this.TryGetEnum(StringTable.DecodeString(2109716549), ref lsCap))
            {
                value.EndCap((LineCap) lsCap);
            }

            Enum lsJoin = System.Drawing.Drawing2D.LineJoin.Bevel;
            if (this.TryGetEnum(StringTable.DecodeString(2109639549), ref lsJoin))
            {
                value.LineJoin((System.Drawing.Drawing2D.LineJoin) lsJoin);
            }

            float miterLinelimit;
            if (this.TryGetSingle(StringTable.DecodeString(2109639346), out miterLinelimit))
            {
                value.MiterLimit(miterLinelimit);
            }

            Enum startCap = LineCap.Flat;
            if (this.TryGetEnum(StringTable.DecodeString(2109716598), ref startCap))
            {
                value.StartCap((LineCap) startCap);
            }

            float strokeThickness;
            if (this.TryGetSingle(StringTable.DecodeString(2109501654), out strokeThickness))
            {
                value.Width(strokeThickness);
            }

            BrushBase brush;
            // The brush comes from a child of the pen node, since TryGetFormat opens a further
            // scope under this one.
            if (this.TryGetFormat(StringTable.DecodeString(2109624017), out brush))
            {
                value.Brush(brush);
            }

            return true;
        }
    }

    public bool TryGetFormat(string name, out BrushBase value)
    {
        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            using (ContextScope logic = new ContextScope(state))
            {
                // The factory receives this parser and reads through the same lookups while the
                // scope is open. Its result is returned as is.
                return new DrawingObjectFactory(this).TryCreateShape(out value);
            }
        }

        value = null;
        return false;
    }
    
    public bool TryGetFont(string name, out TextFontMetrics value)
    {
        DocumentNode state;
        if (this.TryGetNode(name, out state))
        {
            using (ContextScope logic = new ContextScope(state))
            {
                Enum fontStyle = System.Drawing.FontStyle.Regular;
                float size;
                string fontName;
                // Size, style and family name are all required, even when the font data comes from
                // a blob.
                if (this.TryGetSingle(StringTable.DecodeString(2109716577), out size)
                        && this.TryGetEnum(StringTable.DecodeString(2109718422), ref fontStyle)
                        && this.TryGetString(StringTable.DecodeString(2109482106), out fontName))
                {
                    Enum capitals = Aspose.Drawing.FontCapitals.Normal;
                    // Capitals are optional; a miss leaves Normal.
                    this.TryGetEnum(StringTable.DecodeString(2109718402), ref capitals);

                    int fontBlobId;
                    if (this.TryGetInt32(StringTable.DecodeString(2109718413), out fontBlobId))
                    {
                        // The blob id selects bytes held by the accessor, which are parsed as a
                        // TrueType font instead of creating a font by name.
                        byte[] fontStream = this.GetAccessor().ReadBytes(fontBlobId);
                        StreamBackedSource source = new StreamBackedSource(fontStream);
                        TrueTypeFontProcessor processor = new TrueTypeFontProcessor();
                        FontInfo font = processor.ReadFontFromSource(source, string.Empty);
                        value = new TextFontMetrics(size, (System.Drawing.FontStyle)fontStyle, font, (Aspose.Drawing.FontCapitals)capitals);
                    }
                    else
                    {
                        // Without a blob, the default font manager builds the font from its name,
                        // size, style and capitals.
                        value = FontManager.GetDefault().CreateFont(fontName, size, (System.Drawing.FontStyle)fontStyle,
                            (Aspose.Drawing.FontCapitals)capitals);
                    }

                    return true;
                }
            }
        }

        value = null;
        return false;
    }
    
    public bool TryGetBytes(string name, out byte[] value)
    {
        DocumentNode cs;
        if(TryGetNode(name, out cs))
        {
            using (ContextScope logic = new ContextScope(cs))
            {
                int l;
                // Uses the same decoded blob id name as TryGetFont; the id is passed straight to
                // the accessor.
                if (this.TryGetInt32(StringTable.DecodeString(2109718413), out l))
                {
                    value = this.GetAccessor().ReadBytes(l);
                    return true;
                }
            }
        }

        value = null;
        return false;
    }
    
    public bool TryGetStringList(string name, out List<string> value)
    {
        DocumentNode state;
        if (TryGetNode(name, out state))
        {
            using (ContextScope logic = new ContextScope(state))
            {
                // Each child's label is added in child order; a node with no children gives an
                // empty list and true.
                value = new List<string>();
                foreach (DocumentNode item in logic.Context().GetChildren())
                {
                    using (ContextScope itemLogic = new ContextScope(item))
                    {
                        // GetCurrentText reads the label of the item scope opened just above.
                        value.Add(this.GetCurrentText());
                    }
                }
            }

            return true;
        }

        value = null;
        return false;
    }
    
    public bool TryGetStringDictionary(string name, out Dictionary<string, string> value)
    {
        DocumentNode state;
        if (TryGetNode(name, out state))
        {
            using (ContextScope logic = new ContextScope(state))
            {
                value = new Dictionary<string, string>();
                foreach (DocumentNode item in logic.Context().GetChildren())
                {
                    using (ContextScope itemLogic = new ContextScope(item))
                    {
                        string key;
                        string val;
                        // Children lacking the key or the value are skipped; a repeated key makes
                        // Dictionary.Add throw ArgumentException.
                        if (this.TryGetString(StringTable.DecodeString(2109505418), out key) && this.TryGetString(StringTable.DecodeString(2109655362), out val))
                            value.Add(key, val);
                    }
                }
            }

            return true;
        }

        value = null;
        return false;
    }

    public bool TryGetIdList(string name, out RgbColor[] value)
    {
        DocumentNode cs;
        if (TryGetNode(name, out cs))
        {
            using (ContextScope logic = new ContextScope(cs))
            {
                var list = new List<RgbColor>();
                foreach (DocumentNode item in logic.Context().GetChildren())
                {
                    using (ContextScope itemLogic = new ContextScope(item))
                    {
                        RgbColor col;
                        // Children without a readable color are skipped rather than failing the
                        // whole list.
                        if (this.TryGetId(StringTable.DecodeString(2109655362), out col))
                        {
                            list.Add(col);
                        }
                    }
                }

                value = list.ToArray();
            }

            return true;
        }

        value = null;
        return false;
    }
    
    public bool TryGetWeightedIdList(string name, out LayerBlend[] value)
    {
        DocumentNode cs;
        if (TryGetNode(name, out cs))
        {
            using (ContextScope logic = new ContextScope(cs))
            {
                var list = new List<LayerBlend>();
                foreach (DocumentNode item in logic.Context().GetChildren())
                {
                    using (ContextScope itemLogic = new ContextScope(item))
                    {
                        RgbColor col;
                        float loc;
                        // Each entry needs both a color and a float position; incomplete children
                        // are skipped.
                        if (this.TryGetId(StringTable.DecodeString(2109654669), out col) && this.TryGetSingle(StringTable.DecodeString(2109718434), out loc))
                        {
                            list.Add(new LayerBlend(col, loc));
                        }
                    }
                }

                value = list.ToArray();
            }

            return true;
        }

        value = null;
        return false;
    }
    
    public bool TryGetNode(string name, out DocumentNode value)
    {
        if (ContextScope.Current() == null)
        {          
            // Only raw child nodes are searched here; converted nodes are found by
            // TryGetGarmenixNode.
            value = this.currentState.HasChildNodes() ? this.currentState.FindChild(name) : null;
        }
        else
        {
            DocumentNode state = ContextScope.Current().Context();
            value = state.HasChildNodes() ? state.FindChild(name) : null;
        }

        return value != null;
    }

    public bool TryGetGarmenixNode(string name, out GarmenixNode value)
    {
        if (ContextScope.Current() == null)
        {
            // Searches the nodes that EndNode converted and stored by name on the current node or
            // the scope node.
            value = this.currentState.HasNodes() ? this.currentState.FindNode(name) : null;
        }
        else
        {
            DocumentNode state = ContextScope.Current().Context();
            value = state.HasNodes() ? state.FindNode(name) : null;
        }

        return value != null;   
    }

    public IEnumerable<DocumentNode> GetChildNodes(string name)
    {
        if (ContextScope.Current() == null)
        {
            // Returns every raw child matching name, taken from the scope node when one is open.
            return this.currentState.EnumerateMatches(name);
        }
        
        DocumentNode state = ContextScope.Current().Context();
        return state.EnumerateMatches(name);
     }
}
