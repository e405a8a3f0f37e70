/// <summary>
/// Walks a shape tree as a visitor and collects EntryBundle results. ProcessAndCollect seeds the
/// stacks and wraps the root's children in a node carrying a base transform, then starts the visit.
/// Leaf visits feed geometry into a shared HatchPathBuilder using the current composed transform
/// and draw mode. Entering and leaving groups and nodes flushes the builder into bundles built with
/// the top pen/fill pair and closed flag. When associated resolution is on, factories attached to a
/// node can supply bundles in place of that flush. Text can be expanded into glyph outline groups
/// that are visited in turn.
/// </summary>
internal sealed class ShapeExporter : VisualNode
{
    /// <summary>
    /// When true, the factories in a node's aist list are asked whether they can produce an
    /// EntryBundle for the current transform.
    /// </summary>
    private bool resolveAssociated;
    private bool isLeaf;
    /// <summary>
    /// Transforms of the open nodes, outermost first. currentTransform is rebuilt from this list on
    /// every push and pop.
    /// </summary>
    private System.Collections.Generic.List<Transform2> transforms;
    /// <summary>
    /// Closed flag of each open path. Prepare seeds it with false so that Peek works outside any
    /// path.
    /// </summary>
    private System.Collections.Generic.Stack<bool> closedStates;
    /// <summary>
    /// Pen and fill pair for each open group. Prepare seeds it with a zero-width black pen and no
    /// fill.
    /// </summary>
    private System.Collections.Generic.Stack<ReferencePair> styles;
    /// <summary>
    /// True only while outlined text is being visited; it makes GetDrawMode return 4 unless
    /// keepDrawMode is set.
    /// </summary>
    private bool outliningText;
    private bool keepDrawMode;
    /// <summary>
    /// Accumulates collected geometry between flushes; every visit method shares it.
    /// </summary>
    private HatchPathBuilder pathBuilder = new HatchPathBuilder();
    private System.Collections.Generic.List<EntryBundle> results = new System.Collections.Generic.List<EntryBundle>();
    private Transform2 currentTransform = new Transform2();
    /// <summary>
    /// Defaults: text is converted to outline paths and the draw mode is 8, unless the
    /// five-argument constructor supplies other values.
    /// </summary>
    private bool convertText = true;
    private byte drawMode = 8;

    /// <summary>
    /// Keeps every default except associated resolution. The result is not a leaf and does not keep
    /// the draw mode for outlined text.
    /// </summary>
    public ShapeExporter(bool associated = false)
    {
        resolveAssociated = associated;
    }

    public ShapeExporter(bool textToPaths, bool keepMode, byte mode, bool associated, bool leaf)
    {
        convertText = textToPaths;
        keepDrawMode = keepMode;
        drawMode = mode;
        resolveAssociated = associated;
        isLeaf = leaf;
    }

    /// <summary>
    /// Passes the value straight on to the path builder as its normal-negation setting.
    /// </summary>
    internal void SetFlag(bool value)
    {
        this.pathBuilder.SetNegateNormals(value);
    }

    /// <summary>
    /// Prepare restructures the root in place, so afterwards the root holds the wrapper node. A
    /// PathParseException ends the walk early, and the bundles gathered up to that point are still
    /// returned.
    /// </summary>
    public EntryBundle[] ProcessAndCollect(ToleranceValue root)
    {
        this.Prepare(root);
        try
        {
            root.Visit(this);
        }
        catch (PathParseException)
        {
        }

        // Returns a copy of the results list as an array.
        return this.results.ToArray();
    }

    public override void Add5(ToleranceValue node)
    {
    }

    /// <summary>
    /// On leaving a ToleranceValue node, flushes whatever geometry the builder still holds into one
    /// more bundle.
    /// </summary>
    public override void Remove5(ToleranceValue node)
    {
        this.results.Add(this.pathBuilder.BuildHatchResult(this.currentTransform, this.styles.Peek(), this.closedStates.Peek()));
    }

