/// <summary>
/// Rebuilds each image component of a tile from a tree of wavelet subbands and hands callers
/// windows into the result. ComputeTotalSize and ResetCaches record each component's root level and
/// drop cached component buffers. The next PrepareBlock for a component then fills a whole buffer
/// through ReconstructSubtree, which copies code-blocks into leaf subbands and runs
/// InverseTransform on each node it synthesizes. PrepareBlock points the caller's block into that
/// shared buffer, and PrepareZeroedBlock copies the window into the block's own array. The rest of
/// the file holds small standalone types: a layout node, a single-axis scaler, a token, a
/// signed-data reader, an array value node, a response converter and a stack collector.
/// </summary>
internal sealed class WaveletReconstructor : BlockDecoderBase {
    /// <summary>
    /// Set to zero and summed in ComputeTotalSize over the code-blocks of every subband within the
    /// level limit, for all components of the current tile.
    /// </summary>
    private int totalBlockCount;

    private IRangeCalculator rangeCalculator;

    /// <summary>
    /// Data kind of the component being prepared: 3 means int samples and 4 means float samples.
    /// ReconstructSubtree reads it to pick the leaf block type, so PrepareBlock must set it before
    /// any reconstruction.
    /// </summary>
    private int dataKind;

    /// <summary>
    /// One reconstructed buffer per component, built on first use by PrepareBlock and set back to
    /// null by ComputeTotalSize and ResetCaches so the next tile is rebuilt.
    /// </summary>
    private PixelFormatBase[] componentBuffers;

    /// <summary>
    /// Root Level of each component's tree for the current tile; ReconstructSubtree adds it to
    /// TotalLevels - ReducedLevels to decide how deep synthesis goes.
    /// </summary>
    private int[] resolutionLevels;

    /// <summary>
    /// Per-tile arrays of validity flags, one per component. Once a tile's array exists, later
    /// calls for that tile reuse it.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, bool[]> validityCache = new System.Collections.Generic.Dictionary<int, bool[]>();

    public WaveletReconstructor(IRangeCalculator calculator, FormatSet2 formats) : base(calculator, formats) {
        rangeCalculator = calculator;
        int componentCount = ((IIndexed)calculator).GetCount();
        componentBuffers = new PixelFormatBase[componentCount];
        resolutionLevels = new int[componentCount];
    }

    /// <summary>
    /// A leaf is always valid. An inner node is valid only if all four children are valid and both
    /// its horizontal and vertical filters report support; the &amp;&amp; chain stops at the first
    /// failing check.
    /// </summary>
    private bool IsSubtreeValid(BlockInfo block) {
        return !block.HasChildren || IsSubtreeValid(block.GetFirstChild()) && IsSubtreeValid(block.GetSecondChild()) && IsSubtreeValid(block.GetThirdChild()) && IsSubtreeValid(block.GetFourthChild()) && ((RangeInfo)(object)block).HorizontalFilter.IsSupported() && ((RangeInfo)(object)block).VerticalFilter.IsSupported();
    }

    /// <summary>
    /// On the first call for a tile, fills flags for every component at once, walking indices from
    /// last to first. Later calls only index the cached array.
    /// </summary>
    public override bool IsBlockValid(int tileIndex, int component) {
        if (!validityCache.ContainsKey(tileIndex) || validityCache[tileIndex] == null) {
            validityCache[tileIndex] = new bool[GetComponentCount()];
            for (int index = validityCache[tileIndex].Length - 1; index >= 0; index--) {
                validityCache[tileIndex][index] = IsSubtreeValid((BlockInfo)((IIndexedExtended)rangeCalculator).GetValue(tileIndex, index));
            }
        }
        return validityCache[tileIndex][component];
    }

    public override int GetBandCount(int component) {
        return rangeCalculator.GetStart(component);
    }

    public override int GetChildCount(int component) {
        return rangeCalculator.GetEnd(component);
    }

