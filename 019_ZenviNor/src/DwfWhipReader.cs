/// <summary>
/// Reads a stream of one-byte opcodes, looks each one up in a table of codec factories, and has a
/// fresh codec read an entity and then process it against this object, which acts as the shared
/// render state. The constructor fills the factory table, rewinds the stream and wraps it in one
/// buffered reader that is used both as header and as body. Codecs reach the parsing state through
/// the public getters and setters: a node list, a name lookup, a stack of open nodes, a bucket
/// table, and pending parent ids used by Validate. After the opcode loop stops, GetDrawables
/// gathers drawables from every node, passing in an id collector built from the visitors if any
/// were set.
/// </summary>
internal sealed class DwfWhipReader : IRenderState2 {
    /// <summary>
    /// Number of leading entries in pendingParents that Validate uses; zero makes Validate insert a
    /// single id with parent -1 instead.
    /// </summary>
    private int pendingCount;
    /// <summary>
    /// Parent ids that Validate reads in order for its first pendingCount entries; Reset overwrites
    /// slot 0 with -1 but never changes the list's length.
    /// </summary>
    private System.Collections.Generic.List<int> pendingParents;
    /// <summary>
    /// Source of new ids from NextId; it starts at 0 and Reset does not rewind it, so ids keep
    /// growing for the reader's lifetime.
    /// </summary>
    private int nextId;
    private int index;
    /// <summary>
    /// Bucket table behind TryGetValue, Contains and TryInsert.
    /// </summary>
    private BucketTable style;
    private int offset;
    private float[] weights;
    /// <summary>
    /// Opcode source for GetDrawables, read one byte at a time.
    /// </summary>
    private IStreamReader2 header;
    private DecompressionOwner body;
    private int width;
    private PlaneRectangle mode;
    private int scale;
    private System.Collections.Generic.List<int> indices;
    /// <summary>
    /// Offset added to every key in TryGetValue before the bucket lookup.
    /// </summary>
    private int priority;
    /// <summary>
    /// Validate stamps each newly issued id onto the node at the top via SetDepth.
    /// </summary>
    private System.Collections.Generic.Stack<WhipNode> stack;
    /// <summary>
    /// CollectDrawables walks this list in order, so the output follows node order.
    /// </summary>
    private System.Collections.Generic.List<WhipNode> nodes;
    private System.Collections.Generic.Dictionary<string, WhipNode> namedItems;
    /// <summary>
    /// Gate for NullMarkerSource entities in GetDrawables; it starts false.
    /// </summary>
    private bool enabled;
    private int level;
    /// <summary>
    /// When non-null, each visitor feeds an ObjectIdCollector that is then handed to every node
    /// during collection.
    /// </summary>
    private System.Collections.Generic.IEnumerable<XmlElementNode> visitors;
    /// <summary>
    /// Keyed by the code each codec reports; it is filled in the constructor before any other
    /// setup.
    /// </summary>
    private System.Collections.Generic.Dictionary<byte, ItemFactory3> factories = new System.Collections.Generic.Dictionary<byte, ItemFactory3>();

    /// <summary>
    /// RegisterFactories runs first, so a duplicate codec code throws before the stream is touched.
    /// Seeking to offset 0 needs a seekable stream. The same reader object is given as header and
    /// body, so both read positions move together.
    /// </summary>
    internal DwfWhipReader(System.IO.Stream stream) {
        RegisterFactories();
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        BufferedStreamReader reader = new BufferedStreamReader(stream);
        SetHeader(reader);
        SetBody(reader);
        SetIndex(-1);
        pendingCount = 0;
        pendingParents = new System.Collections.Generic.List<int>();
        nextId = 0;
        SetNodes(new System.Collections.Generic.List<WhipNode>());
        SetNamedItems(new System.Collections.Generic.Dictionary<string, WhipNode>());
        SetStack(new System.Collections.Generic.Stack<WhipNode>());
        SetStyle(new BucketTable());
        SetIndices(new System.Collections.Generic.List<int>());
    }

    public int GetIndex() {
        return index;
    }

    public void SetIndex(int value) {
        index = value;
    }

    public BucketTable GetStyle() {
        return style;
    }

    private void SetStyle(BucketTable value) {
        style = value;
    }

    public int GetOffset() {
        return offset;
    }

    public void SetOffset(int value) {
        offset = value;
    }

    public float[] GetWeights() {
        return weights;
    }

