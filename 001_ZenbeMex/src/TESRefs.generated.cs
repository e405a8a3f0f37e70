/// <summary>
/// Reads WordML document properties, crops and expands rectangles by fractional margins, scans text
/// with look-ahead and lays out one line of a paragraph, alongside small adapter, byte-source and
/// exception types. DocumentPropertyReader walks the child elements at the reader's current
/// position and copies built-in and typed custom properties onto the reader's document. CropMargins
/// turns four signed edge fractions into cropped or expanded rectangles and cropped bitmaps.
/// CharScanner offers a five-slot character window with newline normalization and a single-step
/// rewind. TabLayoutManager holds per-call paragraph state that its private helpers share during
/// one Layout pass. Within that pass it temporarily inserts a decimal-tab inline, lays out the
/// line, and moves nodes between neighbouring lines so the paragraph ends at the break.
/// </summary>
internal static class DocumentPropertyReader
{
    /// <summary>
    /// Compiled once and shared by every DecodeName call, with case-insensitive matching.
    /// DecodeName reads groups 2 and 3 of each match.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex NamePattern = new System.Text.RegularExpressions.Regex(StringTable.Get(1247382876), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

    /// <summary>
    /// Loops over child elements, compares each local name against table strings and assigns the
    /// matching built-in property on the reader's document. Text is stored as read, counts go
    /// through ReadInt, and the three timestamps go through FormatHelper.ParseDate.
    /// </summary>
    internal static void ReadBuiltInProperties(WordMlDocumentReader reader)
    {
        ZenbeMex.Properties.BuiltInDocumentProperties properties = ((ZenbeMex.Document)(object)reader.GetDocument()).BuiltInDocumentProperties;
        TokenReader3 tokens = reader.GetReader();
        // MoveToChild returning false ends the loop.
        while (tokens.MoveToChild(StringTable.Get(1247382760)))
        {
            string name = tokens.GetLocalName();
            // These two names are passed over: the loop goes on to the next child without reading
            // their content or calling Skip.
            if (name == StringTable.Get(1247382785) || name == StringTable.Get(1247277059))
            {
                continue;
            }
            if (name == StringTable.Get(1247084814))
            {
                properties.Title = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247084789))
            {
                properties.Subject = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247084794))
            {
                properties.Author = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247084775))
            {
                properties.Keywords = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247205199))
            {
                properties.Comments = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247239434))
            {
                properties.LastSavedBy = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247221105))
            {
                properties.RevisionNumber = tokens.ReadInt();
            }
            else if (name == StringTable.Get(1247382837))
            {
                properties.NameOfApplication = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247655102))
            {
                // Editing time is set through a setter method rather than a property assignment.
                properties.SetTotalEditingTime(tokens.ReadInt());
            }
            else if (name == StringTable.Get(1247606900))
            {
                properties.LastPrinted = FormatHelper.ParseDate(tokens.ReadString());
            }
            else if (name == StringTable.Get(1247382823))
            {
                properties.CreatedTime = FormatHelper.ParseDate(tokens.ReadString());
            }
            else if (name == StringTable.Get(1247382801))
            {
                properties.LastSavedTime = FormatHelper.ParseDate(tokens.ReadString());
            }
            else if (name == StringTable.Get(1247278993))
            {
                properties.Pages = tokens.ReadInt();
            }
            else if (name == StringTable.Get(1247608800))
            {
                properties.Words = tokens.ReadInt();
            }
            else if (name == StringTable.Get(1247608761))
            {
                properties.Characters = tokens.ReadInt();
            }
            else if (name == StringTable.Get(1247273323))
            {
                properties.Category = tokens.ReadString();
            }
            else if (name == StringTable.Get(1246933471))
            {
                properties.Manager = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247273316))
            {
                properties.Company = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247608421))
            {
                properties.HyperlinkBase = tokens.ReadString();
            }
            else if (name == StringTable.Get(1247608675))
            {
                properties.Bytes = tokens.ReadInt();
            }
            else if (name == StringTable.Get(1247608641))
            {
                properties.Lines = tokens.ReadInt();
            }
            else if (name == StringTable.Get(1247608602))
            {
                properties.Paragraphs = tokens.ReadInt();
            }
            else if (name == StringTable.Get(1247608440))
            {
                properties.CharactersWithSpaces = tokens.ReadInt();
            }
            else if (name == StringTable.Get(1247146974))
            {
                properties.Version = ContentFormatter.ParseVersion(tokens.ReadString());
            }
            else
            {
                // Unknown elements are skipped so their content is not read as if it were the next
                // property.
                tokens.Skip();
            }
        }
    }

    /// <summary>
    /// Reads one custom property per child element. The element's local name, after DecodeName,
    /// becomes the property name. Its attributes give the value type and an optional link source.
    /// </summary>
    internal static void ReadCustomProperties(WordMlDocumentReader reader)
    {
        ZenbeMex.Properties.CustomDocumentProperties properties = ((ZenbeMex.Document)(object)reader.GetDocument()).CustomDocumentProperties;
        TokenReader3 tokens = reader.GetReader();
        while (tokens.MoveToChild(StringTable.Get(1247382743)))
        {
            // The name must be taken before the attribute loop, because after MoveToNextAttribute
            // GetLocalName returns the current attribute's name.
            string name = DecodeName(tokens.GetLocalName());
            // Both stay null when their attribute is absent; attributes with other names are
            // ignored.
            string linkSource = null;
            string type = null;
            while (tokens.MoveToNextAttribute())
            {
                string attributeName = tokens.GetLocalName();
                if (attributeName == StringTable.Get(1247739443))
                {
                    type = tokens.GetValue();
                }
                else if (attributeName == StringTable.Get(1247103720))
                {
                    linkSource = tokens.GetValue();
                }
            }
            string text = tokens.ReadString();
            // Stays null for a missing or unrecognized type. In that case nothing is added and the
            // link source is dropped.
            ZenbeMex.Properties.DocumentProperty property = null;
            if (type == StringTable.Get(1247194372))
            {
                property = properties.AddInternal(name, (object)text);
            }
            else if (type == StringTable.Get(1247194453))
            {
                // Integral results are stored as int and others as double, so "3" and "3.0" both
                // give int 3 while "2.5" stays a double.
                double number = FormatHelper.ParseDoubleOrZero(text);
                if ((int)number == number)
                {
                    property = properties.AddInternal(name, (object)(int)number);
                }
                else
                {
                    property = properties.AddInternal(name, (object)number);
                }
            }
            else if (type == StringTable.Get(1247136127))
            {
                // If parsing throws, a minor-formatting-loss warning is raised and the property is
                // still added with false.
                bool value = false;
                try
                {
                    value = TokenReader3.ParseBool(text);
                }
                catch (System.InvalidOperationException ex)
                {
                    tokens.Warn(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.WordML, ex.Message);
                }
                property = properties.AddInternal(name, (object)value);
            }
            else if (type == StringTable.Get(1247181845) || type == StringTable.Get(1247775081))
            {
                property = properties.AddInternal(name, (object)FormatHelper.ParseDate(text));
            }
            // A link source is attached only when it is non-empty and a property was actually
            // created.
            if (StringHelper.HasChars(linkSource) && (object)property != null)
            {
                property.SetLinkSource(linkSource);
            }
        }
    }

    /// <summary>
    /// Rebuilds the name from successive NamePattern matches. A non-empty group 3 is copied as is;
    /// otherwise group 2 is decoded into one character. Text that no match covers is not appended.
    /// </summary>
    private static string DecodeName(string name)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (System.Text.RegularExpressions.Match match in NamePattern.Matches(name))
        {
            string plain = match.Groups[3].Value;
            if (StringHelper.HasChars(plain))
            {
                builder.Append(plain);
            }
            else
            {
                builder.Append(DecodeHexChar(match.Groups[2].Value));
            }
        }
        return builder.ToString();
    }

    private static char DecodeHexChar(string text)
    {
        // Trim removes underscores and 'x' from both ends only, so "_x0041_" becomes "0041", which
        // parses to 0x41 and yields 'A'.
        text = text.Trim(new char[] { '_', 'x' });
        return (char)FormatHelper.ParseHexInt(text);
    }
}
/// <summary>
/// Stores four edge margins as fractions of a rectangle's width or height. Positive values move an
/// edge inward and negative values move it outward.
/// </summary>
internal sealed class CropMargins
{
    private readonly double left;

