/*
 * Turns a visited scene tree into Wavefront OBJ text plus a separate material stream. Export may
 * first rewrite the tree with PathBuilder3, then visits it and ends with WriteOutput. Add5 and
 * Remove5 open and close an ObjRoot that collects vertices and shapes. Each Add/Remove pair pushes
 * and pops a transform, clip and fill and stroke material ids held in the shared state. Path
 * points are gathered into contours, which are grouped into outers and holes, simplified,
 * triangulated for fills and turned into thin triangles for strokes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Obj.Elements;
using ZenviNor.FileFormats.Obj.VertexData;
using ZenviNor.FileFormats.Obj.VertexData.Index;
using ZenviNor.ImageOptions;

internal sealed class ObjExporter2 : VisualNode, IEntityVisitor
{
    /// <summary>
    /// Holds clones of the primary model saved by PushState, restored in reverse order by PopState.
    /// </summary>
    private readonly Stack transformStack = new Stack();

    /// <summary>
    /// Holds clones of the secondary model taken before a clip result is added to it.
    /// </summary>
    private readonly Stack clipStack = new Stack();

    /// <summary>
    /// Shared drawing state: the primary model's [0,0] element is read as a uniform scale, and the
    /// first and second indices hold the current fill and stroke material ids, where -1 means none.
    /// </summary>
    private readonly ModelIndexState state;

    private readonly Stack<int> strokeMaterialStack = new Stack<int>();

    private readonly Stack<int> fillMaterialStack = new Stack<int>();

    /// <summary>
    /// Contour lists of enclosing shape groups, saved while a nested group collects its own.
    /// </summary>
    private readonly Stack<List<Vector3D2[]>> contourStack = new Stack<List<Vector3D2[]>>();

    /// <summary>
    /// Material ids are assigned as count plus one and nothing here removes entries, so ids run 1,
    /// 2, 3 in insertion order.
    /// </summary>
    private readonly Dictionary<int, IDescribable> materials = new Dictionary<int, IDescribable>();

    /// <summary>
    /// Roots closed by Remove5, written in this order by WriteOutput.
    /// </summary>
    private readonly List<ObjRoot> roots = new List<ObjRoot>();

    /// <summary>
    /// Contours collected for the current group or visit; closed ones repeat their first point at
    /// the end.
    /// </summary>
    private List<Vector3D2[]> contours;

    /// <summary>
    /// Points of the path being built; null between paths, which makes late point sequences
    /// ignored.
    /// </summary>
    private List<Vector3D2> currentPath;

    private readonly ObjOptions options;

    private ObjRoot currentRoot;

    private readonly Stream outputStream;

    /// <summary>
    /// Width given to every pen this class creates for outlines and strokes.
    /// </summary>
    private readonly float lineWidth = 0.05f;

    /// <summary>
    /// Painter children of the current group; while non-null, the group paints through them and
    /// SetTarget collects no points.
    /// </summary>
    private List<Painter> painters;

    private readonly Stack<List<Painter>> painterStack = new Stack<List<Painter>>();

    private readonly FileFormat sourceFormat;

    /// <summary>
    /// Collinearity tolerance for SimplifyContour; the constructor replaces it with the option
    /// value.
    /// </summary>
    private readonly double precision = 0.01;

    /// <summary>
    /// In Visit(RowSet), coordinates whose magnitude falls below this are snapped to exactly zero.
    /// </summary>
    private readonly double zeroTolerance = 1E-06;

    internal ObjExporter2(Stream stream, ImageOptionsBase imageOptions, Image image)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923463371));
        }
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923463366));
        }
        // Format detection errors are swallowed, so sourceFormat keeps its default and Export then
        // skips the Svg path conversion.
        try
        {
            if (image.DataStreamContainer != null)
            {
                // The data stream is rewound first so format detection reads from its start.
                image.DataStreamContainer.SeekBegin();
                sourceFormat = Image.GetFileFormat(image.DataStreamContainer.Stream);
            }
        }
        catch
        {
        }
        outputStream = stream;
        // Options of any other type leave this null and the constructor throws, so later code can
        // rely on ObjOptions.
        options = imageOptions as ObjOptions;
        if (options == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923277191));
        }
        precision = options.Precision;
        state = new ModelIndexState();
    }

    /// <summary>
    /// Order matters: the optional path conversion, then the visit that fills roots and materials,
    /// then writing; only roots closed by Remove5 reach the output.
    /// </summary>
    public void Export(NodeBase5 node)
    {
        if (sourceFormat == FileFormat.Svg)
        {
            PathBuilder3 pathBuilder = new PathBuilder3();
            node = pathBuilder.Accept(node);
        }
        node.Visit(this);
        WriteOutput();
    }

    public override void Add5(ToleranceValue value)
    {
        // A root opened here is kept only if Remove5 runs before the next Add5 replaces it.
        currentRoot = new ObjRoot();
    }

    public override void Remove5(ToleranceValue value)
    {
        if (currentRoot != null)
        {
            roots.Add(currentRoot);
            currentRoot = null;
        }
    }

    public override void Add4(VisitableNode2 node)
    {
        PushState(node);
    }

    public override void Remove4(VisitableNode2 node)
    {
        PopState(node);
    }

    /// <summary>
    /// Saves the outer painter list, then keeps only Painter children; an empty result becomes null
    /// so Remove2 falls back to exporting contours. Contours start empty for this group.
    /// </summary>
    public override void Add2(ShapeGroup group)
    {
        painterStack.Push(painters);
        painters = null;
        if (group.Children.Count > 0)
        {
            painters = new List<Painter>();
            foreach (var item in group.Children)
            {
                if (!(item is Painter painter))
                {
                    continue;
                }
                painters.Add(painter);
            }
            if (painters.Count == 0)
            {
                painters = null;
            }
        }
        PushState(group);
        // Outer contours are saved only when they exist; for a top-level group nothing is pushed
        // and Remove2 later finds the stack empty and sets contours to null.
        if (contours != null)
        {
            contourStack.Push(contours);
        }
        contours = new List<Vector3D2[]>();
    }

    /// <summary>
    /// Either lets the painters draw onto this visitor or exports each outer contour with its holes
    /// as a fill plus a stroke. State is popped last so the exports still use this group's material
    /// ids.
    /// </summary>
    public override void Remove2(ShapeGroup group)
    {
        if (painters != null)
        {
            foreach (Painter painter in painters)
            {
                painter.Paint(this);
            }
        }
        else if (contours.Count > 0 && currentRoot != null)
        {
            foreach (KeyValuePair<Vector3D2[], List<Vector3D2[]>> item in GroupContours())
            {
                // Each group replaces contours with its simplified outer first and holes after,
                // which is the layout ExportFill and ExportStroke expect.
                contours = new List<Vector3D2[]>();
                contours.Add(SimplifyContour(item.Key));
                if (item.Value.Count > 0)
                {
                    contours.AddRange(item.Value);
                    // Runs only when holes exist, since it compares later contours against
                    // contours[0].
                    RemoveDuplicateOutlines(group);
                }
                if (contours.Count > 0)
                {
                    ExportFill();
                    ExportStroke(group.GetPen());
                }
            }
        }
        if (contourStack.Count > 0)
        {
            contours = contourStack.Pop();
        }
        else
        {
            contours = null;
        }
        // Restores the enclosing group's painters so its own Remove2 chooses the right branch.
        painters = painterStack.Count > 0 ? painterStack.Pop() : null;
        PopState(group);
    }

    /// <summary>
    /// Removes later contours that, once simplified, match the outer contour, and on a match also
    /// drops the outer itself from the front. Example: [O, H1, O2] where O2 simplifies to O: H1
    /// stays, O2 is removed, then O at index 0 is removed, leaving [H1], which ExportFill then
    /// treats as the outer.
    /// </summary>
    private void RemoveDuplicateOutlines(ShapeGroup group)
    {
        int index = 0;
        Vector3D2[] outer = contours[0];
        index = 1;
        while (index < contours.Count)
        {
            Vector3D2[] contour = contours[index];
            Vector3D2[] simplified = SimplifyContour(contour);
            if (ArrayHelper.ArrayEquals<Vector3D2>(outer, simplified))
            {
                // A group with no pen but a solid fill gets the matched outline drawn with the
                // fill colour, at the width in lineWidth.
                if (group.GetPen() == null)
                {
                    SolidFill fill = group.GetPaint() as SolidFill;
                    if (fill != null)
                    {
                        PenSettings pen = new PenSettings(fill.GetShape());
                        pen.SetWidth(lineWidth);
                        // The stroke index is switched to the fill material so the outline shape
                        // carries the fill material; ExportOutline returns early if that id is -1.
                        int strokeIndex = state.GetSecondIndex();
                        state.SetSecondIndex(GetFillMaterial(group));
                        ExportOutline(pen, outer);
                        // The stroke material index is restored afterwards, leaving the outer
                        // state for later stroke checks.
                        state.SetSecondIndex(strokeIndex);
                    }
                }
                contours.RemoveAt(index);
                if (contours.Count > 0 && contours[0] == outer)
                {
                    contours.RemoveAt(0);
                    // Removing element 0 shifts the rest one place left, so the index steps back
                    // to keep pointing at the next unchecked contour.
                    index--;
                }
                continue;
            }
            // The index advances only when nothing was removed, so the element that shifted into
            // place is still checked.
            index++;
        }
    }

    /// <summary>
    /// Each top-level shape of the drawing group starts from the group's own transform.
    /// </summary>
    public override void VisitKlr(DrawingGroup group)
    {
        foreach (TreeNode10 item in group.GetShapes())
        {
            ExportModelNode(group, item, group.GetTransform(), false);
        }
    }

    /// <summary>
    /// Walks a model node and its children, turning polygon and triangle records into OBJ faces
    /// with the composed transform. Only the top level is scaled; children receive the already
    /// scaled transform, so the scale is not applied twice.
    /// </summary>
    private void ExportModelNode(DrawingGroup group, TreeNode10 node, Matrix42 parentTransform, bool isNested)
    {
        Matrix42 transform = parentTransform * node.Transform;
        if (!isNested)
        {
            // The [0,0] element of the primary model multiplies the first three rows; the fourth
            // row is left unchanged. Example: scale 2 turns M11 = 1 into 2.
            double scale = state.GetPrimaryModel().GetElements()[0, 0];
            transform.M11 *= (float)scale;
            transform.M12 *= (float)scale;
            transform.M13 *= (float)scale;
            transform.M14 *= (float)scale;
            transform.M21 *= (float)scale;
            transform.M22 *= (float)scale;
            transform.M23 *= (float)scale;
            transform.M24 *= (float)scale;
            transform.M31 *= (float)scale;
            transform.M32 *= (float)scale;
            transform.M33 *= (float)scale;
            transform.M34 *= (float)scale;
        }
        foreach (int modelIndex in node.ModelIndices)
        {
            // Skips indices at or past the path count; modelIndex + 1 > Count is the same as
            // modelIndex >= Count.
            if (modelIndex + 1 > group.GetPaths().Count)
            {
                continue;
            }
            ObjectRecord8 record = group.GetPaths()[modelIndex];
            GeometryKind kind = record.Metadata.GetGeometryKind();
            // Only triangle, polygon or combined triangle-and-polygon records produce faces; any
            // other geometry kind is skipped.
            if (kind != GeometryKind.Triangle && kind != GeometryKind.Polygon && kind != (GeometryKind.Triangle | GeometryKind.Polygon))
            {
                continue;
            }
            ObjShape objShape = new ObjShape
            {
                Name = record.Name
            };
            // A record whose index is missing or outside the image list gets -1, so WriteOutput
            // writes no material line for it.
            objShape.MaterialId = ((record.HasIndex() && group.GetImages().Count > record.Index) ? GetMaterialId(group.GetImages()[record.Index]) : (-1));
            foreach (IndexBucket face in record.Metadata.GetFaces())
            {
                ColorRgba color = ColorRgba.Zero();
                bool hasColor = true;
                // Face colour comes from the image's End value with alpha 1, else from the average
                // of per-index notes, else the face is written without colour. Example: notes
                // (1,0,0) and (0,0,1) on a two-index face average to (0.5,0,0.5).
                if (group.HasImage(record.Index))
                {
                    color = group.GetImages()[record.Index].End.ToVector4(1f);
                }
                else if (record.HasNotes())
                {
                    for (int i = 0; i < face.indices.Count; i++)
                    {
                        color += record.Notes[face.indices[i]];
                    }
                    color /= (float)face.indices.Count;
                }
                else
                {
                    hasColor = false;
                }
                ObjFace objFace = new ObjFace();
                objFace.VertexTextureNormals.Capacity = face.indices.Capacity;
                int vertexIndex = 0;
                foreach (int pointIndex in face.indices)
                {
                    Vector33 point = Vector33.Transform(transform, record.Items[pointIndex]);
                    // forceNew gives each face corner its own new vertex without the dedupe
                    // lookup; the returned 1-based index goes into the face.
                    vertexIndex = ((!hasColor) ? AddVertex(new ObjVertex(point.X, point.Y, point.Z), forceNew: true) : AddVertex(new ObjVertexColor(point.X, point.Y, point.Z, color.GetRed(), color.GetGreen(), color.GetBlue()), forceNew: true));
                    objFace.VertexTextureNormals.Add(new ObjVertexTextureNormalIndex(vertexIndex, 0, 0));
                }
                objShape.Faces.Add(objFace);
            }
            currentRoot.AddShape(objShape);
        }
        foreach (TreeNode10 child in node.Children)
        {
            ExportModelNode(group, child, transform, true);
        }
    }

    public override void Add3(PathGeometry3 path)
    {
        currentPath = new List<Vector3D2>();
    }

    /// <summary>
    /// A closed path gets its first point appended unless it already ends there; the path is stored
    /// only if it has points and a contour list exists.
    /// </summary>
    public override void Remove3(PathGeometry3 path)
    {
        if (currentPath != null)
        {
            if (currentPath.Count > 0 && contours != null)
            {
                if (path.IsClosed() && !currentPath[0].Equals(currentPath[currentPath.Count - 1]))
                {
                    currentPath.Add(currentPath[0]);
                }
                contours.Add(currentPath.ToArray());
            }
            currentPath = null;
        }
    }

    /// <summary>
    /// Appends cloned points to the open path; each clone has Z negated and then passes through X,
    /// Y and Z multiplication by the [0,0] scale of the primary model.
    /// </summary>
    public override void SetTarget(PointSequence3 sequence)
    {
        if (painters == null && currentPath != null && sequence.GetPoints().Count > 0)
        {
            double scale = state.GetPrimaryModel().GetElements()[0, 0];
            Vector3D2[] points = new Vector3D2[sequence.GetPoints().Count];
            for (int i = 0; i < sequence.GetPoints().Count; i++)
            {
                points[i] = PointExtensions2.Clone(sequence.GetPoints()[i]);
                points[i].SetZ(-points[i].GetZ());
                Vector3D2 pointX = points[i];
                pointX.SetX(pointX.GetX() * scale);
                Vector3D2 pointY = points[i];
                pointY.SetY(pointY.GetY() * scale);
                Vector3D2 pointZ = points[i];
                pointZ.SetZ(pointZ.GetZ() * scale);
            }
            currentPath.AddRange(points);
        }
    }

    /// <summary>
    /// Adds the polyline's points to the current path, stores the whole path as one contour and
    /// starts a fresh path, so a later Remove3 only sees points added after this polyline.
    /// </summary>
    public override void VisitGre(Polyline2 polyline)
    {
        if (contours != null && currentPath != null && polyline.GetPoints().Count > 0)
        {
            double scale = state.GetPrimaryModel().GetElements()[0, 0];
            Vector3D2[] points = new Vector3D2[polyline.GetPoints().Count];
            for (int i = 0; i < polyline.GetPoints().Count; i++)
            {
                points[i] = PointExtensions2.Clone(polyline.GetPoints()[i]);
                points[i].SetZ(-points[i].GetZ());
                Vector3D2 pointX = points[i];
                pointX.SetX(pointX.GetX() * scale);
                Vector3D2 pointY = points[i];
                pointY.SetY(pointY.GetY() * scale);
                Vector3D2 pointZ = points[i];
                pointZ.SetZ(pointZ.GetZ() * scale);
            }
            currentPath.AddRange(points);
            contours.Add(currentPath.ToArray());
            currentPath = new List<Vector3D2>();
        }
    }

    /// <summary>
    /// Adds one face from deduplicated vertices and reports whether it has at least three corners.
    /// For three-point input a repeated vertex stops the loop. Example: A, B, A gives indices 1, 2,
    /// then 1 again, so the loop stops at two corners and returns false.
    /// </summary>
    private bool AddTriangleFace(ref ObjShape shape, List<Vector3D2> points)
    {
        if (shape == null || points == null || points.Count < 3)
        {
            return false;
        }
        ObjFace objFace = new ObjFace();
        HashSet<int> usedIndices = new HashSet<int>();
        foreach (Vector3D2 point in points)
        {
            ObjVertex objVertex = new ObjVertex((float)point.GetX(), (float)point.GetY(), (float)point.GetZ());
            int vertexIndex = AddVertex(objVertex, forceNew: false);
            if (!usedIndices.Contains(vertexIndex))
            {
                usedIndices.Add(vertexIndex);
            }
            else if (points.Count == 3)
            {
                break;
            }
            objFace.VertexTextureNormals.Add(new ObjVertexTextureNormalIndex(vertexIndex, 0, 0));
        }
        if (objFace.VertexTextureNormals.Count >= 3)
        {
            shape.Faces.Add(objFace);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds a triangle from the segment's two ends plus the midpoint ArcInterpolator returns;
    /// when no midpoint is available nothing is added.
    /// </summary>
    private void AddSegmentFace(ref ObjShape shape, List<Vector3D2> segment, PenSettings pen)
    {
        if (shape == null || segment == null || segment.Count < 2 || !ArcInterpolator.TryGetArcMidpoint(segment[0], segment[1], out var midpoint))
        {
            return;
        }
        ArgbColor3 penColor = null;
        if (pen != null)
        {
            SolidFill fill = pen.GetPath() as SolidFill;
            if (fill != null)
            {
                penColor = fill.GetShape();
            }
        }
        // Pen channels run 0-255 and are divided by 255, so 255 becomes 1.0 and 128 about 0.502;
        // without a solid-fill pen the default colour is used.
        ColorRgba color = ((penColor != null) ? new ColorRgba(penColor.Red2() / 255f, penColor.Green2() / 255f, penColor.Blue2() / 255f, penColor.Alpha() / 255f) : new ColorRgba(Color2.GetDefault()));
        ObjFace objFace = new ObjFace();
        // Coloured vertices are made only when the pen has a solid fill; otherwise plain vertices
        // are added, deduplicated through AddVertex.
        ObjVertex objVertex = ((penColor != null) ? new ObjVertexColor((float)segment[0].GetX(), (float)segment[0].GetY(), (float)segment[0].GetZ(), color.GetRed(), color.GetGreen(), color.GetBlue()) : new ObjVertex((float)segment[0].GetX(), (float)segment[0].GetY(), (float)segment[0].GetZ()));
        ObjVertexTextureNormalIndex objVertexTextureNormalIndex = new ObjVertexTextureNormalIndex(AddVertex(objVertex, forceNew: false), 0, 0);
        objFace.VertexTextureNormals.Add(objVertexTextureNormalIndex);
        ObjVertex objVertex2 = ((penColor != null) ? new ObjVertexColor((float)segment[1].GetX(), (float)segment[1].GetY(), (float)segment[1].GetZ(), color.GetRed(), color.GetGreen(), color.GetBlue()) : new ObjVertex((float)segment[1].GetX(), (float)segment[1].GetY(), (float)segment[1].GetZ()));
        ObjVertexTextureNormalIndex objVertexTextureNormalIndex2 = new ObjVertexTextureNormalIndex(AddVertex(objVertex2, forceNew: false), 0, 0);
        objFace.VertexTextureNormals.Add(objVertexTextureNormalIndex2);
        ObjVertex objVertex3 = ((penColor != null) ? new ObjVertexColor((float)midpoint.GetX(), (float)midpoint.GetY(), (float)midpoint.GetZ(), color.GetRed(), color.GetGreen(), color.GetBlue()) : new ObjVertex((float)midpoint.GetX(), (float)midpoint.GetY(), (float)midpoint.GetZ()));
        ObjVertexTextureNormalIndex objVertexTextureNormalIndex3 = new ObjVertexTextureNormalIndex(AddVertex(objVertex3, forceNew: false), 0, 0);
        objFace.VertexTextureNormals.Add(objVertexTextureNormalIndex3);
        shape.Faces.Add(objFace);
    }

    /// <summary>
    /// Writes every material to the material stream, creating a MemoryStream when none was given,
    /// then writes the OBJ stream. The OBJ stream gets a material reference line, then for each
    /// root its vertices, texture vertices and normals, then each shape's name, material and faces.
    /// Writers are flushed but not disposed, so both streams are left open.
    /// </summary>
    private void WriteOutput()
    {
        options.MtlFileStream = options.MtlFileStream ?? new MemoryStream();
        StreamWriter materialWriter = new StreamWriter(options.MtlFileStream);
        foreach (IDescribable material in materials.Values)
        {
            material.WriteTo(materialWriter);
            materialWriter.WriteLine();
        }
        materialWriter.Flush();
        StreamWriter objWriter = new StreamWriter(outputStream);
        if (materials.Count > 0)
        {
            objWriter.WriteLine(ResourceStrings2.GetString(-923463409), options.MtlFileName);
        }
        objWriter.WriteLine();
        foreach (ObjRoot root in roots)
        {
            foreach (ObjVertex vertex in root.Vertices)
            {
                vertex.Write(objWriter);
            }
            foreach (Vector32 textureVertex in root.GetTextureVertices())
            {
                textureVertex.WriteVector(objWriter);
            }
            foreach (ElementWriterBase3 normal in root.GetNormals())
            {
                normal.Write(objWriter);
            }
            objWriter.WriteLine();
            foreach (ObjShape shape in root.Shapes)
            {
                objWriter.WriteLine(ResourceStrings2.GetString(-923463394), shape.Name);
                // Shapes with id -1, or an id not in the table, get no material line.
                if (shape.MaterialId != -1 && materials.ContainsKey(shape.MaterialId))
                {
                    objWriter.WriteLine(ResourceStrings2.GetString(-923462942), materials[shape.MaterialId].GetDescription());
                }
                foreach (ObjFace face in shape.Faces)
                {
                    face.Write(objWriter);
                }
                objWriter.WriteLine();
            }
        }
        objWriter.Flush();
    }

    /// <summary>
    /// Returns the 1-based position of the vertex in the current root's list, or 0 when no root is
    /// open, in which case the vertex is dropped. Example: with four vertices stored, a new vertex
    /// is mapped to 5, appended and 5 is returned; the same vertex again returns 5 from the map.
    /// </summary>
    private int AddVertex(ObjVertex vertex, bool forceNew)
    {
        if (currentRoot == null)
        {
            return 0;
        }
        // Forced vertices are neither looked up nor entered in the map, so later deduplicated
        // calls never match them.
        if (forceNew)
        {
            currentRoot.Vertices.Add(vertex);
            return currentRoot.Vertices.Count;
        }
        int index = -1;
        int? knownIndex = (int?)currentRoot.GetVertexIndexMap()[vertex];
        if (knownIndex.HasValue)
        {
            index = knownIndex.Value;
        }
        if (index == -1)
        {
            if (index == -1)
            {
                // The map gets Count + 1 before the append, which equals the index returned
                // afterwards.
                currentRoot.GetVertexIndexMap().Add(vertex, currentRoot.Vertices.Count + 1);
            }
            currentRoot.Vertices.Add(vertex);
            return currentRoot.Vertices.Count;
        }
        return index;
    }

    private static bool IsShapeGroup(IHistoryEntry entry)
    {
        IHistoryEntry candidate = entry;
        if (!(candidate is ShapeGroup))
        {
            return false;
        }
        return true;
    }

    private static bool HasPen(IHistoryEntry entry)
    {
        ShapeGroup group = entry as ShapeGroup;
        if (group == null)
        {
            return false;
        }
        if (group.GetPen() == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Non-group entries give -1, which makes ExportFill skip the fill.
    /// </summary>
    private int GetFillMaterial(IHistoryEntry entry)
    {
        ShapeGroup group = entry as ShapeGroup;
        if (group == null)
        {
            return -1;
        }
        return GetMaterialId(group.GetPaint());
    }

    private int GetStrokeMaterial(IHistoryEntry entry)
    {
        ShapeGroup group = entry as ShapeGroup;
        if (group == null)
        {
            return -1;
        }
        if (group.GetPen() == null)
        {
            return -1;
        }
        // A group's stroke material comes from the brush held by its pen.
        return GetMaterialId(group.GetPen().GetPath());
    }

    /// <summary>
    /// Reuses an image material whose description equals the image name; the scan is linear over
    /// all materials.
    /// </summary>
    private int GetMaterialId(NamedSlotRecord image)
    {
        foreach (KeyValuePair<int, IDescribable> item in materials)
        {
            IDescribable value = item.Value;
            if (value is EntityReportWriter && ((EntityReportWriter)value).GetDescription() == image.Name)
            {
                return item.Key;
            }
        }
        return AddMaterial(new EntityReportWriter(image));
    }

    /// <summary>
    /// Returns -1 for a null brush or for a kind-0 solid fill with zero alpha, which suppresses the
    /// fill or stroke shape. Otherwise reuses a material whose brush BrushComparer reports as the
    /// same.
    /// </summary>
    private int GetMaterialId(Brush3 brush)
    {
        if (brush == null)
        {
            return -1;
        }
        if (brush.GetKind() == 0 && brush is SolidFill fill && fill.GetShape().Alpha() == 0)
        {
            return -1;
        }
        foreach (KeyValuePair<int, IDescribable> item in materials)
        {
            if (item.Value is KeyValueEntry && BrushComparer.IsSameBrush(((KeyValueEntry)item.Value).Value(), brush))
            {
                return item.Key;
            }
        }
        // NextMaterialId is read for the name before AddMaterial reads it again for the id;
        // nothing is inserted in between, so both match. Example: two materials give name number 3
        // and id 3.
        return AddMaterial(new KeyValueEntry(string.Format(ResourceStrings2.GetString(-923462927), NextMaterialId()), brush));
    }

    private int AddMaterial(IDescribable material)
    {
        int id = NextMaterialId();
        materials.Add(id, material);
        return id;
    }

    private int NextMaterialId()
    {
        return materials.Count + 1;
    }

    /// <summary>
    /// Each condition pushes onto its own stack. PopState must receive the same entry and find the
    /// same conditions true, or the stacks drift out of step.
    /// </summary>
    private void PushState(IHistoryEntry entry)
    {
        if (NodeTests.HasUnfinishedChild(entry))
        {
            transformStack.Push(state.GetPrimaryModel().Clone());
            // The entry's current transform is composed onto the saved primary model.
            state.SetPrimaryModel(state.GetPrimaryModel() * TransformMatrixExtensions.ToTransformMatrix(entry.GetCurrent()));
        }
        if (NodeTests.HasNonZeroCount(entry))
        {
            // The saved clone is restored on pop; the live secondary model is extended with the
            // result GridSnapVisitor derives from the entry's clip.
            clipStack.Push(state.GetSecondaryModel().Clone());
            GridSnapVisitor gridSnapVisitor = new GridSnapVisitor();
            entry.GetClip().Visit(gridSnapVisitor);
            state.GetSecondaryModel().Add(gridSnapVisitor.GetResult());
        }
        if (IsShapeGroup(entry))
        {
            // Every shape group sets a fill id, including -1, while only groups with a pen change
            // the stroke id.
            fillMaterialStack.Push(state.GetFirstIndex());
            state.SetFirstIndex(GetFillMaterial(entry));
        }
        if (HasPen(entry))
        {
            strokeMaterialStack.Push(state.GetSecondIndex());
            state.SetSecondIndex(GetStrokeMaterial(entry));
        }
    }

    /// <summary>
    /// Each stack is separate, so popping in a different order from PushState is fine as long as
    /// each condition answers as it did at push time.
    /// </summary>
    private void PopState(IHistoryEntry entry)
    {
        if (NodeTests.HasNonZeroCount(entry))
        {
            state.SetSecondaryModel((StoreHandle)clipStack.Pop());
        }
        if (NodeTests.HasUnfinishedChild(entry))
        {
            state.SetPrimaryModel((Matrix4)transformStack.Pop());
        }
        if (IsShapeGroup(entry))
        {
            state.SetFirstIndex(fillMaterialStack.Pop());
        }
        if (HasPen(entry))
        {
            state.SetSecondIndex(strokeMaterialStack.Pop());
        }
    }

    /// <summary>
    /// Fills contours[0] minus the following holes as a triangulated shape using the current fill
    /// material. A lone three-point contour is used as one triangle. Otherwise the outer ring is
    /// deduplicated, each hole loses its first point and is kept only above two points, and the
    /// triangulator runs.
    /// </summary>
    private void ExportFill()
    {
        if (state.GetFirstIndex() == -1)
        {
            return;
        }
        ObjShape objShape = new ObjShape();
        objShape.Name = string.Format(ResourceStrings2.GetString(-923462962), currentRoot.Shapes.Count);
        objShape.MaterialId = state.GetFirstIndex();
        List<Vector3D2> triangles = null;
        if (contours.Count == 1 && contours[0].Length == 3)
        {
            triangles = new List<Vector3D2>(contours[0]);
        }
        else
        {
            List<Vector3D2> outer = new List<Vector3D2>();
            for (int i = 0; i < contours[0].Length; i++)
            {
                // Coordinates are rounded to float before the Contains check, so repeats anywhere
                // in the ring are removed, including the closing copy of the first point.
                Vector3D2 point = new Vector3D2((float)contours[0][i].GetX(), (float)contours[0][i].GetY(), (float)contours[0][i].GetZ());
                if (!outer.Contains(point))
                {
                    outer.Add(point);
                }
            }
            List<List<Vector3D2>> holes = new List<List<Vector3D2>>();
            if (contours.Count > 1)
            {
                for (int j = 1; j < contours.Count; j++)
                {
                    List<Vector3D2> hole = new List<Vector3D2>(contours[j]);
                    hole.RemoveAt(0);
                    if (hole.Count > 2)
                    {
                        holes.Add(hole);
                    }
                }
            }
            PolygonTriangulator2 triangulator = new PolygonTriangulator2();
            Dictionary<Vector3D2, Vector3D2> pointMap = new Dictionary<Vector3D2, Vector3D2>();
            // Normalisation, with its point map for restoring the original coordinates afterwards,
            // runs only for outers with more than two points.
            bool normalize = outer.Count > 2;
            // A triangulation error is swallowed; whatever the triangulator holds is used, and an
            // empty result adds no faces.
            try
            {
                if (normalize)
                {
                    Tuple<List<Vector3D2>, List<List<Vector3D2>>> rings = PolygonTriangulator2.NormalizeRings(outer, holes, out pointMap);
                    outer = rings.Item1;
                    holes = rings.Item2;
                }
                triangulator.Triangulate(outer, holes, null);
            }
            catch
            {
            }
            triangles = triangulator.GetResultPoints();
            if (normalize)
            {
                triangles = PolygonTriangulator2.RemapPoints(triangles, pointMap);
            }
        }
        // Result points are read in triples. Example: six points give triangles 0-1-2 and 3-4-5;
        // one or two trailing points are ignored.
        for (int k = 2; k < triangles.Count; k += 3)
        {
            List<Vector3D2> triangle = new List<Vector3D2>();
            for (int offset = 2; offset >= 0; offset--)
            {
                triangle.Add(triangles[k - offset]);
            }
            // Each accepted triangle is added again in reverse order, so both windings appear.
            if (AddTriangleFace(ref objShape, triangle))
            {
                triangle.Reverse();
                AddTriangleFace(ref objShape, triangle);
            }
        }
        if (objShape.Faces.Count > 0)
        {
            currentRoot.Shapes.Add(objShape);
        }
    }

    /// <summary>
    /// Makes one thin triangle per consecutive pair of points in every contour; a contour of n
    /// points gives n - 1 segments. Returns early without a stroke material.
    /// </summary>
    private void ExportStroke(PenSettings pen)
    {
        if (state.GetSecondIndex() == -1)
        {
            return;
        }
        ObjShape objShape = new ObjShape();
        objShape.Name = string.Format(ResourceStrings2.GetString(-923462962), currentRoot.Shapes.Count);
        objShape.MaterialId = state.GetSecondIndex();
        foreach (Vector3D2[] contour in contours)
        {
            for (int i = 1; i < contour.Length; i++)
            {
                List<Vector3D2> segment = new List<Vector3D2>
                {
                    contour[i - 1],
                    contour[i]
                };
                AddSegmentFace(ref objShape, segment, pen);
            }
        }
        if (objShape.Faces.Count > 0)
        {
            currentRoot.Shapes.Add(objShape);
        }
    }

    /// <summary>
    /// Same segment-to-triangle scheme as ExportStroke, applied to a single outline with the
    /// current stroke material.
    /// </summary>
    private void ExportOutline(PenSettings pen, Vector3D2[] outline)
    {
        if (state.GetSecondIndex() == -1)
        {
            return;
        }
        ObjShape objShape = new ObjShape();
        objShape.Name = string.Format(ResourceStrings2.GetString(-923462962), currentRoot.Shapes.Count);
        objShape.MaterialId = state.GetSecondIndex();
        for (int i = 1; i < outline.Length; i++)
        {
            List<Vector3D2> segment = new List<Vector3D2>
            {
                outline[i - 1],
                outline[i]
            };
            AddSegmentFace(ref objShape, segment, pen);
        }
        if (objShape.Faces.Count > 0)
        {
            currentRoot.Shapes.Add(objShape);
        }
    }

    /// <summary>
    /// Builds one contour from the items and adds it to those already collected; all of them are
    /// filled, and stroked when an outline colour is set. The list is then replaced by an empty
    /// one, so the enclosing group's Remove2 sees none of them. Empty items still add an empty
    /// contour.
    /// </summary>
    public void Visit(ColoredItemList items)
    {
        currentPath = new List<Vector3D2>();
        if (items.GetItems().Count > 0)
        {
            double scale = state.GetPrimaryModel().GetElements()[0, 0];
            List<Vector3D2> points = new List<Vector3D2>();
            for (int i = 0; i < items.GetItems().Count; i++)
            {
                points.Add(PointExtensions2.Clone(items.GetItems()[i]));
                points[i].SetZ(-points[i].GetZ());
                Vector3D2 pointX = points[i];
                pointX.SetX(pointX.GetX() * scale);
                Vector3D2 pointY = points[i];
                pointY.SetY(pointY.GetY() * scale);
                Vector3D2 pointZ = points[i];
                pointZ.SetZ(pointZ.GetZ() * scale);
            }
            // Three items stay unclosed so ExportFill's single-triangle shortcut applies; other
            // counts are closed by repeating the first point.
            if (items.GetItems().Count != 3)
            {
                points.Add(points[0]);
            }
            currentPath.AddRange(points);
        }
        contours.Add(currentPath.ToArray());
        if (currentRoot != null)
        {
            ExportFill();
            ZenviNor.Color color = items.GetOutlineColor();
            byte r = color.R;
            color = items.GetOutlineColor();
            byte g = color.G;
            color = items.GetOutlineColor();
            PenSettings pen = new PenSettings(ArgbColor3.FromRgb(r, g, color.B));
            pen.SetWidth(lineWidth);
            if (items.GetOutlineColor() != ZenviNor.Color.Empty)
            {
                ExportStroke(pen);
            }
        }
        contours = new List<Vector3D2[]>();
    }

    /// <summary>
    /// Each row becomes a closed contour, scaled and with near-zero coordinates snapped to zero.
    /// Example: 3e-7 becomes 0. The groups are filled only, with no stroke.
    /// </summary>
    public void Visit(RowSet rows)
    {
        double scale = state.GetPrimaryModel().GetElements()[0, 0];
        foreach (Vector3D2[] row in rows.GetRows())
        {
            List<Vector3D2> points = new List<Vector3D2>();
            for (int i = 0; i < row.Length; i++)
            {
                points.Add(PointExtensions2.Clone(row[i]));
                points[i].SetZ(-points[i].GetZ());
                Vector3D2 pointX = points[i];
                pointX.SetX(pointX.GetX() * scale);
                Vector3D2 pointY = points[i];
                pointY.SetY(pointY.GetY() * scale);
                Vector3D2 pointZ = points[i];
                pointZ.SetZ(pointZ.GetZ() * scale);
                if (Math.Abs(points[i].GetX()) < zeroTolerance)
                {
                    points[i].SetX(0.0);
                }
                if (Math.Abs(points[i].GetY()) < zeroTolerance)
                {
                    points[i].SetY(0.0);
                }
                if (Math.Abs(points[i].GetZ()) < zeroTolerance)
                {
                    points[i].SetZ(0.0);
                }
            }
            if (!points[0].Equals(points[points.Count - 1]))
            {
                points.Add(points[0]);
            }
            contours.Add(points.ToArray());
        }
        if (currentRoot != null)
        {
            foreach (KeyValuePair<Vector3D2[], List<Vector3D2[]>> group in GroupContours())
            {
                contours = new List<Vector3D2[]>();
                contours.Add(SimplifyContour(group.Key));
                if (group.Value.Count > 0)
                {
                    contours.AddRange(group.Value);
                }
                try
                {
                    // A failing fill empties contours and the loop moves on to the next group.
                    ExportFill();
                }
                catch
                {
                    contours = new List<Vector3D2[]>();
                }
            }
        }
        contours = new List<Vector3D2[]>();
    }

    /// <summary>
    /// Splits contours into outer rings keyed by array reference, each with its simplified holes. A
    /// lone contour becomes its own group. The first closed contour becomes the outer; a later
    /// closed one that lies inside it becomes a hole, and one that contains it takes over as outer.
    /// An unrelated one closes the current group and starts a new one. Example: A, B inside A, C
    /// apart gives A with B and C with none. Open contours form groups listing themselves.
    /// </summary>
    private Dictionary<Vector3D2[], List<Vector3D2[]>> GroupContours()
    {
        Vector3D2[] outer = null;
        Dictionary<Vector3D2[], List<Vector3D2[]>> groups = new Dictionary<Vector3D2[], List<Vector3D2[]>>();
        bool hasOuter = false;
        foreach (Vector3D2[] contour in contours)
        {
            if (contours.Count == 1)
            {
                groups.Add(contours[0], new List<Vector3D2[]>());
                break;
            }
            if (contour[contour.Length - 1].Equals(contour[0]))
            {
                if (!hasOuter)
                {
                    hasOuter = true;
                    outer = contour;
                }
                else
                {
                    Vector3D2[] inner = null;
                    if (PolygonTriangulator.IsContainedIn(contour, outer))
                    {
                        inner = contour;
                    }
                    else if (PolygonTriangulator.IsContainedIn(outer, contour))
                    {
                        // The old outer becomes a hole of the new containing contour.
                        inner = outer;
                        outer = contour;
                    }
                    if (inner != null)
                    {
                        Vector3D2[] simplified = SimplifyContour(inner);
                        if (groups.ContainsKey(outer))
                        {
                            groups[outer].Add(simplified);
                        }
                        else
                        {
                            groups.Add(outer, new List<Vector3D2[]> { simplified });
                        }
                    }
                    else
                    {
                        if (!groups.ContainsKey(outer))
                        {
                            groups.Add(outer, new List<Vector3D2[]>());
                        }
                        outer = contour;
                    }
                }
            }
            else
            {
                groups.Add(contour, new List<Vector3D2[]> { contour });
            }
        }
        // Records the last outer when no hole was ever added to it.
        if (hasOuter && !groups.ContainsKey(outer))
        {
            groups.Add(outer, new List<Vector3D2[]>());
        }
        return groups;
    }

    /// <summary>
    /// Drops consecutive repeated points, then removes interior points that
    /// GeometryMath.IsCollinear reports with their neighbours within precision. The walk runs
    /// backward so removals do not shift unvisited points, and the first and last points are kept.
    /// Example: (0,0),(1,0),(1,0),(2,1) first becomes (0,0),(1,0),(2,1).
    /// </summary>
    private Vector3D2[] SimplifyContour(Vector3D2[] contour)
    {
        List<Vector3D2> points = new List<Vector3D2>();
        points.Add(contour[0]);
        for (int i = 1; i < contour.Length; i++)
        {
            Vector3D2 last = points[points.Count - 1];
            if (!contour[i].Equals(last))
            {
                points.Add(contour[i]);
            }
        }
        for (int index = points.Count - 2; index > 0; index--)
        {
            Vector3D2 previous = points[index - 1];
            Vector3D2 next = points[index + 1];
            if (GeometryMath.IsCollinear(previous, points[index], next, precision))
            {
                points.RemoveAt(index);
            }
        }
        return points.ToArray();
    }

    /// <summary>
    /// Points are cloned, Z negated, then all three axes scaled. Example: (1,2,3) with scale 2
    /// becomes (2,4,-6). They form one unclosed contour, and each group is stroked with the layer
    /// colour and never filled.
    /// </summary>
    public void Visit(PointLayer layer)
    {
        double scale = state.GetPrimaryModel().GetElements()[0, 0];
        List<Vector3D2> points = new List<Vector3D2>();
        foreach (Vector3D2 source in layer.GetPoints())
        {
            Vector3D2 point = PointExtensions2.Clone(source);
            point.SetZ(-point.GetZ());
            point.SetX(point.GetX() * scale);
            point.SetY(point.GetY() * scale);
            point.SetZ(point.GetZ() * scale);
            points.Add(point);
        }
        if (points.Count > 0)
        {
            contours.Add(points.ToArray());
        }
        if (currentRoot != null)
        {
            foreach (KeyValuePair<Vector3D2[], List<Vector3D2[]>> group in GroupContours())
            {
                contours = new List<Vector3D2[]>();
                contours.Add(SimplifyContour(group.Key));
                if (group.Value.Count > 0)
                {
                    contours.AddRange(group.Value);
                }
                try
                {
                    ZenviNor.Color color = layer.GetColor();
                    byte r = color.R;
                    color = layer.GetColor();
                    byte g = color.G;
                    color = layer.GetColor();
                    PenSettings pen = new PenSettings(ArgbColor3.FromRgb(r, g, color.B));
                    pen.SetWidth(lineWidth);
                    ExportStroke(pen);
                }
                catch
                {
                    contours = new List<Vector3D2[]>();
                }
            }
        }
        contours = new List<Vector3D2[]>();
    }
}