    /// <summary>
    /// Sets dataKind from the component's horizontal filter info, with 3 used when that info is
    /// null. It builds the component buffer if needed and returns a block that shares that buffer's
    /// payload instead of holding a copy.
    /// </summary>
    public override PixelFormatBase PrepareBlock(PixelFormatBase block, int component) {
        int tileIndex = GetCurrentTileIndex();
        if (((IIndexedExtended)rangeCalculator).GetValue(tileIndex, component).GetHorizontalFilterInfo() == null) {
            dataKind = 3;
        } else {
            dataKind = ((IIndexedExtended)rangeCalculator).GetValue(tileIndex, component).GetHorizontalFilterInfo().GetDataType();
        }
        // The buffer is built only once per component until a reset clears it. A kind other than 3
        // or 4 creates no buffer.
        if (componentBuffers[component] == null) {
            int kind = dataKind;
            if (kind != 3) {
                if (kind == 4) {
                    componentBuffers[component] = new FloatBuffer(0, 0, GetTileWidth(tileIndex, component), GetTileHeight(tileIndex, component));
                }
            } else {
                componentBuffers[component] = new IntRaster(0, 0, GetTileWidth(tileIndex, component), GetTileHeight(tileIndex, component));
            }
            ReconstructSubtree(componentBuffers[component], ((IIndexedExtended)rangeCalculator).GetValue(tileIndex, component), component);
        }
        // The caller's block must match the buffer's element type, so a new raster or float buffer
        // is made with the same geometry.
        if (block.Kind() != dataKind) {
            if (dataKind == 3) {
                block = new IntRaster(block.Width, block.Height, block.Stride, block.Dpi);
            } else {
                block = new FloatBuffer(block.Width, block.Height, block.Stride, block.Dpi);
            }
        }
        block.Kind(componentBuffers[component].Payload());
        // Start index of the window: block.Height acts as the row and block.Width as the column.
        // For example, a buffer Stride of 64, Height 8 and Width 16 give 64*8+16 = 528.
        block.Alignment = componentBuffers[component].Stride * block.Height + block.Width;
        // Row step equals the buffer stride, so each window row lands on the next row of the
        // shared buffer.
        block.Offset = componentBuffers[component].Stride;
        block.IsCompressed = false;
        return block;
    }

    /// <summary>
    /// Returns the same window as PrepareBlock but in the block's own contiguous array. The old
    /// payload is reused when it holds at least Stride*Dpi elements; for example, Stride 4 and Dpi
    /// 3 need 12, so a 10-element array is replaced.
    /// </summary>
    public override PixelFormatBase PrepareZeroedBlock(PixelFormatBase block, int component) {
        object data = null;
        int kind = block.Kind();
        switch (kind) {
        case 3:
            int[] intData = (int[])block.Payload();
            if (intData == null || intData.Length < block.Stride * block.Dpi) {
                intData = new int[block.Stride * block.Dpi];
            }
            data = intData;
            break;
        case 4:
            float[] floatData = (float[])block.Payload();
            if (floatData == null || floatData.Length < block.Stride * block.Dpi) {
                floatData = new float[block.Stride * block.Dpi];
            }
            data = floatData;
            break;
        }
        // The target array is taken before this call because PrepareBlock replaces the block's
        // payload with the shared component buffer.
        block = PrepareBlock(block, component);
        object source = block.Payload();
        // Copies Dpi rows of Stride elements from the shared buffer, stepping by Offset, into
        // packed rows of the local array.
        for (int row = 0; row < block.Dpi; row++) {
            System.Array.Copy((System.Array)source, block.Alignment + row * block.Offset, (System.Array)data, row * block.Stride, block.Stride);
        }
        block.Kind(data);
        // After the copy, the data is packed, so the start is 0 and the row step equals the width.
        block.Alignment = 0;
        block.Offset = block.Stride;
        return block;
    }

