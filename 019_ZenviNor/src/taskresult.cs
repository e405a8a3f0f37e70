/// <summary>
/// Reads and writes pieces of CAD drawing and 3D mesh data. A DWG table-style reader pulls handles,
/// reactors and version-dependent style fields into a CadTableStyle, and a spline handler writes a
/// spline body. Other classes link an end block to its owner, list results, wrap meshes and
/// primitives, and hold a per-vertex delta struct. A binder invokes a named call from a value
/// stack, and small record handlers apply values to a device context or write region records. The
/// classes share no state, and every stream reader or writer here depends on handling fields in
/// exactly the order the stream lays them out.
/// </summary>
internal class TableStyleReader : DwgObjectReader {
    protected ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyle TableStyle;

    public TableStyleReader(ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyle tableStyle, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData dimensionData) : base(tableStyle, objectType, dimensionData) {
        TableStyle = tableStyle;
    }

    public override void ReadBody() {
        // Every handle in this reader is turned into text with the same resource format string, so
        // all stored handles share one textual form.
        TableStyle.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadXdata(TableStyle.XdataContainer);
        // The returned size is discarded, so this call is kept only for its effect on the reader's
        // position.
        GetHelpReader().ReadObjectSize();
        TableStyle.Numreactors = ReadBitLong();
        bool noXdictionary = GetHelpReader().ReadBit();
        TableStyle.StorageFlag = GetHelpReader().ReadStorageFlag();
        // Handles come in a fixed order: soft owner, then Numreactors reactor handles, then the
        // optional hard owner. Each is stored relative and resolved through ComputeRelativeHandle.
        TableStyle.SoftOwner = ComputeRelativeHandle(ReadHandleEntry()).ToString(ResourceStrings2.GetString(-923316904));
        // A count of zero or less reads no reactor handles and leaves Reactors as it was.
        for (int i = 0; i < TableStyle.Numreactors; i++) {
            TableStyle.Reactors.Add(ComputeRelativeHandle(ReadHandleEntry()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        if (!noXdictionary) {
            TableStyle.HardOwner = ComputeRelativeHandle(ReadHandleEntry()).ToString(ResourceStrings2.GetString(-923316904));
        }

        // The version label picks the body layout. The five labels of the first group read the
        // style data. The three labels of the second group only call OnReadComplete, which does
        // nothing here. Any other label reads nothing more.
        string version = GetDimensionData().GetLabel();
        if (version == ResourceStrings2.GetString(-923302609)
            || version == ResourceStrings2.GetString(-923302588)
            || version == ResourceStrings2.GetString(-923302297)
            || version == ResourceStrings2.GetString(-923302294)
            || version == ResourceStrings2.GetString(-923302275)) {
            ReadTableStyleData();
        }
        else if (version == ResourceStrings2.GetString(-923302336)
            || version == ResourceStrings2.GetString(-923302317)
            || version == ResourceStrings2.GetString(-923302362)) {
            OnReadComplete();
        }
    }

    /// <summary>
    /// Only registers the style in the document's object table; no stream data is read here.
    /// </summary>
    public override void ReadCommonData(CadDocument2 document) {
        document.GetObjectTable().Add(TableStyle);
    }

    /// <summary>
    /// Fields are read in stream order: description, flow direction, flags, two cell margins, two
    /// suppression flags, then the cell records. Each bit flag is stored as a short of 1 or 0.
    /// </summary>
    protected virtual void ReadTableStyleData() {
        TableStyle.Description = ReadText();
        TableStyle.FlowDirection = ReadBitShort();
        TableStyle.Flags = ReadBitShort();
        TableStyle.HorizontalCellMargin = new System.Nullable<double>(ReadBitDouble());
        TableStyle.VerticalCellMargin = new System.Nullable<double>(ReadBitDouble());
        TableStyle.FlagForWhetherTitleIsSuppressed = (short)(ReadBitFlag() ? 1 : 0);
        TableStyle.FlagForWhetherColumnHeadingIsSuppressed = (short)(ReadBitFlag() ? 1 : 0);
        // Exactly three cell records are read per call and appended in stream order, so the list
        // gains indices 0, 1 and 2 in reading order.
        for (int i = 0; i < 3; i++) {
            ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyleCell cell = new ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyleCell();
            cell.CellContent.TextStyleHandle = ComputeRelativeHandle(ReadHandleEntry()).ToString(ResourceStrings2.GetString(-923316904));
            cell.TextHeight = ReadBitDouble();
            cell.CellAlignment = ReadBitShort();
            cell.TextColor = new System.Nullable<short>(ReadColor());
            cell.CellFillColor = new System.Nullable<short>(ReadColor());
            cell.FlagForWhetherBackgroundColorIsEnabled = new System.Nullable<short>((short)(ReadBitFlag() ? 1 : 0));
            // Six border groups follow, each read as line weight, visibility bit and color, in
            // that order; swapping any read shifts every later field.
            cell.LineWeight1 = new System.Nullable<short>(ReadBitShort());
            cell.VisibilityFlag1 = new System.Nullable<short>((short)(ReadBitFlag() ? 1 : 0));
            cell.ColorValue1 = new System.Nullable<short>(ReadColor());
            cell.LineWeight2 = new System.Nullable<short>(ReadBitShort());
            cell.VisibilityFlag2 = new System.Nullable<short>((short)(ReadBitFlag() ? 1 : 0));
            cell.ColorValue2 = new System.Nullable<short>(ReadColor());
            cell.LineWeight3 = new System.Nullable<short>(ReadBitShort());
            cell.VisibilityFlag3 = new System.Nullable<short>((short)(ReadBitFlag() ? 1 : 0));
            cell.ColorValue3 = new System.Nullable<short>(ReadColor());
            cell.LineWeight4 = new System.Nullable<short>(ReadBitShort());
            cell.VisibilityFlag4 = new System.Nullable<short>((short)(ReadBitFlag() ? 1 : 0));
            cell.ColorValue4 = new System.Nullable<short>(ReadColor());
            cell.LineWeight5 = new System.Nullable<short>(ReadBitShort());
            cell.VisibilityFlag5 = new System.Nullable<short>((short)(ReadBitFlag() ? 1 : 0));
            cell.ColorValue5 = new System.Nullable<short>(ReadColor());
            cell.LineWeight6 = new System.Nullable<short>(ReadBitShort());
            cell.VisibilityFlag6 = new System.Nullable<short>((short)(ReadBitFlag() ? 1 : 0));
            cell.ColorValue6 = new System.Nullable<short>(ReadColor());
            TableStyle.TableStyleCellList.Add(cell);
        }
    }

    /// <summary>
    /// Empty hook for the second version group; a subclass can override it to read more data.
    /// </summary>
    protected virtual void OnReadComplete() {
    }
}

internal sealed class SolidEntity : ICadEntityProvider {
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity() {
        // Each call builds a new CadSolid, so callers never share one instance.
        return new ZenviNor.FileFormats.Cad.CadObjects.CadSolid();
    }
}

internal sealed class EndBlockLoader : BlockDefinitionObject {
    /// <summary>
    /// The list is initialized before the base processing runs and completed after it, so the base
    /// step sees an empty, ready data list.
    /// </summary>
    public override void ProcessRecord() {
        InitializeDataList();
        base.ProcessRecord();
        CompleteRecord();
    }

    public override void WriteString(string value) {
        AddStringValue(value);
    }

    protected override void ResetState() {
        OnUpdate();
        base.ResetState();
    }

    /// <summary>
    /// Adds a handle entry for the owner before the base linking runs, which happens in every case.
    /// </summary>
    public override void LinkOwner(ItemCollection12 items) {
        if (!string.IsNullOrEmpty(GetBlockEntity().SoftOwner)) {
            // SoftOwner is parsed as hexadecimal text; text that is not valid hex makes Convert
            // throw a FormatException.
            long ownerHandle = System.Convert.ToInt64(GetBlockEntity().SoftOwner, 16);
            CadObjectRecord3 owner = items.Find(ownerHandle);
            // When the start position is exactly one past the owner, the offset is 0. Otherwise it
            // is start minus owner. For example, start 0x30 with owner 0x2F gives 0, while start
            // 0x40 with owner 0x2F gives 0x11.
            long offset = GetStartPosition() - 1L != ownerHandle ? GetStartPosition() - ownerHandle : 0L;
            HandleEntry entry = handleEntries.Find(h => h.GetHandle() == offset);
            if (!string.IsNullOrEmpty(GetBlockEntity().CadEndBlockNameEntity.SoftOwner)) {
                // A new entry is made only when the owner exists in items and no entry with this
                // offset is already present, so repeated calls add no duplicates.
                if (owner != null && entry == null) {
                    HandleEntry newEntry = new HandleEntry();
                    // Code 8 goes with a zero offset and code 12 with any other offset.
                    newEntry.SetCode(offset == 0L ? 8 : 12);
                    newEntry.SetIndex(CountSignificantBytes(offset));
                    newEntry.SetHandle(offset);
                    entry = newEntry;
                    handleEntries.Add(entry);
                }
            }
        }

        base.LinkOwner(items);
    }
}

internal class CadObjectLoaderBase : EntityHandlerBase {
    protected readonly ZenviNor.FileFormats.Cad.CadObjects.CadSpline Spline;

    public CadObjectLoaderBase(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadSpline spline, DimensionData dimensionData) : base(writer, spline, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.SPLINE, dimensionData) {
        Spline = spline;
    }

    /// <summary>
    /// Writes the scenario and degree, then a scenario-specific block. Scenario 1 writes flags,
    /// tolerances, counts and a weight bit; scenario 2 writes fit tolerance, tangents and fit
    /// count. Any other scenario writes neither block. The method returns true in every case.
    /// </summary>
    protected override bool HasExtraData() {
        int scenario = ReadScenario(Spline.Scenario);
        WriteBitLong(Spline.CurveDegree);
        if (scenario != 1) {
            if (scenario == 2) {
                WriteBitDouble(Spline.FitTolerance);
                WritePoint(Spline.StartTangent);
                WritePoint(Spline.EndTangent);
                WriteBitLong(Spline.FitPointsNumber);
            }
        }
        else {
            WriteBit(Spline.Rational == 1);
            WriteBit(Spline.Closed == 1);
            WriteBit(Spline.Periodirc == 1);
            WriteBitDouble(Spline.KnotTolerance);
            WriteBitDouble(Spline.ControlPointTolerance);
            WriteBitLong(Spline.KnotsNumber);
            WriteBitLong(Spline.ControlPointsNumber);
            // The per-point weights below are gated by Spline.Weight, not by this count. When
            // Weight is set, WeightParams needs at least as many entries as ControlPoints, or
            // indexing throws.
            WriteBit((Spline.WeightParams.Count > 0));
        }

        // Knots and control points are written whatever the scenario, so lists that do not apply
        // to it should be empty. Fit points are written only with scenario 2, which writes their
        // count.
        foreach (double knot in Spline.KnotValues) {
            WriteBitDouble(knot);
        }

        for (int i = 0; i < Spline.ControlPoints.Count; i++) {
            WritePoint(Spline.ControlPoints[i]);
            if (Spline.Weight) {
                WriteBitDouble(Spline.WeightParams[i]);
            }
        }

        if (scenario == 2) {
            foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint fitPoint in Spline.FitPoints) {
                WritePoint(fitPoint);
            }
        }

        return true;
    }

    /// <summary>
    /// Writes the scenario and returns it, so HasExtraData branches on the value actually written;
    /// an override may change what is returned.
    /// </summary>
    protected virtual int ReadScenario(int scenario) {
        WriteBitLong(scenario);
        return scenario;
    }

    public override void SetName(string name) {
        WriteStringField(name);
    }
}

/// <summary>
/// A growable list of results; only internal code can add items, while callers read through the
/// count, the indexer or enumeration.
/// </summary>
internal sealed class EntityList3 : System.Collections.Generic.IEnumerable<ResultBase>, System.Collections.IEnumerable {
    private System.Collections.Generic.List<ResultBase> items = new System.Collections.Generic.List<ResultBase>();

    public EntityList3() {
    }

    internal void Add(ResultBase item) {
        items.Add(item);
    }

    public int GetCount() {
        return items.Count;
    }

    public bool IsEmpty() {
        return items.Count == 0;
    }

    public ResultBase this[int index] {
        get {
            // An index outside 0..count-1 throws ArgumentOutOfRangeException from the underlying
            // List.
            return items[index];
        }
    }

    public System.Collections.Generic.IEnumerator<ResultBase> GetEnumerator() {
        return items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    /// <summary>
    /// An empty list returns a fixed resource string. Otherwise items are joined by single spaces
    /// with none trailing, so three items a, b, c give "a b c".
    /// </summary>
    public override string ToString() {
        if (items.Count == 0) {
            return ResourceStrings2.GetString(-923326288);
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < items.Count; i++) {
            builder.Append(items[i]);
            if (items.Count - 1 != i) {
                builder.Append(' ');
            }
        }

        return builder.ToString();
    }
}

/// <summary>
/// Exposes only the wrapped mesh's name and hides the mesh field from the debugger view.
/// </summary>
internal sealed class MeshWrapper {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenviNor.FileFormats.GLB.Mesh mesh;

    public MeshWrapper(ZenviNor.FileFormats.GLB.Mesh mesh) {
        this.mesh = mesh;
    }

    public string GetName() {
        return mesh.Name;
    }
}

internal sealed class MeshBlock<TMaterial> : MeshPrimitiveView, IGenericProvider<TMaterial>, IMeshData2 where TMaterial : class {
    private readonly TMaterial material;

    internal MeshBlock(ZenviNor.FileFormats.GLB.MeshPrimitive primitive) : base(primitive) {
        // The as-cast yields null when the primitive's material is not a TMaterial, so Material
        // can be null instead of throwing.
        material = (object)primitive.Material as TMaterial;
    }

    public TMaterial Material {
        get {
            return material;
        }
    }
}

/// <summary>
/// Holds position, normal and tangent deltas, each tagged with its vertex attribute name. Through
/// IVectorTransform, position maps to PositionDelta, the direction and normal accessors map to
/// NormalDelta, and the xyz of a color maps to TangentDelta.
/// </summary>
internal struct IVisitor : IVectorTransform, System.IEquatable<IVisitor> {
    [ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("POSITIONDELTA")]
    public System.Numerics.Vector3 PositionDelta;
    [ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("NORMALDELTA")]
    public System.Numerics.Vector3 NormalDelta;
    [ZenviNor.FileFormats.GLB.Geometry.VertexTypes.VertexAttribute("TANGENTDELTA")]
    public System.Numerics.Vector3 TangentDelta;

    public IVisitor(IVectorTransform source) {
        ArgumentGuard.ThrowIfNull(source, ResourceStrings2.GetString(-923359733));
        PositionDelta = source.GetPosition();
        // The Try results are ignored; the out values are used whatever the calls return.
        source.TryGetPosition(out NormalDelta);
        System.Numerics.Vector4 color;
        source.TryGetColor(out color);
        // Only xyz is kept; the color's W component is dropped.
        TangentDelta = new System.Numerics.Vector3(color.X, color.Y, color.Z);
    }

    public IVisitor(in System.Numerics.Vector3 positionDelta, in System.Numerics.Vector3 normalDelta, in System.Numerics.Vector3 tangentDelta) {
        PositionDelta = positionDelta;
        NormalDelta = normalDelta;
        TangentDelta = tangentDelta;
    }

    /// <summary>
    /// The from/to constructors store to minus from. For example, a position of (1,0,0) moving to
    /// (3,1,0) gives a PositionDelta of (2,1,0). Parts that the vertex type lacks stay zero.
    /// </summary>
    internal IVisitor(in PositionVertex from, in PositionVertex to) {
        PositionDelta = to.Position - from.Position;
        NormalDelta = System.Numerics.Vector3.Zero;
        TangentDelta = System.Numerics.Vector3.Zero;
    }

    internal IVisitor(in VertexPositionNormal from, in VertexPositionNormal to) {
        PositionDelta = to.Position - from.Position;
        NormalDelta = to.Normal - from.Normal;
        TangentDelta = System.Numerics.Vector3.Zero;
    }

    internal IVisitor(in VertexData2 from, in VertexData2 to) {
        PositionDelta = to.Position - from.Position;
        NormalDelta = to.Normal - from.Normal;
        System.Numerics.Vector4 tangent = to.Tangent - from.Tangent;
        // The tangent's W difference is dropped, and only xyz is stored.
        TangentDelta = new System.Numerics.Vector3(tangent.X, tangent.Y, tangent.Z);
    }

    internal IVisitor(in IVisitor from, in IVisitor to) {
        PositionDelta = to.PositionDelta - from.PositionDelta;
        NormalDelta = to.NormalDelta - from.NormalDelta;
        TangentDelta = to.TangentDelta - from.TangentDelta;
    }

    private string GetDebuggerDisplay() {
        return string.Format(ResourceStrings2.GetString(-923352837), PositionDelta, NormalDelta, TangentDelta);
    }

    public static implicit operator IVisitor(in System.Numerics.Vector3 positionDelta) {
        return new IVisitor(positionDelta, System.Numerics.Vector3.Zero, System.Numerics.Vector3.Zero);
    }

    public static implicit operator IVisitor(in ZenviNor.FileFormats.GLB.VertexGeometryTuple tuple) {
        return new IVisitor(tuple.Position, tuple.Normal, new System.Numerics.Vector3(tuple.Tangent.X, tuple.Tangent.Y, tuple.Tangent.Z));
    }

    /// <summary>
    /// Hashing only PositionDelta is consistent with Equals, because equal values always have equal
    /// positions.
    /// </summary>
    public override int GetHashCode() {
        return PositionDelta.GetHashCode();
    }

    public override bool Equals(object obj) {
        if (obj is IVisitor) {
            IVisitor other = (IVisitor)obj;
            return AreEqual(in this, in other);
        }

        return false;
    }

    public bool Equals(IVisitor other) {
        return AreEqual(in this, in other);
    }

    public static bool operator ==(in IVisitor left, in IVisitor right) {
        return AreEqual(in left, in right);
    }

    public static bool operator !=(in IVisitor left, in IVisitor right) {
        return !AreEqual(in left, in right);
    }

    /// <summary>
    /// Compares exact float components, with no tolerance.
    /// </summary>
    public static bool AreEqual(in IVisitor left, in IVisitor right) {
        return left.PositionDelta == right.PositionDelta
            && left.NormalDelta == right.NormalDelta
            && left.TangentDelta == right.TangentDelta;
    }

    void IVectorTransform.SetPosition(in System.Numerics.Vector3 position) {
        PositionDelta = position;
    }

    void IVectorTransform.SetDirection(in System.Numerics.Vector3 direction) {
        NormalDelta = direction;
    }

    void IVectorTransform.SetColor(in System.Numerics.Vector4 color) {
        TangentDelta = new System.Numerics.Vector3(color.X, color.Y, color.Z);
    }

    public System.Numerics.Vector3 GetPosition() {
        return PositionDelta;
    }

    public bool TryGetPosition(out System.Numerics.Vector3 normal) {
        normal = NormalDelta;
        return true;
    }

    public bool TryGetColor(out System.Numerics.Vector4 color) {
        // TangentDelta comes back as a Vector4 with W set to 0.
        color = new System.Numerics.Vector4(TangentDelta, 0f);
        return true;
    }

    /// <summary>
    /// Always throws, and SetTransform routes here, so matrix transforms cannot be applied to a
    /// delta.
    /// </summary>
    public void TransformUnsupported(in System.Numerics.Matrix4x4 matrix) {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// The cast throws InvalidCastException unless other is a boxed IVisitor. The result is this
    /// minus other, so other (1,1,1) with this (4,1,1) gives (3,0,0).
    /// </summary>
    public IVisitor MultiplyBy(IVectorTransform other) {
        IVisitor baseValue = (IVisitor)other;
        return new IVisitor(in baseValue, in this);
    }

    /// <summary>
    /// Changes this value in place; ApplyTransform uses it to accumulate deltas.
    /// </summary>
    public void Add(in IVisitor delta) {
        PositionDelta += delta.PositionDelta;
        NormalDelta += delta.NormalDelta;
        TangentDelta += delta.TangentDelta;
    }

    void IVectorTransform.SetTransform(in System.Numerics.Matrix4x4 matrix) {
        TransformUnsupported(in matrix);
    }

    void IVectorTransform.ApplyTransform(in IVisitor delta) {
        Add(in delta);
    }
}

internal sealed class ArgumentBinder : NamedReference {
    internal override void Accept(DocumentReader3 reader) {
        // A null reader or missing context returns silently, while an empty stack throws.
        if (reader == null || reader.GetCurrentContext() == null) {
            return;
        }

        if (reader.GetItemCount() < 1) {
            throw new System.Exception(ResourceStrings2.GetString(-923432849));
        }

        // A popped string invokes that name with null arguments. A popped array uses its first
        // element as the name and the rest as arguments. Any other item throws.
        TypedValue item = reader.PopItem();
        string name;
        if (TypedValue.TryGetString(item, out name)) {
            reader.GetCurrentContext().Invoke(name, null);
            return;
        }

        TypedValue[] values;
        if (TypedValue.TryGetArray(item, out values)) {
            if (values == null || values.Length == 0) {
                throw new System.Exception(ResourceStrings2.GetString(-923432849));
            }

            if (!TypedValue.TryGetString(values[0], out name)) {
                throw new System.Exception(ResourceStrings2.GetString(-923432849));
            }

            // A one-element array gives a zero-length argument array, not null, unlike the
            // plain-string case. For example, [name, 1, 2] passes two arguments.
            TypedValue[] arguments = new TypedValue[values.Length - 1];
            if (arguments.Length != 0) {
                System.Array.Copy(values, 1, arguments, 0, arguments.Length);
            }

            reader.GetCurrentContext().Invoke(name, arguments);
            return;
        }

        throw new System.Exception(ResourceStrings2.GetString(-923432849));
    }
}

internal sealed class RecordHandler302 : EntityReaderBase {
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        // The record must be a HeaderRecord2, or the cast throws InvalidCastException.
        HeaderRecord2 header = (HeaderRecord2)record;
        context.SetPolyFillMode(header.GetFlags7());
    }
}

internal sealed class NullSerializer : RectangleUnionBase {
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        // Ignores all inputs and always returns an empty result.
        return RenderResult2.CreateEmpty();
    }
}

internal sealed class ValueSerializer5 : RectangleUnionBase {
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        ShortValueHolder3 holder = (ShortValueHolder3)record;
        // The record must be a ShortValueHolder3; its short value selects the state to restore.
        context.RestoreState(holder.GetShortValue());
        return RenderResult2.CreateEmpty();
    }
}

internal sealed class CadEntityHandler50 : StreamHeaderCodec {
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream) {
        WorldRotation rotation = new WorldRotation(header);
        // The reader is not disposed, so the caller's stream stays open. ReadSingle takes 4 bytes
        // and throws EndOfStreamException if fewer remain.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        rotation.SetRotationAngle(reader.ReadSingle());
        // Replaces the caller's header with the rotation-carrying header, and the method reports
        // success in every case.
        header = rotation;
        return true;
    }
}

internal sealed class RegionObject : BinaryWritableBase {
    internal override void WriteTo(KindedBase item, System.IO.BinaryWriter writer) {
        RegionRecord region = (RegionRecord)item;
        // The coded kind and the id come first, then each node, each written by a new
        // RegionNodeSerializer in the order GetNodes returns them.
        ArrayWriters2.WriteCodedValue(region.GetKind(), writer);
        writer.Write(region.GetId());
        foreach (TaggedNode node in region.GetNodes()) {
            new RegionNodeSerializer().WriteTo(node, writer);
        }
    }
}