    public void SetWeights(float[] value) {
        weights = value;
    }

    public IStreamReader2 GetHeader() {
        return header;
    }

    private void SetHeader(IStreamReader2 value) {
        header = value;
    }

    public DecompressionOwner GetBody() {
        return body;
    }

    private void SetBody(DecompressionOwner value) {
        body = value;
    }

    public int GetWidth() {
        return width;
    }

    public void SetWidth(int value) {
        width = value;
    }

    /// <summary>
    /// Returns a fixed value no matter what stream was read.
    /// </summary>
    public int GetLength() {
        return 1555;
    }

    public PlaneRectangle GetMode() {
        return mode;
    }

    public void SetMode(PlaneRectangle value) {
        mode = value;
    }

    public int GetScale() {
        return scale;
    }

    public void SetScale(int value) {
        scale = value;
    }

    public System.Collections.Generic.List<int> GetIndices() {
        return indices;
    }

    private void SetIndices(System.Collections.Generic.List<int> value) {
        indices = value;
    }

    public int GetPriority() {
        return priority;
    }

    public void SetPriority(int value) {
        priority = value;
    }

    public System.Collections.Generic.Stack<WhipNode> GetStack() {
        return stack;
    }

    private void SetStack(System.Collections.Generic.Stack<WhipNode> value) {
        stack = value;
    }

    public System.Collections.Generic.List<WhipNode> GetNodes() {
        return nodes;
    }

    private void SetNodes(System.Collections.Generic.List<WhipNode> value) {
        nodes = value;
    }

    public System.Collections.Generic.Dictionary<string, WhipNode> GetNamedItems() {
        return namedItems;
    }

    private void SetNamedItems(System.Collections.Generic.Dictionary<string, WhipNode> value) {
        namedItems = value;
    }

    public bool GetEnabled() {
        return enabled;
    }

    public void SetEnabled(bool value) {
        enabled = value;
    }

    public int GetLevel() {
        return level;
    }

    public void SetLevel(int value) {
        level = value;
    }

    public System.Collections.Generic.Dictionary<byte, ItemFactory3> GetFactories() {
        return factories;
    }

    internal System.Collections.Generic.IEnumerable<XmlElementNode> GetVisitors() {
        return visitors;
    }

    internal void SetVisitors(System.Collections.Generic.IEnumerable<XmlElementNode> value) {
        visitors = value;
    }

    /// <summary>
    /// The loop ends when ReadByteArray returns null or fewer bytes than asked for, which is
    /// treated as end of input. For each opcode, the codec creates the entity, reads it, and then
    /// processes it. A failure at any step throws and ends the read.
    /// </summary>
    public System.Collections.Generic.IEnumerable<ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable> GetDrawables() {
        int opcodeLength = 1;
        for (byte[] opcode = GetHeader().ReadByteArray(opcodeLength); opcode != null && opcode.Length == opcodeLength; opcode = GetHeader().ReadByteArray(opcodeLength)) {
            // An opcode byte with no registered factory stops parsing with an exception.
            if (!factories.ContainsKey(opcode[0])) {
                throw new System.Exception(ResourceStrings2.GetString(-923393710));
            }
            // The factory is invoked per opcode, so each entity gets its own codec instance.
            CodecBase4 codec = factories[opcode[0]].Invoke();
            StyledElement entity = codec.CreateEntity();
            if (entity == null) {
                throw new System.Exception(ResourceStrings2.GetString(-923393710));
            }
            if (!codec.ReadEntity(this, entity)) {
                throw new System.Exception(ResourceStrings2.GetString(-923393729));
            }
            // Because enabled starts false, the first NullMarkerSource ends the loop unprocessed
            // unless a codec has set enabled to true. In that case the marker is processed and the
            // flag drops back to false, so the next marker ends the loop.
            if (entity is NullMarkerSource) {
                if (!GetEnabled()) {
                    break;
                }
                SetEnabled(false);
            }
            if (!codec.ProcessEntity(this, entity)) {
                throw new System.Exception(ResourceStrings2.GetString(-923393765));
            }
        }
        // Drawables are built only after the whole stream, or the part up to a stopping marker,
        // has been processed.
        return CollectDrawables();
    }

