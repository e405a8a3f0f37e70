/*
 * Builds a tree of scene values from a stream of element open, text and close events, and answers
 * keyed lookups against that tree. A parser calls PushNode when an element opens, SetNodeValue for
 * its text and PopNode when it closes. On close, an element that has a context is turned into a
 * SceneNode, which becomes an attribute of its parent or the root value. An element without a
 * context stays in the tree as a plain child, and the TryGet methods later read its entries to
 * build points, colours, pens, fonts and similar values. FontHeaderTable reads a big-endian font
 * header record and maps its style bits to a FontStyle.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System;

internal sealed partial class ConfigReader : IValueSource2
{
    /// <summary>
    /// The element most recently pushed and not yet closed. TryGet lookups use it when no
    /// ContextScope is active, which is how ReadElement in PopNode reads the entries of the element
    /// being closed.
    /// </summary>
    private ElementNode currentNode;

    private SceneNode rootValue;

    /// <summary>
    /// Open elements, innermost on top. PopNode takes the parent from here after removing the
    /// closed element.
    /// </summary>
    private Stack<ElementNode> nodeStack = new Stack<ElementNode>();

    public ConfigReader()
    {

    }

    /// <summary>
    /// Opens an element and makes it current. This overload also hands the element a writer; the
    /// other overload does not.
    /// </summary>
    public void PushNode(string name, ItemRegistry2 registry, ElementWriter2 writer)
    {
        currentNode = new ElementNode(name, writer, registry);
        nodeStack.Push(currentNode);
    }

    public void PushNode(string name, ItemRegistry2 registry)
    {
        currentNode = new ElementNode(name, registry);
        nodeStack.Push(currentNode);
    }

    /// <summary>
    /// Closes the current element. The parent is taken from the stack before currentNode is
    /// reassigned, so ReadElement still sees the closed element through currentNode. With an empty
    /// stack afterwards, the result becomes the root value and currentNode becomes null.
    /// </summary>
    public void PopNode()
    {
        ElementNode parent = null;
        nodeStack.Pop();
        if (nodeStack.Count != 0)
        {
            parent = nodeStack.Peek();
        }

        // An element with a context becomes a built SceneNode. Otherwise the raw element is kept
        // as a child of its parent, so later key lookups can find it. A top-level element without
        // a context is not kept anywhere.
        if (currentNode.HasContext())
        {
            SceneNode value = currentNode.GetContext().ReadElement(this);
            // Values built from nested elements were stored as attributes of this element. They
            // are attached as children only when the built value is a CompositeNode; otherwise
            // they are not attached.
            if (currentNode.HasAttributes())
            {
                CompositeNode composite = value as CompositeNode;
                if (composite != null)
                {
                    foreach (SceneNode attribute in currentNode.GetAttributeValues())
                    {
                        composite.AddChild(attribute);
                    }
                }
            }

            if (parent != null)
            {
                // The value is stored under the closed element's name, so TryGetValue and
                // TryGetImage on the parent can find it by that name.
                parent.AddAttribute(currentNode.GetName(), value);
            }
            else
            {
                rootValue = value;
            }
        }
        else if (parent != null)
        {
            parent.AddChild(currentNode);
        }

        currentNode = parent;
    }

    public void SetNodeValue(string text)
    {
        // Text that arrives while no element is open is dropped.
        if (currentNode != null)
        {
            currentNode.SetText(text);
        }
    }

    public SceneNode GetRootValue()
    {
        return rootValue;
    }

    /// <summary>
    /// Returns false only when the key is missing. A present but malformed value makes float.Parse
    /// throw rather than return false. The same holds for the double, int and bool readers below.
    /// </summary>
    public bool TryGetFloat(string key, out float value)
    {
        string text;
        if (TryGetString(key, out text))
        {
            value = float.Parse(text, (IFormatProvider)FormatProvider);
            return true;
        }

        value = 0f;
        return false;
    }

    public bool TryGetDouble(string key, out double value)
    {
        string text;
        if (TryGetString(key, out text))
        {
            value = double.Parse(text, (IFormatProvider)FormatProvider);
            return true;
        }

        value = 0.0;
        return false;
    }

    public bool TryGetInt(string key, out int value)
    {
        string text;
        if (TryGetString(key, out text))
        {
            value = int.Parse(text, (IFormatProvider)FormatProvider);
            return true;
        }

        value = 0;
        return false;
    }

    public bool TryGetBool(string key, out bool value)
    {
        string text;
        if (TryGetString(key, out text))
        {
            // bool.Parse takes no format provider; it accepts the words True and False in any
            // letter case.
            value = bool.Parse(text);
            return true;
        }

        value = false;
        return false;
    }

    /// <summary>
    /// The caller's current value does two jobs. Its runtime enum type picks the type to parse
    /// into, and it stays as the default when the key is missing, so it must not be null.
    /// </summary>
    public bool TryGetEnum(string key, ref Enum value)
    {
        string text;
        if (TryGetString(key, out text))
        {
            value = EnumValueMapper.Parse(value.GetType(), text);
            return true;
        }

        return false;
    }

    public bool TryGetFloatArray(string key, out float[] values)
    {
        string text;
        if (TryGetString(key, out text))
        {
            // Values are split on single spaces. For example, "1 2.5 3" gives {1, 2.5, 3}. Two
            // spaces in a row produce an empty part, and float.Parse throws on it.
            string[] parts = text.Split(' ');
            values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                values[i] = float.Parse(parts[i], (IFormatProvider)FormatProvider);
            }

            return true;
        }

        values = null;
        return false;
    }

    public bool TryGetMatrix(string key, out TransformMatrix matrix)
    {
        string text;
        if (TryGetString(key, out text))
        {
            // Only the first six parts are used and any extra are ignored. Fewer than six makes
            // the indexing throw IndexOutOfRangeException.
            string[] parts = text.Split(' ');
            matrix = new TransformMatrix(float.Parse(parts[0], (IFormatProvider)FormatProvider), float.Parse(parts[1], (IFormatProvider)FormatProvider), float.Parse(parts[2], (IFormatProvider)FormatProvider), float.Parse(parts[3], (IFormatProvider)FormatProvider), float.Parse(parts[4], (IFormatProvider)FormatProvider), float.Parse(parts[5], (IFormatProvider)FormatProvider));
            return true;
        }

        matrix = null;
        return false;
    }

    public bool TryGetColor(string key, out ArgbColor color)
    {
        string text;
        if (TryGetString(key, out text))
        {
            // The first character is dropped before parsing. For example, text "#80FF0000" passes
            // "80FF0000" to ParseHexInt. Empty text makes Substring throw.
            int argb = ValueConverter2.ParseHexInt(text.Substring(1));
            color = new ArgbColor(argb);
            return true;
        }

        color = null;
        return false;
    }

    /// <summary>
    /// Without an active ContextScope, the key is looked up in the current element's provider.
    /// Inside a scope, it is resolved against the scope's element instead, and only when that
    /// element has an active provider.
    /// </summary>
    public bool TryGetString(string key, out string value)
    {
        if (ContextScope.Current() == null)
        {
            if (currentNode.GetProvider().Contains(key))
            {
                value = currentNode.GetProvider().ResolveLabel(key);
                return true;
            }
        }
        else
        {
            ElementNode node = ContextScope.Current().GetContext();
            if (node.HasActiveProvider())
            {
                value = node.Resolve(key);
                // A key that resolves to null counts as missing here.
                return value != null;
            }
        }

        value = null;
        return false;
    }

    public bool TryGetNodeText(string key, out string text)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            // A found element with no text gives an empty string, not null, and still returns
            // true.
            text = node.GetText() ?? string.Empty;
            return true;
        }

        text = null;
        return false;
    }

    /// <summary>
    /// Needs an active ContextScope and reads that scope's element, not currentNode.
    /// </summary>
    public string CurrentNodeText()
    {
        return ContextScope.Current().GetContext().GetText();
    }

    /// <summary>
    /// Finds the child element named by key and reads its coordinates inside a scope on that child.
    /// </summary>
    public bool TryGetPoint(string key, out PointF point)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                return TryGetPoint(out point);
            }
        }

        point = PointF.Empty;
        return false;
    }

    public bool TryGetSize(string key, out SizeF size)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                return TryGetSize(out size);
            }
        }

        size = SizeF.Empty;
        return false;
    }

    /// <summary>
    /// Reads from whichever element is current for lookups: the active scope's element, or
    /// currentNode when there is none. Both entries must exist; if the first is missing, the second
    /// is never read.
    /// </summary>
    public bool TryGetPoint(out PointF point)
    {
        if (TryGetFloat(StringDecoder.DecodeString(312641457), out float x) && TryGetFloat(StringDecoder.DecodeString(312715048), out float y))
        {
            point = new PointF(x, y);
            return true;
        }

        point = PointF.Empty;
        return false;
    }

    public bool TryGetSize(out SizeF size)
    {
        if (TryGetFloat(StringDecoder.DecodeString(312946010), out float width) && TryGetFloat(StringDecoder.DecodeString(312946030), out float height))
        {
            size = new SizeF(width, height);
            return true;
        }

        size = SizeF.Empty;
        return false;
    }

    /// <summary>
    /// Uses the same two keys as TryGetPoint followed by the same two as TryGetSize. A rectangle
    /// element therefore holds a point's entries plus a size's entries.
    /// </summary>
    public bool TryGetRectangleF(string key, out RectangleF rectangle)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                if (TryGetFloat(StringDecoder.DecodeString(312641457), out float x) && TryGetFloat(StringDecoder.DecodeString(312715048), out float y) && TryGetFloat(StringDecoder.DecodeString(312946010), out float width) && TryGetFloat(StringDecoder.DecodeString(312946030), out float height))
                {
                    rectangle = new RectangleF(x, y, width, height);
                    return true;
                }
            }
        }

        rectangle = RectangleF.Empty;
        return false;
    }

    /// <summary>
    /// Reads a link area and target from the named child. The enum entry is required; without it
    /// the method returns false even when the rectangle was found.
    /// </summary>
    public bool TryGetBrush(string key, out Hyperlink2 link)
    {
        link = null;
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                // This nested call opens its own scope on a grandchild. The lookups after it rely
                // on this element being current again once that inner scope is disposed.
                if (!TryGetRectangleF(StringDecoder.DecodeString(312808137), out RectangleF bounds))
                {
                    return false;
                }

                Enum target = ObjectValue.NoJump;
                if (TryGetEnum(StringDecoder.DecodeString(312808150), ref target))
                {
                    // The order of checks decides the link kind. An int index wins over a string
                    // address, and when neither is present the parsed enum target is used.
                    if (TryGetInt(StringDecoder.DecodeString(312714556), out int index))
                    {
                        link = new Hyperlink2(bounds, index);
                        return true;
                    }

                    if (TryGetString(StringDecoder.DecodeString(312808169), out string address))
                    {
                        link = new Hyperlink2(bounds, address);
                        return true;
                    }
                    else
                    {
                        link = new Hyperlink2(bounds, (ObjectValue)target);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The four doubles must all be present. They are passed to CropSettings in the order they are
    /// read.
    /// </summary>
    public bool TryGetDoubleRect(string key, out CropSettings settings)
    {
        settings = null;
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                if (TryGetDouble(StringDecoder.DecodeString(312808186), out double first) && TryGetDouble(StringDecoder.DecodeString(312808077), out double second) && TryGetDouble(StringDecoder.DecodeString(312808093), out double third) && TryGetDouble(StringDecoder.DecodeString(312808111), out double fourth))
                {
                    settings = new CropSettings(first, second, third, fourth);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Both colours are required. The constructor receives them in reverse of reading order: the
    /// second colour read goes in first.
    /// </summary>
    public bool TryGetColorPair(string key, out ColorRange range)
    {
        range = null;
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                if (TryGetColor(StringDecoder.DecodeString(312808124), out ArgbColor firstColor) && TryGetColor(StringDecoder.DecodeString(312808012), out ArgbColor secondColor))
                {
                    range = new ColorRange(secondColor, firstColor);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A child element takes priority over an attribute with the same key. Either way the method
    /// returns true once something is found, even when the value is not a CompositeShape and shape
    /// ends up null.
    /// </summary>
    public bool TryGetImage(string key, out CompositeShape shape)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            shape = node.GetFirstAttributeValue() as CompositeShape;
            return true;
        }

        if (TryGetValue(key, out SceneNode value))
        {
            shape = value as CompositeShape;
            return true;
        }

        shape = null;
        return false;
    }

    /// <summary>
    /// Returns true as soon as the child element exists. Every pen property inside it is optional:
    /// the stroke starts transparent, and only entries that are present change it.
    /// </summary>
    public bool TryGetPenSettings(string key, out StrokeStyle stroke)
    {
        stroke = null;

        ElementNode node;
        if (!TryGetNode(key, out node))
        {
            return false;
        }

        using (ContextScope scope = new ContextScope(node))
        {
            stroke = new StrokeStyle(ArgbColor.Transparent);
            Enum alignment = AnchorPosition.Left;
            if (TryGetEnum(StringDecoder.DecodeString(312533987), ref alignment))
            {
                stroke.SetAlignment((AnchorPosition)alignment);
            }

            float[] compoundArray;
            if (TryGetFloatArray(StringDecoder.DecodeString(312808031), out compoundArray))
            {
                stroke.SetCompoundArray(compoundArray);
            }

            Enum dashCap = DashCap.Flat;
            if (TryGetEnum(StringDecoder.DecodeString(312808043), ref dashCap))
            {
                stroke.SetDashCap((DashCap)dashCap);
            }

            float dashOffset;
            if (TryGetFloat(StringDecoder.DecodeString(312808061), out dashOffset))
            {
                stroke.SetDashOffset(dashOffset);
            }

            float[] dashPattern;
            if (TryGetFloatArray(StringDecoder.DecodeString(312807946), out dashPattern))
            {
                stroke.SetDashPattern(dashPattern);
            }

            Enum dashStyle = DashStyle.Solid;
            if (TryGetEnum(StringDecoder.DecodeString(312807960), ref dashStyle))
            {
                stroke.SetDashStyle((DashStyle)dashStyle);
            }

            Enum endCap = LineCap.Flat;
            if (TryGetEnum(StringDecoder.DecodeString(312807976), ref endCap))
            {
                stroke.SetEndCap((LineCap)endCap);
            }

            Enum lineJoin = LineJoin.Bevel;
            if (TryGetEnum(StringDecoder.DecodeString(312901022), ref lineJoin))
            {
                stroke.SetLineJoin((LineJoin)lineJoin);
            }

            float miterLimit;
            if (TryGetFloat(StringDecoder.DecodeString(312901046), out miterLimit))
            {
                stroke.SetMiterLimit(miterLimit);
            }

            Enum startCap = LineCap.Flat;
            if (TryGetEnum(StringDecoder.DecodeString(312807997), ref startCap))
            {
                stroke.SetStartCap((LineCap)startCap);
            }

            float width;
            // This key is the same one TryGetSize reads as the width.
            if (TryGetFloat(StringDecoder.DecodeString(312946010), out width))
            {
                stroke.SetWidth(width);
            }

            BrushDescriptor brush;
            // The brush lives in a nested child element, and StringFormatReader reads it through
            // this reader.
            if (TryGetStringFormat(StringDecoder.DecodeString(312513196), out brush))
            {
                stroke.SetBrush(brush);
            }

            return true;
        }
    }

    /// <summary>
    /// Delegates to StringFormatReader within a scope on the child element. Its result decides the
    /// return value.
    /// </summary>
    public bool TryGetStringFormat(string key, out BrushDescriptor brush)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                return new StringFormatReader(this).TryRead(out brush);
            }
        }

        brush = null;
        return false;
    }

    public bool TryGetFont(string key, out FontSpec font)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                Enum style = FontStyle.Regular;
                // Size, style and family name are all required, even in the embedded-data branch,
                // which never uses the family name. The capitals entry is optional and keeps
                // Normal when missing.
                if (TryGetFloat(StringDecoder.DecodeString(312808908), out float size)
                    && TryGetEnum(StringDecoder.DecodeString(312808925), ref style)
                    && TryGetString(StringDecoder.DecodeString(312647537), out string familyName))
                {
                    Enum capitals = CapitalsMode.Normal;
                    TryGetEnum(StringDecoder.DecodeString(312808913), ref capitals);
                    // An int data entry points into GetEmbeddedData. Those bytes are loaded as a
                    // font file, and the font is built from them instead of being looked up by
                    // family name.
                    if (TryGetInt(StringDecoder.DecodeString(312808928), out int dataIndex))
                    {
                        ByteArrayStreamSource source = new ByteArrayStreamSource(GetEmbeddedData().GetBytes(dataIndex));
                        FontFileProcessor processor = new FontFileProcessor();
                        FontDescriptor2 descriptor = processor.Load((StreamSource2)source, string.Empty);
                        font = new FontSpec(size, (FontStyle)style, descriptor, (CapitalsMode)capitals);
                        return true;
                    }

                    font = FontRegistry2.GetDefaultInstance().CreateFontWithOptions(familyName, size, (FontStyle)style, (CapitalsMode)capitals);
                    return true;
                }
            }
        }

        font = null;
        return false;
    }

    /// <summary>
    /// Uses the same data-index key as TryGetFont and returns the embedded bytes at that index
    /// without parsing them.
    /// </summary>
    public bool TryGetBytes(string key, out byte[] data)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                if (TryGetInt(StringDecoder.DecodeString(312808928), out int dataIndex))
                {
                    data = GetEmbeddedData().GetBytes(dataIndex);
                    return true;
                }
            }
        }

        data = null;
        return false;
    }

    /// <summary>
    /// Collects the text of each child in order. It returns true for a found element even with no
    /// children, giving an empty list. A child's text is added exactly as GetText returns it,
    /// without the empty-string substitution that TryGetNodeText does.
    /// </summary>
    public bool TryGetChildNames(string key, out List<string> names)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                names = new List<string>();
                foreach (ElementNode child in scope.GetContext().GetChildren())
                {
                    using (ContextScope childScope = new ContextScope(child))
                    {
                        names.Add(CurrentNodeText());
                    }
                }
            }
        }
        else
        {
            names = null;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each child supplies one key and one value, and a child missing either is skipped. A repeated
    /// key makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public bool TryGetDictionary(string key, out Dictionary<string, string> entries)
    {
        ElementNode node;
        if (TryGetNode(key, out node))
        {
            using (ContextScope scope = new ContextScope(node))
            {
                entries = new Dictionary<string, string>();
                foreach (ElementNode child in scope.GetContext().GetChildren())
                {
                    using (ContextScope childScope = new ContextScope(child))
                    {
                        if (TryGetString(StringDecoder.DecodeString(312649430), out string entryKey) && TryGetString(StringDecoder.DecodeString(312808238), out string entryValue))
                        {
                            entries.Add(entryKey, entryValue);
                        }
                    }
                }
            }
        }
        else
        {
            entries = null;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads one colour per child, using the same value key as TryGetDictionary, and skips children
    /// without one. It returns true with an empty array when no child has a colour.
    /// </summary>
    public bool TryGetColorArray(string key, out ArgbColor[] colors)
    {
        ElementNode node;
        if (!TryGetNode(key, out node))
        {
            colors = null;
            return false;
        }

        using (ContextScope scope = new ContextScope(node))
        {
            List<ArgbColor> list = new List<ArgbColor>();
            foreach (ElementNode child in scope.GetContext().GetChildren())
            {
                using (ContextScope childScope = new ContextScope(child))
                {
                    if (TryGetColor(StringDecoder.DecodeString(312808238), out ArgbColor color))
                    {
                        list.Add(color);
                    }
                }
            }

            colors = list.ToArray();
            return true;
        }
    }

    /// <summary>
    /// Each child needs both a colour and a position, or it is skipped. Stops keep the order of the
    /// child elements.
    /// </summary>
    public bool TryGetGradientStops(string key, out GradientStop2[] stops)
    {
        ElementNode node;
        if (!TryGetNode(key, out node))
        {
            stops = null;
            return false;
        }

        using (ContextScope scope = new ContextScope(node))
        {
            List<GradientStop2> list = new List<GradientStop2>();
            foreach (ElementNode child in scope.GetContext().GetChildren())
            {
                using (ContextScope childScope = new ContextScope(child))
                {
                    if (TryGetColor(StringDecoder.DecodeString(312890004), out ArgbColor color) && TryGetFloat(StringDecoder.DecodeString(312808945), out float position))
                    {
                        list.Add(new GradientStop2(color, position));
                    }
                }
            }

            stops = list.ToArray();
            return true;
        }
    }

    /// <summary>
    /// Searches the children of the active scope's element, or of currentNode when no scope is
    /// active. An element with no children gives null and false without calling FindChild.
    /// </summary>
    public bool TryGetNode(string key, out ElementNode node)
    {
        if (ContextScope.Current() == null)
        {
            node = currentNode.HasChildren() ? currentNode.FindChild(key) : null;
        }
        else
        {
            ElementNode context = ContextScope.Current().GetContext();
            node = context.HasChildren() ? context.FindChild(key) : null;
        }

        return node != null;
    }

    /// <summary>
    /// Looks up built SceneNode values. These are stored as attributes by PopNode, not as child
    /// elements, so this finds different things than TryGetNode.
    /// </summary>
    public bool TryGetValue(string key, out SceneNode value)
    {
        if (ContextScope.Current() == null)
        {
            value = currentNode.HasAttributes() ? currentNode.GetAttribute(key) : null;
        }
        else
        {
            ElementNode context = ContextScope.Current().GetContext();
            value = context.HasAttributes() ? context.GetAttribute(key) : null;
        }

        return value != null;
    }

    /// <summary>
    /// Uses the same choice between the scope's element and currentNode as the other lookups, and
    /// returns its children that have the given name.
    /// </summary>
    public IEnumerable<ElementNode> GetNodes(string name)
    {
        if (ContextScope.Current() == null)
        {
            return currentNode.GetChildrenNamed(name);
        }
        else
        {
            ElementNode context = ContextScope.Current().GetContext();
            return context.GetChildrenNamed(name);
        }
    }
}

/// <summary>
/// Holds the fields of a font header record, read in file order from a big-endian reader. The
/// constructor consumes 54 bytes: four 32-bit values (16), two 16-bit values (4), 16 skipped bytes,
/// four 16-bit bounds (8) and five more 16-bit values (10).
/// </summary>
internal sealed class FontHeaderTable
{
    internal uint Version;

    internal uint FontRevision;

    internal uint CheckSumAdjustment;

    internal uint MagicNumber;

    internal ushort Flags;

    internal ushort UnitsPerEm;

    internal short XMin;

    internal short YMin;

    internal short XMax;

    internal short YMax;

    internal ushort MacStyle;

    internal ushort LowestRecPpem;

    internal short FontDirectionHint;

    internal short IndexToLocFormat;

    internal short GlyphDataFormat;

    internal FontHeaderTable(BigEndianReader4 reader)
    {
        Version = reader.ReadUInt32();
        // Any version value other than 65536 is rejected with NotSupportedException before
        // anything else is read.
        if (Version != 65536)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(313136532));
        }

        FontRevision = reader.ReadUInt32();
        CheckSumAdjustment = reader.ReadUInt32();
        MagicNumber = reader.ReadUInt32();
        // A record whose magic value differs from this constant is rejected, so a misaligned
        // reader fails here rather than producing wrong bounds.
        if (MagicNumber != 1594834165u)
        {
            throw new NotSupportedException(StringDecoder.DecodeString(313136561));
        }

        Flags = reader.ReadUInt16();
        UnitsPerEm = reader.ReadUInt16();
        // Four 32-bit reads discard 16 bytes so that the next read lands on XMin. Nothing from
        // these bytes is kept.
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        XMin = reader.ReadInt16();
        YMin = reader.ReadInt16();
        XMax = reader.ReadInt16();
        YMax = reader.ReadInt16();
        MacStyle = reader.ReadUInt16();
        LowestRecPpem = reader.ReadUInt16();
        FontDirectionHint = reader.ReadInt16();
        IndexToLocFormat = reader.ReadInt16();
        GlyphDataFormat = reader.ReadInt16();
    }

    /// <summary>
    /// Maps the low three bits of MacStyle to styles: bit 0 to Bold, bit 1 to Italic and bit 2 to
    /// Underline. Higher bits are ignored. For example, MacStyle 5 (binary 101) gives Bold |
    /// Underline. OR-ing with Regular adds nothing, because Regular is zero.
    /// </summary>
    internal FontStyle GetFontStyle()
    {
        FontStyle style = FontStyle.Regular;
        style |= ((MacStyle & 1) != 0) ? FontStyle.Bold : FontStyle.Regular;
        style |= ((MacStyle & 2) != 0) ? FontStyle.Italic : FontStyle.Regular;
        style |= ((MacStyle & 4) != 0) ? FontStyle.Underline : FontStyle.Regular;
        return style;
    }
}
