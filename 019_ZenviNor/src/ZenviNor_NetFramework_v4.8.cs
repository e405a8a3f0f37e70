/// <summary>
/// Resolves a name to a TextSetter-based validator. The attribute name it reports comes from the
/// resource string table.
/// </summary>
internal sealed class NameResolver4 : AttributeResolver {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName() {
        return ResourceStrings2.GetString(-923395085);
    }
    /// <summary>
    /// Builds a fresh TextSetter on every call and hands it out only when it accepts the name.
    /// Otherwise validator stays null and the result is false.
    /// </summary>
    internal override bool TryResolve(string name, out NameValidator validator) {
        validator = null;
        TextSetter setter = new TextSetter();
        if (setter.IsValidName(name)) {
            validator = setter;
            return true;
        }
        return false;
    }
}
/// <summary>
/// Picks the cursor's current tool from the label the cursor reads. Each label value maps to one
/// tool type.
/// </summary>
internal sealed class EntityFactory7 : IPathResolver {
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsResolved() {
        return false;
    }
    /// <summary>
    /// The scanner is passed by reference to the cursor's label read. The chosen tool is installed
    /// on the same cursor. A null cursor is rejected before any reading happens.
    /// </summary>
    public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup group) {
        if (cursor == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923394448));
        }
        string label = cursor.GetLabel(ref scanner);
        // String == compares ordinally, so labels must match the resource strings exactly, case
        // included. Two different labels both select PolylineWriter2.
        if (label == ResourceStrings2.GetString(-923394491) || label == ResourceStrings2.GetString(-923394483)) {
            cursor.SetCurrentTool(new PolylineWriter2());
        } else if (label == ResourceStrings2.GetString(-923394475)) {
            cursor.SetCurrentTool(new DwfPointRecordHandler());
        } else if (label == ResourceStrings2.GetString(-923292522)) {
            cursor.SetCurrentTool(new RelativeMoveCommand());
        } else if (label == ResourceStrings2.GetString(-923300909)) {
            cursor.SetCurrentTool(new PolylineBuilder());
        } else if (label == ResourceStrings2.GetString(-923305508)) {
            cursor.SetCurrentTool(new ElementHandler5());
        } else if (label == ResourceStrings2.GetString(-923394467)) {
            cursor.SetCurrentTool(new HorizontalLineCommand());
        } else if (label == ResourceStrings2.GetString(-923394523)) {
            cursor.SetCurrentTool(new PathLineBuilder());
        } else if (label == ResourceStrings2.GetString(-923394515)) {
            cursor.SetCurrentTool(new PolylineSegmentBuilder2());
        } else if (label == ResourceStrings2.GetString(-923394507)) {
            cursor.SetCurrentTool(new PolylineBuilder2());
        } else if (label == ResourceStrings2.GetString(-923306869)) {
            cursor.SetCurrentTool(new ArcSegmentBuilder());
        } else if (label == ResourceStrings2.GetString(-923394499)) {
            cursor.SetCurrentTool(new SplineBuilder());
        } else {
            cursor.SetCurrentTool(new StepProcessor());
        }
    }
}
/// <summary>
/// Reports the character code of '*', which is 42, as its kind byte.
/// </summary>
internal sealed class WildcardCharCode : HandleObject2 {
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind() {
        return System.Convert.ToByte('*');
    }
}
/// <summary>
/// Turns COLLADA input lists into dictionaries keyed by semantic, with the values read from the
/// sources the inputs reference. Per-primitive maps hold one string array per vertex. Each source's
/// raw values are parsed once and then cached on the source object.
/// </summary>
internal static class ColladaSourceHelper {
    /// <summary>
    /// Maps each input's semantic to the whole table of its source, one string array per accessor
    /// row. Inputs with a semantic that is not an InputSemantic name, or whose table cannot be
    /// read, add no key.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string[][]> BuildSemanticMap(ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocal[] inputs, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
        System.Collections.Generic.Dictionary<string, string[][]> result = new System.Collections.Generic.Dictionary<string, string[][]>();
        foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocal input in inputs) {
            if (!System.Enum.IsDefined(typeof(InputSemantic), input.Semantic)) {
                continue;
            }
            string key = input.Semantic;
            int suffix = 1;
            // When a semantic repeats, the loop tries suffix 1, 2 and so on with the resource
            // format string until it gets an unused key. A dropped input never takes a key, so the
            // next repeat can reuse that name.
            while (result.ContainsKey(key)) {
                key = string.Format(ResourceStrings2.GetString(-923324538), input.Semantic, suffix);
                suffix++;
            }
            string[][] values = ReadSourceTable(input.Source, collada);
            if (values != null) {
                result.Add(key, values);
            }
        }
        return result;
    }
    /// <summary>
    /// Result shape is key, then primitive, then vertex, then values. Each vertex reads stride
    /// consecutive entries from the shared index list and picks out each input's own offset.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string[][][]> BuildPrimitiveMap(ulong primitiveCount, ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset[] inputs, string vertexCounts, ZenviNor.FileFormats.Collada.FileParser.Elements.Primitives primitives, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
        System.Collections.Generic.Dictionary<string, string[][][]> result = new System.Collections.Generic.Dictionary<string, string[][][]>();
        int[] counts;
        // With no vertex count list, every primitive counts as one vertex. For example,
        // primitiveCount 3 gives counts {1,1,1}.
        if (string.IsNullOrEmpty(vertexCounts)) {
            counts = new int[primitiveCount];
            for (ulong v = 0ul; v < primitiveCount; v++) {
                counts[v] = 1;
            }
        } else {
            counts = ColladaSourceReader.ParseIntArray(vertexCounts);
        }
        // If the count list length disagrees with primitiveCount, an empty map is returned.
        if ((long)primitiveCount != counts.Length) {
            return result;
        }
        ulong stride = 0ul;
        int selectedSet = -1;
        System.Collections.Generic.Dictionary<string, string> sources = new System.Collections.Generic.Dictionary<string, string>();
        System.Collections.Generic.Dictionary<string, ulong> offsets = new System.Collections.Generic.Dictionary<string, ulong>();
        foreach (ZenviNor.FileFormats.Collada.FileParser.Elements.InputLocalOffset input in inputs) {
            // The stride is widened before the set and semantic filters run. Skipped inputs still
            // occupy slots in each vertex's index group. Offsets 0, 1 and 3 give a stride of 4.
            stride = System.Math.Max(stride, input.Offset + 1ul);
            // The first input that specifies a set fixes the set. Later inputs naming a different
            // set are skipped, while inputs with no set are always kept.
            if (input.SetSpecified && selectedSet == -1) {
                selectedSet = (int)input.SingleSet;
            }
            if (input.SetSpecified && selectedSet != (int)input.SingleSet) {
                continue;
            }
            if (!System.Enum.IsDefined(typeof(InputSemantic), input.Semantic)) {
                continue;
            }
            string key = input.Semantic;
            int suffix = 1;
            while (result.ContainsKey(key)) {
                key = string.Format(ResourceStrings2.GetString(-923324538), input.Semantic, suffix);
                suffix++;
            }
            // Arrays are allocated here but filled only after the index list passes the length
            // check below.
            result.Add(key, new string[primitiveCount][][]);
            sources.Add(key, input.Source);
            offsets.Add(key, input.Offset);
        }
        int[] indices = ColladaSourceReader.ParseIntArray(primitives.Text);
        int total = 0;
        for (ulong primitive = 0ul; primitive < primitiveCount; primitive++) {
            total += counts[primitive];
        }
        // Needs total vertices times stride indices. Counts {3,3} with stride 2 need 12. If fewer
        // are present, the keys are returned with null primitive entries.
        if (indices.Length < total * (int)stride) {
            return result;
        }
        foreach (System.Collections.Generic.KeyValuePair<string, string[][][]> entry in result) {
            string source = sources[entry.Key];
            ulong offset = offsets[entry.Key];
            InputSemantic semantic = ParseSemantic(entry.Key);
            // position counts vertices across all primitives, so it keeps running from one
            // primitive into the next instead of restarting at zero.
            ulong position = 0ul;
            for (ulong primitive = 0ul; primitive < primitiveCount; primitive++) {
                int count = counts[primitive];
                entry.Value[primitive] = new string[count][];
                for (int vertex = 0; vertex < count; position++, vertex++) {
                    // With stride 3 and offset 1, vertex position 4 reads indices[13].
                    int index = indices[position * stride + offset];
                    switch (semantic) {
                    // Topology semantics keep the source reference and the raw index as text
                    // instead of looking up values.
                    case InputSemantic.EDGE:
                    case InputSemantic.FACE:
                    case InputSemantic.SHELL:
                    case InputSemantic.WIRE:
                        entry.Value[primitive][vertex] = new string[] { source, index.ToString() };
                        break;
                    case InputSemantic.VERTEX:
                        // VERTEX indices are resolved through the referenced vertices element's
                        // POSITION table. Other semantics read one accessor row of their own
                        // source.
                        entry.Value[primitive][vertex] = ResolveVertexPosition(source, (ulong)index, collada);
                        break;
                    default:
                        entry.Value[primitive][vertex] = ReadSourceEntry(source, (ulong)index, collada);
                        break;
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Recovers the semantic from a map key. An exact enum name is tried first, then the text
    /// before the last underscore, so "POSITION_1" gives POSITION. Anything else gives UNKNOWN.
    /// </summary>
    private static InputSemantic ParseSemantic(string key) {
        if (System.Enum.IsDefined(typeof(InputSemantic), key)) {
            return (InputSemantic)System.Enum.Parse(typeof(InputSemantic), key);
        }
        int separator = key.LastIndexOf('_');
        if (separator < 0) {
            return InputSemantic.UNKNOWN;
        }
        string baseName = key.Substring(0, separator);
        if (System.Enum.IsDefined(typeof(InputSemantic), baseName)) {
            return (InputSemantic)System.Enum.Parse(typeof(InputSemantic), baseName);
        }
        return InputSemantic.UNKNOWN;
    }
    /// <summary>
    /// Returns an empty array, never null, for every failure. Each call rebuilds the vertices
    /// element's semantic map to fetch a single position row.
    /// </summary>
    private static string[] ResolveVertexPosition(string source, ulong index, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
        if (string.IsNullOrEmpty(source) || !source.StartsWith(ResourceStrings2.GetString(-923331296))) {
            return new string[0];
        }
        // The id is the reference with any leading '#' characters trimmed off.
        string id = source.TrimStart('#');
        if (!collada.ContainsVertices(id)) {
            return new string[0];
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Vertices vertices = collada.GetVertices(id);
        if (vertices == null || vertices.Input == null) {
            return new string[0];
        }
        System.Collections.Generic.Dictionary<string, string[][]> map = BuildSemanticMap(vertices.Input, collada);
        if (!map.ContainsKey(InputSemantic.POSITION.ToString())) {
            return new string[0];
        }
        string[][] positions = map[InputSemantic.POSITION.ToString()];
        // An index past the end of the position table gives an empty array.
        if (positions.Length <= (int)index) {
            return new string[0];
        }
        return positions[index];
    }
    /// <summary>
    /// Reads one row of a source. With an accessor, only parameters that have a non-empty name are
    /// returned, in parameter order.
    /// </summary>
    private static string[] ReadSourceEntry(string source, ulong index, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
        if (string.IsNullOrEmpty(source) || !source.StartsWith(ResourceStrings2.GetString(-923331296))) {
            return new string[0];
        }
        string id = source.TrimStart('#');
        if (!collada.ContainsSource(id)) {
            return new string[0];
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Source data = collada.GetSource(id);
        if (data == null) {
            return new string[0];
        }
        // The raw values are parsed once and stored on the source. Item is then cleared, and later
        // calls read the cached array.
        if (data.GetValues() == null) {
            data.SetValues(ColladaSourceReader.ReadSourceValues(data));
            data.Item = null;
        }
        // Without an accessor, the index addresses a single flat value.
        if (data.TechniqueCommon == null || data.TechniqueCommon.Accessor == null) {
            if (data.GetValues().Length <= (int)index) {
                return new string[0];
            }
            return new string[] { data.GetValues()[index] };
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Accessor accessor = data.TechniqueCommon.Accessor;
        // A row is read only if it is below the accessor count and lies inside the values. With
        // offset 0 and stride 3, index 2 needs at least 9 values.
        if (accessor.Count <= index) {
            return new string[0];
        }
        if (accessor.Offset + accessor.Stride * (index + 1ul) > (ulong)data.GetValues().Length) {
            return new string[0];
        }
        // Parameters past the end of the Parameter array are ignored. With stride 4 and names on
        // parameters 0, 1 and 2, three values come back.
        System.Collections.Generic.List<ulong> named = new System.Collections.Generic.List<ulong>();
        for (ulong param = 0ul; param < accessor.Stride; param++) {
            if (param >= (ulong)accessor.Parameter.Length) {
                break;
            }
            if (accessor.Parameter[param] != null && !string.IsNullOrEmpty(accessor.Parameter[param].Name)) {
                named.Add(param);
            }
        }
        if (named.Count > 0) {
            string[] values = new string[named.Count];
            for (int n = 0; n < named.Count; n++) {
                values[n] = data.GetValues()[accessor.Offset + accessor.Stride * index + named[n]];
            }
            return values;
        }
        // An accessor with no named parameters yields an empty array.
        return new string[0];
    }
    /// <summary>
    /// Reads a source as a table with one row per accessor entry. Unlike the single-entry readers,
    /// it returns null on failure, which makes BuildSemanticMap drop the input.
    /// </summary>
    private static string[][] ReadSourceTable(string source, ZenviNor.FileFormats.Collada.FileParser.Elements.Collada collada) {
        if (string.IsNullOrEmpty(source) || !source.StartsWith(ResourceStrings2.GetString(-923331296))) {
            return null;
        }
        string id = source.TrimStart('#');
        if (!collada.ContainsSource(id)) {
            return null;
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Source data = collada.GetSource(id);
        if (data == null) {
            return null;
        }
        if (data.GetValues() == null) {
            data.SetValues(ColladaSourceReader.ReadSourceValues(data));
            data.Item = null;
        }
        // Without an accessor, each value becomes a one-element row.
        if (data.TechniqueCommon == null || data.TechniqueCommon.Accessor == null) {
            string[][] single = new string[data.GetValues().Length][];
            for (int k = 0; k < data.GetValues().Length; k++) {
                single[k] = new string[] { data.GetValues()[k] };
            }
            return single;
        }
        ZenviNor.FileFormats.Collada.FileParser.Elements.Accessor accessor = data.TechniqueCommon.Accessor;
        string[][] table = new string[accessor.Count][];
        System.Collections.Generic.List<ulong> named = new System.Collections.Generic.List<ulong>();
        for (ulong param = 0ul; param < accessor.Stride; param++) {
            if (param >= (ulong)accessor.Parameter.Length) {
                break;
            }
            if (accessor.Parameter[param] != null && !string.IsNullOrEmpty(accessor.Parameter[param].Name)) {
                named.Add(param);
            }
        }
        if (named.Count > 0) {
            for (ulong row = 0ul; row < accessor.Count; row++) {
                table[row] = new string[named.Count];
                for (int n = 0; n < named.Count; n++) {
                    ulong position = accessor.Offset + accessor.Stride * row + named[n];
                    // A single out-of-range position abandons the whole table and returns null.
                    if ((int)position >= data.GetValues().Length) {
                        return null;
                    }
                    table[row][n] = data.GetValues()[position];
                }
            }
            return table;
        }
        // An accessor with no named parameters gives null.
        return null;
    }
}
internal class SyncedCounter : TrailerWriter {
    /// <summary>
    /// After the base reset, three bits are read from the owner in a row, which moves the owner's
    /// read position before any later reads.
    /// </summary>
    public override void Reset() {
        base.Reset();
        GetOwner().ReadBit();
        GetOwner().ReadBit();
        GetOwner().ReadBit();
    }
    /// <summary>
    /// The handle value is read directly from the owner as a long.
    /// </summary>
    public override long GetHandleValue() {
        return GetOwner().ReadLong();
    }
}
internal class LengthProvider : StepInvoker {
    /// <summary>
    /// The size comes from ReadCount. Complete below is a no-op.
    /// </summary>
    protected override long ReadSize() {
        return ReadCount();
    }
    protected override void Complete() {
    }
}
internal sealed class PolylineEntityAdapter : PolygonMeshEntry2, IEventRegistrar {
    public override void ReadBody() {
    }
    public override void Process(BitWriter5 writer) {
    }
    /// <summary>
    /// The base extra data is read first, and then PolylineEntityWriter links this entity to its
    /// owner within the collection.
    /// </summary>
    public override void ReadExtraData(EntityCollection entities) {
        base.ReadExtraData(entities);
        PolylineEntityWriter.LinkOwnerEntity(this, entities);
    }
    /// <summary>
    /// Copies a PolylineEntityWriter's fields into the polygon mesh. Any other handler type is
    /// ignored. EndWidth takes the elevation value, and the mesh counts, densities and surface type
    /// take the writer's flag values.
    /// </summary>
    public void Subscribe(CadEntityHandler2 handler) {
        PolylineEntityWriter polyline = handler as PolylineEntityWriter;
        if (polyline == null) {
            return;
        }
        GetPolygonMesh().Flag = polyline.GetFlag();
        GetPolygonMesh().StartWidth = polyline.GetConstantWidth();
        GetPolygonMesh().EndWidth = polyline.GetElevation();
        GetPolygonMesh().MeshMVertexCount = polyline.GetBugleFlag();
        GetPolygonMesh().MeshNVertexCount = polyline.GetWidthFlag();
        GetPolygonMesh().SurfaceMDensity = polyline.GetVertexIdFlag();
        GetPolygonMesh().SurfaceNDensity = polyline.GetPointFlag();
        GetPolygonMesh().SurfaceType = polyline.GetExtrusionFlag();
        GetPolygonMesh().Thickness = polyline.GetThickness();
    }
    /// <summary>
    /// Mirrors Subscribe field for field in the reverse direction. The byte casts keep only the low
    /// 8 bits, so a mesh count of 300 is written as 44.
    /// </summary>
    public void Unsubscribe(CadEntityHandler2 handler) {
        PolylineEntityWriter polyline = handler as PolylineEntityWriter;
        if (polyline == null) {
            return;
        }
        polyline.SetFlag(GetPolygonMesh().Flag);
        polyline.SetConstantWidth(GetPolygonMesh().StartWidth);
        polyline.SetElevation(GetPolygonMesh().EndWidth);
        polyline.SetBugleFlag((byte)GetPolygonMesh().MeshMVertexCount);
        polyline.SetWidthFlag((byte)GetPolygonMesh().MeshNVertexCount);
        polyline.SetVertexIdFlag((byte)GetPolygonMesh().SurfaceMDensity);
        polyline.SetPointFlag((byte)GetPolygonMesh().SurfaceNDensity);
        polyline.SetExtrusionFlag((byte)GetPolygonMesh().SurfaceType);
        polyline.SetThickness(GetPolygonMesh().Thickness);
    }
}
internal sealed class DimensionStyleColors : DimensionStyleWriter2 {
    /// <summary>
    /// Two bits are read and discarded first. The three color pairs then have to be read in this
    /// order to stay aligned with the stream.
    /// </summary>
    protected override void WriteDimensionColors() {
        ReadBit();
        ReadBit();
        GetDimensionStyle().Dimclrd = ReadShortPair();
        GetDimensionStyle().Dimclre = ReadShortPair();
        GetDimensionStyle().Dimclrt = ReadShortPair();
    }
}
internal class DimensionTextStyle : MLeaderStyleHandler {
    /// <summary>
    /// The buffer is cleared before the base body read so that nothing left over from earlier reads
    /// carries into this one.
    /// </summary>
    public override void ReadBody() {
        ClearBuffer();
        base.ReadBody();
    }
    internal override string ReadText() {
        return ReadString();
    }
    /// <summary>
    /// Seeks to the owner handle before the base tail reads its references.
    /// </summary>
    protected override void ReadTail() {
        SeekToOwnerHandle();
        base.ReadTail();
    }
}
internal sealed class DimensionStyleLoader : DimensionStyleData2 {
    public override void ReadBody() {
        ClearBuffer();
        base.ReadBody();
    }
    internal override string ReadText() {
        return ReadString();
    }
    /// <summary>
    /// After the base tail, three object references are read in a fixed order for the dimension
    /// linetype and the two extension-line linetypes. Each is made relative by
    /// ComputeRelativeHandle and stored as text using the resource format string.
    /// </summary>
    protected override void ReadTail() {
        SeekToOwnerHandle();
        base.ReadTail();
        ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable style = GetDimensionStyle();
        long handle = ComputeRelativeHandle(ReadObjectRef());
        style.DimLtypeHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        style = GetDimensionStyle();
        handle = ComputeRelativeHandle(ReadObjectRef());
        style.DimLtex1Handle = handle.ToString(ResourceStrings2.GetString(-923316904));
        style = GetDimensionStyle();
        handle = ComputeRelativeHandle(ReadObjectRef());
        style.DimLtex2Handle = handle.ToString(ResourceStrings2.GetString(-923316904));
    }
    /// <summary>
    /// Returns 0 without reading anything, so the stream position is left untouched.
    /// </summary>
    protected override short ReadIndexValue() {
        return 0;
    }
    protected override void ReadSegment8() {
        // The text direction bit, the two zero-suppression factors and the two suppression strings
        // are read in stream order.
        ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable style = GetDimensionStyle();
        style.DimTxtDirection = ReadBit();
        GetDimensionStyle().DimAltMzf = ReadDoubleField();
        GetDimensionStyle().DimMzf = ReadDoubleField();
        GetDimensionStyle().DimAltMzs = ReadText();
        GetDimensionStyle().DimMzs = ReadText();
    }
}
internal class DimensionStyleBlock : WipeoutSerializer {
    public override void ReadBody() {
        ClearBuffer();
        base.ReadBody();
    }
    /// <summary>
    /// The base write is wrapped in a fresh buffer that is committed only after the base has
    /// finished.
    /// </summary>
    public override void Process(BitWriter5 writer) {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }
    internal override string ReadText() {
        return ReadString();
    }
    internal override void WriteText(string value) {
        WriteString(value);
    }
    protected override void ReadTail() {
        SeekToOwnerHandle();
        base.ReadTail();
    }
    /// <summary>
    /// The clip-outside flag is taken from the next bit in the stream.
    /// </summary>
    protected override bool ShouldClipOutside() {
        return ReadBit();
    }
    /// <summary>
    /// The handle base is reset before the base writes its fields, so the handles written
    /// afterwards start from a reset reference.
    /// </summary>
    protected override void WriteFields(BitWriter5 writer) {
        ResetHandleBase();
        base.WriteFields(writer);
    }
}
internal class DimensionStyleEntry2 : BooleanFlagRecord {
    /// <summary>
    /// The data list is initialized before the base close, and the context state is synced after
    /// it.
    /// </summary>
    public override void Close() {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }
    /// <summary>
    /// Strings are appended to the value list rather than written straight out.
    /// </summary>
    public override void WriteString(string value) {
        AddStringValue(value);
    }
    /// <summary>
    /// OnUpdate runs before the base initialization.
    /// </summary>
    protected override void OnInitialize() {
        OnUpdate();
        base.OnInitialize();
    }
}