    private readonly double right;

    private readonly double top;

    private readonly double bottom;

    public CropMargins(double left, double right, double top, double bottom)
    {
        this.left = left;
        this.right = right;
        this.top = top;
        this.bottom = bottom;
    }

    /// <summary>
    /// Applies the signed margins directly. Example: a rect at 0,0 sized 200 by 100 with left 0.1
    /// and right 0.2 gives x1 = 20 and x2 = 200 * 0.8 = 160. Negative margins put the edge outside
    /// rect.
    /// </summary>
    public System.Drawing.RectangleF CropRectF(System.Drawing.RectangleF rect)
    {
        double x1 = (double)rect.Left + (double)rect.Width * this.left;
        double x2 = (double)rect.Left + (double)rect.Width * (1d - this.right);
        double y1 = (double)rect.Top + (double)rect.Height * this.top;
        double y2 = (double)rect.Top + (double)rect.Height * (1d - this.bottom);
        return System.Drawing.RectangleF.FromLTRB((float)x1, (float)y1, (float)x2, (float)y2);
    }

    /// <summary>
    /// Integer variant: negative margins are clamped to 0, so every edge stays within rect, and
    /// each coordinate is rounded with MathUtil.RoundToInt.
    /// </summary>
    public System.Drawing.Rectangle CropRect(System.Drawing.Rectangle rect)
    {
        double x1 = (double)rect.Left + (double)rect.Width * System.Math.Max(0d, this.left);
        double x2 = (double)rect.Left + (double)rect.Width * (1d - System.Math.Max(0d, this.right));
        double y1 = (double)rect.Top + (double)rect.Height * System.Math.Max(0d, this.top);
        double y2 = (double)rect.Top + (double)rect.Height * (1d - System.Math.Max(0d, this.bottom));
        return System.Drawing.Rectangle.FromLTRB(MathUtil.RoundToInt(x1), MathUtil.RoundToInt(y1), MathUtil.RoundToInt(x2), MathUtil.RoundToInt(y2));
    }

