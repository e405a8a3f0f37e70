/*
 * Renders one chart page into a graphics content stream and writes the dictionary that describes
 * the page. Along the way it collects the annotations, anchors and structure entries that drawn
 * items produce. The constructor wires a resource registry, a graphics writer and a renderer that
 * receives this canvas as its item sink, then flips the y axis for a page of the given height.
 * Link, metadata and block items passed to AddItem become elements whose indexes go into ids and
 * whose entries go into structureMap, and consecutive link pieces that share a positive index
 * merge into one annotation. Tagging calls come in begin and end pairs, and WriteGraphicsXml
 * writes everything collected.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;

/// <summary>
/// Draws a chart page and records its links, metadata and tagged content.
/// </summary>
internal sealed class ChartCanvas : ElementBase3, IItemSink
{
    private readonly float width;
    private readonly float height;
    private readonly StructureMap structureMap;
    private readonly GraphicsWriter graphics;
    private readonly ResourceRegistry2 resources;
    private readonly CanvasRenderer renderer;
    /// <summary>
    /// Holds the most recent link piece with a positive index, set and cleared together with
    /// lastLink. Because of that, lastLink is non-null whenever lastShape is, which MergeLink
    /// relies on.
    /// </summary>
    private LabeledShape lastShape;
    private LinkAnnotation lastLink;
    /// <summary>
    /// Holds the index of every element tracked on this page; WriteGraphicsXml writes them as a
    /// list only when there is at least one.
    /// </summary>
    private readonly StringListBuffer ids = new StringListBuffer();

    public ChartCanvas(ExportContext6 context, float width, float height)
        : base(context)
    {
        this.width = width;
        this.height = height;
        resources = new ResourceRegistry2(GetContext());
        graphics = new GraphicsWriter(GetContext(), resources);
        renderer = new CanvasRenderer(GetContext(), graphics, this);
        // Maps (x, y) to (x, height − y), so on a page of height 600 a point at y 10 lands at 590.
        graphics.GetTransformStack().Concat(new AffineMatrix(1f, 0f, 0f, -1f, 0f, this.height));
        structureMap = GetContext().GetWarnings().CreateStructureMap(Index());
    }

    public void Refresh()
    {
        renderer.Flush();
        AffineMatrix matrix = new AffineMatrix(1f, 0f, 0f, -1f, 0f, height);
        // The flip y → height − y is its own inverse, so the concatenated matrix is the same
        // mapping; composed with the constructor's flip it gives the identity.
        graphics.GetTransformStack().Concat(matrix.Invert());
    }

    internal bool TryRenderImage(CompositeNode6 node)
    {
        // Only nodes flagged as cached images whose tag is a string get a key; a tag of another
        // type becomes null through the as cast, and the node is then drawn normally.
        string imageKey = node.GetFlags() == NodeFlags.CachedImage && node.GetTag() != null
            ? node.GetTag() as string
            : null;

        // The method returns false when the node was emitted as a reference to a cached graphic,
        // and true when the caller still has to draw it. With caching off the result is always
        // true.
        if (GetContext().GetExportOptions().CacheImages() && imageKey != null)
        {
            // Flushing first keeps anything already queued ahead of the reference in drawing
            // order.
            renderer.Flush();
            AffineMatrix matrix = graphics.GetTransformStack().GetCurrent().GetMatrix();
            // The lookup uses both the key and the current matrix, so the same key under a
            // different transform misses and a new graphic is added.
            CachedGraphic graphic = GetContext().GetSourceStyles().FindGraphic(imageKey, matrix);
            if (graphic == null)
            {
                // On a miss the node's bounds are measured, which requires the node to also be a
                // LayoutNode2, and the node is drawn once into the new graphic.
                RectangleF bounds = new BoundsCalculator().Calculate((LayoutNode2)node);
                graphic = GetContext().GetSourceStyles().AddGraphic(imageKey, bounds, graphics.GetTransformStack().GetCurrent());
                DrawImage(node, graphic);
            }

            // A hit and a freshly filled graphic both end here: one named operator references the
            // graphic in the content stream, and the graphic is registered as a page resource.
            graphics.GetContentWriter().WriteNamedOperator(StringTable.Get(1247091864), graphic.GetName());
            resources.RegisterBinaryItem(graphic);
            return false;
        }

        return true;
    }

    private void DrawImage(CompositeNode6 node, CachedGraphic graphic)
    {
        // Push and Pop bracket the separate renderer, so the canvas's transform stack is back in
        // its prior state afterwards.
        graphics.GetTransformStack().Push();
        CanvasRenderer imageRenderer = new CanvasRenderer(GetContext(), graphic);
        node.Visit(imageRenderer);
        imageRenderer.Flush();
        graphics.GetTransformStack().Pop();
    }

    internal void TrackItem(ChartElementBase element, ShapeFrameBase frame)
    {
        // Records an element drawn elsewhere in both the page id list and the structure map;
        // TrackLink below records only the id.
        ids.Add(element.Index());
        structureMap.Add(element, frame);
    }

    internal void TrackLink(PageNumbering numbering)
    {
        ids.Add(numbering.Index());
    }

    protected override void OnSetContext(RenderContext3 context)
    {
        graphics.SetContext(context);
    }

    protected override void WriteGraphicsXml(ElementWriter2 writer)
    {
        // Writes the type, source lists, graphics writer, page box and resources. The optional
        // entries then follow in a fixed order.
        writer.BeginDictionary();
        writer.WriteEntry(StringTable.Get(1247094334), StringTable.Get(1247212054));
        writer.WriteEntry(StringTable.Get(1247212196), (ElementBase3)GetContext().GetSourceLists());
        writer.WriteEntry(StringTable.Get(1247087481), (ElementBase3)graphics);
        // The box spans from the origin to width by height, for example 0, 0, 600, 800 for a 600
        // by 800 page.
        writer.WriteEntry(StringTable.Get(1247087901), new RectangleF(0f, 0f, width, height));
        writer.WriteKey(StringTable.Get(1247092365));
        resources.WriteAll(writer);

        if (GetContext().GetTheme().IsTagged())
        {
            // The nested dictionary's type value is the same table entry as the key it is stored
            // under.
            writer.WriteKey(StringTable.Get(1247092477));
            writer.BeginDictionary();
            writer.WriteEntry(StringTable.Get(1247094334), StringTable.Get(1247092477));
            writer.WriteEntry(StringTable.Get(1247094308), StringTable.Get(1247092454));
            writer.WriteEntry(StringTable.Get(1247092456), StringTable.Get(1247090717));
            writer.EndDictionary();
        }

        // If no elements are tracked, the page writes no id key at all.
        if (ids.GetCount() > 0)
        {
            writer.WriteKey(StringTable.Get(1247212034));
            ids.WriteTo(writer);
        }

        // Compact mode, the same condition IsTaggable checks, adds the structure map's key and one
        // more fixed entry.
        if (GetContext().IsCompactMode())
        {
            writer.WriteEntry(StringTable.Get(1247212028), structureMap.GetKey());
            writer.WriteEntry(StringTable.Get(1247212007), StringTable.Get(1247094308));
        }

        writer.EndDictionary();
    }

    public void AddItem(ParentElement item)
    {
        LayoutElement2 element = null;
        PageLayoutItem layoutItem;
        LabeledShape shape;
        // Bounds are mapped through the current transform once, before the branch is chosen; item
        // kinds other than the three handled leave element null, and then nothing is tracked.
        RectangleF bounds = graphics.GetTransformStack().Transform(item.GetBounds());
        ItemKind kind = item.GetKind();

        switch (kind)
        {
            case ItemKind.Link:
                shape = item as LabeledShape;
                // A piece that extends the previous link is merged into that annotation and
                // creates no element of its own.
                if (!MergeLink(shape))
                {
                    LinkAnnotation link = new LinkAnnotation(GetContext(), bounds, shape.GetPath(), shape.GetIsExternal(), shape.GetLabel());
                    element = link;
                    // Only a positive index makes a piece eligible for merging, while index 0
                    // clears the state. For example, three pieces with index 5 give one annotation
                    // whose point buffer holds three quads.
                    if (shape.GetIndex() > 0)
                    {
                        lastShape = shape;
                        lastLink = link;
                    }
                    else
                    {
                        lastShape = null;
                        lastLink = null;
                    }
                }
                break;
            case ItemKind.Metadata:
                // If the theme lacks metadata support, the item is dropped with a warning.
                if (GetContext().GetTheme().HasMetadata())
                {
                    layoutItem = item as PageLayoutItem;
                    // Fragment bounds become a top-first point buffer, unlike the link quads, and
                    // the tertiary text is then registered against the new element's index.
                    element = new MetadataSection(GetContext(), bounds,
                        CreatePointBuffer(layoutItem.GetFragmentBounds(), true),
                        layoutItem.GetPrimaryText(), layoutItem.GetSecondaryText(), layoutItem.GetQuaternaryText(),
                        layoutItem.GetFormat(), layoutItem.GetTimestamp());
                    GetContext().GetSourceTables().Register(layoutItem.GetTertiaryText(), element.Index());
                }
                else
                {
                    GetContext().ReportIssue(LogLevel.Warning, StringTable.Get(1247211987));
                }
                break;
            case ItemKind.Block:
                {
                    BlockInfo block = item as BlockInfo;
                    element = new BlockElement(GetContext(), bounds, block);
                    break;
                }
        }

        // Each new element is recorded in the page id list, in the source tables, and in the
        // structure map together with the item it came from.
        if (element != null)
        {
            ids.Add(element.Index());
            GetContext().GetSourceTables().Register(element);
            structureMap.Add(element, item);
        }
    }

    private bool MergeLink(LabeledShape shape)
    {
        // Merging is only possible when a previous piece exists with the same index.
        if (lastShape == null || shape.GetIndex() != lastShape.GetIndex())
        {
            return false;
        }

        if (lastLink.GetPoints() == null)
        {
            // The first merge creates a buffer sized for 16 floats (two quads of four x,y points
            // each) and seeds it with the previous piece's quad before the new one is appended.
            lastLink.SetPoints(new PathPointBuffer(16));
            AddQuad(lastLink.GetPoints(), lastShape.GetBounds(), false);
        }

        AddQuad(lastLink.GetPoints(), shape.GetBounds(), false);
        // Once the new quad is in, the annotation bounds are recomputed from every point.
        UpdateBounds(lastLink);
        return true;
    }

    private PathPointBuffer CreatePointBuffer(IList<RectangleF> rectangles, bool topFirst)
    {
        if (rectangles == null)
        {
            return null;
        }

        // The buffer reserves 8 floats per rectangle, so 3 rectangles give a capacity of 24.
        PathPointBuffer buffer = new PathPointBuffer(rectangles.Count * 8);
        foreach (RectangleF rectangle in rectangles)
        {
            AddQuad(buffer, rectangle, topFirst);
        }

        return buffer;
    }

    private void AddQuad(PathPointBuffer buffer, RectangleF rectangle, bool topFirst)
    {
        PointF[] points = new PointF[4];
        // Top-first order is left-top, right-top, left-bottom, right-bottom, while the other order
        // goes round the rectangle from left-bottom to left-top. Either way four points become
        // eight floats.
        if (topFirst)
        {
            points[0] = new PointF(rectangle.Left, rectangle.Top);
            points[1] = new PointF(rectangle.Right, rectangle.Top);
            points[2] = new PointF(rectangle.Left, rectangle.Bottom);
            points[3] = new PointF(rectangle.Right, rectangle.Bottom);
        }
        else
        {
            points[0] = new PointF(rectangle.Left, rectangle.Bottom);
            points[1] = new PointF(rectangle.Right, rectangle.Bottom);
            points[2] = new PointF(rectangle.Right, rectangle.Top);
            points[3] = new PointF(rectangle.Left, rectangle.Top);
        }

        graphics.GetTransformStack().GetCurrent().GetMatrix().TransformPoints(points);

        foreach (PointF point in points)
        {
            buffer.Add(point.X);
            buffer.Add(point.Y);
        }
    }

    private void UpdateBounds(LinkAnnotation link)
    {
        if (link.GetPoints() == null)
        {
            return;
        }

        int i;
        // The bounds become the box around all x,y pairs padded by 0.1 per side; x 10–50 and y
        // 20–30 give (9.9, 19.9, 50.1, 30.1).
        float minX = float.MaxValue;
        float maxX = float.MinValue;
        float minY = float.MaxValue;
        float maxY = float.MinValue;

        // Stopping at Count − 1 keeps i + 1 in range.
        for (i = 0; i < link.GetPoints().GetCount() - 1; i += 2)
        {
            float x = link.GetPoints()[i];
            float y = link.GetPoints()[i + 1];
            minX = System.Math.Min(x, minX);
            maxX = System.Math.Max(x, maxX);
            minY = System.Math.Min(y, minY);
            maxY = System.Math.Max(y, maxY);
        }

        link.Bounds(RectangleF.FromLTRB(minX - 0.1f, minY - 0.1f, maxX + 0.1f, maxY + 0.1f));
    }

    public void DrawLabel(ObjectRecord record)
    {
        // The anchor is placed at the record's position mapped into page space, registered under
        // the record's name, and linked to the record in the source cells.
        RevisionAuthor anchor = CreateAnchor(record.GetPosition());
        anchor.SetTarget(record.GetTarget());
        GetContext().GetSourceTables().Register(record.GetName(), anchor);
        GetContext().GetSourceCells().Add(record, anchor);
    }

    public void DrawMarker(ChangeTarget target)
    {
        RevisionAuthor anchor = CreateAnchor(target.GetPosition());
        GetContext().GetSourceCells().Add(target, anchor);
    }

    private RevisionAuthor CreateAnchor(PointF point)
    {
        return RevisionAuthor.Create(Index(), graphics.GetTransformStack().Transform(point));
    }

    public void DrawTitle(IndexedNameNode node)
    {
        // The begin and end calls run the same IsTaggable test, so they stay balanced as long as
        // compact mode and the node's child count don't change in between.
        if (!IsTaggable(node))
        {
            return;
        }

        // The id that the structure map returns becomes the sequence's numeric property.
        int id = structureMap.Add(node);
        BeginMarkedContent(StringTable.Get(1247093939), id, node.GetName());
    }

    private bool IsTaggable(CompositeNode4 node)
    {
        // Nothing is tagged outside compact mode, and a node without children is never tagged.
        return GetContext().IsCompactMode() && node.ChildCount() != 0;
    }

    public void EndTitle(IndexedNameNode node)
    {
        if (!IsTaggable(node))
        {
            return;
        }

        EndMarkedContent();
    }

    public void DrawLegend(ScopedNode node)
    {
        if (!IsTaggable(node))
        {
            return;
        }

        BeginMarkedContent(StringTable.Get(1247211883), GetLegendProperties(node));
    }

    public void EndLegend(ScopedNode node)
    {
        if (!IsTaggable(node))
        {
            return;
        }

        EndMarkedContent();
    }

    private static SortedStringList<string> GetLegendProperties(ScopedNode node)
    {
        // The type entry is always set, even when its value is empty. A column header with an
        // owner and Left|Top edge flags gets all four entries.
        SortedStringList<string> properties = new SortedStringList<string>();
        properties[StringTable.Get(1247094334)] = GetTypeName(node.GetName());

        string subtype = GetSubtype(node.GetName());
        if (StringHelper.HasText(subtype))
        {
            properties[StringTable.Get(1247093850)] = subtype;
        }

        if (node.GetOwner() != null && !node.GetOwner().IsEmpty())
        {
            RectangleF bounds = node.GetOwner().GetBounds();
            string box = string.Format(StringTable.Get(1247211867),
                DimensionFormatter.Format(bounds.Left), DimensionFormatter.Format(bounds.Top),
                DimensionFormatter.Format(bounds.Right), DimensionFormatter.Format(bounds.Bottom));
            properties[StringTable.Get(1247092391)] = box;
        }

        // Placement is written only for cells and headers, and only when their edge flags are
        // non-zero.
        if (HasPlacement(node.GetName()) && node.GetContext() != 0)
        {
            properties[StringTable.Get(1247211843)] = FormatPlacement(node.GetContext());
        }

        return properties;
    }

    private static string GetTypeName(ScopeKind kind)
    {
        switch (kind)
        {
            case ScopeKind.Caption:
                return StringTable.Get(1247089300);
            case ScopeKind.Cell:
            case ScopeKind.RowHeader:
            case ScopeKind.ColumnHeader:
                // Cells and both header kinds share one type name.
                return StringTable.Get(1247211827);
            case ScopeKind.Container:
                return StringTable.Get(1247212054);
            default:
                return string.Empty;
        }
    }

    private static bool HasPlacement(ScopeKind kind)
    {
        return kind == ScopeKind.Cell || kind == ScopeKind.RowHeader || kind == ScopeKind.ColumnHeader;
    }

    private static string GetSubtype(ScopeKind kind)
    {
        switch (kind)
        {
            case ScopeKind.RowHeader:
                return StringTable.Get(1247211809);
            case ScopeKind.ColumnHeader:
                return StringTable.Get(1247211795);
            default:
                return string.Empty;
        }
    }

    private static string FormatPlacement(EdgeFlags flags)
    {
        // Appends one fragment per set flag, in the fixed order left, top, right, bottom, between
        // brackets; Right|Left gives the left fragment first.
        StringBuilder builder = new StringBuilder();
        builder.Append('[');

        if ((flags & EdgeFlags.Left) != 0)
        {
            builder.Append(StringTable.Get(1247211789));
        }

        if ((flags & EdgeFlags.Top) != 0)
        {
            builder.Append(StringTable.Get(1247211769));
        }

        if ((flags & EdgeFlags.Right) != 0)
        {
            builder.Append(StringTable.Get(1247211754));
        }

        if ((flags & EdgeFlags.Bottom) != 0)
        {
            builder.Append(StringTable.Get(1247211749));
        }

        builder.Append(']');
        return builder.ToString();
    }

    private void BeginMarkedContent(string tag, int id, string title)
    {
        SortedStringList<string> properties = new SortedStringList<string>();
        properties[StringTable.Get(1247090467)] = FormatHelper.FormatIntCurrent(id);

        // A title that is empty or equal to the document's title is left out.
        if (StringHelper.HasText(title) && GetContext().GetDocumentTitle() != title)
        {
            properties[StringTable.Get(1247090529)] = string.Format(StringTable.Get(1247031670), title);
        }

        BeginMarkedContent(tag, properties);
    }

    private void BeginMarkedContent(string tag, SortedStringList<string> properties)
    {
        // Flushing first puts drawing that is already queued before the opening tag rather than
        // inside the sequence.
        renderer.Flush();
        graphics.GetContentWriter().WriteOperator(tag);
        graphics.GetContentWriter().BeginDictionary();

        // Entries are written in the sorted list's enumeration order, each as a name followed by a
        // string.
        foreach (KeyValuePair<string, string> entry in properties)
        {
            graphics.GetContentWriter().WriteName(entry.Key);
            graphics.GetContentWriter().WriteString(entry.Value);
        }

        graphics.GetContentWriter().EndDictionary();
        graphics.GetContentWriter().WriteSpace();
        graphics.GetContentWriter().WriteOperator(StringTable.Get(1247211735));
    }

    private void EndMarkedContent()
    {
        // The flush keeps queued drawing inside the sequence before it is closed.
        renderer.Flush();
        graphics.GetContentWriter().WriteOperator(StringTable.Get(1247211725));
    }

    public float GetWidth()
    {
        return width;
    }

    public float GetHeight()
    {
        return height;
    }

    internal CanvasRenderer GetRenderer()
    {
        return renderer;
    }
}