    /// <summary>
    /// Flushes the pending geometry before the node's own transform is pushed, so earlier geometry
    /// keeps the outer transform.
    /// </summary>
    public override void Add4(VisitableNode2 node)
    {
        IInstanceFactory factory = default(IInstanceFactory);
        this.results.Add(this.pathBuilder.BuildHatchResult(this.currentTransform, this.styles.Peek(), this.closedStates.Peek()));
        if (node.GetCurrent() != null)
        {
            this.PushTransform(node.GetCurrent());
        }

        // The factory check uses the transform that already includes this node's own transform. A
        // match marks the node skipped, and Remove4 clears that mark again.
        if (this.resolveAssociated && (node.aist != null))
        {
            foreach (object item in node.aist)
            {
                IInstanceFactory candidate = item as IInstanceFactory;
                if ((candidate) == (null))
                {
                    continue;
                }

                factory = candidate;
                if (factory.__nfc8f13bff64adbe4dc28b76d(typeof(EntryBundle), this.currentTransform))
                {
                    node.SetSkipped(true);
                }
            }
        }
    }

    /// <summary>
    /// Each factory that accepts the current transform clears the skip mark and creates a bundle,
    /// with the top style passed in as its argument. Several accepting factories can therefore add
    /// several bundles. If none of them yields a bundle, the builder's geometry is flushed instead.
    /// Both kinds of bundle are labeled from the node's ancestry.
    /// </summary>
    public override void Remove4(VisitableNode2 node)
    {
        IInstanceFactory factory = default(IInstanceFactory);
        bool created = false;
        if (this.resolveAssociated)
        {
            if (node.aist != null)
            {
                foreach (object item in node.aist)
                {
                    IInstanceFactory candidate = item as IInstanceFactory;
                    if ((candidate) == (null))
                    {
                        continue;
                    }

                    factory = candidate;
                    if (factory.__nfc8f13bff64adbe4dc28b76d(typeof(EntryBundle), this.currentTransform))
                    {
                        node.SetSkipped(false);
                        EntryBundle bundle = factory.Create(typeof(EntryBundle), this.currentTransform, new object[] { this.styles.Peek() }) as EntryBundle;
                        if ((bundle) != (null))
                        {
                            created = true;
                            this.AddLabeled(bundle, node);
                        }
                    }
                }
            }
        }

        if (!created)
        {
            EntryBundle fallback = this.pathBuilder.BuildHatchResult(this.currentTransform, this.styles.Peek(), this.closedStates.Peek());
            if ((fallback) != (null))
            {
                this.AddLabeled(fallback, node);
            }
        }

        // Pops only under the same condition that Add4 used to push, which keeps the transform
        // list balanced.
        if (node.GetCurrent() != null)
        {
            this.PopTransform();
        }
    }

