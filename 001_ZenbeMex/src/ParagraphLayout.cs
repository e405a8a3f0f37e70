/*
 * Computes a paragraph's layout geometry and properties: its rectangle, enclosing bounds, per-line
 * regions, tab-derived line spans, borders, outline entries and field flags. The paragraph runs
 * from the entity returned by apzm() to a last entity cached from bdct(), and the entities in
 * between are walked through bdbn(). Most results are computed on first request and cached in
 * fields, with null, a negative height, an empty rectangle or a zero region count marking "not yet
 * computed". Raw integer layout values pass through UnitConverter4 (doru, dorp) before they are
 * returned.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;

internal class ParagraphLayout : LayoutNode3
{
    private ParagraphContext lastEntity;
    private Border topBorder;
    private Border rightBorder;
    private Border bottomBorder;
    private Border leftBorder;
    private List<TaggedValue> outlineEntries;
    private List<LineSpan> lineSpans;
    /// <summary>
    /// Packs four two-bit states, with slots 0 to 3 used by the TOC, TOA, bibliography and index
    /// checks: 0 means unchecked, 1 found and 2 not found.
    /// </summary>
    private int fieldFlags;
    /// <summary>
    /// Starts at float.MinValue so that IsHeightUnset reports true; a computed negative height is
    /// recomputed on every call.
    /// </summary>
    private float height = -3.4028235E+38f;
    /// <summary>
    /// Empty marks "not computed"; a computed empty rectangle is recomputed on every call.
    /// </summary>
    private RectangleF enclosingBounds = RectangleF.Empty;
    /// <summary>
    /// GetRegions recomputes this list while csuk() returns 0.
    /// </summary>
    private RegionList regions = new RegionList();

    internal ParagraphLayout(LayoutEntity paragraph) : base(paragraph)
    {
    }

    /// <summary>
    /// int.MinValue is the "no row" sentinel and gives a plain ParagraphLayout; any other value
    /// builds an IndexedLayer with that row.
    /// </summary>
    internal static ParagraphLayout Create(LayoutEntity paragraph, int row)
    {
        if (row == int.MinValue)
        {
            return new ParagraphLayout(paragraph);
        }
        return new IndexedLayer(paragraph, row);
    }

    /// <summary>
    /// Brackets the walk with visitor.abcb and visitor.abcc, visiting one RowLayout2 for each
    /// following entity whose parent is this container; every row gets the first entity's location.
    /// The first entity outside the container, or null at the end of the chain, is stored in apyt.
    /// </summary>
    internal override void Accept(LayoutVisitor visitor)
    {
        visitor.abcb(this);
        Point pt = GetCurrentEntity().Location();
        LayoutEntity entity = GetCurrentEntity();
        for (; entity != null && (object)entity.GetParent() == GetContainer(); entity = entity.NextEntity())
        {
            new RowLayout2(entity, pt).Accept(visitor);
        }
        apyt = entity;
        visitor.abcc(this);
    }

    internal Shading GetShading()
    {
        return BorderConverter.epmc(GetParagraphFormat().GetTabStops());
    }

    /// <summary>
    /// For a non-BodyText outline level, texts[0] is skipped in the loop and added last with the
    /// paragraph's own level; the other entries take levels from dngi()[i - startIndex]. Example:
    /// with three texts and a heading level, the entries are texts[1] with dngi()[0], texts[2] with
    /// dngi()[1], then texts[0].
    /// </summary>
    internal IList<TaggedValue> GetOutlineEntries()
    {
        if (outlineEntries == null && HasOutline())
        {
            IList<string> texts = GetContainer().acsi().embl(GetContainer());
            int key = GetContainer().acsi().embm(GetContainer());
            // A null or empty text list returns null without caching, so the lookup runs again on
            // the next call.
            if (texts == null || texts.Count == 0)
            {
                return null;
            }
            outlineEntries = new List<TaggedValue>();
            bool isBodyText = GetParagraphFormat().GetOutlineLevel() == OutlineLevel.BodyText;
            int startIndex = ((!isBodyText) ? 1 : 0);
            for (int i = startIndex; i < texts.Count; i++)
            {
                OutlineLevel level = GetContainer().dngi()[i - startIndex];
                outlineEntries.Add(new TaggedValue((int)level, texts[i], key));
            }
            if (!isBodyText && texts.Count > 0)
            {
                outlineEntries.Add(new TaggedValue((int)GetParagraphFormat().GetOutlineLevel(), texts[0], key));
            }
        }
        return outlineEntries;
    }

    /// <summary>
    /// Returns false at once when the container's dngr() is true; otherwise returns true if durg()
    /// holds for the current entity's top, right or bottom border or for the last entity's left
    /// border.
    /// </summary>
    internal bool HasAnyBorder()
    {
        if (GetCurrentEntity().bdbl().dngr())
        {
            return false;
        }
        if (GetCurrentEntity().bdbu().evxh().durg())
        {
            return true;
        }
        if (GetCurrentEntity().bdbu().evxi().durg())
        {
            return true;
        }
        if (GetCurrentEntity().bdbu().evxj().durg())
        {
            return true;
        }
        if (GetLastEntity().bdbu().evxk().durg())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A last entity that is a first child gives false; any other last entity defers to evxe(true).
    /// </summary>
    internal bool IsBoundaryLine()
    {
        if (!GetLastEntity().IsFirstChild())
        {
            return GetLastEntity().bdbu().evxe(true);
        }
        return false;
    }

    /// <summary>
    /// Pairs the frame properties' parallel arrays by index up to btyo(), converting each position
    /// with doru, so the alignment and leader arrays must hold at least that many entries.
    /// </summary>
    private TabStopCollection BuildTabStops()
    {
        TabStopCollection tabStopCollection = new TabStopCollection();
        ParagraphFormat2 format = GetParagraphFormat();
        if (0 < format.GetFrameProperties().btyo())
        {
            int[] positions = format.GetFrameProperties().btyp();
            float[] points = new float[positions.Length];
            for (int i = 0; i < positions.Length; i++)
            {
                points[i] = UnitConverter4.doru(positions[i]);
            }
            TabLeader[] leaders = format.GetFrameProperties().btyn();
            TabAlignment[] alignments = format.GetFrameProperties().btym();
            for (int j = 0; j < format.GetFrameProperties().btyo(); j++)
            {
                tabStopCollection.Add(points[j], alignments[j], leaders[j]);
            }
        }
        return tabStopCollection;
    }

    /// <summary>
    /// Scans for the field only while slot 0 reads 0, then stores 1 or 2, so later calls just read
    /// the flag; the three methods below follow the same pattern with slots 1 to 3.
    /// </summary>
    internal bool HasTocField()
    {
        if (GetFieldFlag(0) == 0)
        {
            SetFieldFlag(0, ContainsField(ZenbeMex.Fields.FieldType.FieldTOC) ? 1 : 2);
        }
        return GetFieldFlag(0) == 1;
    }

    internal bool HasTableOfAuthorities()
    {
        if (GetFieldFlag(1) == 0)
        {
            SetFieldFlag(1, ContainsField(ZenbeMex.Fields.FieldType.FieldTOA) ? 1 : 2);
        }
        return GetFieldFlag(1) == 1;
    }

    internal bool HasBibliographyField()
    {
        if (GetFieldFlag(2) == 0)
        {
            SetFieldFlag(2, ContainsField(ZenbeMex.Fields.FieldType.FieldBibliography) ? 1 : 2);
        }
        return GetFieldFlag(2) == 1;
    }

    internal bool HasIndexField()
    {
        if (GetFieldFlag(3) == 0)
        {
            SetFieldFlag(3, ContainsField(ZenbeMex.Fields.FieldType.FieldIndex) ? 1 : 2);
        }
        return GetFieldFlag(3) == 1;
    }

    /// <summary>
    /// A null node from bdaz(true, false) counts as "no field"; otherwise any non-null faqm result
    /// for the requested type counts as found.
    /// </summary>
    private bool ContainsField(ZenbeMex.Fields.FieldType type)
    {
        LayoutNode11 paragraph = GetCurrentEntity().bdaz(true, false);
        return paragraph?.faqm(false, new ZenbeMex.Fields.FieldType[] { type }) != null;
    }

    /// <summary>
    /// The top, right and bottom borders come from the current entity and the left border from the
    /// last entity, and each is converted once and cached.
    /// </summary>
    internal Border GetTopBorder()
    {
        if (topBorder == null)
        {
            topBorder = BorderConverter.epmc(GetCurrentEntity().bdbu().evxh());
        }
        return topBorder;
    }

    internal Border GetRightBorder()
    {
        if (rightBorder == null)
        {
            rightBorder = BorderConverter.epmc(GetCurrentEntity().bdbu().evxi());
        }
        return rightBorder;
    }

    internal Border GetBottomBorder()
    {
        if (bottomBorder == null)
        {
            bottomBorder = BorderConverter.epmc(GetCurrentEntity().bdbu().evxj());
        }
        return bottomBorder;
    }

    internal Border GetLeftBorder()
    {
        if (leftBorder == null)
        {
            leftBorder = BorderConverter.epmc(GetLastEntity().bdbu().evxk());
        }
        return leftBorder;
    }

    internal RectangleF GetRectangle()
    {
        return new RectangleF(GetLeft(), GetTop(), GetWidth(), GetHeight());
    }

    /// <summary>
    /// Height runs from the current entity's Y to the last entity's Y plus its crwm(). Example: a
    /// first Y of 100, a last Y of 400 and a crwm of 60 give doru(360).
    /// </summary>
    private float GetHeight()
    {
        if (IsHeightUnset())
        {
            height = UnitConverter4.doru(GetLastEntity().Y() + GetLastEntity().bdbt().crwm() - GetCurrentEntity().Y());
        }
        return height;
    }

    private bool IsHeightUnset()
    {
        return height < 0f;
    }

    /// <summary>
    /// Uses the entity's X when bdcf() is true, otherwise the container's dngk() plus the parent's
    /// left margin; the left border's fcqf() is then subtracted in converted units.
    /// </summary>
    private float GetLeft()
    {
        int left = GetCurrentEntity().X();
        if (!GetCurrentEntity().bdcf())
        {
            left = GetCurrentEntity().bdbl().dngk() + GetCurrentEntity().Parent().LeftMargin;
        }
        return UnitConverter4.doru(left) - GetLeftBorder().fcqf();
    }

    private float GetTop()
    {
        return UnitConverter4.doru(GetCurrentEntity().Y() + GetCurrentEntity().bdbt().crvw);
    }

    /// <summary>
    /// The right edge is the larger of the entity's and dnga()'s right edges. Subtracting GetLeft
    /// adds back its left border offset, and the right border's fcqf() is added on top.
    /// </summary>
    private float GetWidth()
    {
        return (float)(UnitConverter4.doru(System.Math.Max(GetCurrentEntity().Right(), GetContainer().dnga().Right())) - GetLeft()) + GetRightBorder().fcqf();
    }

    internal RegionList GetRegions()
    {
        if (regions.csuk() == 0)
        {
            regions = ComputeRegions();
        }
        return regions;
    }

    internal RectangleF GetEnclosingBounds()
    {
        if (enclosingBounds.IsEmpty)
        {
            enclosingBounds = ComputeEnclosingBounds();
        }
        return enclosingBounds;
    }

    internal List<LineSpan> GetLineSpans()
    {
        if (lineSpans == null)
        {
            lineSpans = ComputeLineSpans();
        }
        return lineSpans;
    }

    internal bool IsInlineLayout()
    {
        return GetCurrentEntity().StartsNewStory();
    }

    /// <summary>
    /// Cached on first use, so later changes to the chain are not picked up.
    /// </summary>
    private ParagraphContext GetLastEntity()
    {
        if (lastEntity == null)
        {
            lastEntity = GetCurrentEntity().bdct();
        }
        return lastEntity;
    }

    internal OutlineLevel GetOutlineLevel()
    {
        return GetParagraphFormat().GetOutlineLevel();
    }

    internal int GetListLevel()
    {
        return GetParagraphFormat().GetListFormat().ctdw();
    }

    internal bool HasNumbering()
    {
        return GetParagraphFormat().bhze();
    }

    internal NumberStyle GetNumberStyle()
    {
        return GetParagraphFormat().GetListFormat().ctdx();
    }

    internal virtual int GetSequenceIndex()
    {
        return GetContainer().dngx();
    }

    internal bool IsRightToLeft()
    {
        return GetParagraphFormat().bhzs();
    }

    /// <summary>
    /// Applies only when bdcd() is false and the entity starts a new story or bdcl() is true. A
    /// non-BodyText level always qualifies, while body text qualifies only when dngi() has entries.
    /// </summary>
    private bool HasOutline()
    {
        if (!GetCurrentEntity().bdcd() && (GetCurrentEntity().StartsNewStory() || GetCurrentEntity().bdcl()))
        {
            if (GetOutlineLevel() != OutlineLevel.BodyText)
            {
                return true;
            }
            return GetContainer().dngi().Count > 0;
        }
        return false;
    }

    private ParagraphFormat2 GetParagraphFormat()
    {
        return GetContainer().dnge();
    }

    internal ParagraphContext GetCurrentEntity()
    {
        return (ParagraphContext)apzm();
    }

    internal ContainerNode4 GetContainer()
    {
        return GetCurrentEntity().bdbl();
    }

    /// <summary>
    /// Left is the minimum and right the maximum of the first and last rectangles, top comes from
    /// the first and bottom from the height-adjusted last; both vertical edges are shifted by the
    /// current entity's brpr().
    /// </summary>
    private RectangleF ComputeEnclosingBounds()
    {
        Rectangle first = GetCurrentEntity().bdbu().evxf();
        first = OffsetRectangle(GetCurrentEntity().X(), GetCurrentEntity().Y(), first);
        Rectangle last = GetLastEntity().bdbu().evxf();
        last = OffsetRectangle(GetLastEntity().X(), GetLastEntity().Y(), last);
        last = new Rectangle(last.X, last.Y, last.Width, AdjustHeight(last.Y, last.Height, GetLastEntity()));
        int left = System.Math.Min(first.Left, last.Left);
        int top = first.Top;
        int right = System.Math.Max(first.Right, last.Right);
        int bottom = last.Bottom;
        top += GetCurrentEntity().brpr();
        bottom += GetCurrentEntity().brpr();
        return UnitConverter4.dorp(Rectangle.FromLTRB(left, top, right, bottom));
    }

    /// <summary>
    /// Adds one rectangle per entity from the current one through the last, each offset to its
    /// position, height-adjusted and shifted by its own brpr(). The loop also ends if bdbn()
    /// returns null first.
    /// </summary>
    private RegionList ComputeRegions()
    {
        RegionList result = new RegionList();
        for (ParagraphContext entity = GetCurrentEntity(); entity != null; entity = entity.bdbn())
        {
            Rectangle rect = entity.bdbu().evxe();
            rect = OffsetRectangle(entity.X(), entity.Y(), rect);
            rect = new Rectangle(rect.X, rect.Y, rect.Width, AdjustHeight(rect.Y, rect.Height, entity));
            int left = rect.Left;
            int top = rect.Top + entity.brpr();
            int right = rect.Right;
            int bottom = rect.Bottom + entity.brpr();
            result.csuf(UnitConverter4.dorp(Rectangle.FromLTRB(left, top, right, bottom)));
            if (entity == GetLastEntity())
            {
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Yields one span per tab stop per entity, so 3 stops over 2 entities give 6 spans; with no
    /// tab stops the result is an empty list. A left-margin indent is added when bdby() is true.
    /// </summary>
    private List<LineSpan> ComputeLineSpans()
    {
        List<LineSpan> list = new List<LineSpan>();
        float[] positions = BuildTabStops().fiyf();
        if (positions.Length == 0)
        {
            return list;
        }
        float indent = 0f;
        if (GetCurrentEntity().bdby())
        {
            indent = UnitConverter4.doru(GetCurrentEntity().Parent().LeftMargin);
        }
        for (ParagraphContext entity = GetCurrentEntity(); entity != null; entity = entity.bdbn())
        {
            // Such entities are skipped when the outer container's dnfy().bdce() holds, and the
            // last-entity check still runs before continue so the loop ends there.
            if (entity.EndsStory() && NodeTypes.adzp(entity.bdcb().fkvs))
            {
                ContainerNode4 container = GetContainer().azwp() as ContainerNode4;
                if (container != null && container.dnfy().bdce())
                {
                    if (entity == GetLastEntity())
                    {
                        break;
                    }
                    continue;
                }
            }
            Interval cells = entity.bdbu().evxg();
            cells = OffsetInterval(entity.Y(), cells);
            int id;
            // The interval is height-adjusted only when both the shading's firm() and the left
            // border's durg() are false.
            if (!GetShading().firm() && !entity.bdbu().evxk().durg())
            {
                id = AdjustHeight(cells.dihc(), cells.dihl(), entity);
                cells = new Interval(cells.dihc(), cells.dihc() + id);
            }
            float top = UnitConverter4.doru(cells.dihc() + entity.brpr());
            float length = UnitConverter4.doru(cells.dihl());
            for (int i = 0; i < positions.Length; i++)
            {
                float position = positions[i];
                // Right-to-left paragraphs mirror the stop against the entity width: a converted
                // width of 500 and a stop at 72 place the span at 428 plus the indent.
                if (entity.bdbl().dnge().bhzs())
                {
                    position = UnitConverter4.doru(entity.Width()) - position;
                }
                list.Add(new LineSpan(position + indent, top, length));
            }
            if (entity == GetLastEntity())
            {
                break;
            }
        }
        return list;
    }

    private static Rectangle OffsetRectangle(int xOffset, int yOffset, Rectangle rect)
    {
        return new Rectangle(rect.X + xOffset, rect.Y + yOffset, rect.Width, rect.Height);
    }

    /// <summary>
    /// Both ends are shifted by the same amount; ComputeLineSpans passes a Y value here.
    /// </summary>
    private static Interval OffsetInterval(int xOffset, Interval cells)
    {
        return new Interval(cells.dihc() + xOffset, cells.dihd() + xOffset);
    }

    /// <summary>
    /// Returns the given height unchanged unless the cell is a first child inside a TextBox whose
    /// byde() is null or bydd() is true and HasFrameParagraph is false. In that case, if top +
    /// height + crwa fits within the byil() limit, the height stretches to limit - top. Example:
    /// top 100, height 50, crwa 10 and limit 400 give 300.
    /// </summary>
    private int AdjustHeight(int top, int bottom, ParagraphContext currentCell)
    {
        int result = bottom;
        if (currentCell.IsFirstChild() && currentCell.Parent().GetNodeType() == DocumentPartKinds.TextBox && (currentCell.Parent().byde() == null || currentCell.Parent().byde().bydd()) && !HasFrameParagraph(currentCell))
        {
            int limit = ((NodeLink)(object)GetLastEntity().Parent()).byil();
            if (top + bottom + GetLastEntity().bdbt().crwa <= limit)
            {
                result = limit - top;
            }
        }
        return result;
    }

    /// <summary>
    /// Scans from the container's dngc() position and stops at the first node whose farn() differs
    /// from the cell's. The first node of the matching type decides the result through faro(), and
    /// false is returned if none is found.
    /// </summary>
    private static bool HasFrameParagraph(ParagraphContext cell)
    {
        bool result = false;
        NodeCursor2 cursor = cell.GetLayoutSource().cxiv().bqan();
        cursor.bpzy(cell.bdbl().dngc());
        while (cursor.bqad())
        {
            LayoutNode11 node = (LayoutNode11)cursor.bpzz();
            if (cell.bdbp().farn() != node.farn())
            {
                break;
            }
            if (NodeTypes.adzp(node.fkvs))
            {
                result = node.faro();
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Slot i occupies bits 2i and 2i+1, so slot 2 reads (fieldFlags &gt;&gt; 4) &amp; 3.
    /// </summary>
    private int GetFieldFlag(int borderIndex)
    {
        return (fieldFlags >> 2 * borderIndex) & 3;
    }

    /// <summary>
    /// Clears the slot's two bits, then ORs in the value masked to two bits, so values above 3 are
    /// truncated. Example: slot 1 with value 2 sets bits 2 to 3 to binary 10.
    /// </summary>
    private void SetFieldFlag(int borderIndex, int value)
    {
        fieldFlags = (fieldFlags & ~(3 << 2 * borderIndex)) | ((value & 3) << 2 * borderIndex);
    }

    /// <summary>
    /// Returns 0 when GetCustomNode returns null.
    /// </summary>
    public int GetCustomNodeId()
    {
        if (GetCustomNode() == null)
        {
            return 0;
        }
        return GetCustomNode().CustomNodeId;
    }

    /// <summary>
    /// Only a ParagraphFormatter from dngd() yields a node; any other value, including null, gives
    /// null.
    /// </summary>
    public Node GetCustomNode()
    {
        if (!(GetContainer().dngd() is ParagraphFormatter formatter))
        {
            return null;
        }
        return formatter.GetParagraph();
    }
}