    /// <summary>
    /// Runs one inverse wavelet step in place over this node's rectangle: first every row with the
    /// horizontal filter, then every column with the vertical filter. An empty rectangle returns at
    /// once.
    /// </summary>
    private void InverseTransform(PixelFormatBase buffer, RangeInfo range, int component) {
        if (range.BlockWidth == 0 || range.BlockHeight == 0) {
            return;
        }
        int index, offset, height;
        object line;
        int width, column, position;
        object data = buffer.Payload();
        int dataType;
        int originX = range.OriginX;
        int originY = range.OriginY;
        width = range.BlockWidth;
        height = range.BlockHeight;
        line = null;
        dataType = range.GetHorizontalFilterInfo().GetDataType();
        switch (dataType) {
        case 3:
            // One scratch line serves both passes, so it is sized to the longer of width and
            // height.
            line = new int[width >= height ? width : height];
            break;
        case 4:
            line = new float[width >= height ? width : height];
            break;
        }
        // buffer.Height and buffer.Width are subtracted as the buffer's own origin, turning the
        // node's origin into an index into the buffer payload.
        offset = (originY - buffer.Height) * buffer.Stride + originX - buffer.Width;
        // Parity decides how a row splits into low and high halves. For width 5, even parity gives
        // 3 low samples at line[0..2] and 2 high at line[3..4]; odd parity gives 2 low and 3 high
        // starting at line[2].
        if (range.ParityX % 2 == 0) {
            index = 0;
            while (index < height) {
                System.Array.Copy((System.Array)data, offset, (System.Array)line, 0, width);
                range.HorizontalFilter.SynthesizeEven(line, 0, (width + 1) / 2, 1, line, (width + 1) / 2, width / 2, 1, data, offset, 1);
                index++;
                offset += buffer.Stride;
            }
        } else {
            index = 0;
            while (index < height) {
                System.Array.Copy((System.Array)data, offset, (System.Array)line, 0, width);
                range.HorizontalFilter.SynthesizeOdd(line, 0, width / 2, 1, line, width / 2, (width + 1) / 2, 1, data, offset, 1);
                index++;
                offset += buffer.Stride;
            }
        }
        // The row loop moved offset down by height rows, so it is recomputed to start the column
        // pass at the node's top-left corner.
        offset = (originY - buffer.Height) * buffer.Stride + originX - buffer.Width;
        dataType = range.GetVerticalFilterInfo().GetDataType();
        switch (dataType) {
        case 3:
            int[] intData = (int[])data;
            int[] intLine = (int[])line;
            // Each column is gathered into the scratch line, walking up from the last row by one
            // stride per step, and then synthesized back into the buffer with a stride step.
            if (range.ParityY % 2 == 0) {
                column = 0;
                while (column < width) {
                    index = height - 1;
                    position = offset + index * buffer.Stride;
                    while (index >= 0) {
                        intLine[index] = intData[position];
                        index--;
                        position -= buffer.Stride;
                    }
                    range.VerticalFilter.SynthesizeEven(line, 0, (height + 1) / 2, 1, line, (height + 1) / 2, height / 2, 1, data, offset, buffer.Stride);
                    column++;
                    offset++;
                }
                return;
            }
            column = 0;
            while (column < width) {
                index = height - 1;
                position = offset + index * buffer.Stride;
                while (index >= 0) {
                    intLine[index] = intData[position];
                    index--;
                    position -= buffer.Stride;
                }
                range.VerticalFilter.SynthesizeOdd(line, 0, height / 2, 1, line, height / 2, (height + 1) / 2, 1, data, offset, buffer.Stride);
                column++;
                offset++;
            }
            return;
        case 4:
            float[] floatData = (float[])data;
            float[] floatLine = (float[])line;
            if (range.ParityY % 2 == 0) {
                column = 0;
                while (column < width) {
                    index = height - 1;
                    position = offset + index * buffer.Stride;
                    while (index >= 0) {
                        floatLine[index] = floatData[position];
                        index--;
                        position -= buffer.Stride;
                    }
                    range.VerticalFilter.SynthesizeEven(line, 0, (height + 1) / 2, 1, line, (height + 1) / 2, height / 2, 1, data, offset, buffer.Stride);
                    column++;
                    offset++;
                }
                return;
            }
            column = 0;
            while (column < width) {
                index = height - 1;
                position = offset + index * buffer.Stride;
                while (index >= 0) {
                    floatLine[index] = floatData[position];
                    index--;
                    position -= buffer.Stride;
                }
                range.VerticalFilter.SynthesizeOdd(line, 0, height / 2, 1, line, height / 2, (height + 1) / 2, 1, data, offset, buffer.Stride);
                column++;
                offset++;
            }
            return;
        }
    }