    /// <summary>
    /// Works like Add4, and also pushes a style for the group after its transform, so the factory
    /// check and later geometry use both.
    /// </summary>
    public override void Add2(ShapeGroup shape)
    {
        this.results.Add(this.pathBuilder.BuildHatchResult(this.currentTransform, this.styles.Peek(), this.closedStates.Peek()));
        if (shape.GetCurrent() != null)
        {
            this.PushTransform(shape.GetCurrent());
        }

        this.PushStyle(shape);
        if (this.resolveAssociated)
        {
            if (shape.aist != null)
            {
                foreach (object item in shape.aist)
                {
                    IInstanceFactory factory = item as IInstanceFactory;
                    if ((factory) != (null) && factory.__nfc8f13bff64adbe4dc28b76d(typeof(EntryBundle), this.currentTransform))
                    {
                        shape.SetSkipped(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same resolution and fallback as Remove4. The style is popped last, so the fallback flush
    /// still uses this group's own pen and fill.
    /// </summary>
    public override void Remove2(ShapeGroup shape)
    {
        IInstanceFactory factory = default(IInstanceFactory);
        bool created = false;
        if (this.resolveAssociated)
        {
            if (shape.aist != null)
            {
                foreach (object item in shape.aist)
                {
                    IInstanceFactory candidate = item as IInstanceFactory;
                    if ((candidate) == (null))
                    {
                        continue;
                    }

                    factory = candidate;
                    if (factory.__nfc8f13bff64adbe4dc28b76d(typeof(EntryBundle), this.currentTransform))
                    {
                        shape.SetSkipped(false);
                        EntryBundle bundle = factory.Create(typeof(EntryBundle), this.currentTransform, new object[] { this.styles.Peek() }) as EntryBundle;
                        if ((bundle) != (null))
                        {
                            created = true;
                            this.AddLabeled(bundle, shape);
                        }
                    }
                }
            }
        }

        if (!created)
        {
            EntryBundle fallback = this.pathBuilder.BuildHatchResult(this.currentTransform, this.styles.Peek(), this.closedStates.Peek());
            if ((fallback) != (null))
            {
                this.AddLabeled(fallback, shape);
            }
        }

        if (shape.GetCurrent() != null)
        {
            this.PopTransform();
        }

        this.PopStyle();
    }

    /// <summary>
    /// Pending segments are finalized with the enclosing path's closed flag before this path's flag
    /// is pushed.
    /// </summary>
    public override void Add3(PathGeometry3 path)
    {
        this.pathBuilder.FinalizePaths(this.closedStates.Peek());
        this.closedStates.Push(path.IsClosed());
    }

    /// <summary>
    /// Finalizes with this path's own flag, then pops it so the enclosing flag applies again.
    /// </summary>
    public override void Remove3(PathGeometry3 path)
    {
        this.pathBuilder.FinalizePaths(this.closedStates.Peek());
        this.closedStates.Pop();
    }

    /// <summary>
    /// Hands point sequences to the builder with the current transform and draw mode;
    /// ExportMeshNode also routes its mesh faces through here.
    /// </summary>
    public override void SetTarget(PointSequence3 points)
    {
        this.pathBuilder.CollectEntity(points, this.currentTransform, this.GetDrawMode());
    }

    public override void VisitGre(Polyline2 polyline)
    {
        this.pathBuilder.CollectEntity(polyline, this.currentTransform, this.GetDrawMode());
    }

    public override void SetSource(BezierSegment segment)
    {
        this.pathBuilder.CollectEntity(segment, this.currentTransform, this.GetDrawMode());
    }

    /// <summary>
    /// Factory-made bundles take priority. Without one, the text is either expanded into outline
    /// groups and visited, with outliningText set only for that visit, or collected as a text
    /// entity as it is.
    /// </summary>
    public override void __ndef89a04178b3c0a136d8a93(TextShape text)
    {
        IInstanceFactory factory = default(IInstanceFactory);
        bool created = false;
        if (this.resolveAssociated)
        {
            if (text.aist != null)
            {
                foreach (object item in text.aist)
                {
                    IInstanceFactory candidate = item as IInstanceFactory;
                    if ((candidate) == (null))
                    {
                        continue;
                    }

                    factory = candidate;
                    if (factory.__nfc8f13bff64adbe4dc28b76d(typeof(EntryBundle), this.currentTransform))
                    {
                        EntryBundle bundle = factory.Create(typeof(EntryBundle), this.currentTransform, new object[] { this.styles.Peek() }) as EntryBundle;
                        if ((bundle) != (null))
                        {
                            created = true;
                            this.AddLabeled(bundle, text);
                        }
                    }
                }
            }
        }

        if (!created)
        {
            if (this.convertText)
            {
                this.outliningText = true;
                this.ConvertTextToPaths(text).Visit(this);
                this.outliningText = false;
                return;
            }

            this.pathBuilder.CollectEntity(text, this.currentTransform, this.GetDrawMode());
        }
    }

    /// <summary>
    /// Each top-level shape of the drawing group is exported starting from the group's own
    /// transform.
    /// </summary>
    public override void VisitKlr(DrawingGroup group)
    {
        foreach (TreeNode10 shape in group.GetShapes())
        {
            this.ExportMeshNode(shape, group, group.GetTransform());
        }
    }

    /// <summary>
    /// Recursively turns mesh faces into polygons. Each node's transform is the parent's transform
    /// multiplied by node.dioi, and the result is passed down to the children. Path indices that
    /// the group does not have are skipped.
    /// </summary>
    private void ExportMeshNode(TreeNode10 node, DrawingGroup group, Matrix42 parentTransform)
    {
        IndexBucket face = default(IndexBucket);
        ObjectRecord8 mesh = default(ObjectRecord8);
        int pathIndex = default(int);
        System.Collections.Generic.List<IndexBucket>.Enumerator faces = default(System.Collections.Generic.List<IndexBucket>.Enumerator);
        ColorRgba color;
        PointSequence3 polygon;
        int noteIndex, pointIndex;
        Vector33 point;
        Matrix42 transform = parentTransform * node.dioi;
        bool closed;
        foreach (int index in node.diol)
        {
            if (!group.HasPath(pathIndex = index))
            {
                continue;
            }

            ObjectRecord8 record = group.GetPaths()[pathIndex];
            mesh = record;
            System.Collections.Generic.List<IndexBucket>.Enumerator enumerator = mesh.Metadata.fjqz();
            faces = enumerator;
            try
            {
                while (faces.MoveNext())
                {
                    face = faces.Current;
                    // Colour comes first from the group's image for the mesh index, with alpha 1.
                    // Otherwise it is the average of the face's note colours, and otherwise the
                    // value from Color2.fghq(). For example, averaging notes (1,0,0,1) and
                    // (0,0,1,1) gives red 0.5, green 0 and blue 0.5.
                    if (group.HasImage(mesh.Index))
                    {
                        color = group.GetImages()[mesh.Index].cclw.ToVector4(1f);
                    }
                    else if (mesh.HasNotes())
                    {
                        color = ColorRgba.Zero();
                        for (noteIndex = 0; noteIndex < face.indices.Count; noteIndex++)
                        {
                            color += mesh.Notes[face.indices[noteIndex]];
                        }

                        color /= (float)face.indices.Count;
                    }
                    else
                    {
                        color = new ColorRgba(Color2.fghq());
                    }

                    // Components are scaled by 255 and truncated: 0.5 becomes (int)127.5, which is
                    // 127.
                    polygon = new PointSequence3(new ArgbColor3((int)(color.Alpha * (float)255), (int)(color.Red * (float)255), (int)(color.Green * (float)255), (int)(color.Blue * (float)255)));
                    // A face with three or more indices is closed by repeating its first point, so
                    // a triangle yields four points. Faces with one or two indices stay open. The
                    // capacity is reserved to include that extra point.
                    closed = face.indices.Count > 2;
                    polygon.GetPoints().Capacity = closed ? face.indices.Count + 1 : face.indices.Count;
                    for (pointIndex = 0; pointIndex < face.indices.Count; pointIndex++)
                    {
                        point = Vector33.Transform(transform, mesh.Items[face.indices[pointIndex]]);
                        polygon.GetPoints().Add(new Vector3D2((double)point.cakg, (double)point.cakh, (double)point.caki));
                    }

                    if (closed)
                    {
                        polygon.GetPoints().Add(polygon.GetPoints()[0]);
                    }

                    this.SetTarget(polygon);
                }
            }
            finally
            {
                // The list enumerator is disposed even if building a polygon throws, just as a
                // foreach loop would dispose it.
                faces.Dispose();
            }
        }

        foreach (TreeNode10 child in node.diok)
        {
            this.ExportMeshNode(child, group, transform);
        }
    }

    public override bool IsLeaf()
    {
        return this.isLeaf;
    }

    /// <summary>
    /// Labels the bundle from the nearest node, the given one or one of its ancestors, whose
    /// extended data has the label key, then stores the bundle.
    /// </summary>
    private void AddLabeled(EntryBundle bundle, NodeBase5 node)
    {
        string label = this.FindLabel(node);
        bundle.SetLabel(label);
        this.results.Add(bundle);
    }

    /// <summary>
    /// Walks up the parents; when no node has the key, the walk reaches null and the result is an
    /// empty string.
    /// </summary>
    private string FindLabel(NodeBase5 node)
    {
        if (node == null)
        {
            return string.Empty;
        }

        if (node.GetExtendedData().dnbf(ResourceStrings2.GetString(-923305194)))
        {
            string label = node.GetExtendedData()[ResourceStrings2.GetString(-923305194)];
            return label;
        }

        return this.FindLabel(node.GetParent());
    }

    /// <summary>
    /// Resets all state for a new walk. The root's children are copied into the wrapper before the
    /// root is cleared, so none are lost. The wrapper becomes the root's only child, and its
    /// transform negates the second axis and carries the root's offset as its last element.
    /// </summary>
    private void Prepare(ToleranceValue root)
    {
        this.results.Clear();
        this.transforms = new System.Collections.Generic.List<Transform2>();
        this.closedStates = new System.Collections.Generic.Stack<bool>();
        this.styles = new System.Collections.Generic.Stack<ReferencePair>();
        this.closedStates.Push(false);
        this.styles.Push(new ReferencePair(new ExtrusionSettings(0F, ArgbColor3.Black, null), null));
        VisitableNode2 wrapper = new VisitableNode2();
        wrapper.SetCurrent(new Transform2(1, 0, 0, -1, 0, root.GetOffset()));
        for (int index = 0; index < root.ChildCount(); index++)
        {
            wrapper.AddChild(root[index]);
        }

        root.ClearChildren();
        root.AddChild(wrapper);
    }

    /// <summary>
    /// Outlined text uses mode 4 unless keepDrawMode is set; all other geometry uses the configured
    /// drawMode.
    /// </summary>
    private byte GetDrawMode()
    {
        if (this.outliningText && !this.keepDrawMode)
        {
            return 4;
        }

        return this.drawMode;
    }

    /// <summary>
    /// Starts from the parent's pen and fill, so any part that is not a solid fill is inherited. A
    /// solid paint with a shape sets the fill and recolours the pen, keeping its thickness, values
    /// and enabled state. A solid stroke then replaces the whole pen with its width, colour and
    /// dash pattern, enabled. A null shape pushes a copy of the parent pair.
    /// </summary>
    private void PushStyle(ShapeGroup shape)
    {
        ExtrusionSettings pen = default(ExtrusionSettings);
        ReferencePair current = this.styles.Peek();
        ExtrusionSettings currentPen = current.GetLeft();
        pen = currentPen;
        PrilatroWrapper currentFill = current.GetRight();
        PrilatroWrapper fill = currentFill;
        if (shape != null && shape.GetPaint() != null && shape.GetPaint() is SolidFill && ((SolidFill)shape.GetPaint()).GetShape() != null)
        {
            fill = new PrilatroWrapper(((SolidFill)shape.GetPaint()).GetShape());
            pen = new ExtrusionSettings(pen.GetThickness(), ((SolidFill)shape.GetPaint()).GetShape(), pen.GetValues(), pen.GetIsEnabled());
        }

        if (shape != null && shape.__n09ddfa621a3ff899c84a3726() != null && shape.__n09ddfa621a3ff899c84a3726().GetPath() != null && shape.__n09ddfa621a3ff899c84a3726().GetPath() is SolidFill && ((SolidFill)shape.__n09ddfa621a3ff899c84a3726().GetPath()).GetShape() != null)
        {
            pen = new ExtrusionSettings(shape.__n09ddfa621a3ff899c84a3726().GetWidth(), ((SolidFill)shape.__n09ddfa621a3ff899c84a3726().GetPath()).GetShape(), shape.__n09ddfa621a3ff899c84a3726().GetDashPattern(), true);
        }

        if (shape != null && shape.GetPaint() != null && shape.GetPaint() is SolidFill && ((SolidFill)shape.GetPaint()).GetShape() != null)
        {
            fill = new PrilatroWrapper(((SolidFill)shape.GetPaint()).GetShape());
        }

        this.styles.Push(new ReferencePair(pen, fill));
    }

    private void PopStyle()
    {
        this.styles.Pop();
    }

    /// <summary>
    /// Rebuilds the composite from a fresh Transform2, going from the last-pushed transform back to
    /// the first and combining each with MatrixOrder.Append.
    /// </summary>
    private void PushTransform(Transform2 transform)
    {
        this.transforms.Add(transform);
        this.currentTransform = new Transform2();
        for (int index = this.transforms.Count - 1; index >= 0; index--)
        {
            this.currentTransform.ayoh(this.transforms[index], MatrixOrder.Append);
        }
    }

    /// <summary>
    /// Recomputes the composite from the remaining list rather than undoing the removed transform;
    /// an empty list leaves a fresh Transform2.
    /// </summary>
    private void PopTransform()
    {
        this.transforms.RemoveAt(this.transforms.Count - 1);
        Transform2 combined = new Transform2();
        for (int index = this.transforms.Count - 1; index >= 0; index--)
        {
            combined.ayoh(this.transforms[index], MatrixOrder.Append);
        }

        this.currentTransform = combined;
    }

    /// <summary>
    /// Builds a group holding one subgroup per glyph, each with a zero-width pen and the text's
    /// solid fill, or no fill. Every output path is marked closed, whether or not the source path
    /// was.
    /// </summary>
    private ShapeGroup ConvertTextToPaths(TextShape text)
    {
        System.Collections.Generic.List<Vector3D2> points;
        Transform2 glyphTransform;
        int segmentIndex;
        BezierSegment bezier;
        Brush3 strokeBrush;
        PathGeometry3 sourcePath, targetPath;
        CubicCurve curve;
        ShapeGroup result;
        int glyphIndex;
        ShapeGroup glyphs = ShapeGroup.FromTextSource(text), glyphGroup;
        int pathIndex;
        Brush3 fillBrush;
        Transform2 textTransform;
        ShapeGroup glyph;
        strokeBrush = null;
        // Stroke falls back to the text's location paint, when that is a SolidFill, if it has no
        // bounds paint, and to black if that leaves it null.
        if (text.GetBounds() == null || text.GetBounds().GetPath() == null)
        {
            if (text.GetLocation() is SolidFill)
            {
                strokeBrush = new SolidFill(((SolidFill)text.GetLocation()).GetShape());
            }
        }
        else
        {
            strokeBrush = text.GetBounds().GetPath();
        }

        if (strokeBrush == null)
        {
            strokeBrush = new SolidFill(ArgbColor3.Black);
        }

        PenSettings pen = new PenSettings(strokeBrush, 0F);
        fillBrush = null;
        if (text.GetLocation() is SolidFill)
        {
            fillBrush = new SolidFill(((SolidFill)text.GetLocation()).GetShape());
        }

        // Starts from the identity, or copies the six elements of the text's own transform, then
        // combines the position through ayog with MatrixOrder.Prepend.
        textTransform = new Transform2(1, 0, 0, 1, 0, 0);
        if (text.GetCurrent() != null)
        {
            textTransform = new Transform2(text.GetCurrent().ayou(), text.GetCurrent().ayov(), text.GetCurrent().ayow(), text.GetCurrent().ayox(), text.GetCurrent().ayoy(), text.GetCurrent().ayoz());
        }

        if (text.GetPosition() != null)
        {
            textTransform.ayog(text.GetPosition().GetX(), text.GetPosition().GetY(), MatrixOrder.Prepend);
        }

        result = new ShapeGroup();
        result.__n19e5a9addd6a0a6ef4851aa5(pen);
        result.__na2028729eeacc9e341b77e27(fillBrush);
        for (glyphIndex = 0; glyphIndex < glyphs.ChildCount(); glyphIndex++)
        {
            glyph = (ShapeGroup)glyphs[glyphIndex];
            // Each glyph works on a copy of its own transform, shifted through ayog by the font
            // value divided by ayox(), and then has the text transform appended.
            glyphTransform = glyph.GetCurrent().ayos();
            glyphTransform.ayog(0, -text.GetFont().dtzz() / glyphTransform.ayox());
            glyphTransform.ayoh(textTransform, MatrixOrder.Append);
            glyphGroup = new ShapeGroup();
            glyphGroup.__n19e5a9addd6a0a6ef4851aa5(pen);
            glyphGroup.__na2028729eeacc9e341b77e27(fillBrush);
            for (pathIndex = 0; pathIndex < glyph.ChildCount(); pathIndex++)
            {
                sourcePath = (PathGeometry3)glyph[pathIndex];
                targetPath = new PathGeometry3();
                targetPath.SetClosed(true);
                points = new System.Collections.Generic.List<Vector3D2>();
                for (segmentIndex = 0; segmentIndex < sourcePath.ChildCount(); segmentIndex++)
                {
                    if (sourcePath[segmentIndex] is PointSequence3)
                    {
                        foreach (Vector3D2 point in ((PointSequence3)sourcePath[segmentIndex]).GetPoints())
                        {
                            points.Add(this.MapPoint(glyphTransform.ayod(this.MapSourcePoint(point))));
                        }
                    }

                    // A Bezier ends the current polyline run at its start point, emits itself as
                    // four points, and starts a new run at its end point. For example, polyline
                    // p1,p2, then curve s,h1,h2,e, then polyline q1 yields the runs [p1,p2,s],
                    // Bezier [s,h1,h2,e], and [e,q1].
                    if (sourcePath[segmentIndex] is BezierSegment)
                    {
                        bezier = (BezierSegment)sourcePath[segmentIndex];
                        curve = bezier.GetCurve();
                        points.Add(this.MapPoint(glyphTransform.ayod(curve.GetStartPoint())));
                        if (points.Count > 1)
                        {
                            targetPath.AddChild(new PointSequence3(this.MapPoints(points.ToArray())));
                        }

                        points.Clear();
                        curve = bezier.GetCurve();
                        points.Add(this.MapPoint(glyphTransform.ayod(curve.GetStartPoint())));
                        curve = bezier.GetCurve();
                        points.Add(this.MapPoint(glyphTransform.ayod(curve.GetStartHandle())));
                        curve = bezier.GetCurve();
                        points.Add(this.MapPoint(glyphTransform.ayod(curve.GetEndHandle())));
                        curve = bezier.GetCurve();
                        points.Add(this.MapPoint(glyphTransform.ayod(curve.GetEndPoint())));
                        targetPath.AddChild(new BezierSegment(this.MapPoints(points.ToArray())));
                        points.Clear();
                        curve = bezier.GetCurve();
                        points.Add(this.MapPoint(glyphTransform.ayod(curve.GetEndPoint())));
                    }
                }

                // The trailing run is emitted only when it has at least two points, so a lone
                // leftover curve end point adds nothing.
                if (points.Count > 1)
                {
                    targetPath.AddChild(new PointSequence3(this.MapPoints(points.ToArray())));
                }

                glyphGroup.AddChild(targetPath);
            }

            result.AddChild(glyphGroup);
        }

        return result;
    }

    /// <summary>
    /// Returns the point unchanged; the conversion passes every point through this method and the
    /// next two.
    /// </summary>
    private Vector3D2 MapPoint(Vector3D2 point)
    {
        return point;
    }

    private Vector3D2 MapSourcePoint(Vector3D2 point)
    {
        return point;
    }

    private Vector3D2[] MapPoints(Vector3D2[] points)
    {
        return points;
    }
}
