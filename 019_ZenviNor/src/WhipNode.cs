/*
 * Each node owns child and overlay node lists, a list of styled items and a metadata container,
 * and holds references to style, geometry, transform, bounds and visibility. CollectDrawables
 * walks the tree depth first: overlays merge their metadata into the node, children are collected
 * before the node's own items, and each bounded drawable then receives the node's metadata and
 * bounds. The filtered overload descends until it reaches a node whose depth value is among the
 * collector's ids and collects that whole subtree. Clone copies the tree of nodes deeply but
 * shares items and referenced objects.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using System.Collections.Generic;

/// <summary>
/// Describes a node of the drawing tree.
/// </summary>
internal sealed class WhipNode
{
    private EntityContainer fMetadata;

    private TextRecord4 fStyle;

    private string fName;

    /// <summary>
    /// Starts at -1; the filtered CollectDrawables compares this value with the collector's ids.
    /// </summary>
    private int fDepth;

    private IndexedRecord7 fGeometry;

    private TextNode2 fTransform;

    private PercentMarked fBounds;

    private TokenNode fVisibility;

    /// <summary>
    /// The list is created in the constructor and never replaced, so callers add to it directly.
    /// </summary>
    private List<WhipNode> fChildren;

    private List<WhipNode> fOverlays;

    private List<StyledElement> fItems;

    /// <summary>
    /// Every node starts with depth -1, null transform, bounds, visibility, style and geometry, and
    /// its own empty lists and metadata container.
    /// </summary>
    internal WhipNode(string name)
    {
        SetName(name);
        SetDepth(-1);
        SetTransform(null);
        SetBounds(null);
        SetVisibility(null);
        SetChildren(new List<WhipNode>());
        SetOverlays(new List<WhipNode>());
        SetItems(new List<StyledElement>());
        SetMetadata(new EntityContainer());
    }

    /// <summary>
    /// Gets Metadata.
    /// </summary>
    /// <returns>The Metadata.</returns>
    internal EntityContainer GetMetadata() { return fMetadata; }

    private void SetMetadata(EntityContainer aMetadata) { fMetadata = aMetadata; }

    /// <summary>
    /// Gets Style.
    /// </summary>
    /// <returns>The Style.</returns>
    internal TextRecord4 GetStyle() { return fStyle; }

    /// <summary>
    /// Sets Style.
    /// </summary>
    /// <param name="aStyle">The Style.</param>
    internal void SetStyle(TextRecord4 aStyle) { fStyle = aStyle; }

    /// <summary>
    /// Gets Name.
    /// </summary>
    /// <returns>The Name.</returns>
    internal string GetName() { return fName; }

    private void SetName(string aName) { fName = aName; }

    /// <summary>
    /// True only when the name is non-empty and begins with the resource-table prefix.
    /// StartsWith(string) compares using the current culture.
    /// </summary>
    internal bool IsTaggedName()
    {
        if (string.IsNullOrEmpty(GetName()))
        {
            return false;
        }
        return GetName().StartsWith(ResourceStrings2.GetString(-923393458));
    }

    /// <summary>
    /// Gets Depth.
    /// </summary>
    /// <returns>The Depth.</returns>
    internal int GetDepth() { return fDepth; }

    /// <summary>
    /// Sets Depth.
    /// </summary>
    /// <param name="aDepth">The Depth.</param>
    internal void SetDepth(int aDepth) { fDepth = aDepth; }

    /// <summary>
    /// Gets Geometry.
    /// </summary>
    /// <returns>The Geometry.</returns>
    internal IndexedRecord7 GetGeometry() { return fGeometry; }

    /// <summary>
    /// Sets Geometry.
    /// </summary>
    /// <param name="aGeometry">The Geometry.</param>
    internal void SetGeometry(IndexedRecord7 aGeometry) { fGeometry = aGeometry; }

    /// <summary>
    /// Gets Transform.
    /// </summary>
    /// <returns>The Transform.</returns>
    internal TextNode2 GetTransform() { return fTransform; }

    /// <summary>
    /// Sets Transform.
    /// </summary>
    /// <param name="aTransform">The Transform.</param>
    internal void SetTransform(TextNode2 aTransform) { fTransform = aTransform; }

    /// <summary>
    /// Gets Bounds.
    /// </summary>
    /// <returns>The Bounds.</returns>
    internal PercentMarked GetBounds() { return fBounds; }

    /// <summary>
    /// Sets Bounds.
    /// </summary>
    /// <param name="aBounds">The Bounds.</param>
    internal void SetBounds(PercentMarked aBounds) { fBounds = aBounds; }

    /// <summary>
    /// Gets Visibility.
    /// </summary>
    /// <returns>The Visibility.</returns>
    internal TokenNode GetVisibility() { return fVisibility; }

    /// <summary>
    /// Sets Visibility.
    /// </summary>
    /// <param name="aVisibility">The Visibility.</param>
    internal void SetVisibility(TokenNode aVisibility) { fVisibility = aVisibility; }

    /// <summary>
    /// Gets Children.
    /// </summary>
    /// <returns>The Children.</returns>
    internal List<WhipNode> GetChildren() { return fChildren; }

    private void SetChildren(List<WhipNode> aChildren) { fChildren = aChildren; }

    /// <summary>
    /// Gets Overlays.
    /// </summary>
    /// <returns>The Overlays.</returns>
    internal List<WhipNode> GetOverlays() { return fOverlays; }

    private void SetOverlays(List<WhipNode> aOverlays) { fOverlays = aOverlays; }

    /// <summary>
    /// Gets Items.
    /// </summary>
    /// <returns>The Items.</returns>
    internal List<StyledElement> GetItems() { return fItems; }

    private void SetItems(List<StyledElement> aItems) { fItems = aItems; }

    internal WhipNode Clone()
    {
        // The constructor gives the clone fresh lists and metadata, so the copies below never
        // alias this node's collections.
        WhipNode clone = new WhipNode(GetName());
        // Transform, bounds and visibility are shared by reference.
        clone.SetTransform(GetTransform());
        clone.SetDepth(GetDepth());
        clone.SetBounds(GetBounds());
        clone.SetVisibility(GetVisibility());
        clone.GetMetadata().MergeFrom(GetMetadata());
        foreach (WhipNode overlay in GetOverlays())
        {
            // Overlays and children are cloned recursively, so the copy's tree is independent of
            // this one.
            clone.GetOverlays().Add(overlay.Clone());
        }
        foreach (WhipNode child in GetChildren())
        {
            clone.GetChildren().Add(child.Clone());
        }
        foreach (StyledElement item in GetItems())
        {
            // Items are added by reference, so both nodes then hold the same StyledElement
            // objects.
            clone.GetItems().Add(item);
        }
        return clone;
    }

    internal IEnumerable<DwfWhipDrawable> CollectDrawables(ObjectIdCollector collector)
    {
        // Without a collector every node is collected, the same as with the unfiltered overload.
        if (collector == null)
        {
            return CollectDrawables();
        }
        // A matching depth value selects this whole subtree: with ids {3}, the node whose depth is
        // 3 returns all drawables at and below it.
        if (collector.GetIds().Contains(GetDepth()))
        {
            return CollectDrawables();
        }
        // For a node that does not match, overlay metadata is still merged and only its children
        // are searched; its own items are not collected.
        if (GetMetadata() != null)
        {
            foreach (WhipNode overlay in GetOverlays())
            {
                GetMetadata().FillFrom(overlay.GetMetadata());
            }
        }
        List<DwfWhipDrawable> drawables = new List<DwfWhipDrawable>();
        foreach (WhipNode child in GetChildren())
        {
            // The same collector is passed down, so filtering continues at every level.
            drawables.AddRange(child.CollectDrawables(collector));
        }
        return drawables;
    }

    internal IEnumerable<DwfWhipDrawable> CollectDrawables()
    {
        // Overlay metadata fills this node's metadata before anything is applied to the drawables
        // below.
        foreach (WhipNode overlay in GetOverlays())
        {
            GetMetadata().FillFrom(overlay.GetMetadata());
        }
        List<DwfWhipDrawable> drawables = new List<DwfWhipDrawable>();
        foreach (WhipNode child in GetChildren())
        {
            // Child drawables come first in the result, followed by this node's items.
            drawables.AddRange(child.CollectDrawables());
        }
        foreach (StyledElement item in GetItems())
        {
            // Items whose CreateContext returns null are dropped.
            DwfWhipDrawable drawable = item.CreateContext();
            if (drawable != null)
            {
                drawables.Add(drawable);
            }
        }
        // This loop also covers drawables returned by children. A bounded drawable therefore
        // receives metadata and bounds from every ancestor on the way up, innermost first.
        foreach (DwfWhipDrawable drawable in drawables)
        {
            BoundedDrawable2 bounded = drawable as BoundedDrawable2;
            if (bounded != null)
            {
                if (GetMetadata() != null)
                {
                    // A settings container is created on first use so that FillFrom has a target.
                    if (bounded.GetContainer().GetSettings() == null)
                    {
                        bounded.GetContainer().SetSettings(new EntityContainer());
                    }
                    bounded.GetContainer().GetSettings().FillFrom(GetMetadata());
                }
                if (GetBounds() != null)
                {
                    // Each ancestor that has bounds calls AddItem again, once per level.
                    bounded.GetContainer().AddItem(GetBounds());
                }
            }
        }
        return drawables;
    }
}
