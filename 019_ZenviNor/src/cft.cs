/// <summary>
/// Defines two record types that collect tagged ElementHolder2 values and apply them to a document
/// state, plus a reader for COLLADA solids. WriteValue in each record keeps only the values whose
/// payload matches one of its fields. WriteMarker writes those values followed by a one-byte
/// marker, and GetName passes the same number to ToHexString. Accept acts on the state only when
/// every value it needs is set. ColladaSolidProcessor pairs each solid's shell references with
/// their orientations and binds each referenced element to a child holder. It then either lets the
/// child's reader fill a container or merges the child's bounds into one min and max.
/// </summary>
internal sealed class PointPrimitive : RecordBase4
{
    private ElementHolder2 point;
    /// <summary>
    /// Passes the point's two floats to the buffer as X and Y scale, with false as the second
    /// argument. Nothing happens when no point is stored. The cast throws InvalidCastException if
    /// the state is not an IRecordBuffer.
    /// </summary>
    public override void Accept(IDocumentState state) {
        IRecordBuffer buffer = (IRecordBuffer)state;
        if (point != null) {
            float[] coordinates = RecordBase4.GetFloatPair(point);
            buffer.SetScaleX(coordinates[0], false);
            buffer.SetScaleY(coordinates[1], false);
        }
    }

    /// <summary>
    /// Marker 108 matches the byte that WriteMarker writes after the value.
    /// </summary>
    public override string GetName()
    {
        return RecordBase4.ToHexString(108);
    }

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(point, writer);
        writer.WriteByte(108);
    }

    /// <summary>
    /// Values with any other payload are ignored, and a later Point value replaces an earlier one.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.Point)
            point = value;
    }

    public ElementHolder2 GetPoint() => point;
    /// <summary>
    /// Unlike WriteValue, SetPoint stores any value without checking its payload.
    /// </summary>
    public void SetPoint(ElementHolder2 value) => point = value;
}

internal sealed class BoundingBoxPrimitive : RecordBase4
{
    private ElementHolder2 boundingBox;
    private ElementHolder2 startPoint;
    private ElementHolder2 endPoint;
    /// <summary>
    /// Needs all three values; if any is missing it does nothing. The quad is fitted against the
    /// state's body with FitRectangle. The two pairs become the start and end offsets of the curve
    /// segment added to that body, which must implement IPathBuilder or the cast throws.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        if (boundingBox != null && startPoint != null && endPoint != null)
        {
            FloatRect bounds = RecordBase4.FitRectangle(RecordBase4.GetFloatQuad(boundingBox), state.GetBody());
            float[] start = RecordBase4.GetFloatPair(startPoint);
            float[] end = RecordBase4.GetFloatPair(endPoint);
            (((IPathBuilder)state.GetBody())).AddCurveSegment(bounds, new Offset2D(start[0], start[1]), new Offset2D(end[0], end[1]), false);
        }
    }

    /// <summary>
    /// Marker 150 matches the byte that WriteMarker writes after the three values.
    /// </summary>
    public override string GetName()
    {
        return RecordBase4.ToHexString(150);
    }

    /// <summary>
    /// Writes the box, then the start point, then the end point, and the marker byte last.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        RecordBase4.WriteObject(boundingBox, writer);
        RecordBase4.WriteObject(startPoint, writer);
        RecordBase4.WriteObject(endPoint, writer);
        writer.WriteByte(150);
    }

    /// <summary>
    /// Each value goes to the field for its payload. Other payloads are ignored, and a repeated
    /// payload overwrites the earlier value.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 value)
    {
        if (value.GetPayload() == PrintCommand.BoundingBox)
            boundingBox = value;
        else if (value.GetPayload() == PrintCommand.StartPoint)
            startPoint = value;
        else if (value.GetPayload() == PrintCommand.EndPoint)
            endPoint = value;
    }

    public ElementHolder2 GetBoundingBox() => boundingBox;
    /// <summary>
    /// These setters store values without the payload check that WriteValue applies.
    /// </summary>
    public void SetBoundingBox(ElementHolder2 value) => boundingBox = value;
    public ElementHolder2 GetStartPoint() => startPoint;
    public void SetStartPoint(ElementHolder2 value) => startPoint = value;
    public ElementHolder2 GetEndPoint() => endPoint;
    public void SetEndPoint(ElementHolder2 value) => endPoint = value;
}