    /// <summary>
    /// Clears the pending count so the next Validate inserts one id with parent -1. It also marks
    /// the first stored parent as -1 when the list has any entries.
    /// </summary>
    public void Reset() {
        pendingCount = 0;
        if (pendingParents.Count <= 0) {
            return;
        }
        pendingParents[0] = -1;
    }

    /// <summary>
    /// Issues one id per pending parent, or one id with parent -1 when none are pending, and
    /// inserts each into the bucket table. For example, with pendingCount 2, parents [5, 7] and
    /// nextId 10, it inserts (10, 5) and then (11, 7), leaves the stack top with depth 11, and
    /// leaves nextId at 12. It returns false at the first failed insert; earlier inserts and used
    /// ids stay in place.
    /// </summary>
    public bool Validate() {
        if (pendingCount == 0) {
            int id = NextId();
            if (GetStack().Count > 0) {
                GetStack().Peek().SetDepth(id);
            }
            return TryInsert(id, -1);
        }
        for (int i = 0; i < pendingCount; i++) {
            int id = NextId();
            if (GetStack().Count > 0) {
                GetStack().Peek().SetDepth(id);
            }
            if (!TryInsert(id, pendingParents[i])) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Shifts the key by the current priority before the lookup, so key 3 with priority 100 looks
    /// up slot 103.
    /// </summary>
    public bool TryGetValue(int key, out int value) {
        return GetStyle().TryGetSlot(key + GetPriority(), out value);
    }

    /// <summary>
    /// Passes the four values straight to the bucket table's TrySetValue and returns its result.
    /// </summary>
    public bool Contains(int a, int b, int c, int d) {
        return GetStyle().TrySetValue(a, b, c, d);
    }

    private bool TryInsert(int id, int parent) {
        return GetStyle().TryInsert(id, parent);
    }

    /// <summary>
    /// Post-increment, so the first call returns 0 and the counter then advances by one per call.
    /// </summary>
    private int NextId() {
        return nextId++;
    }

    /// <summary>
    /// The collector stays null when no visitors were set, and each node receives that null. Every
    /// visitor is applied before any node is walked, so nodes see the fully populated collector.
    /// </summary>
    private System.Collections.Generic.IEnumerable<ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable> CollectDrawables() {
        ObjectIdCollector collector;
        System.Collections.Generic.List<ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable> result = new System.Collections.Generic.List<ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable>();
        collector = null;
        if (GetVisitors() != null) {
            collector = new ObjectIdCollector();
            foreach (XmlElementNode visitor in GetVisitors()) {
                visitor.Accept(collector);
            }
        }
        foreach (WhipNode node in GetNodes()) {
            result.AddRange(node.CollectDrawables(collector));
        }
        return result;
    }

    /// <summary>
    /// Invokes the factory once only to learn its opcode and then discards that instance.
    /// Dictionary.Add throws on a code that is already present, so two codecs reporting the same
    /// byte make construction fail.
    /// </summary>
    private void RegisterFactory(ItemFactory3 factory) {
        factories.Add(factory.Invoke().GetCode(), factory);
    }

    /// <summary>
    /// Registration order does not change lookups, but a duplicate code throws at whichever
    /// registration comes second. Any opcode byte not produced by one of these codecs makes
    /// GetDrawables throw.
    /// </summary>
    private void RegisterFactories() {
        RegisterFactory(() => new PofHandler());
        RegisterFactory(() => new SizedDecoderState());
        RegisterFactory(() => new ExtentSerializer());
        RegisterFactory(() => new NameCodec());
        RegisterFactory(() => new VertexFormatReader());
        RegisterFactory(() => new DefaultEngineFactory());
        RegisterFactory(() => new HandlerFactory2());
        RegisterFactory(() => new BuilderFactory2());
        RegisterFactory(() => new TrueTypeFactory());
        RegisterFactory(() => new Vector3Buffer());
        RegisterFactory(() => new IndexedWriteRule());
        RegisterFactory(() => new ValueNodeReader());
        RegisterFactory(() => new StackNodeWalker());
        RegisterFactory(() => new StyleBlockReader());
        RegisterFactory(() => new FlagsFieldSerializer());
        RegisterFactory(() => new PrimaryElementFactory());
        RegisterFactory(() => new DefaultFactory2());
        RegisterFactory(() => new ObjectReader4());
        RegisterFactory(() => new ReaderStateHandler());
        RegisterFactory(() => new ExtendedFlagsReader());
        RegisterFactory(() => new PercentageParser());
        RegisterFactory(() => new NodeValidator());
        RegisterFactory(() => new ChainLinkRule());
        RegisterFactory(() => new HandleReferenceCodec());
        RegisterFactory(() => new SerializerCodec());
        RegisterFactory(() => new ExecutionHandler());
        RegisterFactory(() => new RecordDecoder());
        RegisterFactory(() => new StateBinder());
        RegisterFactory(() => new DsjContextProvider());
        RegisterFactory(() => new ElementFactory3());
        RegisterFactory(() => new ContainerCodec());
        RegisterFactory(() => new ObjectFactory2());
        RegisterFactory(() => new DerEntryFactory());
        RegisterFactory(() => new SecondaryElementFactory());
        RegisterFactory(() => new ResultFactoryRule());
        RegisterFactory(() => new CmwFactory());
        RegisterFactory(() => new EntityCodec3());
        RegisterFactory(() => new UIntHandleSerializer());
        RegisterFactory(() => new TwObjectCodec());
        RegisterFactory(() => new ChainLinkFlagRule());
        RegisterFactory(() => new ObjectCodec2());
        RegisterFactory(() => new DataBlockCodec());
        RegisterFactory(() => new EntryReader());
        RegisterFactory(() => new BlockDecoder4());
        RegisterFactory(() => new ObjectFactory3());
        RegisterFactory(() => new IndexedNodeReader());
        RegisterFactory(() => new TransformConverter());
        RegisterFactory(() => new ItemBuilder());
        RegisterFactory(() => new SettingValueSerializer());
        RegisterFactory(() => new SpecialFactory());
        RegisterFactory(() => new DefaultFactory());
        RegisterFactory(() => new StateBuilder());
        RegisterFactory(() => new ScopeStartRule());
        RegisterFactory(() => new GridRasterLoader());
        RegisterFactory(() => new DefaultFactory3());
        RegisterFactory(() => new DefaultContextProvider2());
        RegisterFactory(() => new DefaultContextProvider3());
        RegisterFactory(() => new GeometryLoader());
        RegisterFactory(() => new PredictionCodec());
        RegisterFactory(() => new StringTokenHandler());
        RegisterFactory(() => new AlwaysAllowRule());
        RegisterFactory(() => new MeshRecord());
        RegisterFactory(() => new SolidStreamHandler());
        RegisterFactory(() => new PolygonClosureValidator());
        RegisterFactory(() => new BlockDecoder3());
        RegisterFactory(() => new SerializedCountCodec());
        RegisterFactory(() => new EntityStateDeserializer());
        RegisterFactory(() => new ReaderFactory2());
        RegisterFactory(() => new DefaultEntityFactory());
        RegisterFactory(() => new DefaultItemFactory());
        RegisterFactory(() => new ScopeMatcher());
        RegisterFactory(() => new CompressedValueReader());
        RegisterFactory(() => new ShapeReader3());
        RegisterFactory(() => new PaletteBlockFactory());
        RegisterFactory(() => new ValueFactory5());
        RegisterFactory(() => new DefaultFactory5());
        RegisterFactory(() => new ShapeRecordFactory());
        RegisterFactory(() => new VectorCodec2());
        RegisterFactory(() => new RecordBuilder2());
        RegisterFactory(() => new AlwaysAcceptHandler());
        RegisterFactory(() => new ElementTargetFinder());
        RegisterFactory(() => new ProbeCodec());
        RegisterFactory(() => new AcceptAllFilter());
        RegisterFactory(() => new DefaultSerializerFactory());
        RegisterFactory(() => new ItemFactory());
        RegisterFactory(() => new ReadContext());
        RegisterFactory(() => new BlockFactory2());
        RegisterFactory(() => new CadEntityDataSerializer());
        RegisterFactory(() => new ImageDecoder2());
        RegisterFactory(() => new ExtensionDataSerializer());
        RegisterFactory(() => new ExtraOpcodeCodec());
        RegisterFactory(() => new StructuredValueCodec());
        RegisterFactory(() => new ArrayPayloadSerializer());
        RegisterFactory(() => new StringRecordCodec());
        RegisterFactory(() => new CcrHandler());
        RegisterFactory(() => new StringValueReader());
        RegisterFactory(() => new StateNodeParser());
        RegisterFactory(() => new PackedRecordCodec());
        RegisterFactory(() => new ByteCountReader());
        RegisterFactory(() => new ObjectCodec());
    }
}
