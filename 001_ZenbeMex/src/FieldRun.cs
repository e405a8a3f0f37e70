/*
 * Wraps a layout entity as a positioned run and derives what rendering needs from it: display
 * text, font, sizes in points, position, underline and strikethrough decisions, field-marker
 * checks and link data. The constructor normalizes any text it is given and reads link info right
 * away. Text, font and position are otherwise computed lazily from GetRunNode and cached in
 * fields. The break-point checks compare the node's offset and width with the line's break
 * position, and GetVisibleWidth, HasUnderline and HasStrikethrough build on those checks.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Fields;

internal partial class FieldRun : LayoutElement
{
    /// <summary>
    /// The url, bookmark and target are filled by InitLinkInfo from a link field or from the node
    /// itself, and stay null when absent.
    /// </summary>
    private string url;
    private string bookmark;
    private string target;
    private LineStyle2 borderStyle;
    /// <summary>
    /// Stored as a boxed PointF so that null can mean "not computed yet". After SetPosition stores
    /// a value, the node offsets are no longer read.
    /// </summary>
    protected object cachedLocation;
    protected string displayText;
    private ZenbeMex.Font font;

    /// <summary>
    /// Passes null text, so the display text is read from the node on first use.
    /// </summary>
    internal FieldRun(LayoutEntity2 entity)
        : this(entity, null)
    {
    }

    internal FieldRun(LayoutEntity2 entity, string text)
        : base(entity)
    {
        displayText = NormalizeText(text);
        // Link data is read once here, and later changes to the node are not reflected.
        InitLinkInfo();
    }

    /// <summary>
    /// When no text was given, the first call reads the node's text, normalizes it and caches it. A
    /// node whose text is null leaves the field null, so the read repeats on each call.
    /// </summary>
    internal string GetDisplayText()
    {
        if (displayText == null)
            displayText = NormalizeText(GetRunNode().Text);

        return displayText;
    }

    internal virtual bool AllowsBreak
    {
        get { return false; }
    }

    internal string GetUrl()
    {
        return url;
    }

    private void SetUrl(string value)
    {
        url = value;
    }

    internal string GetBookmark()
    {
        return bookmark;
    }

    private void SetBookmark(string value)
    {
        bookmark = value;
    }

    internal string GetTarget()
    {
        return target;
    }

    private void SetTarget(string value)
    {
        target = value;
    }

    internal FontBase GetFontInfo()
    {
        return GetRunNode().Document().GetFontBase();
    }

    internal int GetFormatId()
    {
        return GetRunNode().EntityKind;
    }

    /// <summary>
    /// Converts the node's content width from layout units to points.
    /// </summary>
    internal float GetRunWidth()
    {
        return UnitConverter.ToPoints(GetRunNode().ContentWidth);
    }

    internal virtual RectangleF GetBounds3()
    {
        return UnitConverter.ToPointsF(GetRunNode().GetBounds());
    }

    /// <summary>
    /// X and top come from the base class, while the height is taken from the node and converted to
    /// points.
    /// </summary>
    internal RectangleF GetRectangle()
    {
        return new RectangleF(GetX(), GetTop(), GetWidth(), GetNodeHeight());
    }

    private float GetNodeHeight()
    {
        return UnitConverter.ToPoints(GetRunNode().Height());
    }

    internal ZenbeMex.Font GetFont()
    {
        if (font == null)
            font = CreateFont();

        return font;
    }

    /// <summary>
    /// Builds the run's font once; GetFont caches it. The hinting is Default for non-empty
    /// containers, None for empty containers in a non-bidi parent block, and in a bidi block First
    /// on the line's first line and Default elsewhere.
    /// </summary>
    private ZenbeMex.Font CreateFont()
    {
        LayoutEntity node = GetRunNode();

        BaselineShift.FontHinting hinting;
        if (!node.IsEmptyContainer())
            hinting = BaselineShift.FontHinting.Default;
        else if (!node.GetContainer().GetParentBlock().GetLayoutFlags().IsBidi())
            hinting = BaselineShift.FontHinting.None;
        else
            hinting = node.GetLine().IsFirstLine() ? BaselineShift.FontHinting.First : BaselineShift.FontHinting.Default;

        // Node layout settings take priority when present and non-empty; otherwise the document's
        // default font is created with the same hinting.
        if (node.GetLayoutSettings() != null && !node.GetLayoutSettings().IsEmpty())
            return node.Document().CreateFont(node.GetLayoutSettings().GetFontSettings(), hinting);

        return node.Document().CreateFont(hinting);
    }

    internal bool IsFirstOnLine()
    {
        return GetRunNode().IsBorderStart();
    }

    internal bool IsLastOnLine()
    {
        return GetRunNode().IsBorderEnd();
    }

    /// <summary>
    /// True only for an empty container that starts at or before the break and ends past it. For
    /// example, offset 100, width 50 and break 120 gives true.
    /// </summary>
    internal bool SpansBreakPoint()
    {
        LayoutEntity node = GetRunNode();
        int breakPosition = node.GetLine().GetBreakPosition();

        return node.IsEmptyContainer()
            && node.GetEndOffset() <= breakPosition
            && node.GetEndOffset() + node.ContentWidth > breakPosition;
    }

    /// <summary>
    /// An empty container whose offset lies past the line's break position counts as after the
    /// break, and a break exactly at the offset does not.
    /// </summary>
    internal bool IsAfterBreak()
    {
        LayoutEntity node = GetRunNode();
        return node.IsEmptyContainer() && node.GetEndOffset() > node.GetLine().GetBreakPosition();
    }

    /// <summary>
    /// Used to skip underline and strikethrough. It holds for an empty container on a non-bidi line
    /// whose custom-format flag equals the line's flag.
    /// </summary>
    private bool IsSuppressed()
    {
        LayoutEntity node = GetRunNode();
        bool sameFormat = node.HasCustomFormat() == node.GetLine().IsCustomFormatted();

        return node.IsEmptyContainer() && !node.GetLine().GetLayoutFlags().IsBidi() && sameFormat;
    }

    /// <summary>
    /// For example, offset 100, width 50 and break 120 gives 20 units converted to points. A run
    /// after the break is 0, and any other run gets its full width.
    /// </summary>
    internal float GetVisibleWidth()
    {
        if (IsAfterBreak())
            return 0f;

        if (SpansBreakPoint())
            return UnitConverter.ToPoints(GetRunNode().GetLine().GetBreakPosition() - GetRunNode().GetEndOffset());

        return GetRunWidth();
    }

    internal virtual bool HasUnderline()
    {
        LayoutEntity node = GetRunNode();

        // Underline is off when the document has none, when the run is suppressed, or when the run
        // lies after the break.
        if (node.Document().GetUnderline() == Underline.None || IsSuppressed() || IsAfterBreak())
            return false;

        int kind = node.EntityKind;
        // These five entity kinds are skipped only in Words mode; every other underline mode still
        // underlines them.
        bool isSpaceKind = kind == 12803 || kind == 10754 || kind == 9747 || kind == 10770 || kind == 10782;

        if (node.Document().GetUnderline() == Underline.Words && isSpaceKind)
            return false;

        return true;
    }

    /// <summary>
    /// Strikethrough needs a nonzero setting and a nonzero run width, and a run that is neither
    /// suppressed nor after the break.
    /// </summary>
    internal virtual bool HasStrikethrough()
    {
        if (GetRunNode().Document().GetStrikethrough() == 0)
            return false;

        if (GetRunWidth() == 0f)
            return false;

        if (IsSuppressed())
            return false;

        if (IsAfterBreak())
            return false;

        return true;
    }

    /// <summary>
    /// Computed on first call from the node's end offset (X) and bottom offset (Y), converted to
    /// points, then cached.
    /// </summary>
    internal override PointF GetPosition()
    {
        if (cachedLocation == null)
        {
            LayoutEntity node = GetRunNode();
            cachedLocation = UnitConverter.ToPointsF(new Point(node.GetEndOffset(), node.BottomOffset));
        }

        return (PointF)cachedLocation;
    }

    internal override void SetPosition(PointF value)
    {
        cachedLocation = value;
    }

    /// <summary>
    /// Without a source, width and height are 0 instead of the base class values.
    /// </summary>
    internal override float GetWidth()
    {
        if (GetSource() != null)
            return base.GetWidth();

        return 0f;
    }

    internal override float GetHeight()
    {
        if (GetSource() != null)
            return base.GetHeight();

        return 0f;
    }

    internal LineStyle2 GetBorderStyle()
    {
        return borderStyle;
    }

    internal void SetBorderStyle(LineStyle2 value)
    {
        borderStyle = value;
    }

    /// <summary>
    /// Returns null when the source is not a LayoutEntity. Most members here dereference the result
    /// directly.
    /// </summary>
    internal LayoutEntity GetRunNode()
    {
        return GetSource() as LayoutEntity;
    }

    internal double GetBaseline()
    {
        return UnitConverter.ToPoints(GetRunNode().GetExtraSpacing());
    }

    internal bool IsSpecialChar()
    {
        return GetRunNode().GetFontKind() == CharType.Special;
    }

    internal bool IsFieldRun()
    {
        return GetRunNode() is FieldMarker;
    }

    internal bool IsFieldBegin()
    {
        return IsFieldRun() && GetRunNode().GetDirection() == FieldState.Begin;
    }

    internal bool IsFieldEnd()
    {
        return IsFieldRun() && GetRunNode().GetDirection() == FieldState.End;
    }

    /// <summary>
    /// A FieldType of -1 is returned for runs that are not field markers.
    /// </summary>
    internal FieldType GetFieldType()
    {
        if (!IsFieldRun())
            return (FieldType)(-1);

        return ((FieldMarker)GetRunNode()).GetFieldType();
    }

    private static string NormalizeText(string text)
    {
        if (text == null)
            return null;

        text = text.Replace('\0', ' ');
        text = text.Replace('\u0007', ' ');
        return text.Replace('\u00A0', ' ');
    }

    /// <summary>
    /// The count is taken from the node's level value.
    /// </summary>
    internal int GetCharacterCount()
    {
        return GetRunNode().GetLevel();
    }

    internal bool IsHidden()
    {
        return GetRunNode().Document().IsHidden();
    }

    /// <summary>
    /// Visible when the text is longer than one character and either has extra spacing off a
    /// numbered line or is an active bookmark, or when the document is hidden. For example, text
    /// "ab" with spacing 3 off a numbered line gives true.
    /// </summary>
    internal bool IsVisible(bool checkBookmark)
    {
        bool isActiveBookmark = false;
        if (checkBookmark)
        {
            BookmarkCheck check = GetRunNode() as BookmarkCheck;
            isActiveBookmark = check != null && check.IsActive();
        }

        bool hasSpacing = !IsNumberedLine() && GetRunNode().GetExtraSpacing() != 0;

        return (GetDisplayText().Length > 1 && (hasSpacing || isActiveBookmark)) || IsHidden();
    }

    /// <summary>
    /// Each check short-circuits, so the parent block and the paragraph are tested for null before
    /// their list info is read.
    /// </summary>
    private bool IsNumberedLine()
    {
        LayoutEntity node = GetRunNode();

        return node.HasLineAlignment
            && node.GetParentBlock() != null
            && node.GetParagraph() != null
            && node.GetParagraph().GetListInfo() != null
            && node.GetParagraph().GetListInfo().IsNumbered();
    }

    /// <summary>
    /// Defaults that subclasses can override; the base run allows merge and append but reports
    /// itself as not mergeable.
    /// </summary>
    internal virtual bool CanMerge
    {
        get { return true; }
    }

    internal virtual bool CanAppend
    {
        get { return true; }
    }

    internal virtual bool IsMergeable()
    {
        return false;
    }

    internal virtual void ApplySelection(bool value)
    {
    }

    /// <summary>
    /// Each call builds a fresh layout and list from this run.
    /// </summary>
    internal List<FieldRun> GetChildRuns()
    {
        FlowLayout layout = new FlowLayout(this);
        return layout.BuildLayout();
    }

    /// <summary>
    /// Creates one label run per child run. Each label uses a copy of the document font with its
    /// name replaced and its style set to Regular, and it is placed relative to its child's
    /// position.
    /// </summary>
    internal List<FieldRun> BuildLabelRuns()
    {
        List<FieldRun> labels = new List<FieldRun>();
        LayoutNode2 line = GetRunNode().GetLine();

        BaselineShift labelFont = BaselineShift.Clone(GetRunNode().Document());
        labelFont.SetName(StringTable2.Lookup(-2076888853));
        labelFont.SetStyle(FontStyle.Regular);
        // The font is resolved only after the name and style are changed, so the label size
        // reflects the modified font.
        labelFont = BaselineShift.Resolve(labelFont);

        int fontSize = labelFont.GetSize();
        // The vertical offset is the line ascent plus 0.098 times the font size, truncated to an
        // int before conversion. For example, ascent 100 and size 20 give 101.96, which becomes
        // 101.
        float offsetY = UnitConverter.ToPoints((int)(line.GetMetrics().Ascent + 0.098f * fontSize));

        foreach (FieldRun child in GetChildRuns())
        {
            TextRun4 textRun = new TextRun4(StringTable2.Lookup(-2076981323));
            textRun.SetDocument(labelFont);
            textRun.SetContainer(line);

            // Each label wraps the new text run in a FieldHandler and is marked selected before it
            // is positioned.
            FieldRun label = new FieldHandler(textRun);
            label.ApplySelection(true);

            // The horizontal offset is half the child's width minus 0.2 times the font size.
            // Because the child's position comes from GetPosition, a prior SetPosition on a child
            // also moves its label.
            float offsetX = UnitConverter.ToPoints((int)(child.GetRunNode().Width() / 2 - 0.2f * fontSize));
            PointF childPosition = child.GetPosition();
            label.SetPosition(new PointF(childPosition.X + offsetX, childPosition.Y + offsetY));

            labels.Add(label);
        }

        return labels;
    }

    /// <summary>
    /// Prefers a link field found around the node and falls back to the node itself when it is an
    /// INamedItem2. Each value is copied only when StringHelper.IsValid accepts it.
    /// </summary>
    private void InitLinkInfo()
    {
        SetUrl(null);
        SetBookmark(null);

        FieldMarker marker = FindLinkField(GetRunNode(), false);

        INamedItem2 item;
        if (marker == null)
            item = GetRunNode() as INamedItem2;
        else
            item = marker;

        if (item == null)
            return;

        if (StringHelper.IsValid(item.Url))
            SetUrl(item.Url);

        if (StringHelper.IsValid(item.Bookmark))
            SetBookmark(item.Bookmark);

        if (StringHelper.IsValid(item.Target))
            SetTarget(item.Target);
    }

    /// <summary>
    /// Finds a hyperlink, ref, noteref or pageref field. A hyperlink is returned at once; for the
    /// other types the search repeats from that marker with nested set, and a nested result wins
    /// over the outer marker.
    /// </summary>
    private static FieldMarker FindLinkField(LayoutEntity node, bool nested)
    {
        FieldMarker marker = node.FindFieldOfType(nested, new FieldType[]
        {
            FieldType.FieldHyperlink,
            FieldType.FieldRef,
            FieldType.FieldNoteRef,
            FieldType.FieldPageRef
        });

        if (marker == null)
            return null;

        if (marker.GetField().Type == FieldType.FieldHyperlink)
            return marker;

        // For example, a pageref containing a hyperlink returns the hyperlink. When the nested
        // search finds nothing, the outer marker is returned.
        return FindLinkField(marker, true) ?? marker;
    }
}
