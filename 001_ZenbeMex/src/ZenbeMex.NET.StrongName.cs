/// <summary>
/// Turns document bookmarks into output markup through a visitor, and also holds several separate
/// helpers: a table of 16-bit values read from a binary reader, a ShapeBase4 subclass built on a
/// 283-bit field with a packed point table, a layout that spreads text lines over path figures, a
/// two-integer sequence wrapper and a writer for indexed entries. FieldScope receives bookmark
/// starts and ends and maps their names. It then either writes them at once through the selection
/// target or queues them between BeginDeferral and EndDeferral, replaying the queue afterwards.
/// TextPathLayout2 does all its work in its constructor: it splits and measures the text, picks
/// paths from the shape group or two default edges, assigns lines to path groups and then positions
/// each line.
/// </summary>
internal sealed class FieldScope : BookmarkVisitor
{
    [ZenbeMex.XAttr.LinkAttribute]
	private readonly ISelectionTarget target;

    private readonly LookupTable2<string> nameMap;

    private readonly ZenbeMex.Saving.HtmlSaveOptions saveOptions;

    /// <summary>
    /// Name of the one bookmark whose start was written and not yet closed; the empty string means
    /// none is open.
    /// </summary>
    private string openBookmarkName;

    /// <summary>
    /// Mapped names whose start has been written; WriteBookmarkEnd emits a roundtrip end tag only
    /// for names found here. It is never cleared, so it grows for the lifetime of the scope.
    /// </summary>
    private readonly System.Collections.Generic.List<string> writtenBookmarks;

    /// <summary>
    /// While true, WriteBookmarkStart queues names in deferredBookmarks instead of opening them;
    /// BeginDeferral sets it and EndDeferral clears it.
    /// </summary>
    private bool isDeferring;

    private readonly System.Collections.Generic.List<string> deferredBookmarks;

    internal FieldScope(LookupTable2<string> nameMap, ZenbeMex.Saving.HtmlSaveOptions saveOptions, ISelectionTarget target)
    {
        this.nameMap = nameMap;
        this.saveOptions = saveOptions;
        this.target = target;
        this.openBookmarkName = string.Empty;
        this.isDeferring = false;
        this.deferredBookmarks = new System.Collections.Generic.List<string>();
        this.writtenBookmarks = new System.Collections.Generic.List<string>();
    }

    internal override void VisitBookmarkStart(ZenbeMex.BookmarkStart bookmarkStart)
    {
        this.WriteBookmarkStart(bookmarkStart.Name, bookmarkStart.NodeType);
    }

    internal override void VisitBookmarkEnd(ZenbeMex.BookmarkEnd bookmarkEnd)
    {
        this.WriteBookmarkEnd(bookmarkEnd.Name, bookmarkEnd.NodeType);
    }