    /// <summary>
    /// At a leaf, copies each code-block of the subband into the target. At an inner node, the
    /// first child is always rebuilt, while the other three children and the inverse step are done
    /// only within the level limit.
    /// </summary>
    private void ReconstructSubtree(PixelFormatBase target, RangeInfo range, int component) {
        if (!range.HasChildren) {
            if (range.BlockWidth == 0 || range.BlockHeight == 0) {
                return;
            }
            PixelFormatBase block;
            if (dataKind == 3) {
                block = new IntRaster();
            } else {
                block = new FloatBuffer();
            }
            int row, blockY, blockX;
            GridPoint2 grid = range.BlockGrid;
            object targetData = target.Payload();
            for (blockY = 0; blockY < grid.Y; blockY++) {
                for (blockX = 0; blockX < grid.X; blockX++) {
                    // The same block object is passed back in each time, so the calculator may
                    // refill it rather than allocate.
                    block = rangeCalculator.GetEndWithBounds(component, blockY, blockX, range, block);
                    object blockData = block.Payload();
                    for (row = block.Dpi - 1; row >= 0; row--) {
                        // Block rows are written bottom to top at row (block.Height + row) and
                        // column block.Width of the target, Stride elements each.
                        System.Array.Copy((System.Array)blockData, block.Alignment + row * block.Offset, (System.Array)targetData, (block.Height + row) * target.Stride + block.Width, block.Stride);
                    }
                }
            }
            return;
        }
        if (range.HasChildren) {
            ReconstructSubtree(target, (RangeInfo)(object)range.GetFirstChild(), component);
            // For example, with TotalLevels 5, ReducedLevels 2 and a root level of 0, nodes up to
            // level 3 are synthesized. Deeper nodes contribute only their first child.
            if (range.Level <= TotalLevels - ReducedLevels + resolutionLevels[component]) {
                ReconstructSubtree(target, (RangeInfo)(object)range.GetSecondChild(), component);
                ReconstructSubtree(target, (RangeInfo)(object)range.GetThirdChild(), component);
                ReconstructSubtree(target, (RangeInfo)(object)range.GetFourthChild(), component);
                InverseTransform(target, range, component);
            }
        }
    }

    public override int GetBlockType(int component) {
        return StateConstants.StateFinal;
    }