    /// <summary>
    /// Only negative margins move an edge. Each becomes a positive inset, scaled by 1 / (1 - sum of
    /// the pair), as the rect spans the whole crop window. Example: left -0.25 and right 0 on a
    /// rect 100 wide give scale 0.8, x1 = Left + 20 and x2 = Right.
    /// </summary>
    public System.Drawing.RectangleF ExpandRectF(System.Drawing.RectangleF rect)
    {
        // The scale uses the raw signed pair, so a positive margin on the same axis also changes
        // the scale, even though only negative margins produce an inset.
        double scaleX = 1d / (1d - this.left - this.right);
        double scaleY = 1d / (1d - this.top - this.bottom);
        double expandLeft = -System.Math.Min(0d, this.left);
        double expandRight = -System.Math.Min(0d, this.right);
        double expandTop = -System.Math.Min(0d, this.top);
        double expandBottom = -System.Math.Min(0d, this.bottom);
        double x1 = (double)rect.Left + (double)rect.Width * expandLeft * scaleX;
        double x2 = (double)rect.Left + (double)rect.Width * (1d - expandRight * scaleX);
        double y1 = (double)rect.Top + (double)rect.Height * expandTop * scaleY;
        double y2 = (double)rect.Top + (double)rect.Height * (1d - expandBottom * scaleY);
        return System.Drawing.RectangleF.FromLTRB((float)x1, (float)y1, (float)x2, (float)y2);
    }

    /// <summary>
    /// Decodes data into a Bitmap2 and crops it to CropRect of its full pixel bounds. The decoded
    /// bitmap is disposed in finally, even when Crop throws; the caller receives whatever Crop
    /// returns.
    /// </summary>
    public Bitmap2 CropImage(byte[] data)
    {
        Bitmap2 image = new Bitmap2(data);
        try
        {
            System.Drawing.Rectangle bounds = this.CropRect(new System.Drawing.Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
            return image.Crop(bounds);
        }
        finally
        {
            ((System.IDisposable)image).Dispose();
        }
    }

    public override int GetHashCode()
    {
        // Each margin's hash gets a different shift before the XOR, so swapping two margins
        // usually changes the result.
        return NumericConversions.HashOf(this.left) >> 1 ^ NumericConversions.HashOf(this.right) << 3 ^ NumericConversions.HashOf(this.top) << 1 ^ NumericConversions.HashOf(this.bottom) >> 3;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        // Requires the exact same runtime type, not merely a compatible one.
        if (obj.GetType() != base.GetType())
        {
            return false;
        }
        CropMargins other = (CropMargins)obj;
        // Equality goes through MathUtil.AreEqual, whereas IsZero compares against 0 exactly.
        return MathUtil.AreEqual(this.left, other.left) && MathUtil.AreEqual(this.right, other.right) && MathUtil.AreEqual(this.top, other.top) && MathUtil.AreEqual(this.bottom, other.bottom);
    }

    public bool IsZero()
    {
        // A margin of -0.0 also passes, since -0.0 == 0.0 in IEEE comparison.
        return this.left == 0d && this.right == 0d && this.top == 0d && this.bottom == 0d;
    }

    public bool HasPositive()
    {
        return this.left > 0d || this.right > 0d || this.top > 0d || this.bottom > 0d;
    }

    public bool HasNegative()
    {
        return this.left < 0d || this.right < 0d || this.top < 0d || this.bottom < 0d;
    }

    public double GetLeft()
    {
        return this.left;
    }

    public double GetRight()
    {
        return this.right;
    }

    public double GetTop()
    {
        return this.top;
    }

    public double GetBottom()
    {
        return this.bottom;
    }

    /// <summary>
    /// A null reference counts the same as four zero margins.
    /// </summary>
    public static bool IsNullOrZero(CropMargins margins)
    {
        return margins == null || margins.IsZero();
    }
}
/// <summary>
/// Reads a string through a five-slot window. buffer[index] is the current character and the
/// following slots give look-ahead. Slot 0 keeps the previous character, which makes one Rewind
/// possible. A zero char marks the end of input.
/// </summary>
internal sealed class CharScanner
{
    private readonly string text;