    /// <summary>
    /// Only one bookmark is kept open at a time: a new start first closes the previous one, so a
    /// bookmark inside another is closed at the inner start rather than nested in the output.
    /// </summary>
    internal void WriteBookmarkStart(string name, ZenbeMex.NodeType nodeType)
    {
        if (FieldScope.IsInternalBookmark(name))
        {
            return;
        }

        // Mapping happens after the internal check, so that check sees the unmapped name.
        name = this.MapName(name);
        if (this.isDeferring)
        {
            // The queued name is already mapped; EndDeferral replays it through this method, which
            // runs MapName on it once more.
            this.deferredBookmarks.Add(name);
            // With roundtrip export on, a tag for the deferred start is written now, wrapped in
            // doex and doey calls with the same looked-up string. Only BookmarkStart and
            // CommentRangeStart get an identifier; other node types leave it empty and skip the
            // tag.
            if (this.saveOptions.ExportRoundtripInformation)
            {
                string fieldIdentifier;
                switch (nodeType)
                {
                    case ZenbeMex.NodeType.BookmarkStart:
                        fieldIdentifier = StringTable2.Lookup(-2076234088);
                        break;
                    case ZenbeMex.NodeType.CommentRangeStart:
                        fieldIdentifier = StringTable2.Lookup(-2076234072);
                        break;
                    default:
                        fieldIdentifier = string.Empty;
                        break;
                }

                if (StringHelper.IsValid(fieldIdentifier))
                {
                    this.target.Select().doex(StringTable2.Lookup(-2076940222));
                    AttributeBuilder rtfTag = new AttributeBuilder();
                    rtfTag.bdkn(fieldIdentifier, name);
                    this.target.GetStyle().adyw(rtfTag);
                    this.target.Select().doey(StringTable2.Lookup(-2076940222));
                }

                // Recorded even when no tag was written, so a later end for this name can still
                // emit its roundtrip end tag.
                this.writtenBookmarks.Add(name);
            }

            return;
        }

        this.CloseOpenBookmark();
        this.openBookmarkName = name;
        this.writtenBookmarks.Add(name);
        this.target.Select().doex(StringTable2.Lookup(-2076887082));
        // The second argument to doey is one of two looked-up strings chosen by
        // saveOptions.fhux(), followed by the mapped name.
        this.target.Select().doey(this.saveOptions.fhux() ? StringTable2.Lookup(-2076903949) : StringTable2.Lookup(-2076914704), name);
    }

    /// <summary>
    /// Matches the end to the open bookmark by mapped name. If it is not the open one, because a
    /// later start already closed it or its start was deferred, only a roundtrip end tag can
    /// follow, and only when its start is in writtenBookmarks.
    /// </summary>
    internal void WriteBookmarkEnd(string name, ZenbeMex.NodeType nodeType)
    {
        if (FieldScope.IsInternalBookmark(name))
        {
            return;
        }

        name = this.MapName(name);
        if (this.openBookmarkName == name)
        {
            // Closes with the same looked-up string that CloseOpenBookmark uses.
            this.target.Select().doey(StringTable2.Lookup(-2076887082));
            this.openBookmarkName = string.Empty;
            return;
        }

        if (this.saveOptions.ExportRoundtripInformation && this.writtenBookmarks.Contains(name))
        {
            string fieldIdentifier;
            switch (nodeType)
            {
                case ZenbeMex.NodeType.BookmarkEnd:
                    fieldIdentifier = StringTable2.Lookup(-2076234105);
                    break;
                case ZenbeMex.NodeType.CommentRangeEnd:
                    fieldIdentifier = StringTable2.Lookup(-2076237452);
                    break;
                default:
                    fieldIdentifier = string.Empty;
                    break;
            }

            if (StringHelper.IsValid(fieldIdentifier))
            {
                this.target.Select().doex(StringTable2.Lookup(-2076940222));
                AttributeBuilder rtfTag = new AttributeBuilder();
                rtfTag.bdkn(fieldIdentifier, name);
                this.target.GetStyle().adyw(rtfTag);
                this.target.Select().doey(StringTable2.Lookup(-2076940222));
            }
        }
    }

    /// <summary>
    /// Writes a start directly followed by its end; when not deferring and the name is not
    /// internal, the end matches openBookmarkName and closes the element at once with nothing
    /// between.
    /// </summary>
    internal void WriteBookmark(string name, ZenbeMex.NodeType nodeType)
    {
        this.WriteBookmarkStart(name, nodeType);
        this.WriteBookmarkEnd(name, nodeType);
    }

    /// <summary>
    /// Closes the open bookmark first, so no element stays open while starts are being queued.
    /// </summary>
    internal void BeginDeferral()
    {
        this.isDeferring = true;
        this.CloseOpenBookmark();
    }

