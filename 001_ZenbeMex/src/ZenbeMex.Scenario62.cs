/// <summary>
/// Rebuilds each component of the current tile from its partition tree. Leaf code blocks are read
/// into one tile-sized buffer, and inverse synthesis then runs in place from the deepest level
/// upward. The result is cached per component and lent to callers as a window into that shared
/// array.
/// </summary>
internal sealed class WaveletLevelSource : LayerSourceBase {
    /// <summary>
    /// Sum of code-block grid cells over every subband up to the requested resolution. It is
    /// recomputed from zero by RecalculateCoefficientCount.
    /// </summary>
    private int codeBlockCount;
    private IMappable source;
    /// <summary>
    /// 3 selects int buffers and 4 selects float buffers. PrepareBuffer sets it before
    /// ReconstructTree reads it, so ReconstructTree must not run before PrepareBuffer has chosen
    /// the kind.
    /// </summary>
    private int dataKind;
    /// <summary>
    /// One reconstructed tile-component per component, built on first request.
    /// RecalculateCoefficientCount and ResetLevelState set every entry back to null so the next
    /// tile is rebuilt.
    /// </summary>
    private SampleFormatDescriptor[] reconstructed;
    /// <summary>
    /// The root tree level per component, refreshed on each reset. It shifts the resolution
    /// threshold used by ReconstructTree and the code-block count.
    /// </summary>
    private int[] decompositionLevels;
    /// <summary>
    /// Per-tile flags keyed by tile index and filled lazily. Nothing in this class removes entries.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, bool[]> reversibility = new System.Collections.Generic.Dictionary<int, bool[]>();
    public WaveletLevelSource(IMappable mappable, ConfigSource config) : base(mappable, config) {
        source = mappable;
        // Both per-component arrays are sized once here, so component indexes passed later must
        // stay below this count.
        int components = ((IMapperSource)mappable).GetComponentCount();
        reconstructed = new SampleFormatDescriptor[components];
        decompositionLevels = new int[components];
    }
    /// <summary>
    /// Returns true for a leaf. An internal node counts only if all four subtrees and both of its
    /// filters are reversible. Because of short-circuiting, the cast to PartitionNode is reached
    /// only for nodes that have children.
    /// </summary>
    private bool IsNodeReversible(LayerNode node) {
        return !node.HasChildren || IsNodeReversible(node.ChildOne()) && IsNodeReversible(node.ChildTwo()) && IsNodeReversible(node.ChildThree()) && IsNodeReversible(node.ChildFour()) && ((PartitionNode)(object)node).startLocator.IsReversible() && ((PartitionNode)(object)node).endLocator.IsReversible();
    }
    public override bool IsCoefficientValid(int tile, int component) {
        bool[] flags;
        // On the first query for a tile, flags for every channel are computed at once, from last
        // to first. Later queries for the same tile only index the stored array.
        if (!reversibility.TryGetValue(tile, out flags) || flags == null) {
            flags = new bool[GetChannelCount()];
            reversibility[tile] = flags;
            for (int index = flags.Length - 1; index >= 0; index--) {
                flags[index] = IsNodeReversible((LayerNode)((IIndexable)source).GetTree(tile, index));
            }
        }
        return flags[component];
    }
    public override int GetLevelWidth(int component) {
        return source.GetLevelWidth(component);
    }
    public override int GetLevelHeight(int component) {
        return source.GetLevelHeight(component);
    }
    public override SampleFormatDescriptor PrepareBuffer(SampleFormatDescriptor block, int component) {
        int tile = GetCurrentTileIndex();
        // A tree whose root has no start filter is treated as integer data, kind 3.
        if (((IIndexable)source).GetTree(tile, component).StartLocator() == null) {
            dataKind = 3;
        } else {
            dataKind = ((IIndexable)source).GetTree(tile, component).StartLocator().GetDataType();
        }
        // The whole inverse transform runs only on the first request for a component after a
        // reset. Later requests just re-window the cached buffer.
        if (reconstructed[component] == null) {
            int kind = dataKind;
            if (kind == 3) {
                // The buffer covers the full tile-component with origin 0,0, so tree node
                // coordinates index it directly.
                reconstructed[component] = new IntRasterBuffer(0, 0, GetTileComponentWidth(tile, component), GetTileComponentHeight(tile, component));
            } else if (kind == 4) {
                reconstructed[component] = new FloatRasterBuffer(0, 0, GetTileComponentWidth(tile, component), GetTileComponentHeight(tile, component));
            }
            ReconstructTree(reconstructed[component], ((IIndexable)source).GetTree(tile, component), component);
        }
        // Judging by the offset arithmetic elsewhere, Channels and Precision act as the block's x
        // and y origin, Rank as its width or stride, and Scale as its row count. A block of the
        // wrong kind is replaced by one of the right kind with the same geometry.
        if (block.GetKind() != dataKind) {
            if (dataKind == 3) {
                block = new IntRasterBuffer(block.Channels, block.Precision, block.Rank, block.Scale);
            } else {
                block = new FloatRasterBuffer(block.Channels, block.Precision, block.Rank, block.Scale);
            }
        }
        // The block borrows the cached array instead of copying it. LowerBound becomes the offset
        // of the block's first sample and UpperBound the row stride. Example: a cached width of 64
        // and a block at x=8, y=4 give LowerBound 64*4+8 = 264 and stride 64.
        block.SetValue(reconstructed[component].GetValue());
        block.LowerBound = reconstructed[component].Rank * block.Precision + block.Channels;
        block.UpperBound = reconstructed[component].Rank;
        block.IsSigned = false;
        return block;
    }
    /// <summary>
    /// Returns the same samples as PrepareBuffer, but packed into an array that belongs to the
    /// block rather than the shared cache. Writing into the result therefore cannot alter the
    /// cached reconstruction.
    /// </summary>
    public override SampleFormatDescriptor PrepareOutputBuffer(SampleFormatDescriptor block, int component) {
        object buffer = null;
        switch (block.GetKind()) {
        case 3:
            int[] intBuffer = (int[])block.GetValue();
            // The caller's existing array is reused only if it holds at least Rank*Scale elements.
            // Example: a 16x8 block carrying a 100-element array gets a fresh array of 128.
            if (intBuffer == null || intBuffer.Length < block.Rank * block.Scale) {
                intBuffer = new int[block.Rank * block.Scale];
            }
            buffer = intBuffer;
            break;
        case 4:
            float[] floatBuffer = (float[])block.GetValue();
            if (floatBuffer == null || floatBuffer.Length < block.Rank * block.Scale) {
                floatBuffer = new float[block.Rank * block.Scale];
            }
            buffer = floatBuffer;
            break;
        }
        block = PrepareBuffer(block, component);
        object data = block.GetValue();
        for (int row = 0; row < block.Scale; row++) {
            // Each row is copied from its stride-addressed position in the shared array to a
            // packed position at row*Rank, copying Rank elements.
            System.Array.Copy((System.Array)data, block.LowerBound + row * block.UpperBound, (System.Array)buffer, row * block.Rank, block.Rank);
        }
        // PrepareBuffer may return a different block, so the private array is filled and attached afterwards.
        // It is addressed from index 0, with the block's own width as stride.
        block.SetValue(buffer);
        block.LowerBound = 0;
        block.UpperBound = block.Rank;
        return block;
    }
    /// <summary>
    /// Performs one level of inverse 2D synthesis in place over the node's rectangle. A horizontal
    /// pass with the start filter over each row is followed by a vertical pass with the end filter
    /// over each column. An empty rectangle returns before any work is done.
    /// </summary>
    private void Reconstruct2D(SampleFormatDescriptor block, PartitionNode node, int component) {
        if (node.Width == 0 || node.Height == 0) {
            return;
        }
        object data = block.GetValue();
        int left = node.X;
        int top = node.Y;
        int width = node.Width;
        int height = node.Height;
        // A single scratch line, sized to the larger of width and height, serves both passes.
        object line = null;
        switch (node.StartLocator().GetDataType()) {
        case 3:
            line = new int[width >= height ? width : height];
            break;
        case 4:
            line = new float[width >= height ? width : height];
            break;
        }
        // Converts the node's top-left corner into an index in the block's array by subtracting
        // the block origin before applying the stride.
        int offset = (top - block.Precision) * block.Rank + left - block.Channels;
        // Origin parity decides how the row splits into two segments. For an even origin and width
        // 7, the first segment has (7+1)/2 = 4 samples and the second has 3. For an odd origin,
        // the first has 7/2 = 3 and the second has 4.
        if (node.OriginX % 2 == 0) {
            for (int row = 0; row < height; row++, offset += block.Rank) {
                // The row is copied into the line first because synthesis writes its output back
                // into data at the same offset. Without the copy, input samples would be
                // overwritten before they were read.
                System.Array.Copy((System.Array)data, offset, (System.Array)line, 0, width);
                node.startLocator.SynthesizeLowFirst(line, 0, (width + 1) / 2, 1, line, (width + 1) / 2, width / 2, 1, data, offset, 1);
            }
        } else {
            for (int row = 0; row < height; row++, offset += block.Rank) {
                System.Array.Copy((System.Array)data, offset, (System.Array)line, 0, width);
                node.startLocator.SynthesizeHighFirst(line, 0, width / 2, 1, line, width / 2, (width + 1) / 2, 1, data, offset, 1);
            }
        }
        // The row loop advanced offset, so it is reset to the rectangle's corner before the column
        // pass.
        offset = (top - block.Precision) * block.Rank + left - block.Channels;
        switch (node.EndLocator().GetDataType()) {
        case 3:
            int[] intData = (int[])data;
            int[] intLine = (int[])line;
            if (node.OriginY % 2 == 0) {
                for (int column = 0; column < width; column++, offset++) {
                    // Each column is gathered bottom-up by stepping back one stride per row.
                    // Synthesis then writes the column back using block.Rank as its output step.
                    int index = offset + (height - 1) * block.Rank;
                    for (int row = height - 1; row >= 0; row--, index -= block.Rank) {
                        intLine[row] = intData[index];
                    }
                    node.endLocator.SynthesizeLowFirst(line, 0, (height + 1) / 2, 1, line, (height + 1) / 2, height / 2, 1, data, offset, block.Rank);
                }
                // Returning here keeps the odd-origin loop below from also running on the same
                // columns.
                return;
            }
            for (int column = 0; column < width; column++, offset++) {
                int index = offset + (height - 1) * block.Rank;
                for (int row = height - 1; row >= 0; row--, index -= block.Rank) {
                    intLine[row] = intData[index];
                }
                node.endLocator.SynthesizeHighFirst(line, 0, height / 2, 1, line, height / 2, (height + 1) / 2, 1, data, offset, block.Rank);
            }
            return;
        case 4:
            float[] floatData = (float[])data;
            float[] floatLine = (float[])line;
            if (node.OriginY % 2 == 0) {
                for (int column = 0; column < width; column++, offset++) {
                    int index = offset + (height - 1) * block.Rank;
                    for (int row = height - 1; row >= 0; row--, index -= block.Rank) {
                        floatLine[row] = floatData[index];
                    }
                    node.endLocator.SynthesizeLowFirst(line, 0, (height + 1) / 2, 1, line, (height + 1) / 2, height / 2, 1, data, offset, block.Rank);
                }
                return;
            }
            for (int column = 0; column < width; column++, offset++) {
                int index = offset + (height - 1) * block.Rank;
                for (int row = height - 1; row >= 0; row--, index -= block.Rank) {
                    floatLine[row] = floatData[index];
                }
                node.endLocator.SynthesizeHighFirst(line, 0, height / 2, 1, line, height / 2, (height + 1) / 2, 1, data, offset, block.Rank);
            }
            return;
        }
    }
    /// <summary>
    /// Leaves copy their code blocks into the buffer. Internal nodes recurse first and then
    /// synthesize. All four children must be in place before Reconstruct2D combines them, which is
    /// why the synthesis call comes last.
    /// </summary>
    private void ReconstructTree(SampleFormatDescriptor block, PartitionNode node, int component) {
        if (!node.HasChildren) {
            if (node.Width == 0 || node.Height == 0) {
                return;
            }
            SampleFormatDescriptor codeBlock;
            // The code-block buffer matches dataKind and is passed back into every ReadCodeBlock
            // call, so the reader can reuse it across the grid.
            if (dataKind == 3) {
                codeBlock = new IntRasterBuffer();
            } else {
                codeBlock = new FloatRasterBuffer();
            }
            CellGrid grid = node.Grid;
            object target = block.GetValue();
            for (int row = 0; row < grid.Rows; row++) {
                for (int column = 0; column < grid.Columns; column++) {
                    codeBlock = source.ReadCodeBlock(component, row, column, node, codeBlock);
                    object values = codeBlock.GetValue();
                    for (int line = codeBlock.Scale - 1; line >= 0; line--) {
                        // Each code-block row is placed at (y + line) * stride + x in the target.
                        // Here Precision and Channels of the code block serve as its position
                        // within the tile-component.
                        System.Array.Copy((System.Array)values, codeBlock.LowerBound + line * codeBlock.UpperBound, (System.Array)target, (codeBlock.Precision + line) * block.Rank + codeBlock.Channels, codeBlock.Rank);
                    }
                }
            }
            return;
        }
        if (node.HasChildren) {
            ReconstructTree(block, (PartitionNode)(object)node.ChildOne(), component);
            // The threshold is resolutionLevel - maxResolutionLevel plus the root level. Example:
            // root level 5, maxResolutionLevel 5 and resolutionLevel 3 give 3. Nodes above level 3
            // then contribute only their first child, so the result stays at the reduced size.
            if (node.Level <= resolutionLevel - maxResolutionLevel + decompositionLevels[component]) {
                ReconstructTree(block, (PartitionNode)(object)node.ChildTwo(), component);
                ReconstructTree(block, (PartitionNode)(object)node.ChildThree(), component);
                ReconstructTree(block, (PartitionNode)(object)node.ChildFour(), component);
                Reconstruct2D(block, node, component);
            }
        }
    }
    public override int GetElementKind(int component) {
        return NodeKinds.Marker;
    }
    /// <summary>
    /// Refreshes the root levels and drops the cached reconstructions for the new tile. It then
    /// counts code blocks with the same threshold that ReconstructTree uses.
    /// </summary>
    public override void RecalculateCoefficientCount(int tileX, int tileY) {
        base.RecalculateCoefficientCount(tileX, tileY);
        int components = ((IMapperSource)source).GetComponentCount();
        int tile = ((IMapperSource)source).GetTileIndex();
        for (int component = 0; component < components; component++) {
            decompositionLevels[component] = ((IIndexable)source).GetTree(tile, component).Level;
        }
        if (reconstructed != null) {
            for (int index = reconstructed.Length - 1; index >= 0; index--) {
                reconstructed[index] = null;
            }
        }
        codeBlockCount = 0;
        for (int component = 0; component < components; component++) {
            PartitionNode root = ((IIndexable)source).GetTree(tile, component);
            PartitionNode node;
            // Level 0 contributes the one subband from CreateChildren(0, 0), and each higher level
            // contributes subbands 1 to 3. Example: a threshold of 2 sums 1 + 3 + 3 = 7 grids. A
            // null subband adds nothing.
            for (int level = 0; level <= resolutionLevel - maxResolutionLevel + root.Level; level++) {
                if (level == 0) {
                    node = (PartitionNode)(object)root.CreateChildren(0, 0);
                    if (node != null) {
                        codeBlockCount += node.Grid.Columns * node.Grid.Rows;
                    }
                } else {
                    node = (PartitionNode)(object)root.CreateChildren(level, 1);
                    if (node != null) {
                        codeBlockCount += node.Grid.Columns * node.Grid.Rows;
                    }
                    node = (PartitionNode)(object)root.CreateChildren(level, 2);
                    if (node != null) {
                        codeBlockCount += node.Grid.Columns * node.Grid.Rows;
                    }
                    node = (PartitionNode)(object)root.CreateChildren(level, 3);
                    if (node != null) {
                        codeBlockCount += node.Grid.Columns * node.Grid.Rows;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Does the same level refresh and cache clearing as RecalculateCoefficientCount, without
    /// recounting code blocks.
    /// </summary>
    public override void ResetLevelState() {
        base.ResetLevelState();
        int components = ((IMapperSource)source).GetComponentCount();
        int tile = ((IMapperSource)source).GetTileIndex();
        for (int component = 0; component < components; component++) {
            decompositionLevels[component] = ((IIndexable)source).GetTree(tile, component).Level;
        }
        if (reconstructed != null) {
            for (int index = reconstructed.Length - 1; index >= 0; index--) {
                reconstructed[index] = null;
            }
        }
    }
}
/// <summary>
/// Computes an affine map: weights times the reshaped input, plus bias. Both matrices are required
/// at construction.
/// </summary>
internal sealed class TensorTransform : TransformBase3<float>, IOperation<float>, IFilter2<float> {
    private readonly Matrix2<float> weights;
    private readonly Matrix2<float> bias;
    internal TensorTransform(Matrix2<float> weights, Matrix2<float> bias) {
        this.weights = weights ?? throw new System.ArgumentNullException(StringTable.Get(1247124366));
        this.bias = bias ?? throw new System.ArgumentNullException(StringTable.Get(1247124347));
    }
    internal override Matrix2<float> ApplyTransform(IIntRange input) {
        // Only Matrix2<float> inputs are accepted; anything else throws ArgumentException.
        if (!((object)input is Matrix2<float>)) {
            throw new System.ArgumentException(StringTable.Get(1247129543));
        }
        Matrix2<float> matrix = (Matrix2<float>)(object)input;
        // The data is viewed with dimensions GetStep() and GetMin()/GetStep() using integer
        // division. Example: 4 and 12 give a 4 by 3 shape.
        Matrix2<float> reshaped = new Matrix2<float>(matrix.GetData(true), new int[]{matrix.GetStep(), matrix.GetMin() / matrix.GetStep(), 1, 1});
        return MatrixOps.Add(MatrixOps.Multiply(weights, reshaped), bias);
    }
}
/// <summary>
/// The minimum and maximum stride are both twice the sample width, which makes the stride fixed.
/// </summary>
internal class DoubleWidthRasterBase : RasterCodecBase {
    private protected DoubleWidthRasterBase(int first, int second, int third, int fourth, int fifth) : base(first, second, third, fourth, fifth) {
    }
    internal override Codec CreateCodec() {
        return new RasterCodec(this);
    }
    internal override int GetMinimumStride() {
        return 2 * GetSampleWidth();
    }
    internal override int GetMaximumStride() {
        return 2 * GetSampleWidth();
    }
}
/// <summary>
/// Rounds red, green and blue on a 0-to-1 scale and passes alpha through unchanged.
/// </summary>
internal sealed class ColorRoundingConverter : ColorConverterBase {
    public ColorRoundingConverter() {
    }
    public override ColorConverter CloneConverter() {
        return new ColorRoundingConverter();
    }
    public override ColorValue ConvertColor(ColorValue color) {
        int red = RoundComponent(color.GetRed());
        int green = RoundComponent(color.GetGreen());
        int blue = RoundComponent(color.GetBlue());
        return new ColorValue(color.GetAlpha(), red, green, blue);
    }
    private static int RoundComponent(int value) {
        // The channel is divided by 255d, passed through RoundingUtil.Adjust, scaled back by 255
        // and converted to int with MathUtil.ToInt.
        return MathUtil.ToInt(RoundingUtil.Adjust(value / 255d) * 255d);
    }
    public override void WriteLabel(string label, ElementVisitor visitor) {
        // The label is inserted into a format string taken from the string table.
        visitor.GetWriter().Write(string.Format(StringTable.Get(1247260213), (object)label));
    }
    public override ColorKind GetKind() {
        return ColorKind.Rounding;
    }
}
/// <summary>
/// An immutable pairing of a handle with a name; both are stored exactly as given.
/// </summary>
internal sealed class NamedHandle {
    private readonly ObjectHandle handle;
    private readonly string name;
    internal NamedHandle(ObjectHandle handle, string name) {
        this.handle = handle;
        this.name = name;
    }
    internal ObjectHandle GetHandle() {
        return handle;
    }
    internal string GetName() {
        return name;
    }
}
/// <summary>
/// All parsing happens in the constructor, so a malformed certificate fails at construction. The
/// accessors afterwards only return the parsed parts.
/// </summary>
internal sealed class CertificateReader {
    private readonly EncodedSource source;
    private readonly CertificateData certificate;
    private readonly KeyReader2 keyReader;
    public CertificateReader(byte[] data) : this(StreamUtil.ToEncodedSource(data)) {
    }
    public CertificateReader(System.IO.Stream stream) : this(StreamUtil.ToEncodedSource(stream)) {
    }
    public CertificateReader(EncodedSource source) {
        this.source = source ?? throw new System.ArgumentNullException(StringTable.Get(1246070116));
        certificate = CertificateData.Parse((object)source.GetContent());
        CertificateName algorithm = certificate.GetKeyAlgorithm();
        // The key parameters are converted through Asn1Converter to bytes and then wrapped,
        // together with the subject, into the spec used to pick a key reader for the algorithm.
        IStreamSource keyData = new BinaryContent(Asn1Converter.Convert((object)certificate.GetKeyParameters().GetContent()).GetBytes());
        KeyDescriptor descriptor = new KeyFactory.KeySpec(certificate.GetSubject(), keyData);
        keyReader = KeyFactory.CreateReader(algorithm, descriptor);
    }
    public CertificateData GetCertificateData() {
        return certificate;
    }
    public byte[] GetPublicKeyBytes() {
        return ArrayComparer.Copy(certificate.GetPublicKeyData().GetBytes());
    }
    public PairedWrapper GetSubjectInfo() {
        return certificate.GetSubject();
    }
    public string GetSubjectName() {
        return GetSubjectInfo().GetPrimary().GetText();
    }
    public KeyReader2 GetKeyReader() {
        return keyReader;
    }
    public EncodedSource GetSourceStream() {
        return source;
    }
    /// <summary>
    /// Returns null when the certificate has no issuer name.
    /// </summary>
    public CertificateEntry2 GetIssuerInfo() {
        CertificateName name = certificate.GetIssuer();
        if (name == null) {
            return null;
        }
        return CertificateConverter.ToEntry(name);
    }
    /// <summary>
    /// Returns null when the certificate has no validity name.
    /// </summary>
    public CertificateEntry2 GetValidityInfo() {
        CertificateName name = certificate.GetValidity();
        if (name == null) {
            return null;
        }
        return CertificateConverter.ToEntry(name);
    }
    public byte[] GetRawBytes() {
        return source.GetBytes();
    }
}
/// <summary>
/// By default a type is neither serializable nor a primitive wrapper. Subclasses must override
/// GetElementType and GetDefaultValue, because the base versions throw NotSupportedException.
/// </summary>
internal class SerializedTypeBase : TypeDescriptor {
    internal SerializedTypeBase(System.Type type) : base(type) {
    }
    /// <summary>
    /// A shared zero-length array for callers that need an empty result.
    /// </summary>
    internal static readonly SerializedTypeBase[] Empty = new SerializedTypeBase[0];
    internal virtual bool IsSerializable() {
        return false;
    }
    internal virtual TypeDescriptor GetElementType() {
        throw new System.NotSupportedException();
    }
    internal virtual bool IsPrimitiveWrapper() {
        return false;
    }
    internal virtual object GetDefaultValue() {
        throw new System.NotSupportedException();
    }
}
/// <summary>
/// Builds a Stack either through a state handler or through a parameterless factory. Items are
/// pushed in arrival order, so the last item read ends up on top.
/// </summary>
internal sealed class StackFactory<TCollection, TElement> : StackBase<TCollection, TElement> where TCollection : System.Collections.Generic.Stack<TElement> {
    public StackFactory() {
    }
    internal override bool IsStackKind() {
        return true;
    }
    protected override void PushItem(in TElement item, ref ConvertState state) {
        ((TCollection)state.Current.ReturnValue).Push(item);
    }
    protected override void CreateStack(ref ConvertHint hint, [ParameterTag] ref ConvertState state, ConvertContext context) {
        // An available handler gets the first chance, and a true result from it ends creation
        // here. A missing handler or a false result falls through to the factory.
        if (state.GetHandler()?.TryCreate(ref state) ?? false) {
            return;
        }
        // When no factory delegate exists, ThrowMissingConstructor is called before any attempt to
        // invoke it.
        if (state.Current.TypeInfo.CreateObject == null) {
            StackChecker.ThrowMissingConstructor(state.Current.TypeInfo.Type);
        }
        state.Current.ReturnValue = state.Current.TypeInfo.CreateObject.Invoke();
    }
}
/// <summary>
/// A record holding a single byte value, followed by padding that is skipped on both read and
/// write.
/// </summary>
internal sealed class ByteTagRecord : RecordBase2 {
    internal int Value;
    internal ByteTagRecord(System.IO.BinaryReader reader, StreamHeader header) {
        // The padding skipped on read is 6 bytes in the short format and 12 otherwise. Writing
        // always seeks 12.
        int skip = DocumentContext7.IsShortFormat(header) ? 6 : 12;
        Value = reader.ReadByte();
        reader.BaseStream.Seek((long)skip, System.IO.SeekOrigin.Current);
    }
    internal ByteTagRecord(int value) {
        Value = value;
    }
    void RecordBase2.Write(System.IO.BinaryWriter writer) {
        // The cast keeps only the low 8 bits. Example: 300 is written as 44.
        writer.Write((byte)Value);
        writer.BaseStream.Seek(12L, System.IO.SeekOrigin.Current);
    }
}
/// <summary>
/// Maps a character-set number and a code to a char. Any unknown set or out-of-range code yields
/// the replacement character.
/// </summary>
internal static class CharacterEncodingTable {
    private static readonly char[] LatinCharacters = new char[]{'å', 'Å', 'æ', 'Æ', 'ä', 'Ä', 'á', 'à', 'â', 'ã', 'Ã', 'ç', 'Ç', 'ë', 'é', 'É', 'è', 'ê', 'í', 'ñ', 'Ñ', 'ø', 'Ø', 'õ', 'Õ', 'ö', 'Ö', 'ü', 'Ü', 'ú', 'ù', 'ß'};
    private static readonly char[] ExtendedCharacters = new char[]{'�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', '�', 'ß', 'ĸ', '�', 'Á', 'á', 'Â', 'â', 'Ä', 'ä', 'À', 'à', 'Å', 'å', 'Æ', 'æ', 'Ç', 'ç', 'É', 'é', 'Ê', 'ê', 'Ë', 'ë', 'È', 'è', 'Í', 'í', 'Î', 'î', 'Ï', 'ï', 'Ì', 'ì', 'Ñ', 'ñ', 'Ó', 'ó', 'Ô', 'ô', 'Ö', 'ö', 'Ò', 'ò', 'Ú', 'ú', 'Û', 'û', 'Ü', 'ü', 'Ù', 'ù', 'Ÿ', 'ÿ', 'Ã', 'ã', 'Đ', 'đ', 'Ø', 'ø', 'Õ', 'õ', 'Ý', 'ý', 'Ð', 'ð', 'Þ', 'þ'};
    private static readonly char[] SymbolCharacters = new char[]{'●', '○', '■', '•', '*', '¶', '§', '¡', '¿', '«', '»', '£', '¥', '₧', 'ƒ', 'ª', 'º', '½', '¼', '¢', '²', 'ⁿ', '®', '©', '¤', '¾', '³', '‛', '’', '‘', '‟', '”', '“', '–', '—', '‹', '›', '○', '□', '†', '‡', '™', '℠', '℞', '●', '◦', '■', '▪', '□', '▫', '‒', 'ﬀ', 'ﬃ', 'ﬄ', 'ﬁ', 'ﬂ', '…', '$', '₣', '₢', '₠', '₤', '‚', '„'};
    private static readonly char[] SpecialCharacters = new char[]{'�', '♦'};
    internal static char MapCharacter(int characterSet, int code) {
        switch (characterSet) {
        case 0:
            // Set 0 passes printable ASCII, codes 32 to 126, through unchanged.
            if (code < 32 || code >= 127) {
                return '�';
            }
            return (char)code;
        case 1:
            if (code >= ExtendedCharacters.Length) {
                return '�';
            }
            return ExtendedCharacters[code];
        case 4:
            if (code >= SymbolCharacters.Length) {
                return '�';
            }
            return SymbolCharacters[code];
        case 5:
            if (code >= SpecialCharacters.Length) {
                return '�';
            }
            return SpecialCharacters[code];
        default:
            return '�';
        }
    }
    /// <summary>
    /// Codes are one-based: code 1 returns the first entry. Code 0 and codes beyond the table
    /// length yield the replacement character.
    /// </summary>
    internal static char MapLatinCharacter(int code) {
        if (code < 1 || code > LatinCharacters.Length) {
            return '�';
        }
        return LatinCharacters[code - 1];
    }
    /// <summary>
    /// Only set 5 with code 1 and set 4 with code 38 are recognized. Both return table text
    /// together with the private-use symbol U+F0A8; every other pair returns false with null text
    /// and a zero symbol.
    /// </summary>
    internal static bool TryMapSpecial(int characterSet, int code, out string text, out char symbol) {
        text = null;
        symbol = '\0';
        if (characterSet == 5 && code == 1) {
            text = StringTable.Get(1247146819);
        } else if (characterSet == 4 && code == 38) {
            text = StringTable.Get(1247146768);
        } else {
            return false;
        }
        symbol = '\uF0A8';
        return true;
    }
}