    /// <summary>
    /// Called per tile after the base computation. It refreshes root levels and drops component
    /// buffers so PrepareBlock rebuilds them for the new tile.
    /// </summary>
    public override void ComputeTotalSize(int tileX, int tileY) {
        base.ComputeTotalSize(tileX, tileY);
        RangeInfo subband;
        int level, componentIndex;
        RangeInfo root;
        int bufferIndex, component;
        int componentCount = ((IIndexed)rangeCalculator).GetCount();
        int tileIndex = ((IIndexed)rangeCalculator).GetCurrentIndex();
        for (componentIndex = 0; componentIndex < componentCount; componentIndex++) {
            resolutionLevels[componentIndex] = ((IIndexedExtended)rangeCalculator).GetValue(tileIndex, componentIndex).Level;
        }
        if (componentBuffers != null) {
            for (bufferIndex = componentBuffers.Length - 1; bufferIndex >= 0; bufferIndex--) {
                componentBuffers[bufferIndex] = null;
            }
        }
        totalBlockCount = 0;
        for (component = 0; component < componentCount; component++) {
            root = ((IIndexedExtended)rangeCalculator).GetValue(tileIndex, component);
            // Level 0 counts subband (0,0) only, and each higher level counts subbands 1 to 3,
            // skipping any that are null. A 4 by 2 block grid adds 8.
            for (level = 0; level <= TotalLevels - ReducedLevels + root.Level; level++) {
                if (level == 0) {
                    subband = (RangeInfo)(object)root.GetSubband(0, 0);
                    if (subband != null) {
                        totalBlockCount += subband.BlockGrid.X * subband.BlockGrid.Y;
                    }
                } else {
                    subband = (RangeInfo)(object)root.GetSubband(level, 1);
                    if (subband != null) {
                        totalBlockCount += subband.BlockGrid.X * subband.BlockGrid.Y;
                    }
                    subband = (RangeInfo)(object)root.GetSubband(level, 2);
                    if (subband != null) {
                        totalBlockCount += subband.BlockGrid.X * subband.BlockGrid.Y;
                    }
                    subband = (RangeInfo)(object)root.GetSubband(level, 3);
                    if (subband != null) {
                        totalBlockCount += subband.BlockGrid.X * subband.BlockGrid.Y;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does the same refresh as ComputeTotalSize but leaves totalBlockCount unchanged.
    /// </summary>
    public override void ResetCaches() {
        base.ResetCaches();
        int componentCount = ((IIndexed)rangeCalculator).GetCount();
        int tileIndex = ((IIndexed)rangeCalculator).GetCurrentIndex();
        for (int index = 0; index < componentCount; index++) {
            resolutionLevels[index] = ((IIndexedExtended)rangeCalculator).GetValue(tileIndex, index).Level;
        }
        if (componentBuffers != null) {
            for (int bufferIndex = componentBuffers.Length - 1; bufferIndex >= 0; bufferIndex--) {
                componentBuffers[bufferIndex] = null;
            }
        }
    }
}
/// <summary>
/// A layout node whose codec is BaseCodec and whose two lengths are both twice GetMaxIndex; for
/// example, a max index of 7 gives 14 for each.
/// </summary>
internal class DoubleSizeNode : BlockLayoutInfo {
    private protected DoubleSizeNode(int first, int second, int third, int fourth, int fifth) : base(first, second, third, fourth, fifth) {
    }

    internal override BitRotator CreateCodec() {
        return new BaseCodec(this);
    }

    internal override int GetPrimaryLength() {
        return 2 * GetMaxIndex();
    }

    internal override int GetSecondaryLength() {
        return 2 * GetMaxIndex();
    }
}
internal sealed class Hyperlink3 : BaseFormat {
    public Hyperlink3() {
    }

    public override BlendMode GetKind() {
        return BlendMode.Multiply;
    }

    protected override AdjusterBase CloneEmpty() {
        return new Hyperlink3();
    }

    /// <summary>
    /// Only axis 2 is scaled. For example, value 3 with factor 0.5 gives 1.5 on axis 2, while other
    /// axes return the value unchanged.
    /// </summary>
    protected override double ScaleCoefficient(double value, int axis) {
        if (axis != 2) {
            return value;
        }
        return value * GetFactor();
    }

    public override void ReportInfo(string name, IDocumentContext2 context) {
        AdjusterBase.ReportValue(StringTable2.Lookup(-2076800861), name, GetFactor(), context);
    }
}
internal sealed class Token {
    private readonly TokenKind3 kind;

    private readonly string name;

    internal Token(TokenKind3 kind, string name) {
        this.kind = kind;
        this.name = name;
    }

    internal TokenKind3 GetValue() {
        return kind;
    }

    internal string GetName() {
        return name;
    }
}
/// <summary>
/// Parses a signed structure once in its constructor, keeps the parts it reads and exposes them
/// through getters.
/// </summary>
internal sealed class SignedDataReader {
    private readonly ContentPart content;

    private readonly SignedAttribute signedData;

    private readonly ISignerInfoStore verifier;

    /// <summary>
    /// Both this and the stream constructor load a ContentPart and pass it to the main constructor.
    /// </summary>
    public SignedDataReader(byte[] data) : this(DocumentConversionHelpers.LoadFromBytes(data)) {
    }

    public SignedDataReader(System.IO.Stream stream) : this(DocumentConversionHelpers.LoadFromStream(stream)) {
    }

    /// <summary>
    /// A null part throws before any parsing. The verifier store is built from the signed values,
    /// with a binder over the first element and the octets of Policy.
    /// </summary>
    public SignedDataReader(ContentPart part) {
        content = part ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077970641));
        signedData = SignedAttribute.FromObject((object)part.ToAsn1Object());
        Asn1Collection values = signedData.Values();
        IStreamProvider provider = new EmbeddedData(ByteSource2.Create((object)signedData.Policy().ToAsn1Object()).GetOctets());
        IDocumentPart binder = new CipherSettings.RowLayoutBinder(signedData.First(), provider);
        verifier = CipherSettings.BuildCollection(values, binder);
    }

    public SignedAttribute GetSignedData() {
        return signedData;
    }

    public byte[] GetSignatureBytes() {
        return ByteArrayHelper.Copy(signedData.Metadata().GetOctets());
    }

    public CertificateChain GetContentInfo() {
        return signedData.First();
    }

    public string GetAlgorithmName() {
        return GetContentInfo().GetCertificate().GetSignatureAlgorithm();
    }

    public ISignerInfoStore GetVerifier() {
        return verifier;
    }

    public ContentPart GetSource() {
        return content;
    }

    /// <summary>
    /// Returns null when the signed data has no secondary values instead of building a certificate.
    /// </summary>
    public Context2 GetTimestampCertificate() {
        Asn1Collection values = signedData.SecondaryValues();
        if (values == null) {
            return null;
        }
        return CertificateFactory.FromCollection(values);
    }

    public Context2 GetCounterSignatureCertificate() {
        Asn1Collection values = signedData.Extra();
        if (values == null) {
            return null;
        }
        return CertificateFactory.FromCollection(values);
    }

    public byte[] GetEncodedBytes() {
        return content.GetEncoded();
    }
}
internal sealed class ArrayValueType : IDataNode {
    private readonly IDataNode[] elements;

    private readonly Argument2 elementArgument;

    private ArrayValueType(System.Type type, Argument2 elementArgument, IDataNode[] elements) : base(type) {
        this.elements = elements;
        this.elementArgument = elementArgument;
    }

    /// <summary>
    /// Checks every element against the array's element type before building. The first element
    /// that cannot bind throws CryptoException naming both types.
    /// </summary>
    internal static ArrayValueType CreateArrayType(System.Type arrayType, IDataNode[] elements) {
        System.Type elementType = arrayType.GetElementType();
        Argument2 argument = new Argument2(elementType);
        foreach (IDataNode element in elements) {
            if (!TypeConversionRules.IsBindable(element, argument)) {
                throw new CryptoException(string.Format(StringTable2.Lookup(-2076732891), (object)elementType, (object)element.GetType()));
            }
        }
        return new ArrayValueType(arrayType, argument, elements);
    }

    /// <summary>
    /// Creates a new array on each call, converting each stored element to the element type in
    /// order.
    /// </summary>
    public override object CreateArrayInstance() {
        object array = AccessorRules.CreateArray(elementArgument.GetType(), elements.Length);
        for (int index = 0; index < elements.Length; index++) {
            AccessorRules.SetArrayElement(array, index, elements[index].ConvertTo(elementArgument));
        }
        return array;
    }

    internal override MemberKind GetTag() {
        return MemberKind.Array;
    }
}
internal sealed class ResponseReader {
    public ResponseReader() {
    }

    /// <summary>
    /// Chooses the result by T: the raw response, the body stream as given, the body decoded as a
    /// UTF-8 string, or an object deserialized from that string.
    /// </summary>
    internal static T ReadResponseAs<T>(System.Net.HttpWebResponse response, System.IO.MemoryStream body) where T : class {
        if (typeof(T) == typeof(System.Net.HttpWebResponse)) {
            return (object)response as T;
        }
        if (typeof(T) == typeof(System.IO.Stream)) {
            return (object)body as T;
        }
        // ToArray reads the whole MemoryStream regardless of its position, so the full body is
        // decoded.
        string text = System.Text.Encoding.UTF8.GetString(body.ToArray());
        if (typeof(T) == typeof(string)) {
            return (object)text as T;
        }
        return ObjectDeserializer.DeserializeObjectFromText(text, typeof(T)) as T;
    }
}
/// <summary>
/// Collects items into a Stack-derived collection. Since Stack enumerates last-pushed first, items
/// come back in reverse order of arrival.
/// </summary>
internal sealed class StackAccumulator<TStack, TItem> : CollectorBase<TStack, TItem> where TStack : System.Collections.Generic.Stack<TItem> {
    public StackAccumulator() {
    }

    internal override bool IsCollectionType() {
        return true;
    }

    protected override void ApplyState2(in TItem item, ref CursorState state) {
        ((TStack)state.current.Value).Push(item);
    }

    /// <summary>
    /// A resumable scope, if present, takes over and returns. Otherwise a new collection is
    /// created, and a type without a creator throws through Diagnostics2 first.
    /// </summary>
    protected override void InvokeResolver(ref Reader2 reader, [Argument] ref CursorState state, SerializationContext context) {
        if (state.GetCurrentScope()?.TryResume(ref state) ?? false) {
            return;
        }
        if (state.current.TypeInfo.CreateObject == null) {
            Diagnostics2.ThrowNoParameterlessConstructor(state.current.TypeInfo.Type);
        }
        state.current.Value = state.current.TypeInfo.CreateObject.Invoke();
    }
}