    internal void EndDeferral()
    {
        // Cleared before the replay so each queued name takes the immediate path. If it stayed
        // true, WriteBookmarkStart would add to deferredBookmarks while the foreach enumerates it,
        // and List enumeration throws InvalidOperationException when the list is modified.
        this.isDeferring = false;
        foreach (string name in this.deferredBookmarks)
        {
            // Every queued name is replayed as a BookmarkStart and BookmarkEnd pair, whatever its
            // original node type, so a deferred comment range start comes back as a bookmark.
            // Example: queued A then B give open A, close A, open B, close B.
            this.WriteBookmarkStart(name, ZenbeMex.NodeType.BookmarkStart);
            this.WriteBookmarkEnd(name, ZenbeMex.NodeType.BookmarkEnd);
        }

        // Emptying the queue lets a later BeginDeferral start afresh.
        this.deferredBookmarks.Clear();
    }

    internal void CloseOpenBookmark()
    {
        // Empty is the no-open-bookmark marker, so calling this with nothing open does nothing.
        if (this.openBookmarkName != string.Empty)
        {
            this.target.Select().doey(StringTable2.Lookup(-2076887082));
            this.openBookmarkName = string.Empty;
        }
    }

    /// <summary>
    /// True on a case-insensitive match with one looked-up name or an ordinal, case-sensitive
    /// prefix match with another; both write methods skip such names.
    /// </summary>
    internal static bool IsInternalBookmark(string name)
    {
        return name.Equals(StringTable2.Lookup(-2076258141), System.StringComparison.OrdinalIgnoreCase) || name.StartsWith(StringTable2.Lookup(-2076258083), System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Falls back to the given name when there is no map or the map yields null for it.
    /// </summary>
    private string MapName(string name)
    {
        if (this.nameMap != null)
        {
            string mapped = this.nameMap[name];
            if (mapped != null)
            {
                return mapped;
            }
        }

        return name;
    }

    internal override bool IsComposite
    {
        get
        {
            return false;
        }
    }
}

internal sealed class GlyphTable
{
    /// <summary>
    /// Items returns this array itself, so writes through it change the table; CreateFilled relies
    /// on that to fill it.
    /// </summary>
    private readonly SlotItem[] items;

    public GlyphTable(int count)
    {
        this.items = new SlotItem[count];
    }

    /// <summary>
    /// Reads exactly count signed 16-bit values in order and wraps each in a SlotItem; a count of
    /// zero reads nothing and gives an empty table.
    /// </summary>
    public static GlyphTable CreateFilled(EndianBinaryReader reader, int count)
    {
        GlyphTable table = new GlyphTable(count);
        for (int index = 0; index < table.Items().Length; index++)
        {
            table.Items()[index] = new SlotItem(reader.ReadInt16());
        }

        return table;
    }

    public SlotItem[] Items()
    {
        return this.items;
    }
}

internal sealed class Sect283Curve : ShapeBase4
{
    /// <summary>
    /// A PointBuilder with null x and y, created once per instance and returned by PointFactory.
    /// </summary>
    protected readonly PointBuilder infinity;

    /// <summary>
    /// Passes 283 and the terms 5, 7 and 12 to the base; FieldSize, FieldSize2 and the
    /// ReductionTerm methods return the same constants, so all of them must change together.
    /// </summary>
    public Sect283Curve() : base(283, 5, 7, 12)
    {
        this.infinity = new PointBuilder(this, null, null);
        this.egdg = this.CreateFieldElement(BigNumber.axic);
        this.egdh = this.CreateFieldElement(BigNumber.axid);
        this.egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077937885)));
        this.egdj = BigNumber.axja(4);
        // 6 is the only value IsSpecialCoordinate accepts.
        this.egdk = 6;
    }

    private static readonly FieldElement[] constantElements = new FieldElement[] { new FieldElement10(BigNumber.axid) };
    /// <summary>
    /// Returns a new instance rather than this one, so each call gets its own infinity point.
    /// </summary>
    protected override ExpressionContext CreateCurve()
    {
        return new Sect283Curve();
    }

    public override bool IsSpecialCoordinate(int coordinateSystem)
    {
        if (coordinateSystem == 6)
        {
            return true;
        }

        return false;
    }

    protected override IShapeTransformer CreateCurveInfo()
    {
        return new ExpressionTransform();
    }

    public override Expression3 PointFactory
    {
        get
        {
            return this.infinity;
        }
    }

    public override int FieldSize2
    {
        get
        {
            return 283;
        }
    }

    public override FieldElement CreateFieldElement(BigNumber value)
    {
        return new FieldElement10(value);
    }

    protected internal override Expression3 CreatePoint(FieldElement x, FieldElement y)
    {
        return new PointBuilder(this, x, y);
    }

    protected internal override Expression3 CreatePointWithZs(FieldElement x, FieldElement y, FieldElement[] zs)
    {
        return new PointBuilder(this, x, y, zs);
    }

    public override bool SupportsCoordinates
    {
        get
        {
            return true;
        }
    }

    public int FieldSize()
    {
        return 283;
    }

    public bool IsKoblitz()
    {
        return true;
    }

    public int ReductionTermA()
    {
        return 5;
    }

    public int ReductionTermB()
    {
        return 7;
    }

    public int ReductionTermC()
    {
        return 12;
    }

    /// <summary>
    /// Packs count points starting at offset into one flat array: for each point, the five bdow
    /// words of the FieldElement10 from bwou, then the five from bwov. Example: count 3 gives 30
    /// words, with point i at positions 10i to 10i+9. Each element must be a FieldElement10, or the
    /// casts throw InvalidCastException.
    /// </summary>
    public override BatchResult CreatePrecomputedTable(Expression3[] points, int offset, int count)
    {
        ulong[] table = new ulong[count * 5 * 2];
        int position = 0;
        for (int index = 0; index < count; index++)
        {
            Expression3 point = points[offset + index];
            ArrayCopier.esxh(((FieldElement10)point.bwou()).bdow, 0, table, position);
            position += 5;
            ArrayCopier.esxh(((FieldElement10)point.bwov()).bdow, 0, table, position);
            position += 5;
        }

        return new Sect283Curve.PointLookupTable(this, table, count);
    }

    private sealed class PointLookupTable : ItemListBase
    {
        private readonly Sect283Curve curve;

        private readonly ulong[] table;

        private readonly int size;

        /// <summary>
        /// size is the point count passed in, not the length of table, which is ten times that.
        /// </summary>
        internal PointLookupTable(Sect283Curve curve, ulong[] table, int size)
        {
            this.curve = curve;
            this.table = table;
            this.size = size;
        }
    }
}