/// <summary>
/// Reads a Solids element in which each solid lists shells, each made of a reference with an index
/// and an orientation. Every valid shell is resolved to a child holder, which is then processed by
/// that child's own reader.
/// </summary>
internal sealed class ColladaSolidProcessor : ColladaReaderBase {
    /// <summary>
    /// Does nothing unless collada, its Items and the holder are set, the container is a
    /// VisitableNode2 and the holder wraps a Solids element.
    /// </summary>
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
        ZenviNor.FileFormats.Collada.FileParser.Elements.Solids solids = default;
        if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
        {
            return;
        }

        ZenviNor.FileFormats.Collada.FileParser.Elements.Solids element = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Solids;
        if (element == null) return;
        solids = element;
        // The map holds, per input semantic, one array per solid and per shell of string values.
        // Both the Shell and Orientation inputs are required.
        System.Collections.Generic.Dictionary<string, string[][][]> inputs = ColladaSourceHelper.BuildPrimitiveMap(solids.Count, solids.Input, solids.ShellCount, solids.Primitives, collada);
        if (!inputs.ContainsKey(InputSemantic.Shell.ToString())) {
            return;
        }

        if (!inputs.ContainsKey(InputSemantic.Orientation.ToString()))
        {
            return;
        }

        string[][][] shells = inputs[InputSemantic.Shell.ToString()];
        string[][][] orientations = inputs[InputSemantic.Orientation.ToString()];
        int[] shellCounts = ColladaSourceReader.cstv(solids.ShellCount);
        // The shell, orientation and count arrays must each have exactly one entry per solid;
        // otherwise nothing is read.
        if (shells.Length != (long)solids.Count || orientations.Length != (long)solids.Count || shellCounts.Length != (long)solids.Count)
        {
            return;
        }
  
        int count;
        string[] orientation;
        ElementHolder child;
        