    private int position;

    private int index;

    private readonly char[] buffer = new char[5];

    internal CharScanner(string text)
    {
        this.text = text;
        // Index starts at 1 with slots 0 and 1 empty, and the loop fills slots 2 to 4 with the
        // first three characters. Current is therefore meaningful only after the first Advance.
        // Example: "ab" gives [0,0,'a','b',0].
        this.index = 1;
        for (int i = this.index + 1; i < this.buffer.Length; i++)
        {
            this.buffer[i] = this.ReadNext();
        }
    }

    /// <summary>
    /// After a Rewind (index 0), Advance only returns index to 1 without reading. Otherwise it
    /// shifts the window left one slot and reads into the last slot. It returns false once Current
    /// is the end marker. Example: the first Advance on "ab" gives [0,'a','b',0,0] with Current
    /// 'a'.
    /// </summary>
    internal bool Advance()
    {
        if (this.index < 1)
        {
            this.index++;
        }
        else
        {
            for (int i = 1; i < this.buffer.Length; i++)
            {
                this.buffer[i - 1] = this.buffer[i];
            }
            this.buffer[this.buffer.Length - 1] = this.ReadNext();
        }
        return this.buffer[this.index] != 0;
    }

    /// <summary>
    /// Moves index to 0 so Current is the previous character. A second Rewind before an Advance
    /// throws InvalidOperationException.
    /// </summary>
    internal void Rewind()
    {
        if (this.index > 0)
        {
            this.index--;
            return;
        }
        throw new System.InvalidOperationException(StringTable.Get(1247609073));
    }

    /// <summary>
    /// True when the character after Current is the end marker, which holds on the last character
    /// and past the end.
    /// </summary>
    internal bool IsAtEnd()
    {
        return this.Next() == (char)0;
    }

    internal char Current()
    {
        return this.buffer[this.index];
    }

    internal char Next()
    {
        return this.buffer[this.index + 1];
    }

    internal char Next2()
    {
        return this.buffer[this.index + 2];
    }

    internal char Next3()
    {
        return this.buffer[this.index + 3];
    }

    /// <summary>
    /// Returns '\0' past the end of text. A form feed and a lone CR become '\n', and CR followed by
    /// LF is consumed as one '\n', so "a\r\nb" reads as 'a', '\n', 'b'. An embedded NUL becomes
    /// U+FFFD so it cannot be mistaken for the end marker.
    /// </summary>
    private char ReadNext()
    {
        if (this.position >= this.text.Length)
        {
            return '\0';
        }
        char c = this.text[this.position];
        this.position++;
        switch (c)
        {
            case '\f':
                return '\n';

            case '\0':
                return '\uFFFD';
        }
        if (c == '\r')
        {
            if (this.position < this.text.Length && this.text[this.position] == '\n')
            {
                this.position++;
            }
            return '\n';
        }
        return c;
    }
}
/// <summary>
/// Pairs a handle list, which GetDataHandle returns, with a set of keys used by Contains, Count and
/// ToList. A duplicate key stays in the list but counts once in the set.
/// </summary>
internal sealed class NodeCollection3 : DocumentHandleBase
{
    private readonly ValueList2 items;

    private readonly System.Collections.Generic.HashSet<ItemKey2> keys = new System.Collections.Generic.HashSet<ItemKey2>();

    private NodeCollection3(ValueList2 list)
    {
        this.items = list;
        foreach (DocumentHandleBase item in list)
        {
            ItemKey2 key = ItemKey2.FromObject(item);
            this.keys.Add(key);
        }
    }

    /// <summary>
    /// The element array is reused as a handle array through array covariance and wrapped in
    /// ItemList2; each element is also converted to its key.
    /// </summary>
    public NodeCollection3(params NodeElement[] elements)
    {
        DocumentHandleBase[] handles = elements;
        this.items = new ItemList2(handles);
        foreach (NodeElement element in elements)
        {
            this.keys.Add((ItemKey2)element);
        }
    }