internal sealed class TextPathLayout2
{
    private readonly string[] lines;

    private readonly PathFigure[] paths;

    /// <summary>
    /// Lines per group, filled by DistributeLines; a group is one path when the path count is odd,
    /// or a pair of paths when it is even.
    /// </summary>
    private int[] groupLineCounts;

    /// <summary>
    /// Group index of each line, filled by LayoutLines and read by GetLineY and the path getters.
    /// </summary>
    private int[] lineGroups;

    private System.Drawing.RectangleF[] lineBounds;

    private readonly bool usesDefaultPath;

    private readonly FontBase font;

    private readonly ZenbeMex.Drawing.TextPathAlignment alignment;

    private float maxWidth;

    private readonly bool reversed;

    private readonly IFontFactory fontFactory;

    /// <summary>
    /// bounds must hold the whole-text size before LayoutLines runs, because GetAlignedX reads its
    /// width to align each line; LayoutLines then replaces the height.
    /// </summary>
    internal TextPathLayout2(ZenbeMex.Drawing.TextPathAlignment alignment, string text, ShapeGroup shapeGroup, System.Drawing.SizeF size, FontBase font, IFontFactory fontFactory, bool reversed)
    {
        this.bounds = System.Drawing.SizeF.Empty;
        this.alignment = alignment;
        this.font = font;
        this.fontFactory = fontFactory;
        this.reversed = reversed;
        string normalized = DocumentHelpers.NormalizeNewlinesToLf(text);
        this.bounds = TextMeasurer2.ctez(normalized, this.font, this.fontFactory, this.reversed);
        // RemoveEmptyEntries drops blank lines, so LineCount can be smaller than the number of
        // line breaks plus one.
        this.lines = normalized.Split(ZenbeMex.ControlChar.Lf.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        if (reversed)
        {
            // The line order is flipped before grouping, so the last text line goes to the first
            // group.
            System.Array.Reverse(this.lines);
        }

        // Only a group holding exactly one shape supplies paths; otherwise two default straight
        // paths are built.
        DrawingShape drawingShape = shapeGroup.ahss() == 1 ? (DrawingShape)shapeGroup[0] : null;
        if (drawingShape != null)
        {
            PathData shape = ShapeFactory3.evfl(drawingShape.dbye(), true);
            this.paths = new PathFigure[shape.aehc()];
            for (int index = 0; index < this.paths.Length; index++)
            {
                this.paths[index] = shape.aeha()[index];
            }
        }
        else
        {
            // Default paths run along the top edge from (0,0) to (width,0) and along the bottom
            // edge from (0,height) to (width,height); as two paths they form one group, path 0 for
            // fill and path 1 for stroke.
            this.paths = new PathFigure[2];
            this.paths[0] = new PathFigure();
            this.paths[0].copk().Add(new PathShape3(System.Drawing.PointF.Empty, new System.Drawing.PointF(size.Width, 0f)));
            this.paths[1] = new PathFigure();
            this.paths[1].copk().Add(new PathShape3(new System.Drawing.PointF(0f, size.Height), new System.Drawing.PointF(size.Width, size.Height)));
            this.usesDefaultPath = true;
        }

        this.DistributeLines();
        this.LayoutLines();
    }

    private System.Drawing.SizeF bounds;

    internal int LineCount()
    {
        return this.lines.Length;
    }

    internal string GetLine(int index)
    {
        // Indices past the end return null; a negative index is not checked and throws from the
        // array.
        if (index > this.lines.Length - 1)
        {
            return null;
        }

        return this.lines[index];
    }

    /// <summary>
    /// With an even path count, group g fills with path 2g and strokes with 2g+1; with an odd count
    /// both use path g. Example: four paths and a line in group 1 give fill path 2 and stroke path
    /// 3.
    /// </summary>
    internal PathFigure GetFillPath(int index)
    {
        int pathIndex = this.PathCount() % 2 == 0 ? this.lineGroups[index] * 2 : this.lineGroups[index];
        return this.paths[pathIndex];
    }

    internal PathFigure GetStrokePath(int index)
    {
        int pathIndex = this.PathCount() % 2 == 0 ? this.lineGroups[index] * 2 + 1 : this.lineGroups[index];
        return this.paths[pathIndex];
    }

    internal System.Drawing.RectangleF GetLineBounds(int index)
    {
        return this.lineBounds[index];
    }

    private int FirstGroupLineCount()
    {
        if (this.groupLineCounts.Length != 0)
        {
            return this.groupLineCounts[0];
        }

        return 0;
    }

    /// <summary>
    /// Splits lines as evenly as possible, giving one extra line each to the first groups until the
    /// remainder is used. Example: 5 lines over 2 groups gives remainder 1 and 2 per group, so
    /// counts [3, 2]; 1 line over 3 groups gives [1, 0, 0].
    /// </summary>
    private void DistributeLines()
    {
        int lineCount = this.lines.Length;
        int groupCount = this.paths.Length % 2 == 0 ? this.paths.Length / 2 : this.paths.Length;
        int remainder = lineCount % groupCount;
        int linesPerGroup = (lineCount - remainder) / groupCount;
        this.groupLineCounts = new int[groupCount];
        for (int index = 0; index < this.groupLineCounts.Length; index++)
        {
            this.groupLineCounts[index] = linesPerGroup;
            if (remainder > 0)
            {
                this.groupLineCounts[index]++;
                remainder--;
            }
        }
    }

    private void LayoutLines()
    {
        this.maxWidth = 0f;
        int index, group;
        float lineY;
        int groupStart = 0;
        group = 0;
        this.lineGroups = new int[this.lines.Length];
        this.lineBounds = new System.Drawing.RectangleF[this.lines.Length];
        lineY = 0f;
        float maxY = float.MinValue;
        for (index = 0; index < this.lines.Length; index++)
        {
            // Runs are reordered before measuring, so both the stored text and its size use the
            // reordered form.
            this.lines[index] = TextPathLayout2.ReorderRuns(this.lines[index]);
            if (index > groupStart + this.groupLineCounts[group] - 1)
            {
                groupStart += this.groupLineCounts[group];
                group++;
            }

            // Stored before GetLineY runs, since GetLineY reads the group of this line and of the
            // one before it.
            this.lineGroups[index] = group;
            System.Drawing.SizeF lineSize = TextMeasurer2.ctez(this.lines[index], this.font, this.fontFactory, this.reversed);
            lineY = this.GetLineY(index, lineY, lineSize);
            if (maxY < lineY)
            {
                maxY = lineY;
            }

            this.lineBounds[index] = new System.Drawing.RectangleF(new System.Drawing.PointF(this.GetAlignedX(lineSize.Width), lineY), lineSize);
            if (this.maxWidth < this.lineBounds[index].Width)
            {
                this.maxWidth = this.lineBounds[index].Width;
            }
        }

        // Keeps the whole-text width but sets the height to the largest line y plus font.cfvw().
        this.bounds = new System.Drawing.SizeF(this.GetBounds().Width, maxY + this.font.cfvw());
    }

    /// <summary>
    /// The last run seen while the builder is still empty, normally the first, decides direction:
    /// if its dtuq() is true every later run is inserted at the front, otherwise appended. Runs
    /// with dtuq() true also have their own characters reversed. Example: runs "ab" (true) then
    /// "cd" (false) give "ba", then "cd" in front, so "cdba".
    /// </summary>
    private static string ReorderRuns(string line)
    {
        string text;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        bool prepend;
        bool isRightToLeft = Tokenizer.eddc(line);
        prepend = false;
        foreach (FieldRun2 run in Tokenizer.eddc(line, isRightToLeft))
        {
            if (builder.Length == 0)
            {
                prepend = run.dtuq();
            }

            text = run.dtup();
            LineSource source = new LineSource(new string[] { text });
            text = source.Current();
            if (run.dtuq())
            {
                text = TextPathLayout2.ReverseText(text);
            }

            if (prepend)
            {
                builder.Insert(0, text);
            }
            else
            {
                builder.Append(text);
            }
        }

        return builder.ToString();
    }

    public static string ReverseText(string text)
    {
        char[] characters = text.ToCharArray();
        System.Array.Reverse(characters);
        return new string(characters);
    }

    /// <summary>
    /// Aligns within the width of bounds: centre takes half the spare width, right takes all of it,
    /// any other alignment 0. Example: width 100 and a line of 40 give 30 centred or 60 right.
    /// </summary>
    private float GetAlignedX(float width)
    {
        switch (this.alignment)
        {
            case ZenbeMex.Drawing.TextPathAlignment.Center:
                return (this.GetBounds().Width - width) / 2f;
            case ZenbeMex.Drawing.TextPathAlignment.Right:
                return this.GetBounds().Width - width;
            default:
                return 0f;
        }
    }

    /// <summary>
    /// A group's first line sits at 0, except that a one-line group gets half a line height when
    /// the first group has more than one line. Later lines step by (firstGroupCount - 1) /
    /// (groupCount - 1) line heights, so every group spans as many steps as the first. Example:
    /// counts [3, 2], height 10: group 0 at 0, 10, 20; group 1 at 0, 20. steps is at least 1, since
    /// a second line means a count of two or more.
    /// </summary>
    private float GetLineY(int index, float previousY, System.Drawing.SizeF lineSize)
    {
        int firstGroupCount = this.FirstGroupLineCount();
        int group = this.lineGroups[index];
        if (index == 0 || !(this.lineGroups[index] == this.lineGroups[index - 1]))
        {
            if (this.groupLineCounts[group] != 1 || firstGroupCount <= 1)
            {
                return 0f;
            }

            return 0.5f * lineSize.Height;
        }

        float span = firstGroupCount - 1;
        float steps = this.groupLineCounts[group] - 1;
        return previousY + span / steps * lineSize.Height;
    }

    internal bool UsesDefaultPath()
    {
        return this.usesDefaultPath;
    }

    internal System.Drawing.SizeF GetBounds()
    {
        return this.bounds;
    }

    internal float MaxWidth()
    {
        return this.maxWidth;
    }

    internal int PathCount()
    {
        return this.paths.Length;
    }
}

internal sealed class DefaultPolicy2 : FilteredSelector
{
    internal DefaultPolicy2() : base(StringTable2.Lookup(-2076439525), false, null, ArrayHelper3.ejks)
    {
    }
}

internal sealed class IntegerPair : NodeBase2
{
    private readonly HeaderBlock first;

