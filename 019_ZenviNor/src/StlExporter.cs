/*
 * Turns a visited drawing tree into STL triangle facets. The exporter is a visitor: Export starts
 * the walk, and each Add/Remove callback pair brackets a node. PushState and PopState save and
 * restore the model matrix, the secondary store and the fill and pen material indices held in the
 * shared ModelIndexState. Path, polyline, text and Bezier callbacks gather points into the current
 * path list. When a ShapeGroup closes, its paths become filled planar triangles or a box around
 * each segment, while mesh groups are triangulated from their index buckets. WriteFacets then
 * flattens every StlRoot, rescales oversized models, recomputes normals and passes the facets to
 * StlFileReader over the output stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Stl.StlObjects;
using ZenviNor.ImageOptions;
using Image = ZenviNor.Image;
using Point3D = ZenviNor.Primitives.Point3D;

/// <inheritdoc />
internal sealed class StlExporter : VisualNode
{
        /// <summary>
        /// Result of casting the constructor's options to StlOptions; supplies the default pen
        /// width and the CadFileFormat passed to the writer.
        /// </summary>
        private readonly StlOptions options;
        /// <summary>
        /// Saved copies of the primary model matrix. Add5 and PushState push, and Remove5 and
        /// PopState pop, so each push must be matched by exactly one pop.
        /// </summary>
        private readonly Stack matrixStack = new Stack();
        /// <summary>
        /// Saved secondary model handles, pushed and popped only for entries where
        /// NodeTests.HasNonZeroCount is true.
        /// </summary>
        private readonly Stack storeStack = new Stack();
        /// <summary>
        /// Saved pen material indices, used only for ShapeGroup entries that have a pen.
        /// </summary>
        private readonly Stack<int> secondIndexStack = new Stack<int>();
        /// <summary>
        /// Saved fill material indices, used for every ShapeGroup entry.
        /// </summary>
        private readonly Stack<int> firstIndexStack = new Stack<int>();
        /// <summary>
        /// Holds the path list of an enclosing ShapeGroup while a nested group collects its own
        /// paths; Remove2 pops it back.
        /// </summary>
        private readonly Stack<List<Vector3D2[]>> pathListStack = new Stack<List<Vector3D2[]>>();
        /// <summary>
        /// Materials keyed from 1 upward; each key is the dictionary count plus one at the moment
        /// it is added.
        /// </summary>
        private readonly Dictionary<int, IDescribable> materials = new Dictionary<int, IDescribable>();
        /// <summary>
        /// Finished roots in the order Remove5 closed them; WriteFacets reads them in this order.
        /// </summary>
        private readonly List<StlRoot> roots = new List<StlRoot>();
        /// <summary>
        /// Shared drawing state: primary and secondary models plus the current fill (first) and pen
        /// (second) material indices, where -1 means none.
        /// </summary>
        private readonly ModelIndexState indexState;
        private readonly System.IO.Stream stream;
        /// <summary>
        /// Paths of the ShapeGroup being visited; null outside any group, and every path callback
        /// checks for null before adding.
        /// </summary>
        private List<Vector3D2[]> currentPaths;
        /// <summary>
        /// Points of the path being built; null between Remove3 and the next Add3, so point
        /// callbacks arriving then are ignored.
        /// </summary>
        private List<Vector3D2> currentPoints;
        /// <summary>
        /// Root that receives shapes; null outside an Add5/Remove5 pair, and Remove2 builds no line
        /// geometry while it is null.
        /// </summary>
        private StlRoot currentRoot;
        /// <summary>
        /// Width used for line boxes. It starts from the options, and CreateLineGeometry swaps in
        /// the pen's width and restores it afterwards.
        /// </summary>
        private float penWidth;
        /// <summary>
        /// Set by the first ShapeGroup that has items. Once it is non-null, SetTarget ignores point
        /// sequences for the rest of the walk.
        /// </summary>
        private List<Painter> painters;
        /// <summary>
        /// Flattened output facets; Export clears the list, and WriteFacets rebuilds it from the
        /// roots.
        /// </summary>
        public List<TriangularFacet> Facets = new List<TriangularFacet>();

        /// <summary>
        /// Arguments are checked in the order stream, image, options. The image is only
        /// null-checked and not stored. The options are expected to be StlOptions, because PenWidth
        /// is read from the cast result straight away.
        /// </summary>
        public StlExporter(System.IO.Stream stream, ImageOptionsBase imageOptionsBase, Image image)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923434323));
            if (image == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923434318));
            if (imageOptionsBase == null)
                throw new ArgumentException(ResourceStrings2.GetString(-923277191));
            this.options = imageOptionsBase as StlOptions;
            this.stream = stream;
            this.penWidth = this.options.PenWidth;
            this.indexState = new ModelIndexState();
        }

        /// <summary>
        /// Runs the whole export: the visit fills roots with shapes through the callbacks, and
        /// WriteFacets then writes everything gathered.
        /// </summary>
        public void Export(NodeBase5 root)
        {
            this.Facets = new List<TriangularFacet>();
            root.Visit(this);
            this.WriteFacets();
        }

        /// <summary>
        /// Collects the facets of every shape of every root, in visiting order. NormalizeScale must
        /// run before the writer, because it also replaces each facet's normal with one computed
        /// from the vertices.
        /// </summary>
        private void WriteFacets()
        {
            this.Facets = new List<TriangularFacet>();
            foreach (StlRoot root in this.roots)
            {
                foreach (StlShape stlShape in root.Shapes)
                    this.Facets.AddRange((IEnumerable<TriangularFacet>) stlShape.Facets);
            }

            this.NormalizeScale();
            // The facets are handed to the writer over the target stream; Close is called right
            // after construction.
            new StlFileReader(this.stream, this.Facets, this.options.CadFileFormat).Close();
        }

        /// <summary>
        /// Starts a new root. The primary model is saved and then post-multiplied by a matrix with
        /// -1 at [1,1] and [2,2], so Y and Z are mirrored: a point (1, 2, 3) becomes (1, -2, -3)
        /// under that factor.
        /// </summary>
        public override void Add5(ToleranceValue toleranceValue)
        {
            this.currentRoot = new StlRoot();
            Matrix4 flip = new Matrix4();
            flip.GetElements()[1, 1] = -1.0;
            flip.GetElements()[2, 2] = -1.0;
            this.matrixStack.Push(this.indexState.GetPrimaryModel().Clone());
            this.indexState.SetPrimaryModel(this.indexState.GetPrimaryModel() * flip);
        }

        /// <summary>
        /// Closes the root that Add5 opened: stores it, restores the model saved by Add5, and
        /// clears currentRoot so later shapes are not attached to it.
        /// </summary>
        public override void Remove5(ToleranceValue toleranceValue)
        {
            if (this.currentRoot == null)
                return;
            this.roots.Add(this.currentRoot);
            this.indexState.SetPrimaryModel((Matrix4) this.matrixStack.Pop());
            this.currentRoot = null;
        }

        /// <summary>
        /// Plain nodes only change the transform, store and material state; they collect no
        /// geometry.
        /// </summary>
        public override void Add4(VisitableNode2 node) => this.PushState(node);

        public override void Remove4(VisitableNode2 node) => this.PopState(node);

        /// <summary>
        /// Opens a group. Its Painter items are collected, its state is pushed, and a fresh path
        /// list is started so that its paths stay separate from any enclosing group.
        /// </summary>
        public override void Add2(ShapeGroup group)
        {
            if (group.aist.Count > 0)
            {
                this.painters = new List<Painter>();
                foreach (object obj in group.aist)
                {
                    if (obj is Painter painter)
                        this.painters.Add(painter);
                }
            }
            this.PushState(group);
            // The enclosing group's unfinished path list is saved so Remove2 can give it back once
            // this group is done.
            if (this.currentPaths != null)
                this.pathListStack.Push(this.currentPaths);
            this.currentPaths = new List<Vector3D2[]>();
        }

        /// <summary>
        /// Line geometry is built before PopState, so the group's own model matrix, material
        /// indices and pen still apply to its paths.
        /// </summary>
        public override void Remove2(ShapeGroup group)
        {
            if (this.currentPaths.Count > 0 && this.currentRoot != null)
                this.CreateLineGeometry(group.__n09ddfa621a3ff899c84a3726());
            if (this.pathListStack.Count > 0)
                this.currentPaths = this.pathListStack.Pop();
            else
                this.currentPaths = (List<Vector3D2[]>) null;
            this.PopState(group);
        }

        /// <summary>
        /// Top-level mesh nodes start from the group transform with isNested false, so the model
        /// scale is applied to them.
        /// </summary>
        public override void VisitKlr(DrawingGroup group)
        {
            foreach (TreeNode10 node in group.GetShapes())
                this.AddNode(group, node, group.GetTransform(), false);
        }

        /// <summary>
        /// Walks a mesh node tree, emitting one StlShape for each triangle or polygon record. The
        /// transform accumulates down the tree, and the model scale is applied only once, at the
        /// obdera.
        /// </summary>
        private void AddNode(DrawingGroup group, TreeNode10 node, Matrix42 parentTransform, bool isNested)
        {
            // The node's own transform is composed onto the one inherited from its parent.
            Matrix42 transform = parentTransform * node.dioi;
            if (!isNested)
            {
                // The [0,0] element of the primary model serves as the scale factor. With a factor
                // of 2, each listed transform component is doubled, and so are mesh coordinates.
                // Children receive this already scaled transform.
                double scale = this.indexState.GetPrimaryModel().GetElements()[0, 0];
                transform.efem *= (float) scale;
                transform.efen *= (float) scale;
                transform.M13 *= (float) scale;
                transform.efep *= (float) scale;
                transform.M21 *= (float) scale;
                transform.efer *= (float) scale;
                transform.efes *= (float) scale;
                transform.efet *= (float) scale;
                transform.M31 *= (float) scale;
                transform.efev *= (float) scale;
                transform.efew *= (float) scale;
                transform.efex *= (float) scale;
            }
            foreach (int recordIndex in node.diol)
            {
                // Offsets are 1-based and read before this record's shape is added. With 10
                // vertices already in the root, local index 0 becomes face index 11.
                int vertexOffset = this.currentRoot.Vertices.Count + 1;
                int normalOffset = this.currentRoot.GetNormals().Count + 1;
                // Record indices beyond the path list are skipped: index 5 needs at least 6 paths.
                if (recordIndex + 1 <= group.GetPaths().Count)
                {
                    ObjectRecord8 record = group.GetPaths()[recordIndex];
                    GeometryKind kind = record.Metadata.fjqt();
                    // Only triangle, polygon or combined-flag records are meshed; any other kind
                    // adds nothing.
                    if (kind == GeometryKind.Triangle || kind == GeometryKind.Polygon || kind == (GeometryKind.Triangle | GeometryKind.Polygon))
                    {
                        StlShape stlShape = new StlShape();
                        stlShape.Name = record.Name;
                        List<IndexBucket>.Enumerator buckets = record.Metadata.fjqz();
                        try
                        {
                            while (buckets.MoveNext())
                            {
                                IndexBucket bucket = buckets.Current;
                                // Buckets with fewer than 3 indices produce no facets, but they
                                // still get a StlFace below.
                                if (bucket.indices.Count >= 3)
                                {
                                    PolylineBuilder4 builder = new PolylineBuilder4();
                                    List<Vector3D2> triangles = new List<Vector3D2>();
                                    for (int index2 = 0; index2 < bucket.indices.Count; ++index2)
                                    {
                                        Vector33 point = Vector33.Transform(transform, record.Items[bucket.indices[index2]]);
                                        // A bucket of exactly 3 indices is used as one triangle as
                                        // it stands. Larger buckets go to the builder and are
                                        // triangulated by PlaneFitter.
                                        if (bucket.indices.Count == 3)
                                            triangles.Add(new Vector3D2((double) point.cakg, (double) point.cakh, (double) point.caki));
                                        else
                                            builder.AddIndex(new Vector3D2((double) point.cakg, (double) point.cakh, (double) point.caki));
                                    }
                                    bool flag = true;
                                    // The list is empty only for buckets larger than 3; if the
                                    // plane fit then fails, the bucket adds no facets.
                                    if (triangles.Count == 0)
                                        flag = new PlaneFitter().TryGetPlanarOutline(builder, out triangles);
                                    if (flag)
                                    {
                                        // Points are read in consecutive triples (index3 = 2, 5,
                                        // 8, …); one or two leftover points are ignored.
                                        for (int index3 = 2; index3 < triangles.Count; index3 += 3)
                                        {
                                            VertexDataUnit vertex1 = new VertexDataUnit((float) triangles[index3 - 2].GetX(), (float) triangles[index3 - 2].GetY(), (float) triangles[index3 - 2].GetZ());
                                            VertexDataUnit vertex2 = new VertexDataUnit((float) triangles[index3 - 1].GetX(), (float) triangles[index3 - 1].GetY(), (float) triangles[index3 - 1].GetZ());
                                            VertexDataUnit vertex3 = new VertexDataUnit((float) triangles[index3].GetX(), (float) triangles[index3].GetY(), (float) triangles[index3].GetZ());
                                            // Every facet in the bucket takes the link of the
                                            // first index as its normal, or a zero normal when the
                                            // record has no links. NormalizeScale later
                                            // overwrites all normals anyway.
                                            NormalDataUnit normal = record.HasLinks() ? new NormalDataUnit(record.Links[bucket.indices[0]].cakg, record.Links[bucket.indices[0]].cakh, record.Links[bucket.indices[0]].caki) : new NormalDataUnit(0.0f, 0.0f, 0.0f);
                                            TriangularFacet triangularFacet = new TriangularFacet()
                                            {
                                                Vertex1 = vertex1,
                                                Vertex2 = vertex2,
                                                Vertex3 = vertex3,
                                                Normal = normal
                                            };
                                            stlShape.Facets.Add(triangularFacet);
                                        }
                                    }
                                }
                                // A face is recorded for every bucket, even when it yielded no
                                // facets, with indices shifted by the offsets taken above.
                                StlFace stlFace = new StlFace();
                                stlFace.VertexInds.Capacity = bucket.indices.Capacity;
                                stlFace.NormalInds.Capacity = bucket.indices.Capacity;
                                foreach (int index4 in bucket.indices)
                                {
                                    stlFace.VertexInds.Add(index4 + vertexOffset);
                                    // Normal index 0 marks "no normal" for records without links.
                                    stlFace.NormalInds.Add(record.HasLinks() ? index4 + normalOffset : 0);
                                }
                                stlShape.Faces.Add(stlFace);
                            }
                        }
                        finally
                        {
                            // The list enumerator is a struct held in a local, so it is disposed
                            // here explicitly, as a foreach would do.
                            buckets.Dispose();
                        }
                        this.currentRoot.AddShape(stlShape);
                    }
                }
            }
            // Children inherit the already scaled transform and pass isNested true, so the scale
            // is not applied a second time.
            foreach (TreeNode10 child in node.diok)
                this.AddNode(group, child, transform, true);
        }

        /// <summary>
        /// Each path starts with an empty point list, which the segment callbacks fill.
        /// </summary>
        public override void Add3(PathGeometry3 path) => this.currentPoints = new List<Vector3D2>();

        /// <summary>
        /// Stores the finished path in the current group. A closed path whose ends differ gets its
        /// first point appended: [A, B, C] becomes [A, B, C, A]. Paths outside any group, or with
        /// no points, are dropped.
        /// </summary>
        public override void Remove3(PathGeometry3 path)
        {
            if (this.currentPoints == null)
                return;
            if (this.currentPoints.Count > 0 && this.currentPaths != null)
            {
                if (path.IsClosed() && !this.currentPoints[0].Equals((object) this.currentPoints[this.currentPoints.Count - 1]))
                    this.currentPoints.Add(this.currentPoints[0]);
                this.currentPaths.Add(this.currentPoints.ToArray());
            }
            // Cleared so points arriving before the next Add3 are ignored.
            this.currentPoints = (List<Vector3D2>) null;
        }

        /// <summary>
        /// Appends the sequence's points to the current path. Nothing is added when painters is
        /// set, when no path is open, or when the sequence is empty.
        /// </summary>
        public override void SetTarget(PointSequence3 sequence)
        {
            if (this.painters != null || this.currentPoints == null || sequence.GetPoints().Count <= 0)
                return;
            Vector3D2[] collection = new Vector3D2[sequence.GetPoints().Count];
            for (int index = 0; index < sequence.GetPoints().Count; ++index)
                collection[index] = PointExtensions2.Clone(sequence.GetPoints()[index]);
            this.currentPoints.AddRange((IEnumerable<Vector3D2>) collection);
        }

        /// <summary>
        /// Approximates the cubic curve with 8 points: both endpoints and six interior samples at t
        /// = 1/7 through 6/7.
        /// </summary>
        public override void SetSource(BezierSegment segment)
        {
            if (segment == null || this.currentPoints == null)
                return;

            CubicCurve curve1 = segment.GetCurve();
            Vector3D2 startPoint = curve1.GetStartPoint();
            CubicCurve curve2 = segment.GetCurve();
            Vector3D2 startHandle = curve2.GetStartHandle();
            CubicCurve curve3 = segment.GetCurve();
            Vector3D2 endHandle = curve3.GetEndHandle();
            CubicCurve curve4 = segment.GetCurve();
            Vector3D2 endPoint = curve4.GetEndPoint();
            Vector3D2[] collection = this.SampleBezier((byte) 8, startPoint, startHandle, endHandle, endPoint);
            this.currentPoints.AddRange((IEnumerable<Vector3D2>) collection);
        }

        /// <summary>
        /// Converts the text into glyph outlines and visits them as an ordinary ShapeGroup, so they
        /// flow through Add2, Add3 and Remove2 like other shapes.
        /// </summary>
        public override void __ndef89a04178b3c0a136d8a93(TextShape text)
        {
            ShapeGroup glyphs = ShapeGroup.FromText(text.GetText(), text.GetFont(), text.GetLocation(), text.GetBounds(), 1f);
            ShapeGroup group = new ShapeGroup();
            // Children from index 0 up to, but not including, the last one are examined; only
            // ShapeGroup children are kept.
            for (int index = 0; index < glyphs.ChildCount() - 1; ++index)
            {
                if (glyphs[index] is ShapeGroup)
                {
                    ShapeGroup glyph = (ShapeGroup) glyphs[index];
                    // Each glyph's transform gets a translation of (0, minus its own ayoz value)
                    // appended.
                    glyph.GetCurrent().ayog(0.0, -glyph.GetCurrent().ayoz(), MatrixOrder.Append);
                    group.AddChild(glyph);
                }
            }
            // The wrapping group starts from the identity (1, 0, 0, 1, 0, 0), so only the
            // transforms applied below affect it.
            group.SetCurrent(new Transform2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0));
            Transform2 transform = new Transform2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
            // The text's six transform values are copied when it has a transform; otherwise the
            // identity is kept.
            if (text.GetCurrent() != null)
                transform = new Transform2(text.GetCurrent().ayou(), text.GetCurrent().ayov(), text.GetCurrent().ayow(), text.GetCurrent().ayox(), text.GetCurrent().ayoy(), text.GetCurrent().ayoz());
            transform.ayod(text.GetPosition());
            // The text transform is appended and the translation to the text position is
            // prepended, so glyphs are first moved to the position and then transformed.
            group.GetCurrent().ayoh(transform, MatrixOrder.Append);
            group.GetCurrent().ayog(text.GetPosition().GetX(), text.GetPosition().GetY(), MatrixOrder.Prepend);
            group.Visit(this);
        }

        /// <summary>
        /// Adds the polyline's points with Z negated (5 becomes -5) to the current point list,
        /// stores the list as a finished path at once, and starts a new list. Any points gathered
        /// earlier in the same path become part of that stored path.
        /// </summary>
        public override void VisitGre(Polyline2 polyline)
        {
            if (this.currentPaths == null || this.currentPoints == null || polyline.efct().Count <= 0)
                return;
            Vector3D2[] collection = new Vector3D2[polyline.efct().Count];
            for (int index = 0; index < polyline.efct().Count; ++index)
            {
                collection[index] = PointExtensions2.Clone(polyline.efct()[index]);
                collection[index].SetZ(-collection[index].GetZ());
            }
            this.currentPoints.AddRange((IEnumerable<Vector3D2>) collection);
            this.currentPaths.Add(this.currentPoints.ToArray());
            this.currentPoints = new List<Vector3D2>();
        }

        /// <summary>
        /// Turns the group's collected paths into geometry. Enclosed planar outlines become filled
        /// triangles, and other paths become one box per segment. Nothing is built unless the group
        /// resolved a fill or pen material.
        /// </summary>
        private void CreateLineGeometry(PenSettings pen)
        {
            // When the model is the identity, path points are used as they are; otherwise each
            // endpoint is transformed as the homogeneous point (x, y, z, 1).
            bool bPreferTriangles = this.IsIdentity(this.indexState.GetPrimaryModel());
            float savedPenWidth = this.penWidth;
            // A pen with a positive width overrides the default for this call only; the old width
            // is restored at the end.
            if (pen != null && pen.GetWidth() > 0f)
                this.penWidth = pen.GetWidth();
            // Runs only when a fill index or a pen index other than -1 is set.
            if (this.indexState.GetSecondIndex() != -1 || this.indexState.GetFirstIndex() != -1)
            {
                List<Vector3D2[]> edges = (List<Vector3D2[]>) null;
                foreach (Vector3D2[] path in this.currentPaths)
                {
                    for (int index = 1; index < path.Length; ++index)
                    {
                        Vector3D2 start;
                        Vector3D2 end;
                        if (!bPreferTriangles)
                        {
                            double[] transformedStart = this.indexState.GetPrimaryModel().Transform(new double[4]
                            {
                                path[index - 1].GetX(),
                                path[index - 1].GetY(),
                                path[index - 1].GetZ(),
                                1.0
                            });
                            start = new Vector3D2(transformedStart[0], transformedStart[1], transformedStart[2]);
                            double[] transformedEnd = this.indexState.GetPrimaryModel().Transform(new double[4]
                            {
                                path[index].GetX(),
                                path[index].GetY(),
                                path[index].GetZ(),
                                1.0
                            });
                            end = new Vector3D2(transformedEnd[0], transformedEnd[1], transformedEnd[2]);
                        }
                        else
                        {
                            start = path[index - 1];
                            end = path[index];
                        }
                        if (edges == null)
                            edges = new List<Vector3D2[]>();
                        // Segments are kept as fill candidates when there are at least 3 paths, or
                        // one path of at least 3 points. Otherwise each segment becomes a box at
                        // once, so a single two-point path gives exactly one box.
                        if (this.currentPaths.Count >= 3 || this.currentPaths.Count == 1 && this.currentPaths[0].Length >= 3)
                            edges.Add(new Vector3D2[2]
                            {
                                start,
                                end
                            });
                        else
                            this.AddLineSegment(start, end, (PenSettings) null);
                    }
                }
                // Fewer than 3 gathered edges cannot form an area, so they are drawn as line boxes
                // instead of being filled.
                if (edges != null && edges.Count >= 3)
                {
                    // Only edges lying in one plane are filled. Their zero normals are replaced
                    // later by NormalizeScale.
                    if (this.IsPlanar(edges))
                    {
                        PolylineBuilder4 builder = new PolylineBuilder4();
                        foreach (Vector3D2[] edge in edges)
                            builder.AddEdge(edge[0], edge[1]);
                        // If the outline cannot be fitted, the edges fall back to boxes.
                        if (new PlaneFitter().TryGetPlanarOutline(builder, out List<Vector3D2> outline))
                        {
                            StlShape stlShape = new StlShape();
                            for (int index = 2; index < outline.Count; index += 3)
                            {
                                VertexDataUnit vertex1 = new VertexDataUnit((float) outline[index - 2].GetX(), (float) outline[index - 2].GetY(), (float) outline[index - 2].GetZ());
                                VertexDataUnit vertex2 = new VertexDataUnit((float) outline[index - 1].GetX(), (float) outline[index - 1].GetY(), (float) outline[index - 1].GetZ());
                                VertexDataUnit vertex3 = new VertexDataUnit((float) outline[index].GetX(), (float) outline[index].GetY(), (float) outline[index].GetZ());
                                NormalDataUnit normal = new NormalDataUnit(0.0f, 0.0f, 0.0f);
                                TriangularFacet triangularFacet = new TriangularFacet()
                                {
                                    Vertex1 = vertex1,
                                    Vertex2 = vertex2,
                                    Vertex3 = vertex3,
                                    Normal = normal
                                };
                                stlShape.Facets.Add(triangularFacet);
                            }
                            this.currentRoot.AddShape(stlShape);
                        }
                        else
                        {
                            foreach (Vector3D2[] edge in edges)
                                this.AddLineSegment(edge[0], edge[1], (PenSettings) null);
                        }
                    }
                    else
                    {
                        foreach (Vector3D2[] edge in edges)
                            this.AddLineSegment(edge[0], edge[1], (PenSettings) null);
                    }
                }
                else if (edges != null)
                {
                    foreach (Vector3D2[] edge in edges)
                        this.AddLineSegment(edge[0], edge[1], (PenSettings) null);
                }
            }
            // Restores the width that was current before the pen override.
            this.penWidth = savedPenWidth;
        }

        /// <summary>
        /// Builds a closed box of 8 vertices and 12 triangles along a to b. It has four side quads
        /// and an end cap at each end, and segments shorter than float.Epsilon on every axis are
        /// skipped. An explicit positive width in c overrides the current pen width.
        /// </summary>
        private void AddLineSegment(Vector3D2 a, Vector3D2 b, PenSettings c)
        {
            float dx = (float) (b.GetX() - a.GetX());
            float dy = (float) (b.GetY() - a.GetY());
            float dz = (float) (b.GetZ() - a.GetZ());
            if (Math.Abs(dx) < float.Epsilon && Math.Abs(dy) < float.Epsilon && Math.Abs(dz) < float.Epsilon)
                return;
            float width = this.penWidth;
            if (c != null && c.GetWidth() > 0f)
                width = c.GetWidth();
            // Width is scaled by sqrt(2) and by the model's [0,0] element. For a segment along X
            // with dx = 10, this gives offsetZ = width, offsetX = offsetY = sideX = 0 and sideY =
            // width. The cross-section is then a square with diagonal width, whose side equals pen
            // width times scale.
            double scale = this.indexState.GetPrimaryModel().GetElements()[0, 0];
            width = (float) (width * Math.Sqrt(2.0) * scale);
            float length = (float) Math.Sqrt((double) (dx * dx + dy * dy + dz * dz));
            // offsetZ is the width times the share of the segment's length that lies in the XY
            // plane; the other offsets take the remainder.
            float offsetZ = (float) (width * Math.Sqrt((double) ((dx * dx + dy * dy) / (length * length))));
            float offsetX = width;
            float offsetY = offsetX;
            float sideX = offsetX;
            float sideY = offsetX;
            // For a segment purely along Z, the offsets keep the full width, which gives an
            // axis-aligned square cross-section with side equal to width.
            if (Math.Abs(dx) > float.Epsilon || Math.Abs(dy) > float.Epsilon)
            {
                offsetX = (float) (dx * Math.Sqrt((double) (Math.Abs(width * width - offsetZ * offsetZ) / (dx * dx + dy * dy))));
                offsetY = (float) (dy * Math.Sqrt((double) (Math.Abs(width * width - offsetZ * offsetZ) / (dx * dx + dy * dy))));
                sideX = (float) (dy * Math.Sqrt((double) (width * width / (dx * dx + dy * dy))));
                sideY = (float) (dx * Math.Sqrt((double) (width * width / (dx * dx + dy * dy))));
            }
            StlShape stlShape = new StlShape();
            VertexDataUnit vertex1 = new VertexDataUnit((float) a.GetX() + sideX / 2f, (float) a.GetY() - sideY / 2f, (float) a.GetZ());
            VertexDataUnit vertex2 = new VertexDataUnit((float) a.GetX() + offsetX / 2f, (float) a.GetY() + offsetY / 2f, (float) a.GetZ() + offsetZ / 2f);
            VertexDataUnit vertex3 = new VertexDataUnit((float) b.GetX() + sideX / 2f, (float) b.GetY() - sideY / 2f, (float) b.GetZ());
            VertexDataUnit vertex4 = new VertexDataUnit((float) b.GetX() + offsetX / 2f, (float) b.GetY() + offsetY / 2f, (float) b.GetZ() + offsetZ / 2f);
            VertexDataUnit vertex5 = new VertexDataUnit((float) a.GetX() - offsetX / 2f, (float) a.GetY() - offsetY / 2f, (float) a.GetZ() - offsetZ / 2f);
            VertexDataUnit vertex6 = new VertexDataUnit((float) a.GetX() - sideX / 2f, (float) a.GetY() + sideY / 2f, (float) a.GetZ());
            VertexDataUnit vertex7 = new VertexDataUnit((float) b.GetX() - offsetX / 2f, (float) b.GetY() - offsetY / 2f, (float) b.GetZ() - offsetZ / 2f);
            VertexDataUnit vertex8 = new VertexDataUnit((float) b.GetX() - sideX / 2f, (float) b.GetY() + sideY / 2f, (float) b.GetZ());
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex1,
                Vertex2 = vertex2,
                Vertex3 = vertex4,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex1,
                Vertex2 = vertex4,
                Vertex3 = vertex3,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex5,
                Vertex2 = vertex6,
                Vertex3 = vertex8,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex5,
                Vertex2 = vertex8,
                Vertex3 = vertex7,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex5,
                Vertex2 = vertex1,
                Vertex3 = vertex3,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex5,
                Vertex2 = vertex3,
                Vertex3 = vertex7,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex6,
                Vertex2 = vertex2,
                Vertex3 = vertex4,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex6,
                Vertex2 = vertex4,
                Vertex3 = vertex8,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex5,
                Vertex2 = vertex1,
                Vertex3 = vertex2,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex5,
                Vertex2 = vertex2,
                Vertex3 = vertex6,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex7,
                Vertex2 = vertex3,
                Vertex3 = vertex4,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            stlShape.Facets.Add(new TriangularFacet()
            {
                Vertex1 = vertex7,
                Vertex2 = vertex4,
                Vertex3 = vertex8,
                Normal = new NormalDataUnit(0.0f, 0.0f, 0.0f)
            });
            this.currentRoot.AddShape(stlShape);
        }


        /// <summary>
        /// Only ShapeGroup entries carry materials and a pen; the helpers below return -1 or false
        /// for anything else.
        /// </summary>
        private bool IsShapeGroup(IHistoryEntry entry) => entry is ShapeGroup;

        private bool HasPen(IHistoryEntry entry) => entry is ShapeGroup group && group.__n09ddfa621a3ff899c84a3726() != null;

        private int GetFillMaterial(IHistoryEntry entry)
        {
            ShapeGroup group = entry as ShapeGroup;
            return group == null ? -1 : this.GetMaterialIndex(group.GetPaint());
        }

        private int GetPenMaterial(IHistoryEntry entry)
        {
            ShapeGroup group = entry as ShapeGroup;
            // The pen's material comes from its GetPath brush; a missing pen yields a null brush
            // and therefore -1.
            return group == null ? -1 : this.GetMaterialIndex(group.__n09ddfa621a3ff899c84a3726()?.GetPath());
        }

        /// <summary>
      /// Gets the material number for a given material data.
        /// </summary>
      /// <param name="materialData">The material data.</param>
      /// <returns>The material number.</returns>
      private int GetMaterialIndex(Brush3 materialData)
        {
            if (materialData == null)
                return -1;
            // A kind-0 solid fill whose shape reports bwqu() == 0 counts as having no material.
            if (materialData.GetKind() == 0)
            {
                if (materialData is SolidFill solidFill && solidFill.GetShape().bwqu() == 0)
                    return -1;
            }
            // Linear search, so equal brushes according to BrushComparer reuse one key instead of
            // adding duplicates.
            foreach (KeyValuePair<int, IDescribable> keyValuePair in this.materials)
            {
                if (keyValuePair.Value is KeyValueEntry entry && BrushComparer.IsSameBrush(entry.Value(), materialData))
                    return keyValuePair.Key;
            }
            // The name and the key both use NextMaterialIndex, and nothing is added between the
            // two calls. With 2 materials stored, the name is formatted with 3 and the entry is
            // stored under key 3.
            return this.AddMaterial(new KeyValueEntry(string.Format(ResourceStrings2.GetString(-923462927), (object) this.NextMaterialIndex()), materialData));
        }

        private int AddMaterial(IDescribable material)
        {
            int index = this.NextMaterialIndex();
            this.materials.Add(index, material);
            return index;
        }

        private int NextMaterialIndex()
        {
            // Keys stay consecutive from 1 because entries are only added, never removed, in this
            // class.
            return this.materials.Count + 1;
        }

        /// <summary>
        /// Four independent checks each push to their own stack. PopState must see the same results
        /// for the same entry, or the stacks get out of step.
        /// </summary>
        private void PushState(IHistoryEntry entry)
        {
            if (NodeTests.HasUnfinishedChild(entry))
            {
                this.matrixStack.Push(this.indexState.GetPrimaryModel().Clone());
                // The entry's transform is post-multiplied onto the model, and the previous model
                // is saved for PopState.
                this.indexState.SetPrimaryModel(this.indexState.GetPrimaryModel() * TransformMatrixExtensions.ToTransformMatrix(entry.GetCurrent()));
            }
            if (NodeTests.HasNonZeroCount(entry))
            {
                this.storeStack.Push(this.indexState.GetSecondaryModel().Clone());
                // The result of a GridSnapVisitor walk over the object returned by
                // __n85d7affde94dbc39d11de3a6 is added to the secondary model, after the old model
                // is saved.
                GridSnapVisitor gridSnap = new GridSnapVisitor();
                entry.__n85d7affde94dbc39d11de3a6().Visit(gridSnap);
                this.indexState.GetSecondaryModel().Add(gridSnap.GetResult());
            }
            if (this.IsShapeGroup(entry))
            {
                this.firstIndexStack.Push(this.indexState.GetFirstIndex());
                this.indexState.SetFirstIndex(this.GetFillMaterial(entry));
            }
            if (!this.HasPen(entry))
                return;
            this.secondIndexStack.Push(this.indexState.GetSecondIndex());
            this.indexState.SetSecondIndex(this.GetPenMaterial(entry));
        }

        /// <summary>
        /// Each stack is independent, so restoring in a different order from PushState still gives
        /// back each value that was saved.
        /// </summary>
        private void PopState(IHistoryEntry entry)
        {
            if (NodeTests.HasNonZeroCount(entry))
                this.indexState.SetSecondaryModel((StoreHandle) this.storeStack.Pop());
            if (NodeTests.HasUnfinishedChild(entry))
                this.indexState.SetPrimaryModel((Matrix4) this.matrixStack.Pop());
            if (this.IsShapeGroup(entry))
                this.indexState.SetFirstIndex(this.firstIndexStack.Pop());
            if (!this.HasPen(entry))
                return;
            this.indexState.SetSecondIndex(this.secondIndexStack.Pop());
        }

        /// <summary>
        /// Returns number points. The endpoints are exact and the interior points use t = index /
        /// (number - 1). Every point is built from X and Y only.
        /// </summary>
        private Vector3D2[] SampleBezier(byte number, Vector3D2 p1, Vector3D2 c1, Vector3D2 c2, Vector3D2 p2)
        {
            Vector3D2[] points = new Vector3D2[(int) number];
            points[0] = new Vector3D2(p1.GetX(), p1.GetY());
            points[points.Length - 1] = new Vector3D2(p2.GetX(), p2.GetY());
            for (int index = 1; (double) index < (double) number - 1.0; ++index)
            {
                double t = (double) index / ((double) number - 1.0);
                points[index] = new Vector3D2(this.BezierCoordinate(t, p1.GetX(), c1.GetX(), c2.GetX(), p2.GetX()), this.BezierCoordinate(t, p1.GetY(), c1.GetY(), c2.GetY(), p2.GetY()));
            }
            return points;
        }

        /// <summary>
        /// Cubic Bernstein form. At t = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8.
        /// </summary>
        private double BezierCoordinate(double t, double p1, double c1, double c2, double p2)
        {
            double num1 = 1.0 - t;
            double num2 = t * t;
            double num3 = num1 * num1;
            double num4 = num3 * num1;
            double num5 = num2 * t;
            return p1 * num4 + c1 * (3.0 * num3 * t) + c2 * (3.0 * num1 * num2) + p2 * num5;
        }

        /// <summary>
        /// Compares every element with a freshly constructed Matrix4, within double.Epsilon, which
        /// is in effect an exact match. A null matrix counts as the identity.
        /// </summary>
        private bool IsIdentity(Matrix4 matrix)
        {
            bool flag = true;
            Matrix4 identity = new Matrix4();
            if (matrix != null)
            {
                for (int index1 = 0; index1 < 4; ++index1)
                {
                    for (int index2 = 0; index2 < 4; ++index2)
                    {
                        if (Math.Abs(identity.GetElements()[index1, index2] - matrix.GetElements()[index1, index2]) > double.Epsilon)
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (!flag)
                        break;
                }
            }
            return flag;
        }

        /// <summary>
        /// The plane passes through the first point of the first edge, with a normal taken from the
        /// cross product of the first two edge directions. Every endpoint must lie within 0.001 of
        /// that plane.
        /// </summary>
        private bool IsPlanar(List<Vector3D2[]> edges)
        {
            bool flag = edges.Count >= 2 && edges[0].Length >= 2 && edges[1].Length >= 2;
            Vector3D2 normal = Vector3D2.NormalizedCross(edges[0][0] - edges[0][1], edges[1][0] - edges[1][1]);
            double num = -Vector3D2.Dot(edges[0][0], normal);
            for (int index = 0; flag && index < edges.Count; ++index)
            {
                foreach (Vector3D2 p in edges[index])
                {
                    double num2 = Vector3D2.Dot(p, normal) + num;
                    flag = flag && Math.Abs(0.0 - num2) < 0.001;
                }
            }
            return flag;
        }

        /// <summary>
        /// Widens to double before multiplying, so large float coordinates do not overflow float
        /// while squaring.
        /// </summary>
        private double Square(float val) => (double) val * (double) val;

        /// <summary>
        /// Normalized cross product of (p1 - p2) and (p2 - p3). For p1 = (1,0,0), p2 = (0,0,0), p3
        /// = (0,1,0), the result is (0, 0, -1).
        /// </summary>
        private NormalDataUnit ComputeNormal(VertexDataUnit p1, VertexDataUnit p2, VertexDataUnit p3)
        {
            VertexDataUnit vertexDataUnit1 = new VertexDataUnit(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
            VertexDataUnit vertexDataUnit2 = new VertexDataUnit(p2.X - p3.X, p2.Y - p3.Y, p2.Z - p3.Z);
            float num = (float) Math.Sqrt(this.Square(vertexDataUnit1.Y * vertexDataUnit2.Z - vertexDataUnit1.Z * vertexDataUnit2.Y) + this.Square(vertexDataUnit1.Z * vertexDataUnit2.X - vertexDataUnit1.X * vertexDataUnit2.Z) + this.Square(vertexDataUnit1.X * vertexDataUnit2.Y - vertexDataUnit1.Y * vertexDataUnit2.X));
            return new NormalDataUnit((float) ((double) (vertexDataUnit1.Y * vertexDataUnit2.Z - vertexDataUnit1.Z * vertexDataUnit2.Y) / (double) num), (float) ((double) (vertexDataUnit1.Z * vertexDataUnit2.X - vertexDataUnit1.X * vertexDataUnit2.Z) / (double) num), (float) ((double) (vertexDataUnit1.X * vertexDataUnit2.Y - vertexDataUnit1.Y * vertexDataUnit2.X) / (double) num));
        }

        /// <summary>
        /// Measures the bounding box over all facet vertices, using only the X and Y extents. Up to
        /// 1,000,000 only normals are recomputed. Beyond that, every vertex is divided by 10 per
        /// pass until the extent fits: an extent of 2.5e7 needs two passes, a total division of
        /// 100.
        /// </summary>
        private void NormalizeScale()
        {
            // Min starts at MaxValue and max at MinValue, so the first vertex sets both bounds.
            Point3D point3D1 = new Point3D(double.MaxValue, double.MaxValue, double.MaxValue);
            Point3D point3D2 = new Point3D(double.MinValue, double.MinValue, double.MinValue);
            if (this.Facets.Count > 0)
            {
                foreach (TriangularFacet facet in this.Facets)
                {
                    foreach (VertexDataUnit vertexDataUnit in new List<VertexDataUnit>()
                    {
                        facet.Vertex1,
                        facet.Vertex2,
                        facet.Vertex3
                    })
                    {
                        point3D1.X = Math.Min(point3D1.X, (double) vertexDataUnit.X);
                        point3D1.Y = Math.Min(point3D1.Y, (double) vertexDataUnit.Y);
                        point3D1.Z = Math.Min(point3D1.Z, (double) vertexDataUnit.Z);
                        point3D2.X = Math.Max(point3D2.X, (double) vertexDataUnit.X);
                        point3D2.Y = Math.Max(point3D2.Y, (double) vertexDataUnit.Y);
                        point3D2.Z = Math.Max(point3D2.Z, (double) vertexDataUnit.Z);
                    }
                }
            }
            else
            {
                // With no facets the extent is 0, so no scaling takes place and the normal loop
                // has nothing to visit.
                point3D1 = new Point3D(0.0, 0.0, 0.0);
                point3D2 = new Point3D(0.0, 0.0, 0.0);
            }
            double val1 = Math.Max(point3D2.X - point3D1.X, point3D2.Y - point3D1.Y);
            double num = 1000000.0;
            float num1 = 10f;
            if (!(val1 > num))
            {
                foreach (TriangularFacet facet in this.Facets)
                    facet.Normal = this.ComputeNormal(facet.Vertex1, facet.Vertex2, facet.Vertex3);
            }
            else
            {
                for (; val1 > num; val1 /= num1)
                {
                    HashSet<VertexDataUnit> scaledVertices = new HashSet<VertexDataUnit>(ReferenceIdentityComparer<VertexDataUnit>.Instance);
                    foreach (TriangularFacet facet in this.Facets)
                    {
                        // Vertices are changed in place through the facet's own objects. Vertices
                        // shared between facets are divided only once per pass.
                        foreach (VertexDataUnit vertexDataUnit in new List<VertexDataUnit>()
                        {
                            facet.Vertex1,
                            facet.Vertex2,
                            facet.Vertex3
                        })
                        {
                            if (!scaledVertices.Add(vertexDataUnit))
                                continue;
                            vertexDataUnit.SetX(vertexDataUnit.X / num1);
                            vertexDataUnit.SetY(vertexDataUnit.Y / num1);
                            vertexDataUnit.SetZ(vertexDataUnit.Z / num1);
                        }
                        // Normals are recomputed after each pass, once this facet's vertices have
                        // been scaled.
                        facet.Normal = this.ComputeNormal(facet.Vertex1, facet.Vertex2, facet.Vertex3);
                    }
                }
            }
        }
    }