    public NodeCollection3(System.Collections.Generic.IEnumerable<ItemKey2> source)
    {
        ItemList list = new ItemList();
        foreach (ItemKey2 key in source)
        {
            list.Add((DocumentHandleBase)key);
            this.keys.Add(key);
        }
        this.items = new ItemList2(list);
    }

    /// <summary>
    /// Null gives null, and an existing collection is returned as the same instance. A CacheKey is
    /// converted with ToSerializedKey and resolved again. Any other value is wrapped by
    /// ValueList2.Create.
    /// </summary>
    public static NodeCollection3 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        NodeCollection3 collection = value as NodeCollection3;
        if (collection != null)
        {
            return collection;
        }
        CacheKey cacheKey = value as CacheKey;
        if (cacheKey != null)
        {
            return NodeCollection3.FromObject(CacheKey.ToSerializedKey(cacheKey));
        }
        return new NodeCollection3(ValueList2.Create(value));
    }

    public static NodeCollection3 FromSource(ValueSource2 source, bool flag)
    {
        return new NodeCollection3(ValueList2.Read(source, flag));
    }

    public static NodeCollection3 FromSourceLinked(ValueSource2 source, bool flag)
    {
        return new NodeCollection3(ValueList2.ReadLinked(source, flag));
    }

    public static NodeCollection3 FromResource(Annotation2 annotation)
    {
        return NodeCollection3.FromObject(Annotation2.GetValue(annotation, Annotation2.DefaultKey));
    }

    public bool Contains(NodeElement element)
    {
        return this.keys.Contains((ItemKey2)element);
    }

    /// <summary>
    /// Copies the set, so the order is the set's enumeration order rather than the list's.
    /// </summary>
    public System.Collections.Generic.IList<ItemKey2> ToList()
    {
        return new System.Collections.Generic.List<ItemKey2>(this.keys);
    }

    /// <summary>
    /// Counts distinct keys, not list entries.
    /// </summary>
    public int Count()
    {
        return this.keys.Count;
    }

    public override Asn1Object GetDataHandle()
    {
        return this.items;
    }
}
/// <summary>
/// Writes items to a LayoutWriter at the writer's current level, then applies their target to the
/// same ElementWriter2.
/// </summary>
internal sealed class LayoutAdapter : RenderContext3
{
    private readonly ElementWriter2 writer;

    private readonly LayoutWriter layoutWriter;

    public LayoutAdapter(ElementWriter2 writer, LayoutWriter layoutWriter)
    {
        this.writer = writer;
        this.layoutWriter = layoutWriter;
    }

    public void ApplyItem(ElementBase3 item)
    {
        // Write comes before Apply, so the level passed is the one in effect before this item is
        // applied.
        this.layoutWriter.Write(item.GetTarget(), (int)this.Context().Level);
        this.Context().Apply(item.GetTarget());
    }

    public void Commit()
    {
        this.Context().Flush();
    }

    public void ApplyTarget(KeyStream target)
    {
        this.Context().Apply(target);
    }

    public ElementWriter2 Context()
    {
        return this.writer;
    }
}
/// <summary>
/// Fields paragraph, format and lineStart are set by Layout and read by the private helpers, so the
/// helpers only work within a Layout call.
/// </summary>
internal sealed class TabLayoutManager
{
    private readonly ChangeTracker changeTracker;

    private ParagraphContext paragraph;

    private ParagraphFormat2 format;

    private int lineStart;

    /// <summary>
    /// Non-null only between InsertDecimalTabInline and RemoveDecimalTabInline inside one layout
    /// pass.
    /// </summary>
    private InlineFactory decimalTabInline;

    internal TabLayoutManager()
    {
        this.changeTracker = new ChangeTracker();
    }

    /// <summary>
    /// A start of int.MinValue acts as a sentinel: spacing is prepared and the line starts at the
    /// paragraph's own indent. Any other value is used as the start directly. NotifyAdded and
    /// NotifyRemoved bracket the whole pass.
    /// </summary>
    internal void Layout(ParagraphContext paragraph, int start)
    {
        LayoutEntity.NotifyAdded(paragraph);
        this.paragraph = paragraph;
        this.format = this.paragraph.GetContainer().GetParagraphFormat();
        if (start == int.MinValue)
        {
            NodeSpacing.Prepare(paragraph);
            this.lineStart = paragraph.GetIndent();
        }
        else
        {
            this.lineStart = start;
        }
        ParagraphLayouter2 layouter = new ParagraphLayouter2(this.paragraph, this.lineStart);
        this.LayoutLines(layouter);
        LayoutEntity.NotifyRemoved(paragraph);
    }

