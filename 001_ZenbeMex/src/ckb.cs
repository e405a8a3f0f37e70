/*
 * Lays out a paragraph-like element over a chain of layout nodes, derives its borders, bounds,
 * regions, tab lines, TOC entries and field membership from the first node, the last fragment and
 * the shared paragraph box, and caches each result on first use. Lengths are computed in twips and
 * converted to points on the way out. A generic reader creates an empty Dictionary per read and
 * then stores key/value pairs into it. A static writer emits a chart axis as XML: the classic form
 * comes through WriteAxisByType, which dispatches on axis type. The extended form comes through
 * WriteAxisElement, and both share WriteCommonAxisProperties, switched by an isChartEx flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Fields;

/// <summary>
/// Wraps a LayoutNode2 source; every geometric answer comes from that first node, its last fragment
/// (mLastNode) or the ParagraphBox they belong to.
/// </summary>
internal class ChartAxisLayoutCache : LayoutElement
{
    /// <summary>
    /// Filled once from GetCurrentNode().GetLastFragment(); bottom border, height, bounding box,
    /// regions and tab lines all end at this node.
    /// </summary>
    private LayoutNode2 mLastNode;
    /// <summary>
    /// The four border caches are null until first requested; left, right and top come from the
    /// first node's frame, bottom from the last node's frame.
    /// </summary>
    private ZenbeMex.Border mLeftBorder;
    private ZenbeMex.Border mRightBorder;
    private ZenbeMex.Border mTopBorder;
    private ZenbeMex.Border mBottomBorder;
    /// <summary>
    /// Null until GetTocEntries builds it; stays null when there are no entry texts, so the build
    /// is retried on the next call.
    /// </summary>
    private System.Collections.Generic.List<EntryInfo> mOutlineNumbers;
    private System.Collections.Generic.List<LineSegment5> mTabLines;
    /// <summary>
    /// Packs four 2-bit field states: 0 not yet checked, 1 field found, 2 not found. Index 0 is
    /// TOC, 1 TOA, 2 bibliography, 3 index.
    /// </summary>
    private System.Int32 mDisplayFlags;
    /// <summary>
    /// MinValue marks the height as not yet computed; IsHeightUnknown tests for any negative value,
    /// so a computed negative height is recomputed on every call.
    /// </summary>
    private System.Single mBottomAdjust = System.Single.MinValue;
    /// <summary>
    /// Empty marks the box as not yet computed; a computed box that is itself empty is recomputed
    /// each time.
    /// </summary>
    private System.Drawing.RectangleF mBoundingBox = System.Drawing.RectangleF.Empty;
    /// <summary>
    /// Starts with no regions; GetRegions recomputes while the count is zero.
    /// </summary>
    private RegionList mRegions = new RegionList();

    internal ChartAxisLayoutCache(LayoutEntity2 source) : base(source)
    {
    }

    /// <summary>
    /// MinValue selects the plain element; any other state value produces an IndexedNode carrying
    /// that state.
    /// </summary>
    internal static ChartAxisLayoutCache Create(LayoutEntity2 source, int state)
    {
        if (state != System.Int32.MinValue)
        {
            return new IndexedNode(source, state);
        }
        return new ChartAxisLayoutCache(source);
    }

    internal override void Layout(DocumentVisitor4 visitor)
    {
        // Start and end visits bracket the child layouts, so the visitor sees the children inside
        // this element.
        visitor.VisitCellStart(this);

        System.Drawing.Point location = GetCurrentNode().Location();
        LayoutEntity2 node = GetCurrentNode();

        // Walks siblings while they still belong to this paragraph box; the first sibling outside
        // it, or null at the end of the chain, is left in node.
        for (; node != null && node.GetSpanParent() == GetSection(); node = node.NextSibling())
        {
            // Every child is laid out against the location of the first node, not its own.
            new ShapeOffsetVisitor(node, location).Layout(visitor);
        }

        // Next lets the caller resume layout at the first node that is not part of this paragraph.
        Next = node;
        visitor.VisitCellEnd(this);
    }

    internal ZenbeMex.Shading GetShading()
    {
        return BorderBuilder.Build(GetFormat().Borders());
    }

    //returns a list of TOC entries for this cell.
    internal System.Collections.Generic.IList<EntryInfo> GetTocEntries()
    {
        // Built only once, and only when HasTocEntries passes; entry texts and their level come
        // from the section's outline source.
        if (mOutlineNumbers == null && HasTocEntries())
        {
            System.Collections.Generic.IList<System.String> outlineNumbers = GetSection().GetOutlineSource().GetEntryTexts(GetSection());
            System.Int32 outlineLevel = GetSection().GetOutlineSource().GetEntryLevel(GetSection());

            if (outlineNumbers == null || outlineNumbers.Count == 0)
            {
                return null;
            }

            mOutlineNumbers = new System.Collections.Generic.List<EntryInfo>();
            // For body text all texts map to section outline levels by the same index. Otherwise
            // text 0 is held back and appended last with the paragraph's own level. For example,
            // with 3 texts and a heading format, the loop adds texts 1 and 2 with levels [0] and
            // [1], then text 0, giving the order 1, 2, 0.
            System.Boolean skipFirst = GetFormat().OutlineLevel() == ZenbeMex.OutlineLevel.BodyText;
            System.Int32 startLevel = skipFirst ? 0 : 1;
            for (System.Int32 i = startLevel; i < outlineNumbers.Count; i++)
            {
                // Requires the section to have at least Count - startLevel outline levels, or the
                // indexer goes out of range.
                ZenbeMex.OutlineLevel entryType = GetSection().GetOutlineLevels()[i - startLevel];
                mOutlineNumbers.Add(new EntryInfo((System.Int32)entryType, outlineNumbers[i], outlineLevel));
            }

            if (!skipFirst && outlineNumbers.Count > 0)
            {
                mOutlineNumbers.Add(new EntryInfo((System.Int32)GetFormat().OutlineLevel(), outlineNumbers[0], outlineLevel));
            }
        }

        return mOutlineNumbers;
    }

    internal System.Boolean HasAnyBorder()
    {
        // A contiguous paragraph box reports no border, whatever the frames say.
        if (GetCurrentNode().GetParagraphBox().IsContiguous())
        {
            return false;
        }

        if (GetCurrentNode().GetFrame().GetLeftBorder().IsVisible())
        {
            return true;
        }

        if (GetCurrentNode().GetFrame().GetRightBorder().IsVisible())
        {
            return true;
        }

        if (GetCurrentNode().GetFrame().GetTopBorder().IsVisible())
        {
            return true;
        }

        // The bottom edge is taken from the last fragment, since that is where the paragraph ends.
        if (GetLastNode().GetFrame().GetBottomBorder().IsVisible())
        {
            return true;
        }

        return false;
    }

    internal System.Boolean HasVisibleFrame()
    {
        // A last node that is a start marker never counts as framed.
        return !GetLastNode().IsStartMarker() && GetLastNode().GetFrame().HasBorders(true);
    }

    private ZenbeMex.TabStopCollection BuildTabStops()
    {
        ZenbeMex.TabStopCollection myTabStops = new ZenbeMex.TabStopCollection();
        ParagraphFormat3 format;
        format = GetFormat();
        // Builds stops only when the format's text box options hold entries; otherwise the
        // returned collection is empty.
        if (0 < format.TextBoxOptions().GetCount())
        {
            System.Int32[] custom = format.TextBoxOptions().GetPositions();
            System.Single[] customTabs = new System.Single[custom.Length];

            for (System.Int32 i = 0; i < custom.Length; i++)
            {
                // Positions are stored in twips and converted to points here.
                customTabs[i] = UnitConverter.TwipToPoint(custom[i]);
            }

            ZenbeMex.TabLeader[] leaders = format.TextBoxOptions().GetLeaders();
            ZenbeMex.TabAlignment[] aligns = format.TextBoxOptions().GetAlignments();

            // Leaders and alignments are read by the same index as the positions, so all three
            // arrays must have at least GetCount entries.
            for (System.Int32 i = 0; i < format.TextBoxOptions().GetCount(); i++)
            {
                myTabStops.Add(customTabs[i], aligns[i], leaders[i]);
            }
        }

        return myTabStops;
    }

    internal System.Boolean IsInTableOfContents()
    {
        // The first call resolves the field check and stores 1 or 2 in the flags; later calls only
        // read the bits.
        if (GetFieldState(0) == 0)
        {
            SetFieldState(0, ContainsField(ZenbeMex.Fields.FieldType.FieldTOC) ? 1 : 2);
        }
        return GetFieldState(0) == 1;
    }

    internal System.Boolean IsInTableOfAuthorities()
    {
        if (GetFieldState(1) == 0)
        {
            SetFieldState(1, ContainsField(ZenbeMex.Fields.FieldType.FieldTOA) ? 1 : 2);
        }
        return GetFieldState(1) == 1;
    }

    internal System.Boolean IsInBibliography()
    {
        if (GetFieldState(2) == 0)
        {
            SetFieldState(2, ContainsField(ZenbeMex.Fields.FieldType.FieldBibliography) ? 1 : 2);
        }
        return GetFieldState(2) == 1;
    }

    internal System.Boolean IsInIndex()
    {
        if (GetFieldState(3) == 0)
        {
            SetFieldState(3, ContainsField(ZenbeMex.Fields.FieldType.FieldIndex) ? 1 : 2);
        }
        return GetFieldState(3) == 1;
    }

    private System.Boolean ContainsField(ZenbeMex.Fields.FieldType type)
    {
        // Looks for the field on the node's parent entity; no parent entity means no field.
        LayoutEntity entity = GetCurrentNode().GetParentEntity(true, false);
        return entity != null && entity.FindFieldOfType(false, new ZenbeMex.Fields.FieldType[] { type }) != null;
    }

    internal ZenbeMex.Border LeftBorder()
    {
        if (mLeftBorder == null)
        {
            // Each border is built once and reused; changes to the frame afterwards are not picked
            // up.
            mLeftBorder = BorderBuilder.Build(GetCurrentNode().GetFrame().GetLeftBorder());
        }
        return mLeftBorder;
    }

    internal ZenbeMex.Border RightBorder()
    {
        if (mRightBorder == null)
        {
            mRightBorder = BorderBuilder.Build(GetCurrentNode().GetFrame().GetRightBorder());
        }
        return mRightBorder;
    }

    internal ZenbeMex.Border TopBorder()
    {
        if (mTopBorder == null)
        {
            mTopBorder = BorderBuilder.Build(GetCurrentNode().GetFrame().GetTopBorder());
        }
        return mTopBorder;
    }

    internal ZenbeMex.Border BottomBorder()
    {
        if (mBottomBorder == null)
        {
            mBottomBorder = BorderBuilder.Build(GetLastNode().GetFrame().GetBottomBorder());
        }
        return mBottomBorder;
    }

    internal System.Drawing.RectangleF GetBounds2()
    {
        // All four parts are in points; GetLeft and GetWidth already account for border widths.
        return new System.Drawing.RectangleF(GetLeft(), GetTop(), GetWidth(), GetHeight());
    }

    private System.Single GetHeight()
    {
        if (IsHeightUnknown())
        {
            // Height runs from the first node's top to the last node's top plus its bottom inset.
            // For example, top 1000, last top 1400 and inset 40 give 440 twips, which is 22
            // points.
            mBottomAdjust = UnitConverter.TwipToPoint(GetLastNode().Top() + GetLastNode().GetPadding().GetBottomInset() - GetCurrentNode().Top());
        }
        return mBottomAdjust;
    }

    private System.Boolean IsHeightUnknown()
    {
        return mBottomAdjust < 0f;
    }

    private System.Single GetLeft()
    {
        System.Int32 x = GetCurrentNode().Left();

        // Unpositioned nodes take the paragraph box's computed left edge plus the container indent
        // instead of their own Left.
        if (!GetCurrentNode().IsPositioned())
        {
            x = GetCurrentNode().GetParagraphBox().ComputeLeftEdge() + GetCurrentNode().GetContainer().Indent;
        }

        // Moving left by the border width makes the box enclose the left border.
        return UnitConverter.TwipToPoint(x) - LeftBorder().GetEffectiveWidth();
    }

    private System.Single GetTop()
    {
        return UnitConverter.TwipToPoint(GetCurrentNode().Top() + GetCurrentNode().GetPadding().TopInset);
    }

    private System.Single GetWidth()
    {
        // The right edge is the larger of the first node's right and the paragraph's last line
        // right. Because GetLeft already moved left past the left border, adding the right border
        // width makes the width cover both borders.
        return (UnitConverter.TwipToPoint(System.Math.Max(GetCurrentNode().Right(), GetSection().GetLastLine().Right())) - GetLeft()) + RightBorder().GetEffectiveWidth();
    }

    internal RegionList GetRegions()
    {
        if (mRegions.GetCount() == 0)
        {
            mRegions = ComputeRegions();
        }
        return mRegions;
    }

    internal System.Drawing.RectangleF GetBoundingBox()
    {
        if (mBoundingBox.IsEmpty)
        {
            mBoundingBox = ComputeBoundingBox();
        }
        return mBoundingBox;
    }

    internal System.Collections.Generic.List<LineSegment5> GetTabLines()
    {
        if (mTabLines == null)
        {
            mTabLines = ComputeTabLines();
        }
        return mTabLines;
    }

    internal System.Boolean IsCellMarker()
    {
        // A node that starts a new story is treated as the cell marker.
        return GetCurrentNode().StartsNewStory();
    }

    private LayoutNode2 GetLastNode()
    {
        if (mLastNode == null)
        {
            mLastNode = GetCurrentNode().GetLastFragment();
        }
        return mLastNode;
    }

    internal ZenbeMex.OutlineLevel GetOutlineLevel()
    {
        return GetFormat().OutlineLevel();
    }

    internal System.Int32 GetListLevelIndex()
    {
        return GetFormat().Tabs().GetListLevel();
    }

    internal System.Boolean IsListRestart()
    {
        return GetFormat().HasTabs();
    }

    internal ZenbeMex.NumberStyle GetNumberStyle()
    {
        return GetFormat().Tabs().GetNumberStyle();
    }

    /// <summary>
    /// Virtual; the base answer is the paragraph box's instance id.
    /// </summary>
    internal virtual System.Int32 GetSequence()
    {
        return GetSection().GetInstanceId();
    }

    internal System.Boolean IsNumbered()
    {
        // Reports the format's SuppressOverlap flag; ComputeTabLines uses the same flag to mirror
        // tab positions.
        return GetFormat().SuppressOverlap();
    }

    private System.Boolean HasTocEntries()
    {
        // Hidden nodes never have TOC entries; visible ones need to start a story or continue one.
        if (!GetCurrentNode().IsHidden())
        {
            if (GetCurrentNode().StartsNewStory() || GetCurrentNode().IsContinuation())
            {
                // Qualifies when the paragraph is a heading level, or when the section still
                // carries outline levels.
                return GetOutlineLevel() != ZenbeMex.OutlineLevel.BodyText || GetSection().GetOutlineLevels().Count > 0;
            }
        }
        return false;
    }

    private ParagraphFormat3 GetFormat()
    {
        return GetSection().GetFormat();
    }

    internal LayoutNode2 GetCurrentNode()
    {
        // The source passed to the constructor must be a LayoutNode2, or this cast throws.
        return (LayoutNode2)GetSource();
    }

    internal ParagraphBox GetSection()
    {
        return GetCurrentNode().GetParagraphBox();
    }

    private System.Drawing.RectangleF ComputeBoundingBox()
    {
        // Each frame's inner bounds are relative to its node, so they are shifted by that node's
        // Left and Top first.
        System.Drawing.Rectangle x = GetCurrentNode().GetFrame().GetInnerBounds();
        x = Offset(GetCurrentNode().Left(), GetCurrentNode().Top(), x);
        System.Drawing.Rectangle y = GetLastNode().GetFrame().GetInnerBounds();
        y = Offset(GetLastNode().Left(), GetLastNode().Top(), y);
        // Only the last node's height may be stretched by AdjustHeight.
        y = new System.Drawing.Rectangle(y.X, y.Y, y.Width, AdjustHeight(y.Y, y.Height, GetLastNode()));
        // The union takes the smaller left and larger right, the top of the first node and the
        // bottom of the last node.
        System.Int32 left = System.Math.Min(x.Left, y.Left);
        System.Int32 top = x.Top;
        System.Int32 right = System.Math.Max(x.Right, y.Right);
        System.Int32 bottom = y.Bottom;
        // The first node's vertical offset shifts the whole box before it is converted to points.
        System.Int32 adjust = GetCurrentNode().GetOffsetY();

        return UnitConverter.TwipToPointRect(System.Drawing.Rectangle.FromLTRB(left, top + adjust, right, bottom + adjust));
    }

    private RegionList ComputeRegions()
    {
        RegionList regions = new RegionList();
        // Produces one rectangle per node, from the first node to the last fragment through
        // GetNextNode; each rectangle uses its own node's outer bounds and OffsetY.
        for (LayoutNode2 node = GetCurrentNode(); node != null; node = node.GetNextNode())
        {
            System.Drawing.Rectangle bounds = node.GetFrame().GetOuterBounds();
            bounds = Offset(node.Left(), node.Top(), bounds);
            bounds = new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, AdjustHeight(bounds.Y, bounds.Height, node));
            System.Int32 left = bounds.Left;
            System.Int32 top = bounds.Top + node.GetOffsetY();
            System.Int32 right = bounds.Right;
            System.Int32 bottom = bounds.Bottom + node.GetOffsetY();
            regions.Add(UnitConverter.TwipToPointRect(System.Drawing.Rectangle.FromLTRB(left, top, right, bottom)));
            // Stops at the last fragment; if GetNextNode returns null first, the loop ends there
            // instead.
            if (node == GetLastNode())
            {
                break;
            }
        }
        return regions;
    }

    private System.Collections.Generic.List<LineSegment5> ComputeTabLines()
    {
        System.Collections.Generic.List<LineSegment5> lines = new System.Collections.Generic.List<LineSegment5>();
        // No tab stops means no lines, and the node chain is not walked at all.
        System.Single[] positions = BuildTabStops().GetPositionsInPoints();
        if (positions.Length == 0)
        {
            return lines;
        }

        System.Single position;
        System.Single indent = 0f;
        if (GetCurrentNode().IsInCell())
        {
            // Inside a table cell the container is cast to CellNode, and its indent shifts every
            // line right.
            indent = UnitConverter.TwipToPoint(((CellNode)GetCurrentNode().GetContainer()).Indent);
        }

        for (LayoutNode2 node = GetCurrentNode(); node != null; node = node.GetNextNode())
        {
            // A node that ends a block-kind story is skipped when the next block's first line is
            // empty, but reaching the last fragment still ends the walk.
            if (node.EndsStory() && CharWidths.IsBlockKind(node.GetParagraphEntity().EntityKind))
            {
                ParagraphBox next = GetSection().GetNextBlock() as ParagraphBox;
                if (next != null && next.GetFirstLine().IsEmpty())
                {
                    if (node == GetLastNode())
                    {
                        break;
                    }
                    continue;
                }
            }

            Span extent = node.GetFrame().GetVerticalExtent();
            extent = Offset(node.Top(), extent);
            // Heights are stretched only when the paragraph has no visible shading and this node
            // has no visible bottom border.
            if (!GetShading().IsVisible() && !node.GetFrame().GetBottomBorder().IsVisible())
            {
                System.Int32 adjustedHeight = AdjustHeight(extent.GetStart(), extent.Extent(), node);
                extent = new Span(extent.GetStart(), extent.GetStart() + adjustedHeight);
            }

            System.Single top = UnitConverter.TwipToPoint(extent.GetStart() + node.GetOffsetY());
            System.Single height = UnitConverter.TwipToPoint(extent.Extent());
            // Adds one vertical segment per tab position for this node, so the count is positions
            // times nodes drawn.
            for (System.Int32 i = 0; i < positions.Length; i++)
            {
                position = positions[i];
                // With SuppressOverlap set, positions are mirrored from the node's width. For
                // example, a width of 9360 twips (468 pt) and a tab at 72 pt give 396 pt.
                if (node.GetParagraphBox().GetFormat().SuppressOverlap())
                {
                    position = UnitConverter.TwipToPoint(node.Width()) - position;
                }
                lines.Add(new LineSegment5(position + indent, top, height));
            }

            if (node == GetLastNode())
            {
                break;
            }
        }

        return lines;
    }

    private static System.Drawing.Rectangle Offset(System.Int32 dx, System.Int32 dy, System.Drawing.Rectangle rect)
    {
        // Moves the rectangle by dx, dy and keeps its size.
        return new System.Drawing.Rectangle(rect.X + dx, rect.Y + dy, rect.Width, rect.Height);
    }

    private static Span Offset(System.Int32 delta, Span span)
    {
        // Moves both ends of the span by delta, so its length is kept.
        return new Span(span.GetStart() + delta, span.GetEnd() + delta);
    }

    private System.Int32 AdjustHeight(System.Int32 top, System.Int32 height, LayoutNode2 node)
    {
        System.Int32 result = height;
        // Only a start marker inside a text box whose frame is auto-size, or has no frame info, is
        // stretched.
        if (node.IsStartMarker() && node.GetContainer().Kind() == LayoutElementKinds.TextBox)
        {
            if (node.GetContainer().GetFrameInfo() == null || node.GetContainer().GetFrameInfo().IsAutoSize())
            {
                if (!IsFrozenBefore(node))
                {
                    // The limit is the index of the text box holding the last fragment, used here
                    // as a vertical coordinate in twips.
                    System.Int32 limit = ((TextBoxFrame)GetLastNode().GetContainer()).GetIndex();
                    // Stretches to the limit only when the content plus the bottom margin still
                    // fits. For example, top 1000, height 200, margin 100 and limit 1500 give 1300
                    // <= 1500, so the height becomes 500.
                    if (top + height + GetLastNode().GetPadding().BottomMargin <= limit)
                    {
                        result = limit - top;
                    }
                }
            }
        }
        return result;
    }

    private static System.Boolean IsFrozenBefore(LayoutNode2 node)
    {
        System.Boolean frozen = false;
        // Walks a clone so the document's shared tree walker keeps its position.
        TreeEnumerator enumerator = node.GetDocumentRoot().GetTreeWalker().Clone();
        enumerator.SetCurrent((IVersionable)node.GetParagraphBox().GetFirstSpan());
        // Walks backward from the paragraph's first span. A change of justification ends the
        // search as not frozen; the first block-kind entity found decides.
        while (enumerator.MovePrevious())
        {
            LayoutEntity entity = (LayoutEntity)enumerator.Current();
            if (node.GetStartEntity().GetJustification() != entity.GetJustification())
            {
                break;
            }
            if (CharWidths.IsBlockKind(entity.EntityKind))
            {
                frozen = entity.IsFrozen();
                break;
            }
        }
        return frozen;
    }

    private System.Int32 GetFieldState(System.Int32 index)
    {
        // Shift binds before &, so this reads bits 2*index and 2*index+1. For example, index 3
        // reads bits 6 and 7.
        return mDisplayFlags >> 2 * index & 3;
    }

    private void SetFieldState(System.Int32 index, System.Int32 state)
    {
        // Clears the two bits for index, then ORs in state masked to 2 bits, leaving the other
        // fields' states untouched.
        mDisplayFlags = mDisplayFlags & ~(3 << 2 * index) | (state & 3) << 2 * index;
    }

    public System.Int32 GetCustomNodeId()
    {
        // Returns 0 when the paragraph's last span is not a ParagraphSectionState.
        if (GetNode() == null)
        {
            return 0;
        }

        return GetNode().CustomNodeId;
    }

    public ZenbeMex.Node GetNode()
    {
        // Only a last span of type ParagraphSectionState leads to a node; any other span gives
        // null.
        ParagraphSectionState state = GetSection().GetLastSpan() as ParagraphSectionState;
        if (state == null)
        {
            return null;
        }

        return state.GetParagraph();
    }
}

/// <summary>
/// Reads into a fresh Dictionary per value: ReadValue creates the instance, then ApplyValue stores
/// each entry in it.
/// </summary>
internal sealed class DictionaryWriter<TDictionary, TKey, TValue> : KeyValueIterator<TDictionary, TKey, TValue> where TDictionary : System.Collections.Generic.IReadOnlyDictionary<TKey, TValue>
{
    /// <summary>
    /// True when a Dictionary&lt;TKey,TValue&gt; fits in TDictionary, such as IReadOnlyDictionary
    /// itself or Dictionary; false for other implementations.
    /// </summary>
    private readonly System.Boolean acceptsDictionary = typeof(TDictionary).IsAssignableFrom(typeof(System.Collections.Generic.Dictionary<TKey, TValue>));

    public DictionaryWriter()
    {
    }

    /// <summary>
    /// Uses the indexer, so a repeated key replaces the earlier value instead of throwing. The cast
    /// needs the instance ReadValue created.
    /// </summary>
    protected override void ApplyValue(TKey key, in TValue value, SerializationContext context, ref CursorState state)
    {
        ((System.Collections.Generic.Dictionary<TKey, TValue>)state.current.Instance)[key] = value;
    }

    internal override System.Boolean AllowsNull
    {
        get
        {
            return false;
        }
    }

    protected override void ReadValue(ref Reader2 reader, [Argument] ref CursorState state)
    {
        // A target type that cannot hold a Dictionary is reported as a type mismatch before the
        // instance is created.
        if (!acceptsDictionary)
        {
            Diagnostics2.ReportTypeMismatch(GetTargetType(), ref reader, ref state);
        }

        // The empty dictionary becomes the current instance that later ApplyValue calls fill.
        state.current.Instance = new System.Collections.Generic.Dictionary<TKey, TValue>();
    }
}

internal static class ChartAxisSerializer
{
    internal static void WriteAxisByType(ZenbeMex.Drawing.Charts.ChartAxis axis, ChartContext3 context)
    {
        // Category axes marked as date axes take the date writer; an unknown axis type throws
        // ArgumentException.
        switch (axis.Type)
        {
        case ZenbeMex.Drawing.Charts.ChartAxisType.Category:
            if (axis.IsDateAxis())
            {
                WriteDateAxis(axis, context);
                return;
            }
            WriteCategoryAxis(axis, context);
            return;
        case ZenbeMex.Drawing.Charts.ChartAxisType.Series:
            WriteSeriesAxis(axis, context);
            return;
        case ZenbeMex.Drawing.Charts.ChartAxisType.Value:
            WriteValueAxis(axis, context);
            return;
        default:
            throw new System.ArgumentException(StringTable2.Lookup(-2076321822));
        }
    }

    /// <summary>
    /// Writes the extended form (isChartEx true). The axis's chart model must be a ChartExModel,
    /// and axes it marks as skipped write nothing.
    /// </summary>
    internal static void WriteAxisElement(ZenbeMex.Drawing.Charts.ChartAxis axis, ChartContext3 context)
    {
        if (((ChartExModel)axis.GetChartModel()).IsAxisSkipped(axis.GetAxisId()))
        {
            return;
        }
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(ElementName(StringTable2.Lookup(-2076321803), true));
        writer.WriteAttribute(StringTable2.Lookup(-2076903949), axis.GetAxisId());
        // The hidden flag is written only when true; absence means visible.
        if (axis.Hidden)
        {
            writer.WriteBoolValue(StringTable2.Lookup(-2076936620), axis.Hidden);
        }
        // Scaling is written here rather than in WriteCommonAxisProperties, which skips it in the
        // extended form.
        if (axis.IsCategoryScaling())
        {
            WriteCategoryScaling(axis, writer);
        }
        else
        {
            WriteValueScaling(axis, writer);
        }
        ChartXmlWriter2.WriteAxisDisplayUnit(axis.DisplayUnit, (IDocumentContext2)context, true);
        WriteCommonAxisProperties(axis, context, true);
        ChartPartWriter.WriteNamedEntries(ExtensionName(true), ((IListHolder)axis).TabStops(), (IDocumentContext2)context);
        writer.WriteEndElement(ElementName(StringTable2.Lookup(-2076321803), true));
    }

    private static void WriteCategoryScaling(ZenbeMex.Drawing.Charts.ChartAxis axis, XmlWriter writer)
    {
        writer.WriteStartElement(ElementName(StringTable2.Lookup(-2076322354), true));
        // Category scaling carries only the optional gap width.
        ChartXmlWriter2.WriteOptionalNumber(StringTable2.Lookup(-2076325773), axis.Scaling.GetGapWidth(), (ElementWriter3)writer);
        writer.WriteEndElement(ElementName(StringTable2.Lookup(-2076322354), true));
    }

    private static void WriteValueScaling(ZenbeMex.Drawing.Charts.ChartAxis axis, XmlWriter writer)
    {
        writer.WriteStartElement(ElementName(StringTable2.Lookup(-2076322307), true));
        // Maximum and minimum are written only when set; the major and minor units are passed to
        // an optional-number writer.
        if (axis.Scaling.HasMaximum())
        {
            ChartXmlWriter2.WriteAxisBoundAttribute(StringTable2.Lookup(-2076906731), axis.Scaling.Maximum, (ElementWriter3)writer);
        }
        if (axis.Scaling.HasMinimum())
        {
            ChartXmlWriter2.WriteAxisBoundAttribute(StringTable2.Lookup(-2076906749), axis.Scaling.Minimum, (ElementWriter3)writer);
        }
        ChartXmlWriter2.WriteOptionalNumber(StringTable2.Lookup(-2076322012), axis.GetMajorUnitValue(), (ElementWriter3)writer);
        ChartXmlWriter2.WriteOptionalNumber(StringTable2.Lookup(-2076321964), axis.GetMinorUnitValue(), (ElementWriter3)writer);
        writer.WriteEndElement(ElementName(StringTable2.Lookup(-2076322307), true));
    }

    private static void WriteCategoryAxis(ZenbeMex.Drawing.Charts.ChartAxis axis, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        // Classic form: common properties come first, then the category-specific children in the
        // order written below.
        writer.WriteStartElement(ElementName(StringTable2.Lookup(-2076321839), false));
        WriteCommonAxisProperties(axis, context, false);
        writer.WriteElement(ElementName(StringTable2.Lookup(-2076768867), false), new object[] { StringTable2.Lookup(-2076800189), axis.CategoryType == ZenbeMex.Drawing.Charts.AxisCategoryType.Automatic });
        // A label alignment equal to the enum's zero value is not written.
        if ((int)axis.GetLabelAlignment() != 0)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076322728), false), new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatKff(axis.GetLabelAlignment()) });
        }
        writer.WriteElement(ElementName(StringTable2.Lookup(-2076321932), false), new object[] { StringTable2.Lookup(-2076800189), axis.TickLabels.Offset });
        // Label spacing and tick mark spacing are written only when they are not automatic.
        if (!axis.TickLabels.IsAutoSpacing)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076321885), false), new object[] { StringTable2.Lookup(-2076800189), axis.TickLabels.Spacing });
        }
        if (!axis.IsAutoTickMarkSpacing())
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076321911), false), new object[] { StringTable2.Lookup(-2076800189), axis.TickMarkSpacing });
        }
        writer.WriteElement(ElementName(StringTable2.Lookup(-2076322048), false), new object[] { StringTable2.Lookup(-2076800189), axis.GetNoMultiLevelLabels() });
        ChartPartWriter.WriteNamedEntries(ExtensionName(false), ((IListHolder)axis).TabStops(), (IDocumentContext2)context);
        writer.WriteEndElement(ElementName(StringTable2.Lookup(-2076321839), false));
    }

    private static void WriteDateAxis(ZenbeMex.Drawing.Charts.ChartAxis axis, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(ElementName(StringTable2.Lookup(-2076322372), false));
        WriteCommonAxisProperties(axis, context, false);
        // Unlike the category axis, the category-type flag is written through WriteBoolAttribute
        // here.
        ChartXmlWriter2.WriteBoolAttribute(ElementName(StringTable2.Lookup(-2076768867), false), axis.CategoryType == ZenbeMex.Drawing.Charts.AxisCategoryType.Automatic, (ElementWriter3)writer);
        writer.WriteElement(ElementName(StringTable2.Lookup(-2076321932), false), new object[] { StringTable2.Lookup(-2076800189), axis.TickLabels.Offset });
        writer.WriteElement(ElementName(StringTable2.Lookup(-2076321858), false), new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatAxisTimeUnit(axis.BaseTimeUnit) });
        // Major and minor unit values are written only when not automatic, but their time-unit
        // scales are always written.
        if (!axis.MajorUnitIsAuto)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076322012), false), new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatNumber(axis.MajorUnit) });
        }
        writer.WriteElement(ElementName(StringTable2.Lookup(-2076322620), false), new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatAxisTimeUnit(axis.MajorUnitScale) });
        if (!axis.MinorUnitIsAuto)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076321964), false), new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatNumber(axis.MinorUnit) });
        }
        writer.WriteElement(ElementName(StringTable2.Lookup(-2076322020), false), new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatAxisTimeUnit(axis.MinorUnitScale) });
        ChartPartWriter.WriteNamedEntries(ExtensionName(false), ((IListHolder)axis).TabStops(), (IDocumentContext2)context);
        writer.WriteEndElement(ElementName(StringTable2.Lookup(-2076322372), false));
    }

    private static void WriteSeriesAxis(ZenbeMex.Drawing.Charts.ChartAxis axis, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        // A series axis writes only the common properties, the non-automatic spacings and the
        // named entries.
        writer.WriteStartElement(ElementName(StringTable2.Lookup(-2076321843), false));
        WriteCommonAxisProperties(axis, context, false);
        if (!axis.TickLabels.IsAutoSpacing)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076321885), false), new object[] { StringTable2.Lookup(-2076800189), axis.TickLabels.Spacing });
        }
        if (!axis.IsAutoTickMarkSpacing())
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076321911), false), new object[] { StringTable2.Lookup(-2076800189), axis.TickMarkSpacing });
        }
        ChartPartWriter.WriteNamedEntries(ExtensionName(false), ((IListHolder)axis).TabStops(), (IDocumentContext2)context);
        writer.WriteEndElement(ElementName(StringTable2.Lookup(-2076321843), false));
    }

    private static void WriteValueAxis(ZenbeMex.Drawing.Charts.ChartAxis axis, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();
        writer.WriteStartElement(ElementName(StringTable2.Lookup(-2076321799), false));
        WriteCommonAxisProperties(axis, context, false);
        // The cross-between setting is always written; major and minor units only when not
        // automatic.
        writer.WriteElement(ElementName(StringTable2.Lookup(-2076321948), false), new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatGfu(axis.GetCrossBetween()) });
        if (!axis.MajorUnitIsAuto)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076322012), false), new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatNumber(axis.MajorUnit) });
        }
        if (!axis.MinorUnitIsAuto)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076321964), false), new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatNumber(axis.MinorUnit) });
        }
        // The display unit comes after the units in the classic form, while WriteAxisElement
        // writes it before the common properties.
        ChartXmlWriter2.WriteAxisDisplayUnit(axis.DisplayUnit, (IDocumentContext2)context, false);
        ChartPartWriter.WriteNamedEntries(ExtensionName(false), ((IListHolder)axis).TabStops(), (IDocumentContext2)context);
        writer.WriteEndElement(ElementName(StringTable2.Lookup(-2076321799), false));
    }

    private static void WriteCommonAxisProperties(ZenbeMex.Drawing.Charts.ChartAxis axis, ChartContext3 context, System.Boolean isChartEx)
    {
        XmlWriter writer = context.GetWriter();
        // The classic form writes id, scaling, hidden and position here. The extended form skips
        // them because WriteAxisElement writes its own id, hidden and scaling.
        if (!isChartEx)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076322385), isChartEx), new object[] { StringTable2.Lookup(-2076800189), axis.GetAxisId() });
            ChartXmlWriter2.WriteAxisScaling(axis.Scaling, (IDocumentContext2)context, isChartEx);
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076322742), isChartEx), new object[] { StringTable2.Lookup(-2076800189), axis.Hidden });
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076322704), isChartEx), new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatKa(axis.GetAxisPosition()) });
        }
        ChartXmlWriter2.WriteChartElementBlock(StringTable2.Lookup(-2076322708), axis.GetMajorGridlines(), (IDocumentContext2)context, isChartEx);
        ChartXmlWriter2.WriteChartElementBlock(StringTable2.Lookup(-2076322630), axis.GetMinorGridlines(), (IDocumentContext2)context, isChartEx);
        ChartXmlWriter2.WriteChartAxisFormat(axis.GetTitle(), (IDocumentContext2)context, ((IShapeProps)axis).HasOverlay(), isChartEx, true);
        ChartXmlWriter2.WriteChartLineFormat(axis.GetNumberFormat(), (ElementWriter3)writer, isChartEx);
        // The element names for the major and minor tick marks differ between the two forms.
        ChartXmlWriter2.WriteTickMarkAttribute(isChartEx ? StringTable2.Lookup(-2076322665) : StringTable2.Lookup(-2076322608), axis.MajorTickMark, axis.GetMajorTickMarkProperties(), (IDocumentContext2)context, isChartEx);
        ChartXmlWriter2.WriteTickMarkAttribute(isChartEx ? StringTable2.Lookup(-2076322643) : StringTable2.Lookup(-2076322584), axis.MinorTickMark, axis.GetMinorTickMarkProperties(), (IDocumentContext2)context, isChartEx);
        if (isChartEx)
        {
            // The extended form writes the tick label block only when the axis has tick labels or
            // holds tick label properties.
            if (axis.GetHasTickLabels() || axis.GetTickLabelProperties() != null && axis.GetTickLabelProperties().GetCount() > 0)
            {
                writer.WriteStartElement(ElementName(StringTable2.Lookup(-2076322324), isChartEx));
                ChartPartWriter.WriteNamedEntries(ExtensionName(isChartEx), axis.GetTickLabelProperties(), (IDocumentContext2)context);
                writer.WriteEndElement(ElementName(StringTable2.Lookup(-2076322324), isChartEx));
            }
        }
        else
        {
            // In the classic form the tick label position is written only when GetDirectValue
            // returns a value; null omits the element.
            object position = axis.GetPropertyBag().GetDirectValue(AxisPropertyKey.TickLabelPosition);
            if (position != null)
            {
                writer.WriteElement(ElementName(StringTable2.Lookup(-2076322797), isChartEx), new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatAxisTickLabelPosition((ZenbeMex.Drawing.Charts.AxisTickLabelPosition)position) });
            }
        }
        ChartXmlWriter2.WriteChartComponent(axis.GetShapeProperties(), (IDocumentContext2)context, isChartEx);
        ChartXmlWriter2.WriteChartAxisTitle((ChartAxis3)axis.GetPropertyBag().GetValue(AxisPropertyKey.TextFormat), (IDocumentContext2)context, isChartEx);
        // Cross axis id and crossing are classic-only. A custom crossing writes the numeric
        // CrossesAt and returns; otherwise the enum is written.
        if (!isChartEx)
        {
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076322756), isChartEx), new object[] { StringTable2.Lookup(-2076800189), axis.GetCrossAxisId() });
            if (axis.Crosses == ZenbeMex.Drawing.Charts.AxisCrosses.Custom)
            {
                writer.WriteElement(ElementName(StringTable2.Lookup(-2076321996), isChartEx), new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDecimal(axis.CrossesAt) });
                return;
            }
            writer.WriteElement(ElementName(StringTable2.Lookup(-2076322770), isChartEx), new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatAxisCrosses(axis.Crosses) });
        }
    }

    private static System.String ElementName(System.String name, System.Boolean isChartEx)
    {
        // Every element name goes through BuildElementName with the form flag, so one name serves
        // both forms.
        return ChartXmlWriter2.BuildElementName(name, isChartEx);
    }

    private static System.String ExtensionName(System.Boolean isChartEx)
    {
        // The form flag's text from GetBoolText is the name passed to WriteNamedEntries.
        return ChartXmlWriter2.GetBoolText(isChartEx);
    }
}
