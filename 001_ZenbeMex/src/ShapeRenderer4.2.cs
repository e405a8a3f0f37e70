/*
 * Renders one shape area of a page into a content dictionary. The constructor sets up fonts, a
 * PageWriter and a GraphicsRenderer2 that share one transform stack, and flips the y axis. The
 * Render and End methods convert hyperlinks, paragraphs, images, anchors, events and notes into
 * elements. They record each element's name in a shared list and register it with a change
 * tracker. Begin and end markers are written straight into the page writer's stream. Each write
 * first calls FlushState on the painter, so pending drawing state is emitted before the marker.
 * EmitContent then writes the dictionary that references the page writer, the fonts, the collected
 * names and the tracker map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using System.Drawing;

using ZenbeMex.Drawing;

using S = System;

internal sealed class ShapeRenderer4 : BlockWriter, IFontSink
{
    public ShapeRenderer4(ElementContext context, float width, float height) : base(context)
    {
        this.width = width;
        this.height = height;
        fonts = new FontFactory(GetSource());
        pageWriter = new PageWriter(GetSource(), fonts);

        painter = new GraphicsRenderer2(GetSource(), pageWriter, this);

        // This matrix maps y to height minus y. For example, with a height of 800, y = 0 becomes
        // 800, so later drawing uses a y axis that grows upward.
        pageWriter.GetTransformStack().Concat(new TransformMatrix(1f, 0f, 0f, -1f, 0, this.height));

        // The tracker is keyed by this renderer's display name, and it collects the elements and
        // items registered by the Render methods.
        tracker = GetSource().GetPendingQueue().CreateTracker(DisplayName());
    }

    public void RefreshLayout()
    {
        // Pending painter state is flushed before the flip is undone, so earlier drawing is still
        // emitted under the flipped transform.
        painter.FlushState();

        TransformMatrix matrix = new TransformMatrix(1f, 0f, 0f, -1f, 0, height);

        pageWriter.GetTransformStack().Concat(matrix.Invert());
    }

    ///<summary>
    /// Returns true if generic shape rendering is required
    ///</summary>
    internal bool TryRenderImage(HitTestElement image)
    {
        // Only vector images whose data is a string have a reuse key; any other image returns true
        // and is drawn normally by the caller.
        string imageKey = (image.GetStyle() == LineStyle2.Vector) && (image.GetData() != null) ? image.GetData() as string : null;

        if (GetSource().GetHost().ReusesImages() && (imageKey != null))
        {
            painter.FlushState();

            TransformMatrix matrix = pageWriter.GetTransformStack().GetCurrent().ToMatrix();

            // Reuse is looked up by both the key and the current matrix. The same image under a
            // different transform is rendered and stored again, with its bounds and the current
            // transform.
            RenderContext3 context = GetSource().GetPrimaryCollection().Find(imageKey, matrix);
            if (context == null)
            {
                RectangleF bounds = new BoundsCalculator().Calculate(image);
                context = GetSource().GetPrimaryCollection().Add(imageKey, bounds, pageWriter.GetTransformStack().GetCurrent());
                RenderImageInto(image, context);
            }

            // The page writer gets a reference to the stored rendering's id, and false tells the
            // caller not to draw the shape itself.
            pageWriter.GetWriter().WriteTextEntry(StringTable2.Lookup(-2076951420), context.GetId());
            fonts.Register(context);
            return false;
        }

        return true;
    }

    private void RenderImageInto(HitTestElement image, RenderContext3 context)
    {
        // The stack is saved and restored around rendering into the stored context, so the page's
        // current transform is unchanged afterwards.
        pageWriter.GetTransformStack().Save();

        GraphicsRenderer2 renderer = new GraphicsRenderer2(GetSource(), context);
        image.Accept(renderer);
        renderer.FlushState();

        pageWriter.GetTransformStack().Restore();
    }

    internal void RecordChange(DrawingElement element, BookmarkNode node)
    {
        names.Add(element.DisplayName());
        tracker.Register(element, node);
    }

    internal void RecordItem(HintItem item) => names.Add(item.DisplayName());

    protected override void WriteExtra(IClipboardLoader loader) => pageWriter.WriteTo(loader);

    protected override void EmitContent(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076716750));
        writer.WriteReference(StringTable2.Lookup(-2076713344), (BlockWriter)GetSource().GetSecondaryCollection());
        writer.WriteReference(StringTable2.Lookup(-2076952667), (BlockWriter)pageWriter);
        // The bounding box spans the whole area, from the origin to the width and height given to
        // the constructor.
        writer.WriteRectangleEntry(StringTable2.Lookup(-2076955591), new RectangleF(0f, 0f, width, height));

        writer.WriteName(StringTable2.Lookup(-2076951895));
        fonts.WriteTo(writer);

        // The fixed sub-dictionary is written only when the host info asks for it.
        if (GetSource().GetHostInfo().IncludesOutline())
        {
            writer.WriteName(StringTable2.Lookup(-2076951975));
            writer.BeginDictionary();
            writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076951975));
            writer.WriteStringEntry(StringTable2.Lookup(-2076965632), StringTable2.Lookup(-2076951998));
            writer.WriteStringEntry(StringTable2.Lookup(-2076951980), StringTable2.Lookup(-2076951751));
            writer.EndDictionary();
        }

        // The names entry is omitted when no element has been recorded.
        if (names.Count() > 0)
        {
            writer.WriteName(StringTable2.Lookup(-2076716754));
            names.WriteTo(writer);
        }

        // The tracker map reference is written only for an enabled host, which matches IsTracked,
        // the check that gates event and note markers.
        if (GetSource().IsHostEnabled())
        {
            writer.WriteReference(StringTable2.Lookup(-2076716712), tracker.GetMap());
            writer.WriteStringEntry(StringTable2.Lookup(-2076716733), StringTable2.Lookup(-2076965632));
        }

        writer.EndDictionary();
    }

    public void RenderItem(DisplayInfo item)
    {
        RenderedElement element = null;
        // Item bounds are mapped through the current transform before any element is created, so
        // every element stores page-space bounds.
        RectangleF bounds = pageWriter.GetTransformStack().TransformRect(item.GetBounds());

        switch (item.Kind())
        {
            case ObjectKind.Hyperlink:
                {
                    var hyperlink = item as HyperlinkData;

                    // A hyperlink that extends the previous group adds no new element; only its
                    // rectangle is merged into the stored path.
                    if (!TryCombine(hyperlink))
                    {
                        element = new PathElement(GetSource(), bounds, hyperlink.GetUri(), hyperlink.GetTarget(), hyperlink.GetTooltip());

                        // Store the shape. It can be used to combine several shapes into one.
                        if (hyperlink.GetGroupId() > 0)
                        {
                            // Only hyperlinks with a positive group id become the base for later
                            // merges. Any other hyperlink resets the chain.
                            lastHyperlink = hyperlink;
                            combinedPath = (PathElement)element;
                        }
                        else
                        {
                            lastHyperlink = null;
                            combinedPath = null;
                        }
                    }

                    break;
                }

            case ObjectKind.Paragraph:
                {
                    // Without text support, the paragraph is skipped with a warning and no element
                    // is registered.
                    if (GetSource().GetHostInfo().IncludesText())
                    {
                        var paragraph = item as ParagraphInfo;
                        element = new TextElement(GetSource(), bounds, ToPoints(paragraph.GetLineBounds(), true), paragraph.GetText(), paragraph.GetLanguage(), paragraph.GetFont(), paragraph.GetStyle(), paragraph.GetDirection());
                        GetSource().GetCounters().Register(paragraph.GetIndex(), element.DisplayName());
                    }
                    else
                        GetSource().SetProperty(LogLevel.Warning, StringTable2.Lookup(-2076716673));

                    break;
                }

            case ObjectKind.Image:
                {
                    var image = item as ImageShape;
                    element = new ImageElement(GetSource(), bounds, image);
                    break;
                }
        }

        // Each new element is recorded three times: in the names list, in the source's counters,
        // and in the tracker.
        if (element != null)
        {
            names.Add(element.DisplayName());
            GetSource().GetCounters().Register(element);
            tracker.Register(element, item);
        }
    }

    /// <summary>
    /// Returns true if the shape can be combined with its previous shape.
    /// </summary>
    private bool TryCombine(HyperlinkData hyperlink)
    {
        // Combining needs a stored hyperlink with the same group id; the id alone decides it.
        if (lastHyperlink == null || hyperlink.GetGroupId() != lastHyperlink.GetGroupId())
            return false;

        // Prepend with one more figure stored in the previous shape.
        if (combinedPath.GetPoints() == null)
        {
            // A capacity of 16 holds two rectangles of four corners with two coordinates each. On
            // the first merge, the previous hyperlink's rectangle is added before the new one.
            combinedPath.SetPoints(new IntersectionList(16));
            AddRectangle(combinedPath.GetPoints(), lastHyperlink.GetBounds(), false);
        }

        AddRectangle(combinedPath.GetPoints(), hyperlink.GetBounds(), false);
        UpdateBounds(combinedPath);

        return true;
    }

    private IntersectionList ToPoints(System.Collections.Generic.IList<System.Drawing.RectangleF> rectangles, bool topFirst)
    {
        if (rectangles == null)
            return null;

        // Each rectangle adds eight floats, so the list is sized exactly. Null line bounds give a
        // null list.
        IntersectionList points = new IntersectionList(rectangles.Count * 8);

        foreach (System.Drawing.RectangleF rectangle in rectangles)
            AddRectangle(points, rectangle, topFirst);

        return points;
    }

    private void AddRectangle(IntersectionList points, System.Drawing.RectangleF rectangle, bool topFirst)
    {
        System.Drawing.PointF[] corners = new System.Drawing.PointF[4];

        // The topFirst order is left-top, right-top, left-bottom, right-bottom. The other order
        // runs bottom-left, bottom-right, top-right, top-left, which goes around the rectangle.
        if (topFirst)
        {
            corners[0] = new System.Drawing.PointF(rectangle.Left, rectangle.Top);
            corners[1] = new System.Drawing.PointF(rectangle.Right, rectangle.Top);
            corners[2] = new System.Drawing.PointF(rectangle.Left, rectangle.Bottom);
            corners[3] = new System.Drawing.PointF(rectangle.Right, rectangle.Bottom);
        }
        else
        {
            corners[0] = new System.Drawing.PointF(rectangle.Left, rectangle.Bottom);
            corners[1] = new System.Drawing.PointF(rectangle.Right, rectangle.Bottom);
            corners[2] = new System.Drawing.PointF(rectangle.Right, rectangle.Top);
            corners[3] = new System.Drawing.PointF(rectangle.Left, rectangle.Top);
        }

        // Corners are transformed by the current matrix before being stored, so the point list is
        // in page space, like the bounds.
        pageWriter.GetTransformStack().GetCurrent().ToMatrix().TransformPoints(corners);

        foreach (System.Drawing.PointF corner in corners)
        {
            points.Add(corner.X);
            points.Add(corner.Y);
        }
    }

    private void UpdateBounds(PathElement path)
    {
        if (path.GetPoints() == null)
            return;

        float minX = S.Single.MaxValue;
        float maxX = S.Single.MinValue;
        float minY = S.Single.MaxValue;
        float maxY = S.Single.MinValue;

        // The list is read as x,y pairs. Stopping at count - 1 skips a trailing unpaired value.
        for (int i = 0; i < path.GetPoints().GetCount() - 1; i += 2)
        {
            float x = path.GetPoints()[i];
            float y = path.GetPoints()[i + 1];

            minX = S.Math.Min(x, minX);
            maxX = S.Math.Max(x, maxX);

            minY = S.Math.Min(y, minY);
            maxY = S.Math.Max(y, maxY);
        }

        // Add a small shift to the edges.
        path.SetBounds(System.Drawing.RectangleF.FromLTRB(minX - 0.1f, minY - 0.1f, maxX + 0.1f, maxY + 0.1f));
    }

    public void RenderMarker(TextAnchor2 anchor)
    {
        AnchorInfo info = CreateAnchor(anchor.Position());
        info.SetLevel(anchor.Depth());
        // Outline anchors also get their depth and are registered with the counters under the
        // normalized text. Plain labels only go into the section set.
        GetSource().GetCounters().Register(anchor.GetNormalizedText(), info);

        GetSource().GetSectionSet().Add(anchor, info);
    }

    public void RenderLabel(AnchoredPoint point)
    {
        AnchorInfo info = CreateAnchor(point.Location());
        GetSource().GetSectionSet().Add(point, info);
    }

    private AnchorInfo CreateAnchor(System.Drawing.PointF point)
    {
        // Anchor positions pass through the current transform and are tagged with this renderer's
        // display name.
        return AnchorInfo.Create(DisplayName(), pageWriter.GetTransformStack().TransformPoint(point));
    }

    public void RenderEvent(EventMarker marker)
    {
        // Begin and end use the same tracking test, so an untracked event writes neither marker. A
        // tracked event gets a tracker id as its first attribute.
        if (!IsTracked(marker))
            return;

        int id = tracker.Register(marker);
        BeginElement(StringTable2.Lookup(-2076965729), id, marker.GetTargetDocument());
    }

    private bool IsTracked(DrawingBuilder item)
    {
        // An item is tracked only when the host is enabled and its tag is nonzero.
        return GetSource().IsHostEnabled() && item.GetTag() != 0;
    }

    public void EndEvent(EventMarker marker)
    {
        if (!IsTracked(marker))
            return;

        EndElement();
    }

    public void RenderNote(VisitableBinding note)
    {
        if (!IsTracked(note))
            return;

        WriteStartElement(StringTable2.Lookup(-2076716585), GetNoteAttributes(note));
    }

    public void EndNote(VisitableBinding note)
    {
        if (!IsTracked(note))
            return;

        EndElement();
    }

    private static ItemMap<string> GetNoteAttributes(VisitableBinding note)
    {
        ItemMap<string> attributes = new ItemMap<string>();
        // The kind name is always set, possibly to an empty string. The sub-kind is added only for
        // comment start and end owners.
        attributes[StringTable2.Lookup(-2076965606)] = GetKindName(note.GetOwner());
        string subKind = GetSubKindName(note.GetOwner());
        if (StringHelper.IsValid(subKind))
            attributes[StringTable2.Lookup(-2076965690)] = subKind;

        // A target rectangle is written only when the target exists and is not empty, as four
        // formatted numbers.
        if (note.GetTarget() != null && !note.GetTarget().IsEmpty())
        {
            RectangleF bounds = note.GetTarget().GetBounds();
            string rectangle = string.Format(StringTable2.Lookup(-2076716601), PdfWriter.FormatNumber(bounds.Left), PdfWriter.FormatNumber(bounds.Top), PdfWriter.FormatNumber(bounds.Right), PdfWriter.FormatNumber(bounds.Bottom));
            attributes[StringTable2.Lookup(-2076951933)] = rectangle;
        }

        // Scope flags are written only for comment-type owners with a nonzero scope.
        if (HasOptions(note.GetOwner()) && (note.GetScope() != 0))
            attributes[StringTable2.Lookup(-2076716561)] = FormatFlags(note.GetScope());

        return attributes;
    }

    private static string GetKindName(DocumentBuilder2 kind)
    {
        switch (kind)
        {
            case DocumentBuilder2.Bookmark:
                return StringTable2.Lookup(-2076950864);
            case DocumentBuilder2.Comment:
            case DocumentBuilder2.CommentStart:
            case DocumentBuilder2.CommentEnd:
                return StringTable2.Lookup(-2076717025);
            case DocumentBuilder2.Field:
                return StringTable2.Lookup(-2076716750);

            default:
                return string.Empty;
        }
    }

    private static bool HasOptions(DocumentBuilder2 kind)
    {
        switch (kind)
        {
            case DocumentBuilder2.Comment:
            case DocumentBuilder2.CommentStart:
            case DocumentBuilder2.CommentEnd:
                return true;

            default:
                return false;
        }
    }

    private static string GetSubKindName(DocumentBuilder2 kind)
    {
        switch (kind)
        {
            case DocumentBuilder2.CommentStart:
                return StringTable2.Lookup(-2076717043);
            case DocumentBuilder2.CommentEnd:
                return StringTable2.Lookup(-2076716993);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Set flags are appended in the order left, top, right, bottom inside brackets. For example,
    /// Left and Bottom give the left text then the bottom text; no flags give "[]".
    /// </summary>
    private static string FormatFlags(RenderOptions2 flags)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append('[');

        if ((flags & RenderOptions2.Left) != 0)
            builder.Append(StringTable2.Lookup(-2076717015));
        if ((flags & RenderOptions2.Top) != 0)
            builder.Append(StringTable2.Lookup(-2076717019));
        if ((flags & RenderOptions2.Right) != 0)
            builder.Append(StringTable2.Lookup(-2076716970));
        if ((flags & RenderOptions2.Bottom) != 0)
            builder.Append(StringTable2.Lookup(-2076716991));

        builder.Append(']');

        return builder.ToString();
    }

    private void BeginElement(string name, int id, string document)
    {
        ItemMap<string> attributes = new ItemMap<string>();
        attributes[StringTable2.Lookup(-2076954097)] = NumberFormatter3.Format(id);

        // A document attribute is added only when a document name is given and it differs from the
        // source's own document name.
        if (StringHelper.IsValid(document) && (GetSource().GetDocumentName() != document))
            attributes[StringTable2.Lookup(-2076953651)] = string.Format(StringTable2.Lookup(-2076896362), document);

        WriteStartElement(name, attributes);
    }

    private void WriteStartElement(string name, ItemMap<string> attributes)
    {
        // The painter is flushed first, so pending graphics state is written before the marker,
        // and the marker sits after the drawing that preceded it.
        painter.FlushState();

        pageWriter.GetWriter().WriteRaw(name);

        pageWriter.GetWriter().BeginDictionary();
        // Each attribute is written as a key followed by its text value inside one dictionary.
        foreach (var attribute in attributes)
        {
            pageWriter.GetWriter().WriteKey(attribute.Key);
            pageWriter.GetWriter().WriteText(attribute.Value);
        }

        pageWriter.GetWriter().EndDictionary();

        pageWriter.GetWriter().WriteSpace();
        pageWriter.GetWriter().WriteRaw(StringTable2.Lookup(-2076716941));
    }

    /// <summary>
    /// Closes the current element.
    /// </summary>
    private void EndElement()
    {
        // The painter is flushed before the closing marker, so drawing made inside the element is
        // written before the element closes.
        painter.FlushState();
        pageWriter.GetWriter().WriteRaw(StringTable2.Lookup(-2076716951));
    }

    public float GetWidth() => width;

    public float GetHeight() => height;

    internal GraphicsRenderer2 GetPainter() => painter;

    private readonly float width;
    private readonly float height;
    private readonly ChangeTracker tracker;
    private readonly FontFactory fonts;
    private readonly PageWriter pageWriter;
    private readonly GraphicsRenderer2 painter;
    /// <summary>
    /// The names list is filled by RenderItem, RecordChange and RecordItem, and is written once by
    /// EmitContent.
    /// </summary>
    private readonly StringListBuilder names = new StringListBuilder();

    // Previous shape that can be combined with the next one.
    private HyperlinkData lastHyperlink;

    // An aggregated path from all shapes rendered.
    private PathElement combinedPath;
}