    /// <summary>
    /// The decimal inline and the list indent must be in place before the first LayoutLine call,
    /// and the inline is removed only after NodeSpacing.Finish.
    /// </summary>
    private void LayoutLines(ParagraphLayouter2 layouter)
    {
        LayoutNode11 node = ElementCursor.FindFirst(this.paragraph.GetStartNode(), null);
        this.InsertDecimalTabInline(node);
        this.AdjustListIndent(node);
        this.GetChangeTracker().BeginLine(this.paragraph);
        // The first pass passes true. Its result key gives the break node that determines the
        // range checked for editing.
        CacheKey2 result = layouter.LayoutLine(true);
        node = result.GetKey().GetNode();
        bool containsNode = this.paragraph.ContainsNode(node);
        // If the break node lies in the paragraph, the range comes from NodeRange2.Create;
        // otherwise it spans from the paragraph start to that node.
        LayoutNode11 rangeStart, rangeEnd;
        if (containsNode)
        {
            NodeRange2 range = NodeRange2.Create(this.paragraph.GetStartNode(), node);
            rangeStart = range.GetStart();
            rangeEnd = range.GetEnd();
        }
        else
        {
            rangeStart = this.paragraph.GetStartNode();
            rangeEnd = node;
        }
        bool canEdit = RangeFlagHelper.CanEditRange(rangeStart, rangeEnd);
        // When the range may be edited, the line is laid out again with false, and that second
        // result drives the split.
        if (canEdit)
        {
            result = layouter.LayoutLine(false);
        }
        TabLayoutManager.SplitParagraph(this.paragraph, result.GetKey());
        TabLayoutManager.UpdateShapeLinks(this.paragraph.GetStartNode(), containsNode);
        if (result.IsFresh())
        {
            this.GetChangeTracker().MarkFresh(this.paragraph);
        }
        this.GetChangeTracker().EndLine(this.paragraph);
        // The range is recreated after the split so it reflects the paragraph's new end node.
        if (containsNode)
        {
            NodeRange2.Create(this.paragraph.GetStartNode(), this.paragraph.GetEndNode());
        }
        else if (this.paragraph.HasRange())
        {
            NodeRange2.Create(this.paragraph);
        }
        if (canEdit)
        {
            RangeFlagHelper.ApplyRangeFlags(this.paragraph.GetRangeStart(), this.paragraph.GetRangeEnd());
        }
        this.paragraph.SetVisible(true);
        NodeSpacing.Finish(this.paragraph);
        this.RemoveDecimalTabInline();
    }

    /// <summary>
    /// Adds a temporary inline only when every check below passes. No inline is present yet, the
    /// grandparent is a TableCell without fixed layout, and the frame has exactly one tab, which is
    /// decimal. The found node's type must not be 12803, the leading space must be short of that
    /// tab, and the start node must not be a ListParagraphBuilder.
    /// </summary>
    private void InsertDecimalTabInline(LayoutNode11 node)
    {
        if (this.decimalTabInline != null)
        {
            return;
        }
        if (!(this.paragraph.GetParent().GetParent() is TableCell))
        {
            return;
        }
        if (this.paragraph.GetParent().GetParent().HasFixedLayout())
        {
            return;
        }
        if (this.format.GetFrameProperties().GetTabCount() != 1)
        {
            return;
        }
        if (this.format.GetFrameProperties().GetAlignments()[0] != ZenbeMex.TabAlignment.Decimal)
        {
            return;
        }
        if (this.paragraph.FindNode(true, false).NodeType == 12803)
        {
            return;
        }
        // The leading space is parent width minus right edge for a break paragraph, otherwise X,
        // less lineStart. Example: X 100 and lineStart 20 give 80, which is below a tab at 720, so
        // the check passes.
        if ((this.paragraph.IsBreak() ? this.paragraph.Parent().Width() - this.paragraph.Right() : this.paragraph.X()) - this.lineStart >= this.format.GetFrameProperties().GetPositions()[0])
        {
            return;
        }
        if (this.paragraph.GetStartNode() is ListParagraphBuilder)
        {
            return;
        }
        this.decimalTabInline = new InlineFactory();
        this.decimalTabInline.SetDecimal(true);
        // The inline copies font, style and layout source from the first node so it measures like
        // the surrounding text.
        this.decimalTabInline.SetInfo(LayoutInfo3.FromFont(node.GetFont()));
        this.decimalTabInline.SetStyle(node.GetStyle());
        this.decimalTabInline.SetLayoutSource(this.paragraph.GetLayoutSource());
        this.paragraph.GetContainer().InsertChild(null, this.paragraph.GetStartNode(), this.decimalTabInline, false);
        this.paragraph.AppendChild(this.decimalTabInline);
    }