        for (ulong index = 0; index < solids.Count; index++)
        {
            string[][] shellReferences = shells[index];
            string[][] shellOrientations = orientations[index];
            count = shellCounts[index];
            // A solid whose count disagrees with its shell or orientation entries is skipped,
            // while the other solids are still read.
            if (shellReferences.Length == count && shellOrientations.Length == count) {
                for (int shell = 0; shell < count; shell++)
                {
                    string[] reference = shellReferences[shell];
                    orientation = shellOrientations[shell];
                    // A shell needs at least two reference entries and an orientation that exactly
                    // matches an OrientationTypes member name; Enum.IsDefined compares strings
                    // case-sensitively. Shells that fail this test are skipped without error.
                    if (reference.Length > 1 && orientation.Length != 0 && System.Enum.IsDefined(typeof(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes), orientation[0]))
                    {
                        ZenviNor.FileFormats.Collada.FileParser.OrientationTypes orientationType = (ZenviNor.FileFormats.Collada.FileParser.OrientationTypes)System.Enum.Parse(typeof(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes), orientation[0]);
                        // The second reference entry becomes the index passed to
                        // BindCurveSurfaceIndex, and a non-integer entry skips the shell.
                        if (int.TryParse(reference[1], out int shellIndex))
                        {
                            // Only references starting with a resource-string prefix are followed.
                            // Leading '#' characters are trimmed to form the id given to ftjj and
                            // ftjk.
                            if (!string.IsNullOrEmpty(reference[0]) && reference[0].StartsWith(ResourceStrings2.GetString(-923331296)))
                            {
                                string id = reference[0].TrimStart('#');
                                if (collada.ftjj(id))
                                {
                                    ZenviNor.FileFormats.Collada.FileParser.Elements.ColladaElement target = collada.ftjk(id);
                                    // Unlike the skips above, a null target, binding or handler
                                    // ends the whole read. Shells after it are not read, while
                                    // those already read stay in the container.
                                    if (target == null) {
                                        return;
                                    }

                                    child = target.BindCurveSurfaceIndex(GetControllerOf(holder), GetBindMaterial(holder), GetCurves(holder), GetSurfaces(holder), shellIndex, orientationType);
                                    if (child == null) return;
                                    ColladaReaderBase reader = child.CreateHandler();
                                    if (reader == null) {
                                        return;
                                    }
                                    // The child's reader writes into the same container and
                                    // builder, so nested elements end up in one place.
                                    reader.ReadNode(child, container, builder, collada);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Performs the same checks and walk as ReadNode, minus the container requirement, and merges
    /// every child's bounds into one box. A child whose TryReadInputs fails is skipped. A null
    /// target, binding or handler returns false immediately, even if bounds were already gathered.
    /// </summary>
    internal override bool TryReadInputs(ElementHolder holder, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada, out Vector3D2 min, out Vector3D2 max)
    {
        ZenviNor.FileFormats.Collada.FileParser.Elements.Solids solids = default;
        min = null;
        max = null;
        if (collada == null || collada.Items == null || holder == null) {
            return false;
        }

        ZenviNor.FileFormats.Collada.FileParser.Elements.Solids element = holder.Element() as ZenviNor.FileFormats.Collada.FileParser.Elements.Solids;
        if (element == null) {
            return false;
        }

        solids = element;
        System.Collections.Generic.Dictionary<string, string[][][]> inputs = ColladaSourceHelper.BuildPrimitiveMap(solids.Count, solids.Input, solids.ShellCount, solids.Primitives, collada);
        if (!inputs.ContainsKey(InputSemantic.Shell.ToString())) {
            return false;
        }

        if (!inputs.ContainsKey(InputSemantic.Orientation.ToString())) {
            return false;
        }

        string[][][] shells = inputs[InputSemantic.Shell.ToString()];
        string[][][] orientations = inputs[InputSemantic.Orientation.ToString()];
        int[] shellCounts = ColladaSourceReader.cstv(solids.ShellCount);
        if (shells.Length != (long)solids.Count || (orientations.Length != (long)solids.Count || shellCounts.Length != (long)solids.Count))
        {
            return false;
        }

        for (ulong index = 0; index < solids.Count; index++)
        {
            string[][] shellReferences = shells[index];
            string[][] shellOrientations = orientations[index];
            int count = shellCounts[index];
            if (shellReferences.Length == count && shellOrientations.Length == count)
            {
                for (int shell = 0; shell < count; shell++)
                {
                    string[] reference = shellReferences[shell];
                    string[] orientation = shellOrientations[shell];
                    // Same shell filter as ReadNode, with the index parse included in the
                    // condition.
                    if (reference.Length > 1 && orientation.Length != 0 && System.Enum.IsDefined(typeof(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes), orientation[0]) && int.TryParse(reference[1], out int shellIndex))
                    {
                        ZenviNor.FileFormats.Collada.FileParser.OrientationTypes orientationType = (ZenviNor.FileFormats.Collada.FileParser.OrientationTypes)System.Enum.Parse(typeof(ZenviNor.FileFormats.Collada.FileParser.OrientationTypes), orientation[0]);
                        if (!string.IsNullOrEmpty(reference[0]) && reference[0].StartsWith(ResourceStrings2.GetString(-923331296)))
                        {
                            string id = reference[0].TrimStart('#');
                            if (collada.ftjj(id))
                            {
                                ZenviNor.FileFormats.Collada.FileParser.Elements.ColladaElement target = collada.ftjk(id);
                                if (target == null) {
                                    return false;
                                }

                                ElementHolder child = target.BindCurveSurfaceIndex(GetControllerOf(holder), GetBindMaterial(holder), GetCurves(holder), GetSurfaces(holder), shellIndex, orientationType);
                                if (child == null) {
                                    return false;
                                }

                                ColladaReaderBase reader = child.CreateHandler();
                                if (reader == null) {
                                    return false;
                                }

                                if (reader.TryReadInputs(child, collada, out Vector3D2 childMin, out Vector3D2 childMax))
                                {
                                    // min and max are assigned only together, so both being null
                                    // marks the first child to report bounds, whose values are
                                    // taken as they are.
                                    if (min == null && max == null)
                                    {
                                        min = childMin;
                                        max = childMax;
                                    }
                                    else
                                    {
                                        // For later children, ComputeBounds over the current and
                                        // child corners gives lower and upper, which become the
                                        // new min and max.
                                        ColladaHelper.ComputeBounds(new ZenviNor.Primitives.Point3D[] { new ZenviNor.Primitives.Point3D(min), new ZenviNor.Primitives.Point3D(max), new ZenviNor.Primitives.Point3D(childMin), new ZenviNor.Primitives.Point3D(childMax) }, out ZenviNor.Primitives.Point3D lower, out ZenviNor.Primitives.Point3D upper);
                                        min = new Vector3D2(lower.X, lower.Y, lower.Z);
                                        max = new Vector3D2(upper.X, upper.Y, upper.Z);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        // True only if some child supplied bounds. With no solids or no valid shells, both stay
        // null and the result is false.
        return min != null && max != null;
    }
}