    private readonly HeaderBlock second;

    /// <summary>
    /// Requires exactly two elements and throws ArgumentException, with the actual count appended
    /// to the message, for any other count.
    /// </summary>
    [System.Obsolete("Use 'GetInstance' instead")]
    public IntegerPair(ArgumentList sequence)
    {
        int count = sequence.Count;
        if (count != 2)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077944946));
        }

        this.first = HeaderBlock.ewhj(sequence[0]);
        this.second = HeaderBlock.ewhj(sequence[1]);
    }

    public IntegerPair(BigNumber first, BigNumber second)
    {
        this.first = new HeaderBlock(first);
        this.second = new HeaderBlock(second);
    }

    /// <summary>
    /// Null gives null and an existing IntegerPair comes back as the same instance; anything else
    /// goes through ArgumentList.amml and the two-element check.
    /// </summary>
    public static IntegerPair FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        IntegerPair pair = value as IntegerPair;
        if (pair != null)
        {
            return pair;
        }

        return new IntegerPair(ArgumentList.amml(value));
    }

    /// <summary>
    /// Both stream factories go through the two-element constructor and differ only in calling amml
    /// or ammm.
    /// </summary>
    public static IntegerPair FromEncoded(SourceStream source, bool isExplicit)
    {
        return new IntegerPair(ArgumentList.amml(source, isExplicit));
    }

    public static IntegerPair FromEncodedLoose(SourceStream source, bool isExplicit)
    {
        return new IntegerPair(ArgumentList.ammm(source, isExplicit));
    }

    public BigNumber First()
    {
        return this.first.ewhk();
    }

    public BigNumber Second()
    {
        return this.second.ewhk();
    }

    /// <summary>
    /// Rebuilds the sequence with the first value before the second, the order the constructor read
    /// them.
    /// </summary>
    public override AsnObject ToSequence()
    {
        return new ValueCollection2(this.first, this.second);
    }
}

internal sealed class StyleTracker : StreamWriterBase
{
    private readonly ElementOptions options;

    public StyleTracker(ElementOptions options) : base(true)
    {
        this.options = options;
    }

    /// <summary>
    /// Writes a header carrying the total entry count, one formatted line per entry that has
    /// values, then a closing line. The header counts entries with empty arrays even though they
    /// get no line, so three entries with one empty give a header of 3 and two lines.
    /// </summary>
    protected override void WriteEntries(System.IO.Stream stream)
    {
        IndexedList2<int[]> entries = this.options.cgtn();
        this.adju(stream, StringTable2.Lookup(-2076965759), NumberFormatter3.dxgn(entries.afoc()));
        for (int index = 0; index < entries.afoc(); index++)
        {
            int key = entries.afnv(index);
            int[] values = entries.afnu(index);
            if (values.Length != 0)
            {
                // The key is formatted by dxhg and the values joined by the static adju before
                // both go into the looked-up format string.
                this.adjv(stream, string.Format(StringTable2.Lookup(-2076965717), NumberFormatter3.dxhg(key), StreamWriterBase.adju(values)));
            }
        }

        this.adjv(stream, StringTable2.Lookup(-2076965670));
    }
}