    /// <summary>
    /// Locks the paragraph while the inline is removed from both the paragraph and its container,
    /// then clears the field so the next Layout can insert again.
    /// </summary>
    private void RemoveDecimalTabInline()
    {
        if (this.decimalTabInline == null)
        {
            return;
        }
        this.paragraph.SetLocked(true);
        this.paragraph.RemoveChild(this.decimalTabInline, false);
        this.paragraph.GetContainer().Detach(this.decimalTabInline);
        this.decimalTabInline = null;
        this.paragraph.SetLocked(false);
    }

    /// <summary>
    /// Only list items whose level is not left aligned are moved. The offset is minus the label
    /// width, plus (list tab position minus X minus text position) when a list tab exists, and it
    /// is halved for centered levels. Example: right aligned, label 300 wide, no list tab: offset
    /// -300, so width grows by 300 and X moves back 300.
    /// </summary>
    private void AdjustListIndent(LayoutNode11 node)
    {
        if (!this.format.HasList() || !this.paragraph.IsListItem())
        {
            return;
        }
        if (this.format.GetListFormat().GetAlignment() == ZenbeMex.Lists.ListLevelAlignment.Left)
        {
            return;
        }
        int offset = -TabLayoutManager.GetLabelWidth(node);
        if (this.format.GetFrameProperties().HasListTab())
        {
            int tabOffset = this.format.GetFrameProperties().GetPositions()[this.format.GetFrameProperties().GetListTabIndex()] - this.paragraph.X();
            offset += tabOffset - this.format.GetListFormat().GetTextPosition();
        }
        if (this.format.GetListFormat().GetAlignment() == ZenbeMex.Lists.ListLevelAlignment.Center)
        {
            offset /= 2;
        }
        this.paragraph.SetWidth(this.paragraph.Width() - offset);
        if (!this.paragraph.IsBreak())
        {
            this.paragraph.SetX(this.paragraph.X() + offset);
        }
    }

    private static int GetLabelWidth(LayoutNode11 node)
    {
        int width = 0;
        // Sums consecutive nodes of type 9217 with ListLabel kind, stopping at the first node that
        // fails either test.
        for (LayoutNode11 current = node; current.NodeType == 9217 && current.GetKind() == ContentKind2.ListLabel; current = current.NextInLine())
        {
            width += current.Width();
        }
        return width;
    }

    /// <summary>
    /// A position at the end of a node that is the paragraph's first direct child needs no split. A
    /// mid-node position splits the node and continues from the node at its next position. A direct
    /// child then goes to MoveTail; a node in a later line goes to PullBack.
    /// </summary>
    private static void SplitParagraph(ParagraphContext paragraph, CursorPosition2 position)
    {
        LayoutNode11 node = position.GetNode();
        int offset = position.GetOffset();
        if (position.IsAtEnd())
        {
            if (node.IsFirstChild() && (object)node.Parent() == (object)paragraph)
            {
                return;
            }
        }
        else
        {
            // Splitting at offset + 1 keeps the character at offset in the first part.
            node.SplitAt(offset + 1);
            node = ElementCursor.Resolve(node.GetNextPosition());
        }
        if ((object)paragraph == (object)node.Parent())
        {
            TabLayoutManager.MoveTail(paragraph, node);
            return;
        }
        TabLayoutManager.PullBack(paragraph, node);
    }

    /// <summary>
    /// Moves the paragraph's children after last into the following paragraph, creating and
    /// inserting one when none exists.
    /// </summary>
    private static void MoveTail(ParagraphContext paragraph, LayoutNode11 last)
    {
        ParagraphContext next = paragraph.GetNext();
        if (next == null)
        {
            next = new ParagraphContext();
            paragraph.GetParent().InsertChild(paragraph, null, next, true);
        }
        // An empty next paragraph takes over the parent reference and becomes its owner, and the
        // reference on paragraph is cleared.
        if (next.HasNoChildren())
        {
            next.SetParentRef(paragraph.ParentRef());
            next.ParentRef().SetOwner(next);
            paragraph.SetParentRef(null);
            LayoutEntity child;
            for (child = paragraph.FirstChild(); !((object)child == (object)last); child = child.NextSibling())
            {
                child.SetParent(paragraph);
            }
            child.SetParent(paragraph);
        }
        else
        {
            LayoutEntity child;
            // Otherwise the nodes after last, up to the paragraph's last child, are reparented to
            // next.
            for (child = last.NextSibling(); !((object)child == (object)paragraph.LastChild()); child = child.NextSibling())
            {
                child.SetParent(next);
            }
            child.SetParent(next);
        }
        // Boundaries are set after reparenting. Next keeps its own last child if it had one, and
        // paragraph's cached first and last are cleared so they are recomputed.
        next.SetFirstChild(last.NextSibling());
        if (next.LastChild() == null)
        {
            next.SetLastChild(paragraph.LastChild());
        }
        paragraph.SetLastChild(last);
        paragraph.SetCachedLast(null);
        paragraph.SetCachedFirst(null);
        next.RaiseEvent(NodeKind5.LayoutChanged);
    }

