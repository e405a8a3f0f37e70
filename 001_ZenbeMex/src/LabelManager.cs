/*
 * Tracks the images of one page region as special items, builds up a set of IDs to hide, and hands
 * the items that are still visible to justification or callers. LoadSource fills the item list and
 * the spatial index. Refresh finds label groups, routes their connectors and hides every ID their
 * segment trees and connectors reference. The ApplyGroups overloads and ApplyToNode match groups,
 * cells and runs against candidate items, set colours, and hide the items they claim. Every
 * filtered query reads the shared hide set when it is enumerated, so results depend on which of
 * these calls ran first.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;

internal sealed class LabelManager : NodeVisitor, IItemCollection3
{
    public LabelManager(IRectCollector pageLayout, IRectNullable textLayout, IItemCollectionSink tableLayout, IFontSearch layoutComposite, IStringSet layoutDocument)
    {
        m_fixedJustification = new Arranger();
        m_pageLayout = pageLayout;
        m_textLayout = textLayout;
        m_tableLayout = tableLayout;
        m_layoutComposite = layoutComposite;
        m_layoutDocument = layoutDocument;
        m_regionSpecialItems = new List<ShapeItem>();
        m_specialItemsToHide = new HashSet<int>();
        m_specialRemovedItems = new List<ShapeItem>();
        m_notLineHeights = new Dictionary<ShapeItem, float>();
        m_paragraphLayouts = null;
    }

    /// <summary>
    /// The Where is deferred, so an ID added to the hide set after this call still removes its item
    /// when the result is enumerated later.
    /// </summary>
    private IEnumerable<ShapeItem> m_SpecialItems()
    {
        return m_regionSpecialItems.Where(m_FilterSpecial);
    }
    /// <summary>
    /// The current region is kept until the next LoadSource; only the collections and cached
    /// results are cleared.
    /// </summary>
    public void Reset()
    {
        m_regionSpecialItems.Clear();
        m_specialItemsToHide.Clear();
        m_layoutCell = null;
        m_paragraphLayouts = null;
        m_specialRemovedItems.Clear();
        m_notLineHeights.Clear();
    }
    /// <summary>
    /// Items are appended, not replaced, so call Reset before loading a new region or the old
    /// images stay in the list.
    /// </summary>
    public void LoadSource(PageLayout2 layout)
    {
        m_layoutRegion = layout;
        if (layout != null)
        {
            m_regionSpecialItems.AddRange(layout.GetImages());
            m_tableLayout.SetItems(layout.GetImages());
        }
    }
    public void ApplyGroups(IEnumerable<ShapeItem> items)
    {
        foreach (ShapeItem item in items)
            m_specialItemsToHide.Add(item.SpecialId());
    }
    public IEnumerable<FloatingImage> BuildPlacements()
    {
        // Returns null rather than an empty sequence when the document is compressed, so callers
        // must check for null.
        if (m_layoutDocument.Compressed())
            return null;

        IEnumerable<ShapeItem> specialItems = m_SpecialItems();
        // Uses the clip bounds and minimum IDs of m_layoutRegion, so LoadSource must have set a
        // non-null region first.
        List<ShapeItem> specials = _PrepareSpecial(specialItems.ToList(), m_layoutRegion);

        return m_fixedJustification.JustifyRegion(specials, m_layoutRegion.GetWidth(), m_layoutRegion.GetHeight());
    }
    public IReadOnlyCollection<LabelGroup> Refresh()
    {
        // Each call searches the fonts again and adds more IDs to the hide set; IDs hidden earlier
        // are never taken out.
        m_layoutCell = m_layoutComposite.FindFonts(m_layoutRegion);
        ConnectorRouter regionHelper = new ConnectorRouter(m_layoutRegion);
        foreach (LabelGroup item in m_layoutCell)
            regionHelper.RouteConnectors(item);

        // The flattened segments are cached so GetSegments can skip a second search.
        m_paragraphLayouts = m_layoutCell.SelectMany(group => group.Segments()).ToArray();
        HashSet<int> paragraphLayoutsToMemorize = new HashSet<int>();

        foreach (Segment3 item in m_paragraphLayouts)
        {
            _UseItems(paragraphLayoutsToMemorize, item);
        }

        foreach (int item in paragraphLayoutsToMemorize)
        {
            m_specialItemsToHide.Add(item);
        }
        foreach (int item in regionHelper.GetConnectedIds())
        {
            m_specialItemsToHide.Add(item);
        }
        return m_layoutCell;
    }
    /// <summary>
    /// Computes lazily: Refresh runs only when no segments have been cached since the last Reset.
    /// </summary>
    public Filter<Segment3> GetSegments()
    {
        if (m_paragraphLayouts == null)
            Refresh();
        return m_paragraphLayouts;
    }
    public IEnumerable<ShapeItem> GetUnobstructed()
    {
        if (m_layoutCell == null)
            Refresh();

        IEnumerable<ShapeItem> specialItems = m_SpecialItems();
        foreach (LabelGroup layout in m_layoutCell)
        {
            System.Drawing.RectangleF rectangle = layout.Boundaries();
            // Grows each group's bounds by 5 on every side. Bounds at (10,20) with size 30×40
            // become the box from (5,15) to (45,65).
            System.Drawing.RectangleF drawingRectangle = System.Drawing.RectangleF.FromLTRB(rectangle.Left - 5, rectangle.Top - 5, rectangle.Right + 5, rectangle.Bottom + 5);
            // Chains one more deferred filter per group; the rectangle is declared inside the loop
            // body, so each filter keeps its own box.
            specialItems = specialItems.Where(item => !item.SpecialDetails().IntersectsWith(drawingRectangle));
        }
        return specialItems;
    }
    public void ApplyGroups(IEnumerable<LabelGroup> fixedParagraphs)
    {
        // Without a page layout there is no way to find candidates, so no cells are coloured and
        // nothing is hidden.
        if (m_pageLayout == null)
            return;

        Candidate currentLayout;
        IItemCollectionSink filter = new RectangleFilter();
        foreach (LabelGroup row in fixedParagraphs)
        {
            IReadOnlyCollection<ShapeItem> layoutItems = m_tableLayout.Query(row.Boundaries());
            // Items the resolver claims for the group are dropped from the region list, so later
            // BuildPlacements and the FieldPart overload no longer see them.
            IReadOnlyCollection<ShapeItem> layoutsToMove = new Resolver().Resolve(row, layoutItems);
            foreach (ShapeItem item in layoutsToMove)
                m_regionSpecialItems.Remove(item);

            ShapeItem[] layoutsNotNew = layoutItems.Except(layoutsToMove).ToArray();
            IReadOnlyCollection<ShapeItem> targetLayouts;
            // Each cell is matched only against the group's remaining items, through a local index
            // that is rebuilt per group.
            filter.SetItems(layoutsNotNew);
            foreach (ConnectorSegment document in row.Cells())
            {
                targetLayouts = filter.Query(document.Boundaries());
                m_pageLayout.Initialize(targetLayouts);
                currentLayout = m_pageLayout.FindItem(document.Boundaries(), false);
                if (currentLayout != null)
                {
                    document.SetColor(currentLayout.Color());
                    _StopSpecialPoint(currentLayout, targetLayouts);
                }
            }
        }
    }
    public void ApplyGroups(IEnumerable<FieldPart> series)
    {
        // Re-indexes the current region list, so removals made by the LabelGroup overload
        // beforehand are respected here.
        m_tableLayout.SetItems(m_regionSpecialItems);

        foreach (FieldPart row in series)
        {
            RectangleF positionRectangle = RectangleExtensions.Union(row.PossibleRectangle(), row.LocationVariable());
            IReadOnlyCollection<ShapeItem> layouts = m_tableLayout.Query(positionRectangle);
            if (layouts.Count == 0)
                continue;
            m_pageLayout?.Initialize(layouts);
            m_textLayout?.Attach(layouts);
            // Gives the row an anchor colour from the best match at its possible rectangle; the
            // loop below clears it again if any indirectly placed shape matches differently.
            row.AssignLayoutItem(m_pageLayout?.FindItem(row.PossibleRectangle(), false)?.Color());
            foreach (Connector shape in row.ShapesIndirectlyPositioned())
            {
                Candidate currentLayout = m_pageLayout?.FindItem(shape.Layouts(), false);
                // A shape with no match yields null here, which also clears a non-null anchor.
                if (currentLayout?.Color() != row.AnchorLayoutItem())
                    row.AssignLayoutItem(null);
                Hit? description = m_textLayout?.FindMatch(shape.Rectangle(), null);
                // The flag stays set unless a hit has an equation or chart width and every width
                // it has is more than 3 wider than the row. For a row width of 100, an equation
                // width of 110 clears the flag, and 102 leaves it set.
                m_equationStates = !(description.HasValue &&
                    (description.Value.UtilizingEquations.HasValue || description.Value.UtilizingChart.HasValue) &&
                    (!description.Value.UtilizingEquations.HasValue || description.Value.UtilizingEquations.Value.Width > row.ChangingValue().Width + 3) &&
                    (!description.Value.UtilizingChart.HasValue || description.Value.UtilizingChart.Value.Width > row.ChangingValue().Width + 3));
                // Passes this visitor to each text and run so that ApplyToNode handles them with
                // the flag just computed.
                foreach (LayoutElement2 item in shape.TopTexts())
                    item.Accept(this);
                foreach (RunFormatting item in shape.RegionHeadEnds())
                    item.Accept(this);
            }
        }
        // Hides items mostly covered by runs. Runs totalling 160 on an item of area 200 give 0.8,
        // so that item is hidden. A zero area gives an infinite ratio for any positive sum. The
        // map is cleared only by Reset, so sums carry over between calls.
        foreach (KeyValuePair<ShapeItem, float> row in m_notLineHeights)
        {
            float area = GeometryHelpers.GetArea(row.Key.SpecialDetails());
            if (row.Value / area > 0.75f)
                m_specialItemsToHide.Add(row.Key.SpecialId());
        }
    }
    /// <summary>
    /// Adds the run's area to the total of the item it falls on and copies that item's colour as
    /// the highlight.
    /// </summary>
    public override void ApplyToNode(RunFormatting row)
    {
        Candidate affectedLayout;
        RectangleF rowRect = row.EffectiveBounds();
        affectedLayout = m_pageLayout?.FindItem(rowRect, false);
        if (affectedLayout != null)
        {
            float h = GeometryHelpers.GetArea(rowRect);
            // Sums run areas per item. Runs of area 30 and then 20 leave a total of 50.
            m_notLineHeights[affectedLayout.LayoutsSpecial()] = (!m_notLineHeights.ContainsKey(affectedLayout.LayoutsSpecial()) ? 0 : m_notLineHeights[affectedLayout.LayoutsSpecial()]) + h;
            row.SetHighlightColor(affectedLayout.Color());
        }
        // Runs only when the enclosing ApplyGroups loop left the flag set; the run's Y position
        // narrows the match.
        if (m_equationStates && m_textLayout != null)
        {
            System.Nullable<Hit> findWidth = m_textLayout.FindMatch(rowRect, row.Position().Y);

            if (findWidth.HasValue)
            {
                row.SetUnderlined(findWidth.Value.UtilizingEquations.HasValue);
                row.SetStruckOut(findWidth.Value.UtilizingChart.HasValue);
                if (findWidth.Value.SpecialRun != null)
                {
                    foreach (ShapeItem specialItem in findWidth.Value.SpecialRun)
                        m_specialItemsToHide.Add(specialItem.SpecialId());
                }
                if (findWidth.Value.SpecialItemsApplied != null)
                {
                    foreach (ShapeItem item in findWidth.Value.SpecialItemsApplied)
                        m_specialItemsToHide.Add(item.SpecialId());
                }
            }
        }
        // Hands the node to the base visitor after the local handling.
        base.ApplyToNode(row);
    }
    /// <summary>
    /// Except uses set semantics, so trulyRegion holds no duplicates. The original list is used
    /// unless every item left in trulyRegion is identified as special.
    /// </summary>
    static private List<ShapeItem> _PrepareSpecial(List<ShapeItem> specialItems, PageLayout2 layoutRegion)
    {
        List<ShapeItem> includes = specialItems.Where(t => t.IluminateExtra()).ToList();
        List<ShapeItem> inPageLayout = specialItems.Except(includes).ToList();
        List<ShapeItem> meetIncludes = includes.Where(inPageLayout.Contains).ToList();

        List<ShapeItem> trulyRegion = specialItems.Except(meetIncludes).ToList();
        List<ShapeItem> specialsNew = trulyRegion.All(t => t.IdentifySpecial()) ? trulyRegion : specialItems;

        RectangleF clipBounds = layoutRegion.GetClipBounds();
        int items = internalMovedItems(layoutRegion);

        // SkipWhile drops only a leading run of items. With minimum ID 40 and IDs [50,60,10],
        // where the first two lie outside the clip, 50 and 60 are skipped and 10 and everything
        // after it are kept. With no runs or shapes the minimum is int.MaxValue, so almost nothing
        // is skipped.
        return specialsNew.SkipWhile(t => t.IdentifySpecial() && t.SpecialId() >= items && !clipBounds.IntersectsWith(t.SpecialDetails())).ToList();
    }
    /// <summary>
    /// Returns the smallest special ID among text runs and shapes, or int.MaxValue when both
    /// collections are empty.
    /// </summary>
    static private int internalMovedItems(PageLayout2 e)
    {
        int textRunMin = e.GetTextRuns().Count > 0 ? e.GetTextRuns().Min(t => t.IdSpecial()) : int.MaxValue;
        int shapeMin = e.GetShapes().Count > 0 ? e.GetShapes().Min(t => t.IdSpecial()) : int.MaxValue;
        return Math.Min(textRunMin, shapeMin);
    }
    /// <summary>
    /// Always hides the matched item. With more than one item in the area, it also hides
    /// overlapping items that have a lower ID or share the matched item's baseline.
    /// </summary>
    private void _StopSpecialPoint(Candidate affectedLayout, IReadOnlyCollection<ShapeItem> layouts)
    {
        m_specialItemsToHide.Add(affectedLayout.LayoutsSpecial().SpecialId());
        if (layouts.Count == 1)
            return;
        foreach (ShapeItem item in layouts)
        {
            if (item.SpecialId() < affectedLayout.LayoutsSpecial().SpecialId() && GeometryHelpers.Overlaps(affectedLayout.LayoutsSpecial().SpecialDetails(), item.SpecialDetails(), false))
            {
                m_specialItemsToHide.Add(item.SpecialId());
            }

            if (item.Baseline() != affectedLayout.LayoutsSpecial().Baseline())
                continue;

            if (GeometryHelpers.Overlaps(affectedLayout.LayoutsSpecial().SpecialDetails(), item.SpecialDetails(), false))
            {
                m_specialItemsToHide.Add(item.SpecialId());
            }
        }
    }
    /// <summary>
    /// Walks the segment tree depth-first through the left and right children, collecting every
    /// node's ID; the recursion depth equals the tree depth.
    /// </summary>
    private void _UseItems(HashSet<int> target, Segment3 layout)
    {
        target.Add(layout.WhereObject());
        if (layout.ParaLSeg() != null)
            _UseItems(target, layout.ParaLSeg());
        if (layout.ParaRSeg() != null)
            _UseItems(target, layout.ParaRSeg());
    }
    private bool m_FilterSpecial(ShapeItem item)
    {
        return !m_specialItemsToHide.Contains(item.SpecialId());
    }

    private readonly List<ShapeItem> m_regionSpecialItems;
    private readonly Arranger m_fixedJustification;
    private readonly IRectCollector m_pageLayout;
    private readonly IRectNullable m_textLayout;
    private readonly IItemCollectionSink m_tableLayout;
    private readonly IFontSearch m_layoutComposite;
    private readonly IStringSet m_layoutDocument;
    /// <summary>
    /// IDs excluded from every filtered item query; filled by Refresh, the ApplyGroups overloads
    /// and ApplyToNode, and emptied only by Reset.
    /// </summary>
    private readonly HashSet<int> m_specialItemsToHide;
    private readonly List<ShapeItem> m_specialRemovedItems;
    /// <summary>
    /// Summed run area per item, read by the 75% coverage test.
    /// </summary>
    private readonly Dictionary<ShapeItem, float> m_notLineHeights;

    private IReadOnlyCollection<LabelGroup> m_layoutCell;
    private Segment3[] m_paragraphLayouts;

    private PageLayout2 m_layoutRegion;

    /// <summary>
    /// Set by the FieldPart overload before each shape's visit, and read by ApplyToNode.
    /// </summary>
    private bool m_equationStates = false;
}
