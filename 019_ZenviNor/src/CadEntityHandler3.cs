/// <summary>
/// Turns a CAD entity into a tree of drawable shape groups, or into a flat list of projected
/// points, by replaying the record list that the subclass's FlattenEntities produces. Convert walks
/// the records with a stack of transform matrices and a stack of nested clip groups. It tracks the
/// current colour, layer and line type as change records set them, and hands each drawable record
/// to CreateRecordShape. Each shape builder projects or tessellates its record through the
/// renderer's transform and wraps the path in a dash-styled group. GetPoints reuses the same point
/// helpers and matrix stack to gather points without building shapes.
/// </summary>
internal abstract class CadEntityHandler3 : EntityRendererBase {
    /// <summary>
    /// Subclasses supply the entity's own colour. Convert and RestoreEntityDefaults use it whenever
    /// the entity's ColorId is not 256, and the polyline, polygon and filled builders call it with
    /// the running state.
    /// </summary>
    protected abstract ArgbColor3 ResolveEntityColor(CadRenderer renderer, TransformEntry transform);
    /// <summary>
    /// Subclasses expand the entity into the ordered record list that Convert and GetPoints replay.
    /// Each of those calls runs it afresh.
    /// </summary>
    protected abstract System.Collections.Generic.List<ByteStreamReader3> FlattenEntities(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer);
    /// <summary>
    /// Builds the shape tree for one entity. It returns null when the group that is current at the
    /// end has no children, so an entity whose records are all skipped yields nothing.
    /// </summary>
    public override NodeBase5 Convert(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer, TransformEntry transform) {
        ShapeGroup group;
        Matrix4 matrix;
        TransformEntry state;
        string layerName;
        System.Collections.Generic.Stack<ShapeGroup> groups;
        System.Collections.Generic.Stack<Matrix4> matrices;
        ZenviNor.FileFormats.Cad.CadTables.CadLayerTable layer;
        bool useObjectColor;
        System.Collections.Generic.List<string> layerHandles, lineTypeHandles;
        RecordKind2 kind;
        string lineTypeName;
        ShapeGroup clipGroup;
        TripleIntRecord colorRecord;
        System.Collections.Generic.List<ByteStreamReader3> records = FlattenEntities(entity, renderer);
        lineTypeName = entity.LineTypeName;
        layerName = entity.LayerName;
        // Palette colours from ColorChange and LayerChange records take effect only when
        // rasterization options exist and their DrawType is not UseDrawColor. Otherwise
        // ResolvePaletteColor keeps the current colour.
        useObjectColor = false;
        if (renderer.GetRasterizationOptions() != null) {
            useObjectColor = renderer.GetRasterizationOptions().DrawType != ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor;
        }
        // The running state starts with the inherited colour from transform when ColorId is 256,
        // or the subclass colour otherwise, and it keeps transform's scale. Later records mutate
        // this one object.
        state = new TransformEntry(entity.ColorId == 256 ? transform.GetOwner() : ResolveEntityColor(renderer, transform), transform.GetScale());
        // FindLayer turns a LayerChange record's integer into a handle by indexing this sorted
        // list. The list has one entry per layer, which is the same count FindLayer range-checks
        // against.
        layerHandles = new System.Collections.Generic.List<string>();
        foreach (ZenviNor.FileFormats.Cad.CadTables.CadLayerTable layerTable in renderer.GetEldeTix().GetLayers()) {
            layerHandles.Add(layerTable.ObjectHandle);
        }
        layerHandles.Sort(new StringLengthComparer());
        lineTypeHandles = new System.Collections.Generic.List<string>();
        foreach (ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject lineType in renderer.GetEldeTix().GetLineTypes().Values) {
            lineTypeHandles.Add(lineType.ObjectHandle);
        }
        // Line-type handles get the same length-based sort, and FindLineTypeName indexes this list
        // with a record's handle value.
        lineTypeHandles.Sort(new StringLengthComparer());
        // The root group carries the entity's own line type, layer and line scale, and every
        // record shape and clip group nests under it.
        group = DashPatternHelper.CreateLineWithDashes(transform, entity.LineTypeName, entity.LayerName, entity.LineScale, renderer);
        groups = new System.Collections.Generic.Stack<ShapeGroup>();
        groups.Push(group);
        matrices = new System.Collections.Generic.Stack<Matrix4>();
        // The base matrix from new Matrix4() stays at the bottom of the stack. Each PopTransform
        // must match an earlier push, because popping the base leaves Peek an empty stack, which
        // throws InvalidOperationException.
        matrices.Push(matrix = new Matrix4());
        foreach (ByteStreamReader3 record in records) {
            kind = record.GetOwner();
            switch (kind) {
            case RecordKind2.ColorChange:
                // A colour change applies only while a layer name is set, so it is ignored after a
                // LayerChange to a layer with a negative ColorId.
                if (layerName != null) {
                    colorRecord = (TripleIntRecord)record;
                    state.SetOwner(ResolvePaletteColor(colorRecord.GetFirstValue(), useObjectColor, renderer.GetBackgroundColor(), renderer.GetStyles(), state.GetOwner()));
                }
                break;
            case RecordKind2.PushTransform:
            case RecordKind2.PushBlockTransform:
                // The new top is the current matrix multiplied by the record's referenced matrix,
                // so nested pushes accumulate and a pop restores exactly the matrix in force
                // before the push.
                matrix *= ((ReferencedObject)record).GetReference();
                matrices.Push(matrix);
                break;
            case RecordKind2.PopTransform:
                matrices.Pop();
                matrix = matrices.Peek();
                break;
            case RecordKind2.LayerChange:
                // A found layer clears layerName first. The name and the layer's palette colour
                // come back only when the layer's ColorId is zero or more, so a negative ColorId
                // suppresses drawing of the following records until another layer change or
                // RestoreEntityDefaults.
                layer = FindLayer(renderer, record, layerHandles);
                if (layer != null) {
                    layerName = null;
                    if (layer.ColorId >= 0) {
                        layerName = layer.Name;
                        state.SetOwner(ResolvePaletteColor(layer.ColorId, useObjectColor, renderer.GetBackgroundColor(), renderer.GetStyles(), state.GetOwner()));
                    }
                }
                break;
            case RecordKind2.LineTypeChange:
                // An unresolved handle keeps the current line type instead of clearing it.
                lineTypeName = FindLineTypeName(renderer, record, lineTypeHandles) ?? lineTypeName;
                break;
            case RecordKind2.ClipBegin:
                // A clip opens a child group under the current one, and that group stays current
                // until ClipEnd. Its nested entity is the clip outline, transformed by the current
                // matrix.
                clipGroup = DashPatternHelper.CreateLineWithDashes(transform, entity.LineTypeName, entity.LayerName, entity.LineScale, renderer);
                group.AddChild(clipGroup);
                groups.Push(group = clipGroup);
                group.SetNestedEntity(CreateClipShape(renderer, (CadPointSetObject)record, matrix));
                break;
            case RecordKind2.ClipEnd:
                // ClipEnd returns to the enclosing group and must pair with a ClipBegin, since
                // popping the root leaves Peek an empty stack.
                groups.Pop();
                group = groups.Peek();
                break;
            default:
                // Every other record kind goes to CreateRecordShape. After drawing, it resets
                // colour, layer and line type to the entity's values, so a change record affects
                // only the next drawn shape.
                if (layerName != null) {
                    group.AddChild(CreateRecordShape(entity, renderer, transform, record, state, matrix, ref lineTypeName, ref layerName));
                }
                break;
            }
        }
        if (group.ChildCount() <= 0) {
            return null;
        }
        return group;
    }
    /// <summary>
    /// Collects the projected points of every drawable record, in record order. It returns an empty
    /// list unless the document's header flag is Enabled, and only polylines and text use the
    /// accumulated matrix.
    /// </summary>
    public override System.Collections.Generic.List<Vector3D2> GetPoints(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer) {
        Matrix4 matrix;
        System.Collections.Generic.List<Vector3D2> points = new System.Collections.Generic.List<Vector3D2>();
        if (renderer.GetEldeTix().GetHeaderFlag() != HeaderFlag.Enabled) {
            return points;
        }
        System.Collections.Generic.List<ByteStreamReader3> records = FlattenEntities(entity, renderer);
        System.Collections.Generic.Stack<Matrix4> matrices = new System.Collections.Generic.Stack<Matrix4>();
        matrices.Push(matrix = new Matrix4());
        foreach (ByteStreamReader3 record in records) {
            switch (record.GetOwner()) {
            case RecordKind2.PushTransform:
            case RecordKind2.PushBlockTransform:
                matrix *= ((ReferencedObject)record).GetReference();
                matrices.Push(matrix);
                break;
            case RecordKind2.PopTransform:
                matrices.Pop();
                matrix = matrices.Peek();
                break;
            case RecordKind2.Polyline:
            case RecordKind2.PolylineSegment:
                points.AddRange(GetPolylinePoints(renderer, record, matrix));
                break;
            case RecordKind2.Polygon:
                points.AddRange(GetPolygonPoints(renderer, record));
                break;
            case RecordKind2.FilledPolygon:
                points.AddRange(GetFilledPoints(renderer, record));
                break;
            case RecordKind2.Circle:
                points.AddRange(GetCirclePoints(renderer, record));
                break;
            case RecordKind2.Arc:
                points.AddRange(GetArcPoints(renderer, record));
                break;
            case RecordKind2.Text:
            case RecordKind2.MText:
            case RecordKind2.Attribute:
            case RecordKind2.AttributeDefinition:
                points.AddRange(GetTextPoints(renderer, (CadSolidData)record, matrix));
                break;
            }
        }
        return points;
    }
    /// <summary>
    /// Wraps the record's shape in a new group. Record kinds not listed leave the group empty and
    /// return null without touching the ref values. Any drawn shape triggers RestoreEntityDefaults
    /// through the ref parameters, so Convert's locals snap back to the entity's own line type and
    /// layer.
    /// </summary>
    private ShapeGroup CreateRecordShape(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadRenderer renderer, TransformEntry transform, ByteStreamReader3 record, TransformEntry state, Matrix4 matrix, ref string lineTypeName, ref string layerName) {
        ShapeGroup group = new ShapeGroup();
        switch (record.GetOwner()) {
        case RecordKind2.Polyline:
        case RecordKind2.PolylineSegment:
            group.AddChild(CreatePolylineShape(renderer, record, state, lineTypeName, layerName, entity, matrix));
            break;
        case RecordKind2.Polygon:
            group.AddChild(CreatePolygonShape(renderer, record, state, lineTypeName, layerName, entity, matrix));
            break;
        case RecordKind2.FilledPolygon:
            group.AddChild(CreateFilledShape(renderer, record, state, lineTypeName, layerName, entity, matrix));
            break;
        case RecordKind2.Circle:
            group.AddChild(CreateCircleShape(renderer, state, lineTypeName, layerName, entity, record, matrix));
            break;
        case RecordKind2.Arc:
            group.AddChild(CreateArcShape(renderer, state, lineTypeName, layerName, entity, record, matrix));
            break;
        case RecordKind2.Text:
        case RecordKind2.MText:
        case RecordKind2.Attribute:
        case RecordKind2.AttributeDefinition:
            group.AddChild(CreateTextShape(renderer, (CadSolidData)record, state, matrix));
            break;
        }
        if (group.ChildCount() > 0) {
            RestoreEntityDefaults(renderer, entity, transform, state, out lineTypeName, out layerName);
            return group;
        }
        return null;
    }
    private void RestoreEntityDefaults(CadRenderer renderer, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, TransformEntry transform, TransformEntry state, out string lineTypeName, out string layerName) {
        // The colour goes back to the one Convert starts the entity with.
        state.SetOwner(entity.ColorId == 256 ? transform.GetOwner() : ResolveEntityColor(renderer, transform));
        lineTypeName = entity.LineTypeName;
        layerName = entity.LayerName;
    }
    /// <summary>
    /// Treats the record's integer as an index, and values below zero or at or above the layer
    /// count give null. The index picks a handle from the sorted list, and the layer owning that
    /// handle is fetched again by name. If no layer matches, the layer at the raw index in table
    /// order is returned. Example: with three layers, value 3 returns null and value 1 uses the
    /// second sorted handle.
    /// </summary>
    private static ZenviNor.FileFormats.Cad.CadTables.CadLayerTable FindLayer(CadRenderer renderer, ByteStreamReader3 record, System.Collections.Generic.List<string> layerHandles) {
        IntegerValueRecord layerRecord = (IntegerValueRecord)record;
        if (layerRecord.GetValue() < 0) {
            return null;
        }
        if (layerRecord.GetValue() >= renderer.GetEldeTix().GetLayers().Count) {
            return null;
        }
        ZenviNor.FileFormats.Cad.CadTables.CadLayerTable fallback = (ZenviNor.FileFormats.Cad.CadTables.CadLayerTable)renderer.GetEldeTix().GetLayers()[layerRecord.GetValue()];
        string handle = layerHandles[layerRecord.GetValue()];
        foreach (ZenviNor.FileFormats.Cad.CadTables.CadLayerTable layer in renderer.GetEldeTix().GetLayers()) {
            if (layer.ObjectHandle == handle) {
                return renderer.GetEldeTix().GetLayers().GetLayer(layer.Name);
            }
        }
        return fallback;
    }
    /// <summary>
    /// Returns the name of the line type whose handle sits at the record's handle value in the
    /// sorted list. It returns null when the value is not below the list's count or when no line
    /// type owns that handle.
    /// </summary>
    private static string FindLineTypeName(CadRenderer renderer, ByteStreamReader3 record, System.Collections.Generic.List<string> lineTypeHandles) {
        HandleReference4 reference = (HandleReference4)record;
        if (lineTypeHandles.Count > reference.GetHandleValue()) {
            string handle = lineTypeHandles[(int)reference.GetHandleValue()];
            foreach (ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject lineType in renderer.GetEldeTix().GetLineTypes().Values) {
                if (lineType.ObjectHandle == handle) {
                    return lineType.Name;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the palette colour for colorId, passed through ApplyBlackFallback against the
    /// background, only when colorId is nonzero and useObjectColor is set. Otherwise currentColor
    /// comes back unchanged, so colour 0 never alters the state. The id is narrowed to short for
    /// the palette lookup.
    /// </summary>
    private static ArgbColor3 ResolvePaletteColor(int colorId, bool useObjectColor, ArgbColor3 backgroundColor, ObjectTable styles, ArgbColor3 currentColor) {
        PaletteColor2 paletteColor = new PaletteColor2((short)colorId, styles);
        if (colorId != 0 & useObjectColor) {
            return CadColorResolver.ApplyBlackFallback(ArgbColor3.FromNativeColor(paletteColor.ToColor()), backgroundColor, styles, colorId);
        }
        return currentColor;
    }
    private static NodeBase5 CreateTextShape(CadRenderer renderer, CadSolidData text, TransformEntry transform, Matrix4 matrix) {
        Matrix4 textMatrix = GetTextTransform(text, matrix);
        // The SHX path needs all of these: a label ending in a resource-string suffix, at least
        // one loaded SHX font, and a record that is also EntityProperties2. Failing any one of
        // them draws the text with the generic helper and a fixed resource-named font.
        if (!(text.GetLabel() != null && text.GetLabel().EndsWith(ResourceStrings2.GetString(-923314413))) || renderer.shxFonts == null || renderer.shxFonts.Length == 0 || !(text is EntityProperties2)) {
            return TextGeometryHelper.CreateTextShape(renderer, transform, ResourceStrings2.GetString(-923316577), text.GetText(), text.GetScale(), textMatrix, true);
        }
        return CreateShxTextShape(text, renderer, transform, textMatrix);
    }
    private static System.Collections.Generic.IEnumerable<Vector3D2> GetTextPoints(CadRenderer renderer, CadSolidData text, Matrix4 matrix) {
        Matrix4 textMatrix = GetTextTransform(text, matrix);
        // Uses the same placement and font as the generic branch of CreateTextShape, so text that
        // would take the SHX path is still measured as generic text here.
        return TextGeometryHelper.GetTextPoints(renderer, ResourceStrings2.GetString(-923316577), text.GetText(), text.GetScale(), true, textMatrix);
    }
    private static NodeBase5 CreateShxTextShape(CadSolidData text, CadRenderer renderer, TransformEntry transform, Matrix4 matrix) {
        LinetypeFile bigFont, font;
        VisitableNode2 node = new VisitableNode2();
        renderer.GetTransform();
        string description;
        string label = text.GetLabel();
        description = (text as EntityProperties2).GetDescription();
        // SelectFonts gets the label and the description in lower case, with a null description
        // passed as null. It returns a two-slot array with the regular font first and the big font
        // second, and either slot may be null.
        LinetypeFile[] fonts = TextEntityFactory.SelectFonts(renderer.shxFonts, label.ToLower(), description == null ? null : description.ToLower());
        font = fonts[0];
        bigFont = fonts[1];
        if (font == null && bigFont == null) {
            return TextGeometryHelper.CreateTextShape(renderer, transform, ResourceStrings2.GetString(-923316577), text.GetText(), text.GetScale(), matrix, true);
        }
        // When both fonts exist, the big font becomes the active one.
        LinetypeFile activeFont = bigFont == null ? font : bigFont;
        double height = text.GetScale();
        string value = TextHelpers2.NormalizeText(text.GetText());
        // The text origin comes from the translation column of the placement matrix, taking only
        // its X and Y.
        ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint origin = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(matrix.GetElements()[0, 3], matrix.GetElements()[1, 3]);
        // MeasureText fills node with the glyph shapes. A result of -1 makes the method fall back
        // to generic text rendering instead.
        if (TextEntityFactory.MeasureText(value, height, renderer, new LinetypeFile[]{font, bigFont, activeFont}, transform, origin, text.GetOffset(), node) == -1d) {
            return TextGeometryHelper.CreateTextShape(renderer, transform, ResourceStrings2.GetString(-923316577), text.GetText(), text.GetScale(), matrix, true);
        }
        return node;
    }
    /// <summary>
    /// Composes the text placement from four parts in order: the inherited matrix, a scaling by
    /// Point1's three components, Translation(offset, 1, 1), and a Z rotation in degrees taken from
    /// the direction of Point3. Example: Point3 = (0, 1) gives Atan2(1, 0) = π/2, which is a 90
    /// degree rotation.
    /// </summary>
    private static Matrix4 GetTextTransform(CadSolidData text, Matrix4 matrix) {
        Matrix4 placement = matrix * Matrix4.Scaling(text.GetPoint1().X, text.GetPoint1().Y, text.GetPoint1().Z);
        float rotation = GeometryMath.RadiansToDegrees(System.Math.Atan2(text.GetPoint3().Y, text.GetPoint3().X));
        return placement * (Matrix4.Translation(text.GetOffset(), 1d, 1d) * Matrix4.RotationZ(rotation));
    }
    private static ShapeGroup CreateArcShape(CadRenderer renderer, TransformEntry state, string lineTypeName, string layerName, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, ByteStreamReader3 record, Matrix4 matrix) {
        ShapeGroup group = DashPatternHelper.CreateLineWithDashes(state, lineTypeName, layerName, entity.LineScale, renderer);
        group.AddChild(PathGeometry3.FromPointsAndClosed(GetArcPoints(renderer, record), false));
        return group;
    }
    /// <summary>
    /// Reads the arc from a Point3DObject: the center from the first point, the normal from the
    /// second, the radius from the elevation, and the start angle in radians from the scale factor.
    /// Position components with a magnitude below about 0.0001 are snapped to zero before
    /// ComputeAngle turns the position into the end angle. Tessellation uses the renderer's Arc
    /// quality, or Medium when there are no rasterization options.
    /// </summary>
    private static Vector3D2[] GetArcPoints(CadRenderer renderer, ByteStreamReader3 record) {
        Point3DObject arc = (Point3DObject)record;
        ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint position = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(arc.GetPosition().X, arc.GetPosition().Y, arc.GetPosition().Z);
        Matrix4 frame;
        int index;
        ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint center;
        ZenviNor.Primitives.Point3D[] arcPoints;
        ZenviNor.Primitives.Point3D normal, axis;
        Vector3D2[] result;
        float rotation = 0f;
        float scale = 1f;
        if (System.Math.Abs(position.X) < 9.999999747378752e-05) {
            position.X = 0d;
        }
        if (System.Math.Abs(position.Y) < 9.999999747378752e-05) {
            position.Y = 0d;
        }
        float startAngle = GeometryMath.RadiansToDegrees(arc.GetScaleFactor());
        normal = new ZenviNor.Primitives.Point3D(arc.GetSecondPoint().X, arc.GetSecondPoint().Y, arc.GetSecondPoint().Z);
        center = arc.GetFirstPoint();
        ZenviNor.Primitives.Point3D centerPoint = new ZenviNor.Primitives.Point3D(center.X, center.Y, center.Z);
        float radius = (float)arc.GetElevation();
        frame = Matrix4.FrameFromNormal(normal);
        frame *= Matrix4.Translation(scale, 1d, 1d);
        // The axis is the first row of the frame built from the normal, and ComputeAngle reads
        // only the sign of its X.
        axis = new ZenviNor.Primitives.Point3D(frame.GetElements()[0, 0], frame.GetElements()[0, 1], frame.GetElements()[0, 2], 1d);
        float endAngle = ComputeAngle(position, axis);
        ZenviNor.ImageOptions.RasterizationQualityValue quality = renderer.GetRasterizationOptions() == null ? ZenviNor.ImageOptions.RasterizationQualityValue.Medium : renderer.GetRasterizationOptions().Quality.Arc;
        arcPoints = ArcTessellator.TessellateArc(radius, radius, centerPoint, axis, normal, startAngle, endAngle, rotation, quality);
        result = new Vector3D2[arcPoints.Length];
        for (index = 0; index < arcPoints.Length; index++) {
            // Points are projected with the renderer's transform and quality only, so the
            // accumulated record matrix is not applied to arcs.
            result[index] = EntityRendererBase.ProjectPoint(arcPoints[index], renderer.GetTransform(), renderer.GetRasterizationQuality());
        }
        return result;
    }
    /// <summary>
    /// Returns the position's angle in degrees, mirrored when the frame axis points to negative X.
    /// Example: position (1, 1) gives Atan(1) = π/4, so 45 degrees, or π - π/4 = 135 degrees when
    /// axis.X is negative. Position (-1, 1) with a non-negative axis.X gives -(π + π/4), so -225
    /// degrees.
    /// </summary>
    private static float ComputeAngle(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint position, ZenviNor.Primitives.Point3D axis) {
        double angle;
        // Near-zero coordinates, with a magnitude up to about 0.0001, take fixed angles. Both zero
        // gives 0, a zero X gives plus or minus π/2 by the sign of Y, and a zero Y gives 0 or -π
        // depending on the signs of X and axis.X.
        if (System.Math.Abs(position.X) <= 9.999999747378752e-05 && System.Math.Abs(position.Y) <= 9.999999747378752e-05) {
            angle = 0d;
        } else if (System.Math.Abs(position.X) <= 9.999999747378752e-05) {
            if (position.Y > 0d) {
                angle = 1.5707963267948966;
            } else {
                angle = -1.5707963267948966;
            }
        } else if (System.Math.Abs(position.Y) <= 9.999999747378752e-05) {
            if (position.X > 0d) {
                angle = axis.X < 0d ? -3.141592653589793 : 0d;
            } else {
                angle = axis.X < 0d ? 0d : -3.141592653589793;
            }
        } else if (position.X > 0d) {
            angle = axis.X < 0d ? 3.141592653589793 - System.Math.Atan(position.Y / position.X) : System.Math.Atan(position.Y / position.X);
        } else {
            angle = axis.X < 0d ? -System.Math.Atan(position.Y / position.X) : -(3.141592653589793 - System.Math.Atan(position.Y / position.X));
        }
        return GeometryMath.RadiansToDegrees(angle);
    }
    private static ShapeGroup CreateCircleShape(CadRenderer renderer, TransformEntry state, string lineTypeName, string layerName, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, ByteStreamReader3 record, Matrix4 matrix) {
        ShapeGroup group = DashPatternHelper.CreateLineWithDashes(state, lineTypeName, layerName, entity.LineScale, renderer);
        group.AddChild(PathGeometry3.FromPointsAndClosed(GetCirclePoints(renderer, record), false));
        return group;
    }
    /// <summary>
    /// Uses the same record layout and frame as GetArcPoints but tessellates from 360 to 0 degrees,
    /// which is a full turn. CreateCircleShape still adds the result as an open path.
    /// </summary>
    private static Vector3D2[] GetCirclePoints(CadRenderer renderer, ByteStreamReader3 record) {
        CadExtrusionData circle = (CadExtrusionData)record;
        int index;
        ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint center;
        Matrix4 frame;
        ZenviNor.Primitives.Point3D[] circlePoints;
        ZenviNor.Primitives.Point3D normal;
        Vector3D2[] result;
        float rotation = 0f;
        normal = new ZenviNor.Primitives.Point3D(circle.GetSecondPoint().X, circle.GetSecondPoint().Y, circle.GetSecondPoint().Z);
        center = circle.GetFirstPoint();
        ZenviNor.Primitives.Point3D centerPoint = new ZenviNor.Primitives.Point3D(center.X, center.Y, center.Z);
        float radius = (float)circle.GetElevation();
        frame = Matrix4.FrameFromNormal(normal) * Matrix4.Translation(1f, 1d, 1d);
        ZenviNor.Primitives.Point3D axis = new ZenviNor.Primitives.Point3D(frame.GetElements()[0, 0], frame.GetElements()[0, 1], frame.GetElements()[0, 2], 1d);
        ZenviNor.ImageOptions.RasterizationQualityValue quality = renderer.GetRasterizationOptions() == null ? ZenviNor.ImageOptions.RasterizationQualityValue.Medium : renderer.GetRasterizationOptions().Quality.Arc;
        circlePoints = ArcTessellator.TessellateArc(radius, radius, centerPoint, axis, normal, 360f, 0f, rotation, quality);
        result = new Vector3D2[circlePoints.Length];
        for (index = 0; index < circlePoints.Length; index++) {
            result[index] = EntityRendererBase.ProjectPoint(circlePoints[index], renderer.GetTransform(), renderer.GetRasterizationQuality());
        }
        return result;
    }
    /// <summary>
    /// A polyline whose resolved colour equals the background gets a solid fill of that colour,
    /// unless the entity's ColorId is 256.
    /// </summary>
    private ShapeGroup CreatePolylineShape(CadRenderer renderer, ByteStreamReader3 record, TransformEntry state, string lineTypeName, string layerName, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, Matrix4 matrix) {
        ShapeGroup group = DashPatternHelper.CreateLineWithDashes(state, lineTypeName, layerName, entity.LineScale, renderer);
        if (ResolveEntityColor(renderer, state) == renderer.GetBackgroundColor()) {
            if (entity.ColorId != 256) {
                group.SetFill(new SolidFill(ResolveEntityColor(renderer, state)));
            }
        }
        PathGeometry3 path = new PathGeometry3();
        Vector3D2[] points = GetPolylinePoints(renderer, record, matrix);
        path.AddPolyline(points);
        group.AddChild(path);
        return group;
    }
    /// <summary>
    /// Each vertex is transformed by the accumulated matrix before projection, and an empty point
    /// list gives an empty array.
    /// </summary>
    private static Vector3D2[] GetPolylinePoints(CadRenderer renderer, ByteStreamReader3 record, Matrix4 matrix) {
        Point3DListReader polyline = (Point3DListReader)record;
        Vector3D2[] result = new Vector3D2[polyline.GetPoints().Count];
        for (int index = 0; index <= polyline.GetPoints().Count - 1; index++) {
            ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint vertex = polyline.GetPoints()[index];
            ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D(vertex.X, vertex.Y, vertex.Z);
            point.Transform(matrix);
            result[index] = EntityRendererBase.ProjectPoint(point, renderer.GetTransform(), renderer.GetRasterizationQuality());
        }
        return result;
    }
    /// <summary>
    /// Polygons are always closed and filled with the colour that ResolveEntityColor returns for
    /// the running state.
    /// </summary>
    private ShapeGroup CreatePolygonShape(CadRenderer renderer, ByteStreamReader3 record, TransformEntry state, string lineTypeName, string layerName, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, Matrix4 matrix) {
        ShapeGroup group = DashPatternHelper.CreateLineWithDashes(state, lineTypeName, layerName, entity.LineScale, renderer);
        group.SetFill(new SolidFill(ResolveEntityColor(renderer, state)));
        group.AddChild(PathGeometry3.FromPointsAndClosed(GetPolygonPoints(renderer, record), true));
        return group;
    }
    /// <summary>
    /// Projects the stored points directly, without the accumulated matrix.
    /// </summary>
    private static Vector3D2[] GetPolygonPoints(CadRenderer renderer, ByteStreamReader3 record) {
        PointList2 polygon = (PointList2)record;
        Vector3D2[] result = new Vector3D2[polygon.GetPoints().Count];
        for (int index = 0; index < polygon.GetPoints().Count; index++) {
            result[index] = EntityRendererBase.ProjectPoint(polygon.GetPoints()[index], renderer.GetTransform(), renderer.GetRasterizationQuality());
        }
        return result;
    }
    private ShapeGroup CreateFilledShape(CadRenderer renderer, ByteStreamReader3 record, TransformEntry state, string lineTypeName, string layerName, ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, Matrix4 matrix) {
        ShapeGroup group = DashPatternHelper.CreateLineWithDashes(state, lineTypeName, layerName, entity.LineScale, renderer);
        group.SetFill(new SolidFill(ResolveEntityColor(renderer, state)));
        group.AddChild(PathGeometry3.FromPointsAndClosed(GetFilledPoints(renderer, record), true));
        return group;
    }
    /// <summary>
    /// Works the same as GetPolygonPoints, but for Cad3DPointReader records.
    /// </summary>
    private static Vector3D2[] GetFilledPoints(CadRenderer renderer, ByteStreamReader3 record) {
        Cad3DPointReader filled = (Cad3DPointReader)record;
        Vector3D2[] result = new Vector3D2[filled.GetPoints().Count];
        for (int index = 0; index < filled.GetPoints().Count; index++) {
            result[index] = EntityRendererBase.ProjectPoint(filled.GetPoints()[index], renderer.GetTransform(), renderer.GetRasterizationQuality());
        }
        return result;
    }
    /// <summary>
    /// Two vertices are read as opposite corners of an axis-aligned rectangle after transforming,
    /// with Z forced to 0. For example, (0, 0) and (10, 5) become (0, 0), (0, 5), (10, 5), (10, 0).
    /// Any other count is used as a polygon vertex by vertex, and only X and Y of each vertex are
    /// read.
    /// </summary>
    private static ShapeGroup CreateClipShape(CadRenderer renderer, CadPointSetObject clip, Matrix4 matrix) {
        ZenviNor.Primitives.Point3D first, second;
        Vector3D2[] points;
        if (clip.GetVertices().Count == 2) {
            first = new ZenviNor.Primitives.Point3D(clip.GetVertices()[0].X, clip.GetVertices()[0].Y);
            second = new ZenviNor.Primitives.Point3D(clip.GetVertices()[1].X, clip.GetVertices()[1].Y);
            first.Transform(matrix);
            second.Transform(matrix);
            points = new Vector3D2[]{EntityRendererBase.ProjectPoint(first.X, first.Y, 0d, renderer.GetTransform(), renderer.GetRasterizationQuality()), EntityRendererBase.ProjectPoint(first.X, second.Y, 0d, renderer.GetTransform(), renderer.GetRasterizationQuality()), EntityRendererBase.ProjectPoint(second.X, second.Y, 0d, renderer.GetTransform(), renderer.GetRasterizationQuality()), EntityRendererBase.ProjectPoint(second.X, first.Y, 0d, renderer.GetTransform(), renderer.GetRasterizationQuality())};
        } else {
            points = new Vector3D2[clip.GetVertices().Count];
            for (int index = 0; index < clip.GetVertices().Count; index++) {
                ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D(clip.GetVertices()[index].X, clip.GetVertices()[index].Y);
                point.Transform(matrix);
                points[index] = EntityRendererBase.ProjectPoint(point, renderer.GetTransform(), renderer.GetRasterizationQuality());
            }
        }
        return ShapeGroup.FromShapes(points, true);
    }
}