    /// <summary>
    /// Walks forward through the story from the paragraph's end node and reparents each node into
    /// paragraph, stopping at last or at the story's end. line records the line that held the final
    /// pulled node.
    /// </summary>
    private static void PullBack(ParagraphContext paragraph, LayoutNode11 last)
    {
        LayoutNode11 current = paragraph.GetEndNode();
        ParagraphContext line = paragraph;
        do
        {
            LayoutNode11 following = current.NextInStory();
            if (following == null)
            {
                break;
            }
            current = following;
            line = current.GetLine();
            current.SetParent(paragraph);
        } while (!((object)current == (object)last));
        paragraph.SetLastChild(current);
        if ((object)line != (object)paragraph)
        {
            // Lines strictly between paragraph and that line were consumed entirely and are
            // removed. Each next line is read before Remove.
            for (ParagraphContext emptied = paragraph.GetNext(), nextLine; !((object)emptied == (object)line); emptied = nextLine)
            {
                nextLine = emptied.GetNext();
                emptied.Remove();
            }
            // The source line is removed when its end node was pulled; otherwise it now starts
            // right after current.
            if ((object)current == (object)line.GetEndNode())
            {
                line.Remove();
                return;
            }
            line.SetFirstChild(current.NextInStory());
            line.RaiseEvent(NodeKind5.LayoutChanged);
        }
    }

    /// <summary>
    /// Calls UpdateLink on each node along the line and repeats the call on the same node while it
    /// returns true. Links and source are read before the loop because node ends as null.
    /// </summary>
    private static void UpdateShapeLinks(LayoutNode11 node, bool containsNode)
    {
        ShapeLinkManager links = node.GetLayoutDocument().GetShapeLinks();
        DocumentContext2 source = node.GetLayoutSource();
        while (node != null)
        {
            if (!node.UpdateLink(containsNode))
            {
                node = node.NextInLine();
            }
        }
        links.ResetStories(source);
    }

    private ChangeTracker GetChangeTracker()
    {
        return this.changeTracker;
    }
}
/// <summary>
/// Wraps an ArraySpan; the range constructor converts the range with an explicit cast.
/// </summary>
internal sealed class ArrayAdapter<T>
{
    private readonly ArraySpan<T> span;

    public ArrayAdapter(ArrayRange<T> range)
    {
        this.span = (ArraySpan<T>)range;
    }

    public ArrayAdapter(ArraySpan<T> span)
    {
        this.span = span;
    }

    public T[] ToArray()
    {
        return this.span.ToArray();
    }
}
internal sealed class InvertingByteSource : ByteSource
{
    public InvertingByteSource(ComponentReader reader, DocumentStream stream, DocumentContext5 context) : base(reader, stream, context)
    {
    }

    /// <summary>
    /// == binds before ^, so this yields 255 when the invert flag differs from (index == 0). With
    /// the flag off only index 0 gives 255; with it on, every other index does.
    /// </summary>
    protected override byte ComputeByte(int index)
    {
        return (byte)(this.GetInvertFlag() ^ index == 0 ? 255 : 0);
    }
}
/// <summary>
/// Carries an API error code, HTTP status and description in addition to the message.
/// </summary>
internal sealed class ApiException : System.Exception
{
    public ApiException()
    {
    }

    public ApiException(string message, ErrorInfo error) : base(message)
    {
        this.Code = error.Code;
        this.HttpStatusCode = error.HttpStatusCode;
        this.Description = error.Description;
    }

    public ApiException(string message, string code, System.Net.HttpStatusCode httpStatusCode, string description = null) : base(message)
    {
        this.Code = code;
        this.HttpStatusCode = httpStatusCode;
        // A non-empty description containing the table string is kept as is. Otherwise the prefix
        // string is prepended, and a null or empty description leaves just the prefix.
        this.Description = !string.IsNullOrEmpty(description) && description.Contains(StringTable.Get(1247517695)) ? description : StringTable.Get(1247517664) + description;
    }

    public string Code { get; set; }

    public System.Net.HttpStatusCode HttpStatusCode { get; set; }

    public string Description { get; set; }
}
