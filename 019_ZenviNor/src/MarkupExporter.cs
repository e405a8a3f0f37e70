/*
 * Converts a drawing tree into one markup string. Export fills an ExportOptions, and Render may
 * flip Y in place, switches to the invariant culture, computes a scale and walks the top-level
 * children through WriteElement. WriteElement recurses into containers and merges consecutive path
 * segments into combined path elements. All per-call state lives in one ExportState: transforms,
 * style stacks, the definitions buffer, counters and the shared-group map. Pushes and pops in
 * WriteElement must therefore stay paired. Clips and non-solid fills add entries to the
 * definitions buffer and return references, while fonts gather in the ReportBuilder. Render
 * finally puts the header, font block and definitions ahead of the body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using ZenviNor.ImageOptions;

internal sealed class MarkupExporter
{
    /// <summary>
    /// The instance holds no fields; all state for one Render call lives in the ExportState that
    /// Render creates, so each Export builds a fresh exporter.
    /// </summary>
    internal MarkupExporter()
    {
        MessageBus.Publish(ResourceStrings2.GetString(-922769548), LogLevel.Debug);
    }

    /// <summary>
    /// b asks Render to flip Y, which mutates a itself. g sets ExpandBlocks, so text is written as
    /// outline groups, and i sets number precision. When c is non-null it also receives images and
    /// fonts during the walk.
    /// </summary>
    public static string Export(ToleranceValue a, bool b, IStringCodec c, bool g, RasterizationQualityValue i)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a, b, c, g });
        MessageBus.Broadcast(ResourceStrings2.GetString(-923740096), LogLevel.Debug);
        MessageBus.Broadcast(string.Empty, LogLevel.Debug);
        // Only when a debug listener is attached is the input drawing serialized through
        // StreamImageIO into memory and broadcast as text between two marker messages; otherwise
        // that dump is skipped entirely.
        if (MessageBus.HasListeners(LogLevel.Debug))
        {
            MessageBus.Broadcast(ResourceStrings2.GetString(-922769588), LogLevel.Debug);
            StreamImageIO cadSVGRasterizer = new StreamImageIO();
            using (MemoryStream outStream = new MemoryStream())
            {
                cadSVGRasterizer.Save(outStream, a);
                // Rewind after Save so the reader starts at the first written byte instead of at
                // the end of the data.
                outStream.Position = 0;

                using (StreamReader reader = new StreamReader(outStream))
                {
                    MessageBus.Broadcast(reader.ReadToEnd(), LogLevel.Debug);
                }
            }
            MessageBus.Broadcast(ResourceStrings2.GetString(-923740096), LogLevel.Debug);
        }
        // ExportOptions fields not set here keep their defaults: TargetSize 2500, MinScaleRatio
        // 0.25, scaled dash units, no fixed scale, no stroke scaling and an undefined target
        // format.
        MarkupExporter worker = new MarkupExporter();
        ExportOptions opts = new ExportOptions();
        opts.ImageHandler = c;
        opts.ExpandBlocks = g;
        opts.Quality = i;
        string result = worker.Render(a, b, opts);
        // With a codec, the result is what c.Encode returns for the markup's UTF-8 bytes and a
        // fixed name string. Without one, the raw markup is returned. The same closing debug
        // message is published on both paths.
        if (c != null)
        {
            MessageBus.Publish(ResourceStrings2.GetString(-922769618), LogLevel.Debug);
            return c.Encode(Encoding.UTF8.GetBytes(result), ResourceStrings2.GetString(-923696785));
        }
        else
        {
            MessageBus.Publish(ResourceStrings2.GetString(-922769618), LogLevel.Debug);
            return result;
        }
    }

    /// <summary>
    /// Same pipeline without a codec: images are always inlined as base64 and no font entries are
    /// registered. a is passed by ref but never reassigned here; the Y flip still mutates the
    /// drawing it refers to.
    /// </summary>
    public static string Export(ref ToleranceValue a, bool b, bool c, RasterizationQualityValue g)
    {
        var worker = new MarkupExporter();
        ExportOptions opts = new ExportOptions();
        opts.ExpandBlocks = c;
        opts.Quality = g;
        return worker.Render(a, b, opts);
    }

    /// <summary>
    /// Copies the export settings from the viewport settings object into ExportOptions. This is the
    /// only overload that can set fixed scale, stroke scaling, the target format that enables
    /// shared grouping, header omission, and title or description attributes. Whether Y is flipped
    /// comes from get_Enabled, and the token is checked once per element during the walk.
    /// </summary>
    public static string Export(ref ToleranceValue a, ViewportSettings2 b, bool c, RasterizationQualityValue g, CancellationToken i)
    {
        MarkupExporter worker = new MarkupExporter();
        ExportOptions opts = new ExportOptions();
        opts.Quality = g;
        opts.ImageHandler = b.get_Options();
        opts.ExpandBlocks = c;
        opts.UseBothDimensions = b.get_Locked();
        opts.ScaleStrokes = b.get_Snap();
        opts.MinScaleRatio = b.get_Threshold();
        opts.StrokeUnit = b.get_Palette();
        opts.Units = b.get_Camera();
        opts.TargetSize = b.get_Tolerance();
        opts.FixedScale = b.get_Scale();
        opts.UseFixedScale = b.get_Smooth();
        opts.Cancellation = i;
        opts.OmitHeader = b.get_Animate();
        opts.TargetFormat = b.get_Renderer();
        opts.EmitDescription = b.get_ShowGrid();
        opts.EmitTitle = b.get_ShowAxes();
        var result = worker.Render(a, b.get_Enabled(), opts);
        // When the settings carry a codec, the markup's UTF-8 bytes are handed to its Encode; the
        // string returned below is the markup produced by Render.
        if (b.get_Options() != null)
        {
            b.get_Options().Encode(Encoding.UTF8.GetBytes(result), ResourceStrings2.GetString(-923696785));
        }
        return result;
    }

    /// <summary>
    /// Produces the whole document: optional Y flip, scale computation, element walk, shared
    /// groups, then header, font block, definitions and body. If either image dimension cannot be
    /// formatted, the result is an empty string, even though the walk and any image-handler calls
    /// have already run.
    /// </summary>
    private string Render(ToleranceValue a, bool b, ExportOptions c)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a, b, c.ExpandBlocks });
        CultureInfo originalCulture = null;
        try
        {
            // The culture is saved and switched to invariant, so culture-sensitive formatting
            // inside the walk uses '.' as the decimal separator. One example is the raw float
            // passed to string.Format in GetPathGradientFill. The finally block restores the
            // culture even when cancellation throws.
            originalCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            YFlipVisitor annotationCoordinatesHelper = null;
            // The visitor rewrites transforms and text positions inside a itself, so the caller's
            // drawing stays flipped after this call returns.
            if (b)
            {
                annotationCoordinatesHelper = new YFlipVisitor();
                a.Visit(annotationCoordinatesHelper);
            }
            float width = 0, height = 0;
            // Units picks the size source: Undefined uses the rounded values, OuterMargin uses the
            // raw ones, and any other mode leaves width and height at 0.
            if (c.Units == PaintMode.Undefined)
            {
                width = a.GetRoundedScale();
                height = a.GetRoundedOffset();
            }
            else if (c.Units == PaintMode.OuterMargin)
            {
                width = a.GetScale();
                height = a.GetOffset();
            }
            // ComputedScale is the minimum on-screen stroke size used by AdjustStrokeWidth.
            // Example: width 5000, height 3000 and TargetSize 2500 give 3000 / 2500 = 1.2. With
            // UseFixedScale it is simply FixedScale, which is 1 by default.
            if (!c.UseFixedScale)
            {
                c.ComputedScale = Math.Min(width, height) / c.TargetSize;
            }
            else
            {
                c.ComputedScale = c.FixedScale;
            }
            var svg = string.Empty;

            string imageWidth, imageHeight;
            var svgDepth = 0;
            ReportBuilder stack = new ReportBuilder();
            ExportState state = new ExportState();
            state.SetOptions(c);
            // Shared grouping is switched on only for a defined target format. A non-null
            // ActiveNodes list is what WriteElement and FinishElement test before tracking
            // ancestors and pulling keyed elements out of the body.
            if (state.Options().TargetFormat != FormatTarget.Undefined)
            {
                state.SetActiveNodes(new List<ItemRecord>());
                state.SetPathGroups(new Dictionary<string, Dictionary<int, Dictionary<ItemRecord, HashSet<ItemRecord>>>>());
            }

            var svgContent = new StringBuilder();
            // Write elements
            for (var i = 0; i < a.ChildCount(); i++)
            {
                var svgStr = WriteElement(a[i], svgDepth, state, stack);
                if (svgStr != null)
                {
                    svgContent.Append(svgStr);
                }
            }
            // Must run after the whole walk: FinishElement fills an ancestor's record only when
            // that ancestor finishes, and the shared groups are rebuilt from those records.
            WriteSharedGroups(svgContent, state);

            svg = svgContent.ToString();

            imageWidth = NumberFormatter.FormatNumber(width, c.Quality);
            imageHeight = NumberFormatter.FormatNumber(height, c.Quality);

            var sb = new StringBuilder();
            // Both dimensions must be formattable; otherwise nothing is returned, not even the
            // body.
            if (imageHeight != null && imageWidth != null)
            {
                if (!c.OmitHeader)
                {
                    sb.Append(ResourceStrings2.GetString(-922769663));
                    sb.Append(ResourceStrings2.GetString(-922765068));
                }
                sb.Append(ResourceStrings2.GetString(-922765214));

                // the id depends on the content and its length
                sb.Append(StringHasher.ComputeHash(svg));
                // Example: a body whose hash is 12345 and whose length is 678 gets the id
                // 12345_678, so equal bodies always get equal ids.
                sb.Append('_');
                sb.Append(svg.Length);
                sb.Append('"');

                // UseBothDimensions writes width and height through one format string; otherwise
                // each goes through its own format string.
                if (c.UseBothDimensions)
                {
                    sb.AppendFormat(ResourceStrings2.GetString(-922765297), imageWidth, imageHeight);
                }
                else
                {
                    sb.AppendFormat(ResourceStrings2.GetString(-922764850), imageWidth);

                    sb.AppendFormat(ResourceStrings2.GetString(-922764837), imageHeight);
                }

                sb.Append(ResourceStrings2.GetString(-922781258));

                // The ReportBuilder holds the font entries registered by WriteTextElement; this
                // block is written only when at least one font was added.
                var bgColorValue = stack.GetText();
                if (!string.IsNullOrEmpty(bgColorValue))
                {
                    sb.AppendLine(ResourceStrings2.GetString(-922764873));
                    sb.Append(bgColorValue);
                    sb.AppendLine(ResourceStrings2.GetString(-922764871));
                }

                // The definitions buffer holds clip contents, gradients, patterns and hatch paths
                // appended during the walk. It can only be written now, ahead of the body that
                // refers to it.
                var xmlXData = state.Definitions().ToString();
                if (!string.IsNullOrEmpty(xmlXData))
                {
                    sb.Append(ResourceStrings2.GetString(-922764918));
                    sb.Append(xmlXData);
                    sb.Append(ResourceStrings2.GetString(-922764901));
                }

                sb.Append(svg);

                sb.Append(ResourceStrings2.GetString(-922764948));
            }
            return sb.ToString();
        }
        finally
        {
            // originalCulture stays null only if reading the current culture threw; in that case
            // nothing was changed and nothing needs restoring.
            if (originalCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = originalCulture;
            }
            MessageBus.Publish(ResourceStrings2.GetString(-922764930), LogLevel.Debug);
        }

    }

    /// <summary>
    /// Writes one wrapper per reference key. Level 0 of each key's map holds the outermost
    /// ancestors recorded by LinkToParents, and WriteLinkedNode rebuilds each chain from the start,
    /// content and end texts stored in the records.
    /// </summary>
    private static void WriteSharedGroups(StringBuilder svgContent, ExportState state)
    {
        if (state.PathGroups() != null)
        {
            foreach (var block in state.PathGroups())
            {
                svgContent.Append(string.Format(ResourceStrings2.GetString(-922764984), Indent(1), block.Key));
                svgContent.Append('>');

                var levels = block.Value;
                // Only level-0 entries start a chain; deeper levels are reached through the
                // recursion in WriteLinkedNode.
                if (levels.TryGetValue(0, out Dictionary<ItemRecord, HashSet<ItemRecord>> linksPerLevel))
                {
                    foreach (var link in linksPerLevel)
                    {
                        WriteLinkedNode(link.Key, 0, levels, svgContent);
                    }
                }

                svgContent.Append(string.Format(ResourceStrings2.GetString(-922765022), Indent(1)));
            }
        }
    }

    /// <summary>
    /// Writes one record as start text, content, then end text. If the record has children at this
    /// level, those children, written recursively one level deeper, replace its own content.
    /// Example: ancestors R0 and R1 with keyed element N give R0→{R1} at level 0 and R1→{N} at
    /// level 1. The output is then R0 start, R1 start, N in full, R1 end, R0 end.
    /// </summary>
    private static void WriteLinkedNode(ItemRecord entity, int sdepth, Dictionary<int, Dictionary<ItemRecord, HashSet<ItemRecord>>> levels, StringBuilder sb)
    {
        sb.Append(entity.GetName());
        if (levels.TryGetValue(sdepth, out Dictionary<ItemRecord, HashSet<ItemRecord>> linksPerLevel))
        {
            HashSet<ItemRecord> progeny = null;
            if (linksPerLevel.TryGetValue(entity, out progeny))
            {
                if (progeny.Count != 0)
                {
                    foreach (var link in progeny)
                    {
                        WriteLinkedNode(link, sdepth + 1, levels, sb);
                    }
                }
                else
                {
                    // An empty child set is treated like no entry, so the record's own content is
                    // written below.
                    progeny = null;
                }
            }

            if (progeny == null)
            {
                sb.Append(entity.GetDescription());
            }
        }
        else
        {
            sb.Append(entity.GetDescription());
        }
        sb.Append(entity.GetLabel());
    }

    /// <summary>
    /// The recursive per-element writer. It pushes state for the entity (ancestor record,
    /// transform, clip flag, styles, closed flag), writes the children, then pops in reverse.
    /// FinishElement receives the start, content and end texts and may move them into a shared
    /// group. The early return for disabled entities comes before any push.
    /// </summary>
    private static string WriteElement(NodeBase5 entity, int depth, ExportState state, ReportBuilder stack)
    {
        // Comparing against None skips the check for callers that passed no token. Any other token
        // throws OperationCanceledException at the next element once it is cancelled.
        if (state.Options().Cancellation != CancellationToken.None)
        {
            state.Options().Cancellation.ThrowIfCancellationRequested();
        }

        if (!entity.IsEnabled()) return
                string.Empty;

        ItemRecord entityReference = null;
        // The record is added before the children are walked, so LinkToParents, run for a keyed
        // descendant, finds this entity among its ancestors. Depth rises for a keyed entity, which
        // keeps keyed descendants inline.
        if (state.ActiveNodes() != null)
        {
            entityReference = state.NewNode();
            state.ActiveNodes().Add(entityReference);

            if (GetReferenceKey(entity, state) != null)
            {
                state.SetDepth(state.Depth() + 1);
            }
        }
        var entityStartSVGTag = new StringBuilder();
        var entityContent = new StringBuilder();
        var entityAttrValues = new StringBuilder();
        var entityEndSVGTag = new StringBuilder();
        var wrPrimitiveIntoGroup = false;
        var addTransformMatrix = false;

        // A transform on a clipped drawable forces a wrapper to carry it. It is also pushed, so
        // the stroke scale and CurrentTransform of descendants include it.
        if (entity is ClippedDrawable)
        {
            var cadInsert = (ClippedDrawable)entity;
            if (cadInsert.GetCurrent() != null)
            {
                wrPrimitiveIntoGroup = true;
                addTransformMatrix = true;
                var insMatrix = cadInsert.GetCurrent();
                entityAttrValues.Append(FormatTransform(insMatrix, state.Options().Quality));
                state.PushTransform(insMatrix);

            }
            // A clip element is written into the definitions buffer two levels deeper, under an id
            // from the incremented GroupCounter; the first clip gets 1. The wrapper gets an
            // attribute naming that id. The flag pushed around the recursive write makes style
            // pushes skip and GetStyleAttributes return its fixed string.
            if (cadInsert.GetClipElement() != null)
            {
                wrPrimitiveIntoGroup = true;

                if (state.Definitions() != null)
                {
                    var hdepth = state.GroupCounter();
                    state.SetGroupCounter(hdepth + 1);

                    entityAttrValues.Append(string.Format(ResourceStrings2.GetString(-922765005), state.GroupCounter()));
                    state.PushFlag(true);

                    state.Definitions().Append(string.Format(ResourceStrings2.GetString(-922765035), Indent(depth + 1), state.GroupCounter()));
                    state.Definitions().Append(WriteElement(cadInsert.GetClipElement(), depth + 2, state, stack));
                    state.Definitions().Append(string.Format(ResourceStrings2.GetString(-922764554), Indent(depth + 1)));
                }
                // Pairs with PushFlag above; the definitions builder is created with the state, so
                // the push has always run by this point.
                state.PopFlag();
            }
        }

        // Extended data under the first key becomes an attribute only when EmitDescription is set.
        // A null value writes an empty attribute, and either way the element gets a wrapper to
        // carry it.
        if (entity.GetExtendedData().ContainsKey(ResourceStrings2.GetString(-923311349)) && state.Options().EmitDescription)
        {
            wrPrimitiveIntoGroup = true;
            var handlevalue = entity.GetExtendedData()[ResourceStrings2.GetString(-923311349)];
            if (handlevalue == null)
                handlevalue = string.Empty;
            entityAttrValues.Append(string.Format(ResourceStrings2.GetString(-922764608), handlevalue));
        }

        // This is the same key that GetReferenceKey uses for the entity-handle target; here its
        // value is written as an attribute when EmitTitle is set.
        if (entity.GetExtendedData().ContainsKey(ResourceStrings2.GetString(-923305194)) && state.Options().EmitTitle)
        {
            wrPrimitiveIntoGroup = true;
            var handlevalue = entity.GetExtendedData()[ResourceStrings2.GetString(-923305194)];
            if (handlevalue == null)
                handlevalue = string.Empty;
            entityAttrValues.Append(string.Format(ResourceStrings2.GetString(-922764582), handlevalue));
        }

        // Styles are pushed before the children are written, so every path flushed inside this
        // group picks up its stroke and fill through GetStyleAttributes.
        if (entity is ShapeGroup)
        {
            PushStyles((ShapeGroup)entity, state, stack);
        }

        // A PathGeometry3 pushes its closed flag, so runs closed while it is on top get a trailing
        // 'z'; every other entity pushes false.
        if (entity is PathGeometry3)
            state.PushSibling(((PathGeometry3)entity).IsClosed());
        else
            state.PushSibling(false);

        var entityData = new StringBuilder();
        var entityDataCount = 0;
        if (entity is ContainerElement)
        {
            var cadEntityWithChildren = (ContainerElement)entity;

            for (var j = 0; j < cadEntityWithChildren.ChildCount(); j++)
            {
                var child = cadEntityWithChildren[j];

                // Segments are not written here; they collect in the shared run buffer until a
                // flush merges them into one path element.
                if (child is BezierSegment || child is PointSequence3)
                {
                    AddToRun(state.PendingRuns(), child);
                }

                if (child is TextShape)
                {
                    entityData.Append(WriteText((TextShape)child, depth + 1, state, stack));
                    entityDataCount++;
                }

                if (child is BitmapTexture)
                {
                    entityData.Append(WriteBitmap((BitmapTexture)child, state, depth + 1));
                    entityDataCount++;
                }

                // A DrawingGroup child is rasterized. Each of the six values of the current
                // transform goes through PointsToPixels, the result is passed to RenderToImage
                // with the PNG format, and the image is written as a bitmap.
                if (child is DrawingGroup)
                {
                    var matrix = state.CurrentTransform();
                    matrix = new Transform2(UnitConverter3.PointsToPixels(matrix.GetM11()), UnitConverter3.PointsToPixels(matrix.GetM12()), UnitConverter3.PointsToPixels(matrix.GetM21()), UnitConverter3.PointsToPixels(matrix.GetM22()), UnitConverter3.PointsToPixels(matrix.GetOffsetX()), UnitConverter3.PointsToPixels(matrix.GetOffsetY()));
                    var newChild = ((DrawingGroup)child).RenderToImage(matrix, ImageFormatId.GetPng());
                    entityData.Append(WriteBitmap(newChild, state, depth + 1));
                    entityDataCount++;
                }

                // A PathGeometry3 child only closes the current run, so consecutive path
                // geometries keep collecting into the same buffer and end up in one path element.
                // Any other container first flushes the pending runs, so their path precedes that
                // child's markup.
                if (child is ContainerElement)
                {
                    if (child is PathGeometry3)
                    {
                        // HasSibling reads this entity's flag here, not the child's, because the
                        // child has not pushed its own yet.
                        CloseRun(state.PendingRuns(), state.HasSibling());
                    }
                    else
                    {
                        var element1 = FlushRuns(state.PendingRuns(), state.HasSibling(), depth + 1, state);
                        if (element1 != string.Empty)
                        {
                            entityData.Append(element1);
                            entityDataCount++;
                        }
                    }

                    var element2 = WriteElement(child, depth + 1, state, stack);
                    if (element2 != string.Empty)
                    {
                        entityData.Append(element2);
                        entityDataCount++;
                    }
                }
            }

            // After the children, a PathGeometry3 closes its run with its own flag and leaves the
            // buffer for its parent to flush. Other containers flush everything gathered so far at
            // depth + 1.
            if (entity is PathGeometry3)
            {
                CloseRun(state.PendingRuns(), state.HasSibling());
            }
            else
            {
                var element1 = FlushRuns(state.PendingRuns(), state.HasSibling(), depth + 1, state);
                if (element1 != string.Empty)
                {
                    entityData.Append(element1);
                    entityDataCount++;
                }
            }
        }

        // A wrapper is needed for attributes or for more than one written item; a single item
        // without attributes is returned bare. Example: a container with one path and no transform
        // yields just that path.
        if (wrPrimitiveIntoGroup || entityDataCount > 1)
        {
            entityStartSVGTag.Append(string.Format(ResourceStrings2.GetString(-922764621), Indent(depth)));
            if (entityAttrValues.Length > 0)
            {
                entityStartSVGTag.Append(entityAttrValues.ToString());
            }
            entityStartSVGTag.Append('>');
            entityContent.Append(entityData.ToString());
            entityEndSVGTag.Append(string.Format(ResourceStrings2.GetString(-922765022), Indent(depth)));
        }
        else
        {
            entityContent.Append(entityData.ToString());
        }

        // These pops mirror the pushes above in reverse order; leaving one out would leak a
        // transform, style or closed flag into later siblings.
        if (addTransformMatrix)
        {
            state.PopTransform();
        }

        if (entity is ShapeGroup)
        {
            PopStyles((ShapeGroup)entity, state);
        }

        state.PopSibling();

        // The record is removed before FinishElement, so LinkToParents sees only ancestors. Depth
        // is lowered so it counts only the keyed ancestors of this entity.
        if (entityReference != null)
        {
            state.ActiveNodes().Remove(entityReference);

            if (GetReferenceKey(entity, state) != null)
            {
                state.SetDepth(state.Depth() - 1);
            }
        }

        return FinishElement(entity, state, entityReference, entityStartSVGTag.ToString(), entityContent.ToString(), entityEndSVGTag.ToString());
    }

    private static void AddToRun(MarkupExporter.RunBuffer a, NodeBase5 b)
    {
        // The run only grows here; it moves to runGroups when CloseRun runs.
        a.currentRun.Add(b);
    }

    /// <summary>
    /// An empty run is ignored, so repeated closes without new segments add no empty groups. Each
    /// stored run keeps its closed flag in runSeparators at the same index.
    /// </summary>
    private static void CloseRun(MarkupExporter.RunBuffer a, bool b)
    {
        if (a.currentRun.Count > 0)
        {
            a.runGroups.Add(a.currentRun);
            a.runSeparators.Add(b);
            a.currentRun = new List<NodeBase5>();
        }
    }

    /// <summary>
    /// Closes the open run and, if any runs are stored, writes them all as one path element at
    /// indent c, then clears the buffer. It returns an empty string when there was nothing to
    /// write, and callers test for that before counting an item.
    /// </summary>
    private static string FlushRuns(MarkupExporter.RunBuffer a, bool b, int c, ExportState g)
    {
        string text = string.Empty;
        CloseRun(a, b);
        if (a.runGroups.Count > 0)
        {
            text = WritePath(a.runGroups, a.runSeparators, c, g);
            a.runGroups.Clear();
            a.runSeparators.Clear();
        }
        return text;
    }

    /// <summary>
    /// Segments are numbered among enabled ones only, so the first enabled segment of a run gets 0
    /// and starts it. Example: runs [[polyline, curve], [polyline]] with flags [true, false] give
    /// the first polyline's move and lines, the curve, 'z', then the second polyline starting with
    /// its own move and no 'z'. The style comes from the current stack tops.
    /// </summary>
    private static string WritePath(List<List<NodeBase5>> a, List<bool> b, int c, ExportState g)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(string.Format(ResourceStrings2.GetString(-922764666), Indent(c)));
        stringBuilder.Append(ResourceStrings2.GetString(-922764650));
        for (int i = 0; i < a.Count; i++)
        {
            List<NodeBase5> list = a[i];
            int num = 0;
            for (int j = 0; j < list.Count; j++)
            {
                NodeBase5 text = list[j];
                if (text.IsEnabled())
                {
                    if (text is BezierSegment)
                    {
                        stringBuilder.Append(WriteBezier(num, (BezierSegment)text, g.Options().Quality));
                    }
                    if (text is PointSequence3)
                    {
                        stringBuilder.Append(WritePolyline(num, (PointSequence3)text, g.Options().Quality));
                    }
                    num++;
                }
            }
            if (b[i])
            {
                stringBuilder.Append('z');
            }
        }
        stringBuilder.Append('"');
        stringBuilder.Append(GetStyleAttributes(g));
        stringBuilder.Append(ResourceStrings2.GetString(-922764645));

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Pushes only the parts the group defines, so nested groups without a pen or paint inherit the
    /// nearest ancestor's entry on each stack. Nothing is pushed inside a clip definition.
    /// PopStyles must see the same pen and paint to pop the same stacks.
    /// </summary>
    private static void PushStyles(ShapeGroup a, ExportState b, ReportBuilder c)
    {
        if (!b.HasPendingFlag())
        {
            if (HasStroke(a))
            {
                b.PushOpenTag(GetStrokeAttributes(a, b));
            }
            if (HasFill(a))
            {
                b.PushCloseTag(GetFillAttributes(a, b, c));
            }
            if (HasSolidFill(a))
            {
                b.PushAttributes(GetSolidFillShortAttributes(a, b.Options()));
            }
        }
    }

    /// <summary>
    /// Joins the top stroke entry and the top fill entry. With no stroke pushed, a default stroke
    /// is built from the top solid-fill short entry if there is one, or else from a default value
    /// with width AdjustStrokeWidth(0). With ScaleStrokes, stroke scale 2, ComputedScale 1.2 and
    /// ratio 0.25, that width is 0.25 × 1.2 / 2 = 0.15.
    /// </summary>
    private static string GetStyleAttributes(ExportState a)
    {
        if (a.HasPendingFlag())
        {
            return ResourceStrings2.GetString(-922764703);
        }
        string text = a.CurrentOpenTag();
        string text2 = a.CurrentCloseTag();
        if (text == null)
        {
            string value = ResourceStrings2.GetString(-923326934);
            string value2;
            string text3;
            string text4 = a.CurrentAttributes();
            if (text4 == null)
            {
                value2 = ResourceStrings2.GetString(-922764730);
                text3 = NumberFormatter.FormatNumber(AdjustStrokeWidth(0.0, a), a.Options().Quality);
            }
            else
            {
                // The short entry needs at least one '|' so that array[1] exists. The part before
                // it, wrapped in quote strings, becomes the stroke value, and the part after
                // replaces the default value.
                string[] array = text4.Split(new char[]
                {
                    '|'
                });
                value2 = ResourceStrings2.GetString(-923309250) + array[0] + ResourceStrings2.GetString(-923309250);
                value = array[1];
                text3 = ResourceStrings2.GetString(-923332216);
            }
            // text3 is null only when the width could not be formatted; the second format then
            // leaves the width out.
            if (text3 != null)
            {
                text = string.Format(ResourceStrings2.GetString(-922764728), value2, text3, value);
            }
            else
            {
                text = string.Format(ResourceStrings2.GetString(-922764786), value2, value);
            }
        }
        // With no fill pushed, the same default string that GetFillAttributes uses for missing
        // paint is appended.
        if (text2 == null)
        {
            text2 = ResourceStrings2.GetString(-922764297);
        }
        return text + text2;
    }

    private static void PopStyles(ShapeGroup a, ExportState b)
    {
        if (!b.HasPendingFlag())
        {
            if (HasStroke(a))
            {
                b.PopOpenTag();
            }
            if (HasFill(a))
            {
                b.PopCloseTag();
            }
            if (HasSolidFill(a))
            {
                b.PopAttributes();
            }
        }
    }

    /// <summary>
    /// The brush is cast straight to SolidFill, so a pen with another brush type throws
    /// InvalidCastException here. A stroke counts only when that fill has a color (GetShape).
    /// </summary>
    private static bool HasStroke(ShapeGroup a)
    {
        if (a != null && a.GetPen() != null && a.GetPen().GetBrush() != null)
        {
            if (((SolidFill)a.GetPen().GetBrush()).GetShape() != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Any paint counts here, including gradients, textures and hatches; HasSolidFill narrows the
    /// test to SolidFill.
    /// </summary>
    private static bool HasFill(ShapeGroup a)
    {
        if (a != null && a.GetPaint() != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A solid paint therefore pushes two entries, a fill entry and a short entry, and PopStyles
    /// pops both.
    /// </summary>
    private static bool HasSolidFill(ShapeGroup a)
    {
        return a != null && a.GetPaint() is SolidFill;
    }

    /// <summary>
    /// Builds stroke attributes in order: color, width adjusted by AdjustStrokeWidth, cap, join,
    /// miter limit, dash array and offset, then opacity. Without a colored stroke it writes a
    /// default string, and because num stays 1 no opacity follows.
    /// </summary>
    private static string GetStrokeAttributes(ShapeGroup a, ExportState b)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a });
        StringBuilder stringBuilder = new StringBuilder();
        int i;
        float num = 1f;
        if (a.GetPen() != null && (a.GetPen().GetBrush() != null && ((SolidFill)a.GetPen().GetBrush()).GetShape() != null))
        {
            stringBuilder.Append(ResourceStrings2.GetString(-922764348) + TextConversion.FormatIntSeptenary(((SolidFill)a.GetPen().GetBrush()).GetShape().Red2()) +
                                 TextConversion.FormatIntSeptenary(((SolidFill)a.GetPen().GetBrush()).GetShape().Green2()) +
                                 TextConversion.FormatIntSeptenary(((SolidFill)a.GetPen().GetBrush()).GetShape().Blue2()) + ResourceStrings2.GetString(-923309250));
            string text = NumberFormatter.FormatNumber(AdjustStrokeWidth(a.GetPen().GetWidth(), b), b.Options().Quality);
            if (text != null)
            {
                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-922764333), text));
            }
            // Alpha 0–255 maps to 0–1. An opaque color gives exactly 1, so no opacity is written
            // below; alpha 128 gives about 0.502.
            num = ((SolidFill)a.GetPen().GetBrush()).GetShape().Alpha() / 255f;
            // Only Square and Round add a cap attribute; every other cap leaves the default.
            switch (a.GetPen().GetLineCap())
            {
            case LineCap3.Square:
                stringBuilder.Append(ResourceStrings2.GetString(-922764375));
                break;
            case LineCap3.Round:
                stringBuilder.Append(ResourceStrings2.GetString(-922764406));
                break;
            }
            // Miter is left implicit. For the other joins, an attribute is opened, the value for
            // Round, MiterClipped or Bevel is appended, and the quote is closed.
            if (a.GetPen().GetLineJoin() != LineJoinStyle.Miter)
            {
                stringBuilder.Append(ResourceStrings2.GetString(-922764436));
                switch (a.GetPen().GetLineJoin())
                {
                case LineJoinStyle.Round:
                    stringBuilder.Append(ResourceStrings2.GetString(-923367600));
                    break;
                case LineJoinStyle.MiterClipped:
                    stringBuilder.Append(ResourceStrings2.GetString(-922764477));
                    break;
                case LineJoinStyle.Bevel:
                    stringBuilder.Append(ResourceStrings2.GetString(-923367659));
                    break;
                }
                stringBuilder.Append('"');
            }
            // Both miter joins get a miter limit, and it passes through AdjustStrokeWidth like a
            // width does.
            if (a.GetPen().GetLineJoin() == LineJoinStyle.Miter || a.GetPen().GetLineJoin() == LineJoinStyle.MiterClipped)
            {
                string text2 = NumberFormatter.FormatNumber(AdjustStrokeWidth(a.GetPen().GetMiterLimit(), b), b.Options().Quality);
                if (text2 != null)
                {
                    stringBuilder.Append(ResourceStrings2.GetString(-922764462));
                    stringBuilder.Append(text2);
                    stringBuilder.Append('"');
                }
            }
            if (a.GetPen().GetDashPattern().Length != 0)
            {
                bool flag = true;
                List<string> list = new List<string>();
                string text3 = string.Empty;
                float sclFact = 1f;
                // With the Scaled unit, which is the default, dash lengths and the offset are
                // multiplied by the pen width. Example: width 2 and pattern [3, 1] give 6,2.
                if (b.Options().StrokeUnit == LengthUnit.Scaled)
                {
                    sclFact = a.GetPen().GetWidth();
                }
                for (i = 0; i < a.GetPen().GetDashPattern().Length; i++)
                {
                    string text4 = NumberFormatter.FormatNumber(a.GetPen().GetDashPattern()[i] * sclFact,
                        b.Options().Quality);
                    // If any entry cannot be formatted, the whole dash array and its offset are
                    // dropped instead of writing a partial pattern.
                    if (text4 != null)
                    {
                        list.Add(text4);
                    }
                    else
                    {
                        flag = false;
                        break;
                    }
                    // The offset depends only on the pen, so recomputing it on each pass gives the
                    // same value. A zero offset leaves text3 empty, and no offset attribute is
                    // written.
                    if (a.GetPen().GetDashOffset() != 0f)
                    {
                        text3 = NumberFormatter.FormatNumber(a.GetPen().GetDashOffset() * sclFact,
                            b.Options().Quality);
                    }
                }
                if (flag)
                {
                    stringBuilder.Append(ResourceStrings2.GetString(-922764489));
                    for (i = 0; i < list.Count; i++)
                    {
                        if (i > 0)
                        {
                            stringBuilder.Append(',');
                        }
                        stringBuilder.Append(list[i]);
                    }
                    stringBuilder.Append('"');
                    if (!string.IsNullOrEmpty(text3))
                    {
                        stringBuilder.Append(ResourceStrings2.GetString(-922764531));
                        stringBuilder.Append(text3);
                        stringBuilder.Append('"');
                    }
                }
            }
        }
        else
        {
            stringBuilder.Append(ResourceStrings2.GetString(-922764062));
        }
        if (num != 1f)
        {
            string text5 = NumberFormatter.FormatNumber(num, b.Options().Quality);
            if (text5 != null)
            {
                stringBuilder.Append(string.Format(ResourceStrings2.GetString(-922764035), text5));
            }
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922764079), LogLevel.Debug);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Chooses the fill writer by paint type; the gradient, texture and hatch writers add
    /// definitions and return a reference. Missing paint and unknown paint types both yield the
    /// default string.
    /// </summary>
    private static string GetFillAttributes(ShapeGroup a, ExportState b, ReportBuilder c)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a });
        StringBuilder stringBuilder = new StringBuilder();
        string text = ResourceStrings2.GetString(-922764297);
        if (a.GetPaint() == null)
        {
            stringBuilder.Append(text);
        }
        else if (a.GetPaint() is SolidFill)
        {
            stringBuilder.Append(GetSolidFillAttributes(a, b.Options()));
        }
        else if (a.GetPaint() is LinearGradientFill)
        {
            stringBuilder.Append(GetLinearGradientFill(a, b));
        }
        else if (a.GetPaint() is TextureData)
        {
            stringBuilder.Append(GetTextureFill(a, b));
        }
        else if (a.GetPaint() is PathGradientFill)
        {
            stringBuilder.Append(GetPathGradientFill(a, b, c));
        }
        else
        {
            stringBuilder.Append(text);
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922764120), LogLevel.Debug);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Used only for the default stroke in GetStyleAttributes: the color goes through the format
    /// string, then the opacity is added when it can be formatted.
    /// </summary>
    private static string GetSolidFillShortAttributes(ShapeGroup a, ExportOptions b)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a });
        string a2 = string.Empty;
        float num = ((SolidFill)a.GetPaint()).GetShape().Alpha() / 255f;
        string text2 = NumberFormatter.FormatNumber(num, b.Quality);
        a2 = string.Format(ResourceStrings2.GetString(-922764147), TextConversion.FormatIntSeptenary(((SolidFill)a.GetPaint()).GetShape().Red2()), TextConversion.FormatIntSeptenary(((SolidFill)a.GetPaint()).GetShape().Green2()), TextConversion.FormatIntSeptenary(((SolidFill)a.GetPaint()).GetShape().Blue2()));
        if (text2 != null)
        {
            a2 += string.Format(ResourceStrings2.GetString(-922764132), text2);
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922764191), LogLevel.Debug);
        return a2;
    }

    /// <summary>
    /// Writes the full solid fill: color, a fill-rule attribute for Alternate or Winding (any other
    /// mode adds none), then opacity, which is 1 for an opaque fill.
    /// </summary>
    private static string GetSolidFillAttributes(ShapeGroup a, ExportOptions b)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a });
        StringBuilder stringBuilder = new StringBuilder();
        float num = 0f;
        stringBuilder.Append(string.Format(ResourceStrings2.GetString(-922764223),
            TextConversion.FormatIntSeptenary(((SolidFill)a.GetPaint()).GetShape().Red2()),
            TextConversion.FormatIntSeptenary(((SolidFill)a.GetPaint()).GetShape().Green2()),
            TextConversion.FormatIntSeptenary(((SolidFill)a.GetPaint()).GetShape().Blue2())));
        num = ((SolidFill)a.GetPaint()).GetShape().Alpha() / 255f;
        switch (a.GetClip())
        {
        case PolygonFillMode.Alternate:
            stringBuilder.Append(ResourceStrings2.GetString(-922764227));
            break;
        case PolygonFillMode.Winding:
            stringBuilder.Append(ResourceStrings2.GetString(-922764200));
            break;
        }
        string text = NumberFormatter.FormatNumber(num, b.Quality);
        if (text != null)
        {
            stringBuilder.Append(string.Format(ResourceStrings2.GetString(-922764270), text));
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922763800), LogLevel.Debug);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Appends a linear gradient to the definitions buffer and returns a reference to it. The id is
    /// the buffer length plus one, and each entry lengthens the buffer, so ids differ within one
    /// Render. An empty buffer gives 1, and 120 characters already written give 121.
    /// </summary>
    private static string GetLinearGradientFill(ShapeGroup a, ExportState b)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a });
        RasterizationQualityValue rasterizationQuality = b.Options().Quality;
        StringBuilder stringBuilder = new StringBuilder();
        var gradient = a.GetPaint() as LinearGradientFill;
        if (gradient == null)
            return string.Empty;

        if (b.Definitions() == null) return String.Empty;
        var idGrad = (b.Definitions().Length + 1).ToString();

        StringBuilder stringBuilderGradient = new StringBuilder();
        stringBuilderGradient.Append(Indent(1));
        stringBuilderGradient.Append(ResourceStrings2.GetString(-922763829));

        if (gradient.GetTransform() != null)
        {
            stringBuilderGradient.Append(FormatTransform(gradient.GetTransform(), rasterizationQuality));
        }


        // Both points must be non-zero to be used; if either is zero, the bounds supply a line
        // from (X, Y) to (Right, Top). A coordinate that cannot be formatted drops the id and line
        // attributes, but the stops are still written.
        if (!gradient.GetStartPoint().IsZero() && !gradient.GetEndPoint().IsZero())
        {
            var startX = NumberFormatter.FormatNumber(gradient.GetStartPoint().GetX(), rasterizationQuality);
            var startY = NumberFormatter.FormatNumber(gradient.GetStartPoint().GetY(), rasterizationQuality);
            var endX = NumberFormatter.FormatNumber(gradient.GetEndPoint().GetX(), rasterizationQuality);
            var endY = NumberFormatter.FormatNumber(gradient.GetEndPoint().GetY(), rasterizationQuality);

            if (startX != null && startY != null && endX != null && endY != null)
            {
                stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763867), new object[] { idGrad, startX, startY, endX, endY }));
            }
        }
        else
        {
            var startX = NumberFormatter.FormatNumber(gradient.GetBounds().GetX(), rasterizationQuality);
            var startY = NumberFormatter.FormatNumber(gradient.GetBounds().GetY(), rasterizationQuality);
            var endX = NumberFormatter.FormatNumber(gradient.GetBounds().GetRight(), rasterizationQuality);
            var endY = NumberFormatter.FormatNumber(gradient.GetBounds().GetTop(), rasterizationQuality);

            if (startX != null && startY != null && endX != null && endY != null)
            {
                stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763867), new object[] { idGrad, startX, startY, endX, endY }));
            }

        }

        // Stops use FormatColor, which carries no alpha.
        stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763888), Indent(2), FormatColor(gradient.GetStartColor())));
        stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763967), Indent(2), FormatColor(gradient.GetEndColor())));
        stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763984), Indent(1)));


        b.Definitions().Append(stringBuilderGradient.ToString());
        b.Definitions().Append('\n');

        stringBuilder.Append(string.Format(ResourceStrings2.GetString(-922764012), idGrad));

        MessageBus.Publish(ResourceStrings2.GetString(-922763540), LogLevel.Debug);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Writes a pattern tile sized to the image's pixel dimensions, read from the texture bytes,
    /// with the image inside it. The image is either a reference to a file produced by the image
    /// handler or inline base64. Returns empty when the size cannot be formatted.
    /// </summary>
    private static string GetTextureFill(ShapeGroup a, ExportState b)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a });
        RasterizationQualityValue rasterizationQuality = b.Options().Quality;
        StringBuilder stringBuilder = new StringBuilder();
        var gradient = a.GetPaint() as TextureData;
        if (gradient == null)
            return string.Empty;

        RasterBounds imageInfo = ImageFormatDetector.ReadImageInfo(gradient.GetPixelData());
        var rect = new FloatRect(0f, 0f, (float)imageInfo.GetWidth(), (float)imageInfo.GetHeight());
        var width = NumberFormatter.FormatNumber(rect.GetWidth(), rasterizationQuality);
        var height = NumberFormatter.FormatNumber(rect.GetHeight(), rasterizationQuality);

        if (width == null || height == null)
            return string.Empty;

        if (b.Definitions() == null)
            return string.Empty;
        var gradientId = (b.Definitions().Length + 1).ToString();

        var stringBuilderGradient = new StringBuilder();
        stringBuilderGradient.Append(Indent(1)).Append(ResourceStrings2.GetString(-922763561));

        if (gradient.GetTransform() != null)
            stringBuilderGradient.Append(FormatTransform(gradient.GetTransform(), rasterizationQuality).Replace(ResourceStrings2.GetString(-922763560), ResourceStrings2.GetString(-922763601)));
        stringBuilderGradient.AppendFormat(ResourceStrings2.GetString(-922763585), gradientId, width, height);
        stringBuilderGradient.AppendFormat(ResourceStrings2.GetString(-922763701), Indent(2));
        stringBuilderGradient.Append(ResourceStrings2.GetString(-922763687));
        stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763722), width, height));

        // isEmbeed starts true and is passed by ref; the handler sets it false to have a file name
        // written instead of inline data. ImageCounter is raised before the call, so numbering
        // starts at 1 and is shared with WriteBitmap.
        bool isEmbeed = true;
        if (b.Options().ImageHandler != null)
        {
            b.SetImageCounter(b.ImageCounter() + 1);
            var filePartName = b.Options().ImageHandler.Decode(gradient.GetPixelData(), ContextBase2.Png,
                ResourceStrings2.GetString(-922763754) + b.ImageCounter() + ResourceStrings2.GetString(-923292618), ref isEmbeed);

            if (!isEmbeed)
            {
                stringBuilderGradient.Append(ResourceStrings2.GetString(-922763271) + '"' + filePartName + '"');
            }
            else
            {
                stringBuilderGradient.Append(ResourceStrings2.GetString(-922763752));
                stringBuilderGradient.Append(ResourceStrings2.GetString(-923342287));
                stringBuilderGradient.Append(ResourceStrings2.GetString(-923355380));
                stringBuilderGradient.Append(Convert.ToBase64String(gradient.GetPixelData()) + ResourceStrings2.GetString(-923309250));
            }
        }
        else
        {
            stringBuilderGradient.Append(ResourceStrings2.GetString(-922763752));
            stringBuilderGradient.Append(ResourceStrings2.GetString(-923342287));
            stringBuilderGradient.Append(ResourceStrings2.GetString(-923355380));
            stringBuilderGradient.Append(Convert.ToBase64String(gradient.GetPixelData()) + ResourceStrings2.GetString(-923309250));
        }
        stringBuilderGradient.Append(ResourceStrings2.GetString(-923407769));

        stringBuilderGradient.AppendFormat(ResourceStrings2.GetString(-922763306), Indent(1)).Append('\n');

        b.Definitions().Append(stringBuilderGradient.ToString());

        stringBuilder.AppendFormat(ResourceStrings2.GetString(-922764012), gradientId);

        MessageBus.Publish(ResourceStrings2.GetString(-922763359), LogLevel.Debug);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Turns a hatch into two definitions: a gradient whose focus and radius are percentages of the
    /// hatch path's bounds, and an entry wrapping the hatch path under the hatch transform.
    /// Example: bounds (0,0)–(200,100) with focus (50,25) give widthPerc 200, radius
    /// (200−50)/200×100 = 75, focus x 50/200×100 = 25 and focus y 25/100×100 = 25.
    /// </summary>
    private static string GetPathGradientFill(ShapeGroup a, ExportState b, ReportBuilder c)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a });
        StringBuilder stringBuilder = new StringBuilder();
        var tiledHatch = a.GetPaint() as PathGradientFill;
        if (tiledHatch == null)
            return string.Empty;

        if (b.Definitions() == null) return String.Empty;

        Vector3D2 patternBounds = new Vector3D2(0d, 0d);
        Vector3D2 patternBounds2 = new Vector3D2(0d, 0d);

        // Both vectors are passed by ref and come back as the path's corners; their difference
        // gives width and height below, computed with an identity transform.
        tiledHatch.GetPathData().Recalculate(ref patternBounds, ref patternBounds2, new Transform2(), false);

        var id = (b.Definitions().Length + 1).ToString();

        float width = (float)(patternBounds2.GetX() - patternBounds.GetX());
        float height = (float)(patternBounds2.GetY() - patternBounds.GetY());
        float widthPerc = Math.Max(width, height);

        float radiusPer = (float)(patternBounds2.GetX() - tiledHatch.GetFocusPoint().GetX()) / widthPerc * 100f;
        // A non-positive upper corner gives 0 instead of being divided by; the radius is divided
        // by the larger side instead.
        float focusXPer = (float)(patternBounds2.GetX() > 0d ? tiledHatch.GetFocusPoint().GetX() / patternBounds2.GetX() : 0d) * 100f;
        float focusYPer = (float)(patternBounds2.GetY() > 0d ? tiledHatch.GetFocusPoint().GetY() / patternBounds2.GetY() : 0d) * 100f;
        float boundsXPer = (float)(patternBounds2.GetX() > 0d ? tiledHatch.GetBoundsRect().GetX() / patternBounds2.GetX() : 0d) * 100f;
        float boundsYPer = (float)(patternBounds2.GetY() > 0d ? tiledHatch.GetBoundsRect().GetY() / patternBounds2.GetY() : 0d) * 100f;

        string focusXDec = NumberFormatter.FormatNumber(focusXPer, b.Options().Quality);
        string focusYDec = NumberFormatter.FormatNumber(focusYPer, b.Options().Quality);

        if (focusXDec == null || focusYDec == null)
            return string.Empty;

        StringBuilder stringBuilderGradient = new StringBuilder();
        // radiusPer is passed unformatted, so string.Format writes it with its own float
        // formatting under the invariant culture that Render set.
        stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763390), new object[] { Indent(1), focusXDec, focusYDec, radiusPer }));

        // Zero bound offsets are left out of the gradient.
        if (boundsXPer != 0f)
        {
            var boundsXDec = NumberFormatter.FormatNumber(boundsXPer, b.Options().Quality);
            if (boundsXDec != null)
                stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763449), boundsXDec));
        }
        if (boundsYPer != 0f)
        {
            var boundsYDec = NumberFormatter.FormatNumber(boundsYPer, b.Options().Quality);
            if (boundsYDec != null)
                stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763434), boundsYDec));
        }

        stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763483)));
        stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763508), id));
        stringBuilderGradient.Append('>');

        // Offsets run forward while color and opacity come from the mirrored segment. Example:
        // with three segments, the first stop takes its offset from segment 0 and its color from
        // segment 2. A scale that cannot be formatted drops that stop.
        for (var i = 0; i < tiledHatch.GetSegments().Length; i++)
        {
            var stopBottom = tiledHatch.GetSegments()[tiledHatch.GetSegments().Length - i - 1];
            var stopTop = tiledHatch.GetSegments()[i];

            // Alpha 0–255 maps to opacity 0–1.
            var opacity = stopBottom.GetUnits().Alpha() / 255f;

            var offset = NumberFormatter.FormatNumber(stopTop.GetScale() * 100f, b.Options().Quality);

            if (offset != null)
            {
                stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922763492), new object[]
                {
                    Indent(2),
                    offset,
                    FormatColor(stopBottom.GetUnits()),
                    NumberFormatter.FormatNumber(opacity, b.Options().Quality)
                }));
            }
        }
        stringBuilderGradient.Append(string.Format(ResourceStrings2.GetString(-922767144), Indent(1)));

        b.Definitions().Append(stringBuilderGradient.ToString());

        b.Definitions().Append('\n');

        // The second id is taken after the gradient and its newline are appended, so it always
        // differs from the first.
        var idStrt = (b.Definitions().Length + 1).ToString();

        var stringBuilderEnt = new StringBuilder();
        stringBuilderEnt.Append(string.Format(ResourceStrings2.GetString(-922767172), idStrt));
        stringBuilderEnt.Append(string.Format(ResourceStrings2.GetString(-922767210), FormatTransform(tiledHatch.GetTransform(), b.Options().Quality)));

        // A fixed fill entry is pushed so the hatch path written below uses it instead of the
        // enclosing fill, and it is popped right after. The path is written at depth 1 with the
        // current transforms and stroke entries still in effect.
        b.PushCloseTag(ResourceStrings2.GetString(-922767257));
        stringBuilderEnt.Append(WriteElement(tiledHatch.GetPathData(), 1, b, c));
        b.PopCloseTag();

        stringBuilderEnt.Append(ResourceStrings2.GetString(-922767245));
        stringBuilderEnt.Append(ResourceStrings2.GetString(-922767289));

        b.Definitions().Append(stringBuilderEnt.ToString());

        b.Definitions().Append('\n');


        stringBuilder.Append(string.Format(ResourceStrings2.GetString(-922767288), idStrt, id));

        MessageBus.Publish(ResourceStrings2.GetString(-922767298), LogLevel.Debug);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// The flag passed to CurveTo tells it whether this curve follows an earlier enabled segment in
    /// the same run, that is, whether the index is not 0.
    /// </summary>
    private static string WriteBezier(int a, BezierSegment b, RasterizationQualityValue c)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a, b });
        var formatter = new NumberFormatter(c);
        formatter.CurveTo(b.GetCurve().GetStartPoint(), b.GetCurve().GetStartHandle(), b.GetCurve().GetEndHandle(), b.GetCurve().GetEndPoint(), a != 0);
        MessageBus.Publish(ResourceStrings2.GetString(-922767334), LogLevel.Debug);
        return formatter.GetResult();
    }

    /// <summary>
    /// Only the first point of a run's first segment is a move. Every later point, including the
    /// first point of following polylines, continues with a line, so the run stays one connected
    /// subpath.
    /// </summary>
    private static string WritePolyline(int a, PointSequence3 b, RasterizationQualityValue c)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a, b });
        NumberFormatter formatter = new NumberFormatter(c);
        for (int i = 0; i < b.GetPoints().Count; i++)
        {
            Vector3D2 prop = b.GetPoints()[i];
            if (a == 0 && i == 0)
            {
                formatter.MoveTo(prop);
            }
            else
            {
                formatter.LineTo(prop);
            }
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922766906), LogLevel.Debug);
        return formatter.GetResult();
    }

    /// <summary>
    /// Copies the part of a inside rectangle b into a new bitmap of b's size by drawing a shifted
    /// by −X, −Y; the caller must dispose the result. Convert.ToInt32 rounds halves to even, so a
    /// width of 10.5 gives 10 pixels and 11.5 gives 12.
    /// </summary>
    internal static RasterImage3 RotateBitmap(RasterImage3 a, FloatRect b)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a, b });
        RasterImage3 bitmap = new RasterImage3(Convert.ToInt32(b.GetWidth()), Convert.ToInt32(b.GetHeight()));
        using (var surface = RenderBridge.FromHandle(bitmap))
        {
            surface.Blit(a, -b.GetX(), -b.GetY());
        }
        MessageBus.Publish(ResourceStrings2.GetString(-922766942), LogLevel.Debug);
        return bitmap;
    }

    private static string WriteBitmap(BitmapTexture element, ExportState state, int sdepth)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { element, sdepth });
        var decimalOptions = state.Options().Quality;
        Canvas2 canvas = Canvas2.OpenStream(new MemoryStream(element.GetPixelData()));
        RasterImage3 image2 = null;
        try
        {
            // Metafile formats are rasterized at the canvas size. Any other format must already be
            // a RasterImage3, since the direct cast throws otherwise, and then image2 and canvas
            // are the same object.
            if (ImageFormatId.GetWmf().Equals(canvas.GetUnit()) || ImageFormatId.GetEmf().Equals(canvas.GetUnit()))
            {
                image2 = new RasterImage3(canvas, canvas.GetWidth(), canvas.GetHeight());
            }
            else
            {
                image2 = (RasterImage3)canvas;
            }

            var dataStr = new StringBuilder(string.Format(ResourceStrings2.GetString(-922763701), Indent(sdepth)));

            float sizeWidth = element.GetSize().GetX();
            float sizeHeight = element.GetSize().GetY();
            var location = NumberFormatter.FormatNumber(element.GetOrigin().GetX(), decimalOptions);
            var locationY = NumberFormatter.FormatNumber(element.GetOrigin().GetY(), decimalOptions);
            var widthValue = NumberFormatter.FormatNumber(sizeWidth, decimalOptions);
            var height = NumberFormatter.FormatNumber(sizeHeight, decimalOptions);
            // A coordinate or size that cannot be formatted drops the image; the finally block
            // still disposes what was opened.
            if (location == null || locationY == null || widthValue == null || height == null)
                return string.Empty;
            dataStr.Append(string.Format(ResourceStrings2.GetString(-922766919), location, locationY));

            byte[] imageInBytes;
            // Non-zero margins crop the image: the canvas bounds in pixels are reduced by
            // CropRectangle, and the region is copied out and encoded as PNG. Otherwise PNG data
            // passes through unchanged, and any other raster format is re-encoded as PNG.
            if (element.GetPalette() != null && !element.GetPalette().IsZero())
            {
                var margins = element.GetPalette();
                UnitKind unit = UnitKind.Pixel;
                FloatRect bounds = canvas.MeasureBounds(ref unit);
                element.BuildPlacement();
                bounds = margins.CropRectangle(bounds);

                RasterImage3 subImage = RotateBitmap(image2, bounds);
                // The cropped copy is disposed even if encoding throws, because RotateBitmap hands
                // ownership to this caller.
                try
                {
                    var outputBitmapStream = new MemoryStream();
                    subImage.Write6(outputBitmapStream, ImageFormatId.GetPng());
                    imageInBytes = outputBitmapStream.ToArray();
                }
                finally
                {
                    if (subImage != null)
                        subImage.Dispose();
                }
            }
            else if (ImageFormatId.GetPng().Equals(canvas.GetUnit()))
            {
                imageInBytes = element.GetPixelData();
            }
            else
            {
                var outputBitmapStream = new MemoryStream();
                image2.Write6(outputBitmapStream, ImageFormatId.GetPng());
                imageInBytes = outputBitmapStream.ToArray();
            }

            bool isEmbeed = true;
            // This is the same embedding choice as in GetTextureFill; the shared counter keeps
            // generated names distinct across bitmaps and textures.
            if (state.Options().ImageHandler != null)
            {
                state.SetImageCounter(state.ImageCounter() + 1);
                var filePartName = state.Options().ImageHandler.Decode(imageInBytes, ContextBase2.Png,
                    ResourceStrings2.GetString(-922763754) + state.ImageCounter() + ResourceStrings2.GetString(-923292618), ref isEmbeed);
                if (!isEmbeed)
                {
                    dataStr.Append(ResourceStrings2.GetString(-922763271) + '"' + filePartName + '"');
                }
                else
                {
                    dataStr.Append(ResourceStrings2.GetString(-922763752));
                    dataStr.Append(ResourceStrings2.GetString(-923342287));
                    dataStr.Append(ResourceStrings2.GetString(-923355380));
                    dataStr.Append(Convert.ToBase64String(imageInBytes) + ResourceStrings2.GetString(-923309250));
                }
            }
            else
            {
                dataStr.Append(ResourceStrings2.GetString(-922763752));
                dataStr.Append(ResourceStrings2.GetString(-923342287));
                dataStr.Append(ResourceStrings2.GetString(-923355380));
                dataStr.Append(Convert.ToBase64String(imageInBytes) + ResourceStrings2.GetString(-923309250));
            }

            dataStr.Append(string.Format(ResourceStrings2.GetString(-922763722), widthValue, height));
            dataStr.Append(ResourceStrings2.GetString(-923407769));
            return dataStr.ToString();
        }
        finally
        {
            if (image2 != null)
            {
                image2.Dispose();
            }
            // In the cast case canvas and image2 are the same object, and the reference check
            // keeps it from being disposed twice.
            if (canvas != null && !ReferenceEquals(canvas, image2))
            {
                canvas.Dispose();
            }
            MessageBus.Publish(ResourceStrings2.GetString(-922766958), LogLevel.Debug);
        }
    }

    /// <summary>
    /// With ExpandBlocks, the text is turned into outline groups by ShapeGroup.FromText and written
    /// as ordinary elements, so it takes styles from the stacks. Otherwise a text element is
    /// written and its font may be registered in the ReportBuilder.
    /// </summary>
    private static string WriteText(TextShape path, int depth, ExportState state, ReportBuilder stack)
    {
        if (!path.IsEnabled()) return string.Empty;
        string mtransform = string.Empty;
        if (state.Options().ExpandBlocks)
        {
            var m3d = ShapeGroup.FromText(path.GetText(), path.GetFont(), path.GetLocation(), path.GetBounds(), 1.0f);
            var newPath = new ShapeGroup();

            // Every child except the last is examined. Each ShapeGroup child has its vertical
            // offset cancelled by an appended translation, so lines are placed only by the
            // combined transform set below.
            for (int i = 0; i < m3d.ChildCount() - 1; i++)
            {
                if (m3d[i] is ShapeGroup)
                {
                    var childLine = (ShapeGroup)m3d[i];
                    childLine.GetCurrent().Translate(0d, -childLine.GetCurrent().GetOffsetY(),
                        MatrixOrder.Append);
                    newPath.AddChild(childLine);
                }
            }
            newPath.SetCurrent(new Transform2(1, 0, 0, 1, 0, 0));
            Transform2 matrx = new Transform2(1, 0, 0, 1, 0, 0);
            if (path.GetCurrent() != null)
            {
                matrx = new Transform2(path.GetCurrent().GetM11(),
                    path.GetCurrent().GetM12(), path.GetCurrent().GetM21(),
                    path.GetCurrent().GetM22(), path.GetCurrent().GetOffsetX(),
                    path.GetCurrent().GetOffsetY());
            }
            // The copy of the text transform has the position taken out of its offset before being
            // appended. The position is then prepended as a translation, so it applies in the
            // text's own coordinates ahead of the rest of the transform.
            matrx.SubtractOffset(path.GetPosition());
            newPath.GetCurrent().Multiply(matrx, MatrixOrder.Append);


            newPath.GetCurrent().Translate(path.GetPosition().GetX(), path.GetPosition().GetY(), MatrixOrder.Prepend);

            mtransform = WriteElement(newPath, depth, state, stack);
        }
        else
        {
            mtransform = WriteTextElement(null, path, depth, state.Options().ImageHandler, stack, state.Options().Quality);
        }

        return mtransform;
    }

    private static string WriteTextElement(ToleranceValue owner, TextShape path, int depth, IStringCodec svgExporter, ReportBuilder stack, RasterizationQualityValue rasterizationQuality)
    {
        var imageProps = new NumberFormatter(rasterizationQuality);
        imageProps.NewLine().Indent(depth).OpenText();

        if (path.GetCurrent() != null)
            imageProps.AppendTransform(path.GetCurrent());

        imageProps.AddAttribute(ResourceStrings2.GetString(-923320733), (float)path.GetPosition().GetX()).AddAttribute(ResourceStrings2.GetString(-923301314), (float)path.GetPosition().GetY());

        // Only the underline and strikeout bits matter. Strikeout alone, underline alone and both
        // together each give a different decoration value; both is strikeout's text plus a
        // separate underline suffix.
        var underlineStrikeoutValue = path.GetFont().GetStyle() & (FontStyle3.Underline | FontStyle3.Strikeout);
        if (underlineStrikeoutValue != 0)
        {
            var strOut = (underlineStrikeoutValue & FontStyle3.Strikeout) != 0 ? ResourceStrings2.GetString(-923519944) : string.Empty;
            if ((underlineStrikeoutValue & FontStyle3.Underline) != 0)
                strOut += strOut.Length == 0 ? ResourceStrings2.GetString(-923519961) : ResourceStrings2.GetString(-922766985);
            imageProps.AddAttribute(ResourceStrings2.GetString(-923513009), strOut);
        }

        var styleAdapter = imageProps.BeginStyle();
        styleAdapter.AddFilter(path.GetOrigin());
        styleAdapter.SetLabel(path.GetFont().GetFamilyName());
        // Fonts are registered once per family name per ReportBuilder. The codec's SetOptions
        // fills the container to choose a mode. External embeds the font data as base64 with a
        // type taken from the file extension, and Embedded needs a source path and records it. Any
        // other result registers nothing.
        if (svgExporter != null &&
            !stack.ContainsEntry(path.GetFont().GetFamilyName()))
        {
            var container = new StreamContainer2();
            container.SetFileName(path.GetFont().GetSource().GetFileName());

            // The font data stream is disposed when this block ends, so the base64 encoding and
            // any copy must finish inside it.
            using (var stream = path.GetFont().GetSource().GetData().OpenStream())
            {
                container.SetContentStream(stream);

                svgExporter.SetOptions(container);
                if (container.GetExtraInfo() == ExtraInfo.External)
                {
                    var srt = Path.GetExtension(path.GetFont().GetSource().GetFileName());
                    string typeReference = null;
                    // Two extensions are recognized; the first and any unrecognized extension
                    // share one type value.
                    if (srt == ResourceStrings2.GetString(-923521988))
                    {
                        typeReference = ResourceStrings2.GetString(-922767034);
                    }
                    else if (srt == ResourceStrings2.GetString(-922767878))
                    {
                        typeReference = ResourceStrings2.GetString(-922767878);
                    }
                    else
                    {
                        typeReference = ResourceStrings2.GetString(-922767034);
                    }

                    var hrefvalue = new StringBuilder(ResourceStrings2.GetString(-922767017));
                    hrefvalue.Append(typeReference);
                    hrefvalue.Append(ResourceStrings2.GetString(-922767057));
                    hrefvalue.Append(stack.EncodeBase64(container.GetContentStream()));

                    stack.AppendEntry(path.GetFont().GetFamilyName(), hrefvalue.ToString());
                }
                else if (container.GetExtraInfo() == ExtraInfo.Embedded)
                {
                    if (string.IsNullOrWhiteSpace(container.GetSourcePath()))
                    {
                        throw new ArgumentException(ResourceStrings2.GetString(-922767102));
                    }
                    // Content is copied to the auxiliary stream when one is given. That stream is
                    // disposed afterwards only if IsCompressed is true; otherwise it is left open.
                    if (container.GetAuxiliaryStream() != null)
                    {
                        try
                        {
                            CopyStream(container.GetContentStream(), container.GetAuxiliaryStream());
                        }
                        finally
                        {
                            if (container.IsCompressed())
                                container.GetAuxiliaryStream().Dispose();
                        }
                    }
                    stack.AppendEntry(path.GetFont().GetFamilyName(), container.GetSourcePath());
                }
            }
        }

        if (path.GetFont().IsFlippedX())
        {
            styleAdapter.SetTitle(ResourceStrings2.GetString(-923398787));
        }

        if (path.GetFont().IsFlippedY())
        {
            styleAdapter.SetDescription(ResourceStrings2.GetString(-923398808));
        }

        // Font size is the last attribute before the start tag closes. The text sits on its own
        // line between newline calls, and the element closes at the same indent it opened with.
        styleAdapter.Build().AddAttribute(ResourceStrings2.GetString(-923519617), path.GetFont().GetSize()).CloseStartTag().NewLine().AppendContent(path.GetText()).NewLine().Indent(depth).CloseText();
        return imageProps.GetResult();
    }

    /// <summary>
    /// Decides where an element's markup goes. Without shared grouping it is returned as is.
    /// Otherwise the three parts are stored in the element's record for WriteSharedGroups. Inside a
    /// keyed ancestor (Depth above 0) the markup stays inline, while a keyed element with no keyed
    /// ancestor is filed under its key and removed from the body.
    /// </summary>
    private static string FinishElement(NodeBase5 a, ExportState b, ItemRecord c, string d, string e, string f)
    {
        if (b.ActiveNodes() == null)
        {
            return d + e + f;
        }
        if (c != null)
        {
            c.SetName(d);
            c.SetDescription(e);
            c.SetLabel(f);
        }
        if (b.Depth() > 0)
        {
            return d + e + f;
        }
        string text = GetReferenceKey(a, b);
        if (text != null)
        {
            // There is one map per key value, created on first use, so all elements sharing a key
            // end up in one wrapper.
            if (!b.PathGroups().TryGetValue(text, out Dictionary<int, Dictionary<ItemRecord, HashSet<ItemRecord>>> dictionary))
            {
                dictionary = new Dictionary<int, Dictionary<ItemRecord, HashSet<ItemRecord>>>();
                b.PathGroups().Add(text, dictionary);
            }
            LinkToParents(c, dictionary, b);
            return string.Empty;
        }
        else
        {
            return d + e + f;
        }
    }

    /// <summary>
    /// Keys exist only for the entity-handle target; every other target returns null and nothing is
    /// grouped. For that target, the key is the value stored in the entity's extended data, and an
    /// entity without that entry returns null.
    /// </summary>
    private static string GetReferenceKey(NodeBase5 a, ExportState b)
    {
        string bytes = string.Empty;
        if (b.Options().TargetFormat == FormatTarget.AcdbEntityHandle)
        {
            bytes = ResourceStrings2.GetString(-923305194);
        }
        if (!string.IsNullOrEmpty(bytes) && a.GetExtendedData().ContainsKey(bytes))
        {
            return a.GetExtendedData()[bytes];
        }
        return null;
    }

    /// <summary>
    /// Walks the ancestors from innermost to outermost, recording at each ancestor's index that it
    /// contains the previous record, then moving up. Example: ancestors [R0, R1] and element N give
    /// R1→{N} at level 1 and R0→{R1} at level 0. The set holds each child once, so several keyed
    /// elements under one ancestor share its entry.
    /// </summary>
    private static void LinkToParents(ItemRecord a, Dictionary<int, Dictionary<ItemRecord, HashSet<ItemRecord>>> b, ExportState c)
    {
        for (int i = c.ActiveNodes().Count - 1; i >= 0; i--)
        {
            ItemRecord link = c.ActiveNodes()[i];
            if (!b.TryGetValue(i, out Dictionary<ItemRecord, HashSet<ItemRecord>> dictionary))
            {
                dictionary = new Dictionary<ItemRecord, HashSet<ItemRecord>>();
                b[i] = dictionary;
            }
            if (!dictionary.TryGetValue(link, out HashSet<ItemRecord> list))
            {
                list = new HashSet<ItemRecord>();
                dictionary[link] = list;
            }
            if (!list.Contains(a))
            {
                list.Add(a);
            }
            a = link;
        }
    }

    /// <summary>
    /// The six values are written in the order M11, M12, M21, M22, OffsetX, OffsetY. If any cannot
    /// be formatted the whole transform is left out, and a null transform also gives an empty
    /// string.
    /// </summary>
    private static string FormatTransform(Transform2 a, RasterizationQualityValue b)
    {
        if (a == null)
        {
            return string.Empty;
        }
        var a1 = NumberFormatter.FormatNumber(a.GetM11(), b);
        var b1 = NumberFormatter.FormatNumber(a.GetM12(), b);
        var c1 = NumberFormatter.FormatNumber(a.GetM21(), b);
        var d1 = NumberFormatter.FormatNumber(a.GetM22(), b);
        var e1 = NumberFormatter.FormatNumber(a.GetOffsetX(), b);
        var f1 = NumberFormatter.FormatNumber(a.GetOffsetY(), b);
        if (a1 == null || b1 == null || c1 == null || d1 == null || e1 == null || f1 == null)
        {
            return string.Empty;
        }
        return string.Format(ResourceStrings2.GetString(-922766614), (a1), (b1), (c1), (d1), (e1), (f1));
    }

    /// <summary>
    /// With ScaleStrokes, a width whose on-screen size (width × stroke scale) falls below
    /// ComputedScale is raised by blending. The blend is MinScaleRatio of ComputedScale plus the
    /// rest of the on-screen width, divided back by the scale. Width 0.1, scale 2, ComputedScale
    /// 1.2 and ratio 0.25 give (0.3 + 0.15) / 2 = 0.225, which is 0.45 on screen.
    /// </summary>
    private static double AdjustStrokeWidth(double a, ExportState b)
    {
        if (b.Options().ScaleStrokes)
        {
            double num = b.StrokeScale();
            if (a * num < b.Options().ComputedScale)
            {
                return (b.Options().MinScaleRatio * b.Options().ComputedScale + (1f - b.Options().MinScaleRatio) * num * a) / num;
            }
        }
        return a;
    }

    /// <summary>
    /// '#' followed by red, green and blue, each through TextConversion.FormatIntSeptenary; alpha
    /// is carried by separate opacity attributes.
    /// </summary>
    private static string FormatColor(ArgbColor3 a)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append('#');
        stringBuilder.Append(TextConversion.FormatIntSeptenary(a.Red2()));
        stringBuilder.Append(TextConversion.FormatIntSeptenary(a.Green2()));
        stringBuilder.Append(TextConversion.FormatIntSeptenary(a.Blue2()));
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Four spaces per level, so Indent(3) returns twelve spaces and Indent(0) returns an empty
    /// string.
    /// </summary>
    private static string Indent(int a)
    {
        var count = a * 4;
        return new string((char)32, count);
    }

    /// <summary>
    /// Copies from the current positions in 32768-byte chunks until Read returns 0, then flushes
    /// the destination; neither stream is rewound or closed here.
    /// </summary>
    private static void CopyStream(Stream a, Stream b)
    {
        MessageBus.Dispatch(ResourceStrings2.GetString(-923519868), LogLevel.Debug, new object[] { a, b });
        byte[] buffer = new byte[32768];
        int count;
        while ((count = a.Read(buffer, 0, buffer.Length)) > 0)
        {
            b.Write(buffer, 0, count);
        }
        b.Flush();
        MessageBus.Publish(ResourceStrings2.GetString(-922766682), LogLevel.Debug);
    }

    /// <summary>
    /// Holds everything one Render call shares across the recursive walk: options, pending path
    /// runs, the transform list, parallel style stacks, the definitions buffer, counters, the
    /// ancestor list and the shared-group map. Render creates a new instance each time, so ids and
    /// counters restart with every call.
    /// </summary>
    internal sealed class ExportState
    {
        private ExportOptions options;

        private readonly RunBuffer pendingRuns = new RunBuffer();

        /// <summary>
        /// A list rather than a stack, so both UpdateStrokeScale and CurrentTransform can walk it;
        /// entries flagged ResetsTransform end those walks.
        /// </summary>
        private readonly List<ExportState.TransformEntry> transforms = new List<ExportState.TransformEntry>();

        /// <summary>
        /// A true top means the walk is inside a clip definition, and style pushes are skipped
        /// while it is.
        /// </summary>
        private readonly Stack<bool> flags = new Stack<bool>();

        /// <summary>
        /// The top is the closed flag of the innermost entity being written, read whenever a run is
        /// closed.
        /// </summary>
        private readonly Stack<bool> siblings = new Stack<bool>();

        /// <summary>
        /// Stroke attribute texts pushed by PushStyles.
        /// </summary>
        private readonly Stack<string> openTags = new Stack<string>();

        /// <summary>
        /// Fill attribute texts; GetPathGradientFill also pushes a fixed entry here for the hatch
        /// path.
        /// </summary>
        private readonly Stack<string> closeTags = new Stack<string>();

        /// <summary>
        /// Solid-fill short texts, used to build a default stroke when no stroke entry is on the
        /// stack.
        /// </summary>
        private readonly Stack<string> attributes = new Stack<string>();

        private readonly StringBuilder definitions = new StringBuilder();

        /// <summary>
        /// Maps key value, then ancestor level, then parent record, to child records; it stays null
        /// unless a target format is set.
        /// </summary>
        private Dictionary<string, Dictionary<int, Dictionary<ItemRecord, HashSet<ItemRecord>>>> pathGroups;

        /// <summary>
        /// strokeScale is cached and recomputed only after a transform push or pop has cleared this
        /// flag.
        /// </summary>
        private bool strokeScaleValid;

        private double strokeScale;

        private int imageCounter;

        private int groupCounter;

        private int nodeCounter;

        /// <summary>
        /// Records of the entities currently being walked, outermost first; null turns shared
        /// grouping off.
        /// </summary>
        private List<ItemRecord> activeNodes;

        /// <summary>
        /// Number of keyed entities currently open on the walk.
        /// </summary>
        private int depth;

        public ExportOptions Options()
        {
            return options;
        }

        public void SetOptions(ExportOptions a)
        {
            options = a;
        }

        public int ImageCounter()
        {
            return imageCounter;
        }

        public void SetImageCounter(int a)
        {
            imageCounter = a;
        }

        public int GroupCounter()
        {
            return groupCounter;
        }

        public void SetGroupCounter(int a)
        {
            groupCounter = a;
        }

        public StringBuilder Definitions()
        {
            return definitions;
        }

        public RunBuffer PendingRuns()
        {
            return pendingRuns;
        }

        public List<ItemRecord> ActiveNodes()
        {
            return activeNodes;
        }

        public void SetActiveNodes(List<ItemRecord> a)
        {
            activeNodes = a;
        }

        public Dictionary<string, Dictionary<int, Dictionary<ItemRecord, HashSet<ItemRecord>>>> PathGroups()
        {
            return pathGroups;
        }

        public void SetPathGroups(Dictionary<string, Dictionary<int, Dictionary<ItemRecord, HashSet<ItemRecord>>>> a)
        {
            pathGroups = a;
        }

        public int Depth()
        {
            return depth;
        }

        public void SetDepth(int a)
        {
            depth = a;
        }

        /// <summary>
        /// An entry added here is still included by the stroke-scale walk but stops it there, and
        /// it stops CurrentTransform before being included.
        /// </summary>
        public void PushClip(Transform2 a)
        {
            transforms.Add(new ExportState.TransformEntry(a, true));
            strokeScaleValid = false;
        }

        public void PushTransform(Transform2 a)
        {
            transforms.Add(new ExportState.TransformEntry(a, false));
            strokeScaleValid = false;
        }

        public void PopTransform()
        {
            transforms.RemoveAt(transforms.Count - 1);
            strokeScaleValid = false;
        }

        public double StrokeScale()
        {
            UpdateStrokeScale();
            return strokeScale;
        }

        public void PushFlag(bool a)
        {
            flags.Push(a);
        }

        public void PopFlag()
        {
            flags.Pop();
        }

        /// <summary>
        /// An empty stack counts as not being inside a clip.
        /// </summary>
        public bool HasPendingFlag()
        {
            if (flags.Count >= 1)
            {
                return flags.Peek();
            }
            return false;
        }

        public void PushOpenTag(string a)
        {
            openTags.Push(a);
        }

        public void PopOpenTag()
        {
            openTags.Pop();
        }

        public string CurrentOpenTag()
        {
            if (openTags.Count >= 1)
            {
                return openTags.Peek();
            }
            return null;
        }

        public void PushCloseTag(string a)
        {
            closeTags.Push(a);
        }

        public void PopCloseTag()
        {
            closeTags.Pop();
        }

        public string CurrentAttributes()
        {
            if (attributes.Count >= 1)
            {
                return attributes.Peek();
            }
            return null;
        }

        public void PushAttributes(string a)
        {
            attributes.Push(a);
        }

        public void PopAttributes()
        {
            attributes.Pop();
        }

        public string CurrentCloseTag()
        {
            if (closeTags.Count >= 1)
            {
                return closeTags.Peek();
            }
            return null;
        }

        public void PushSibling(bool a)
        {
            siblings.Push(a);
        }

        public void PopSibling()
        {
            siblings.Pop();
        }

        public bool HasSibling()
        {
            if (siblings.Count >= 1)
            {
                return siblings.Peek();
            }
            return false;
        }

        /// <summary>
        /// Multiplies the entries from newest to oldest with Append, stopping after the first
        /// resetting entry. It then takes the larger of the two axis lengths. Example: a single
        /// scale (2, 0, 0, 3) gives sqrt(2²+0²) = 2 and sqrt(0²+3²) = 3, so the result is 3.
        /// </summary>
        private void UpdateStrokeScale()
        {
            if (!strokeScaleValid)
            {
                Transform2 matrix = new Transform2();
                for (int num = transforms.Count - 1; num >= 0; num--)
                {
                    matrix.Multiply(transforms[num].Matrix, MatrixOrder.Append);
                    if (transforms[num].ResetsTransform)
                    {
                        break;
                    }
                }
                double num2 = Math.Sqrt(matrix.GetM11() * matrix.GetM11() + matrix.GetM21() * matrix.GetM21());
                double num3 = Math.Sqrt(matrix.GetM12() * matrix.GetM12() + matrix.GetM22() * matrix.GetM22());
                strokeScale = Math.Max(Math.Abs(num2), Math.Abs(num3));
                strokeScaleValid = true;
            }
        }

        /// <summary>
        /// Combines the entries from oldest to newest with Prepend, stopping before any resetting
        /// entry. Unlike StrokeScale it is not cached and builds a new matrix on every call.
        /// </summary>
        public Transform2 CurrentTransform()
        {
            Transform2 matrix = new Transform2();
            foreach (var item in transforms)
            {
                if (item.ResetsTransform)
                {
                    break;
                }
                matrix.Multiply(item.Matrix, MatrixOrder.Prepend);
            }
            return matrix;
        }

        /// <summary>
        /// Record indices run 0, 1, 2 and so on in walk order within one state.
        /// </summary>
        public ItemRecord NewNode()
        {
            int index = nodeCounter;
            nodeCounter++;
            return new ItemRecord(index);
        }

        /// <summary>
        /// A transform plus a flag marking where the stroke-scale and current-transform walks must
        /// stop.
        /// </summary>
        internal struct TransformEntry
        {
            public Transform2 Matrix;

            public bool ResetsTransform;

            public TransformEntry(Transform2 a, bool b)
            {
                Matrix = a;
                ResetsTransform = b;
            }
        }
    }

    /// <summary>
    /// Flips Y in place across the drawing's height while the drawing is visited. Add5 stores that
    /// height, so it must run before the other callbacks use it. Example: untransformed text at y
    /// 30 in a drawing 100 high moves to y 70.
    /// </summary>
    internal sealed class YFlipVisitor : VisualNode
    {
        private float height;

        public override void Add5(ToleranceValue a)
        {
            height = a.GetOffset();
        }

        public override void VisitText(TextShape a)
        {
            if (a.GetCurrent() == null)
            {
                a.SetPosition(new Vector3D2(a.GetPosition().GetX(), height - a.GetPosition().GetY()));
                return;
            }

            // Text with a transform is mirrored locally first by the prepend, then mirrored and
            // shifted by the height in the outer space by the append. The two mirrors keep the
            // determinant's sign, so the text is not mirrored while its placement follows the
            // flip.
            a.GetCurrent().Multiply(new Transform2(1, 0, 0, -1, 0, 0), MatrixOrder.Prepend);
            a.GetCurrent().Multiply(new Transform2(1, 0, 0, -1, 0, height), MatrixOrder.Append);
        }

        /// <summary>
        /// A bitmap with negative height has its parent's transform mirrored vertically, starting
        /// from identity if the parent has none; a parent that is not a VisitableNode2 is left
        /// unchanged.
        /// </summary>
        public override void SetParent(BitmapTexture a)
        {
            if (a.GetSize().GetY() < 0f)
            {
                var owner = a.GetParent() as VisitableNode2;
                if (owner != null)
                {
                    if (owner.GetCurrent() == null)
                    {
                        owner.SetCurrent(new Transform2());
                    }
                    owner.GetCurrent().Multiply(new Transform2(1, 0, 0, -1, 0, 0));
                }
            }
        }

        /// <summary>
        /// Every shape group gets the flip-and-shift appended, starting from identity when it has
        /// no transform. Example: with height 100, a point at y 30 ends at y 70.
        /// </summary>
        public override void Add2(ShapeGroup a)
        {
            if (a.GetCurrent() == null)
            {
                a.SetCurrent(new Transform2(1, 0, 0, 1, 0, 0));
            }

            a.GetCurrent().Multiply(new Transform2(1, 0, 0, -1, 0, height), MatrixOrder.Append);
        }

        /// <summary>
        /// Only a transformed container holding exactly one bitmap is adjusted. The bitmap's size
        /// is first divided out together with a vertical mirror and a shift of 1, then the height
        /// flip is appended.
        /// </summary>
        public override void Add4(VisitableNode2 a)
        {
            if (a.GetCurrent() != null && a.ChildCount() == 1 && a[0] is BitmapTexture)
            {
                var image = a[0] as BitmapTexture;
                a.GetCurrent().Multiply(
                    new Transform2(1f / image.GetSize().GetX(), 0, 0, -1f / image.GetSize().GetY(), 0, 1),
                    MatrixOrder.Prepend);
                a.GetCurrent().Multiply(new Transform2(1, 0, 0, -1, 0, height),
                    MatrixOrder.Append);
            }
        }
    }

    /// <summary>
    /// Per-call settings. Render also writes ComputedScale into this object, so the Export methods
    /// create a new instance for each call.
    /// </summary>
    internal sealed class ExportOptions
    {
        public RasterizationQualityValue Quality;

        public IStringCodec ImageHandler;

        public bool UseBothDimensions;

        public bool ExpandBlocks;

        /// <summary>
        /// Scaled multiplies dash lengths and the dash offset by the pen width.
        /// </summary>
        public LengthUnit StrokeUnit = LengthUnit.Scaled;

        public bool ScaleStrokes;

        /// <summary>
        /// The share of ComputedScale that AdjustStrokeWidth blends into strokes that are too thin.
        /// </summary>
        public float MinScaleRatio = 0.25f;

        /// <summary>
        /// Divisor for the smaller drawing side when no fixed scale is used.
        /// </summary>
        public float TargetSize = 2500f;

        public float FixedScale = 1f;

        /// <summary>
        /// Set by Render before the walk; it is not read as an input.
        /// </summary>
        public float ComputedScale;

        public bool UseFixedScale;

        public PaintMode Units;

        /// <summary>
        /// None turns off the per-element cancellation check.
        /// </summary>
        public CancellationToken Cancellation = CancellationToken.None;

        public bool OmitHeader;

        public FormatTarget TargetFormat;

        public bool EmitTitle;

        public bool EmitDescription;
    }

    /// <summary>
    /// Path segments waiting to be merged: currentRun is the open run, runGroups holds closed runs,
    /// and runSeparators holds each closed run's 'z' flag at the same index.
    /// </summary>
    internal sealed class RunBuffer
    {
        public List<List<NodeBase5>> runGroups = new List<List<NodeBase5>>();

        public List<NodeBase5> currentRun = new List<NodeBase5>();

        public List<bool> runSeparators = new List<bool>();
    }

    /// <summary>
    /// Hashes characters at even and odd positions into two separate accumulators, stopping at the
    /// end or at the first '\0', and mixes them at the end. The arithmetic wraps in the default
    /// unchecked context. Example: "ab\0cd" hashes the same as "ab".
    /// </summary>
    internal static class StringHasher
    {
        public static int ComputeHash(string a)
        {
            int num = 5381;
            int num2 = num;
            for (int i = 0; i < a.Length && (int)a[i] != 0; i += 2)
            {
                num = ((num << 5) + num ^ (int)a[i]);
                if (i == a.Length - 1 || (int)a[i + 1] == 0)
                {
                    break;
                }
                num2 = ((num2 << 5) + num2 ^ (int)a[i + 1]);
            }
            return num + num2 * 1566083941;
        }
    }
}
