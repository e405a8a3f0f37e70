/// <summary>
/// Holds a set of internal helpers that work independently of each other. ScopeVisitor walks a
/// layout tree and builds a parallel ScopeNode tree. On the way it picks the matching row of each
/// conditional table, expands repeats once per resolved key and attaches formatting elements to the
/// enclosing node. The other classes cover an ASN.1 request structure, Base64 and double-stack
/// utilities, and safe-prime generation. The rest handle chart renderer selection, a reader that
/// maps table-cell child elements to numbered property keys, and small data holders. Apart from
/// ScopeVisitor's traversal fields, each class keeps only its own state.
/// </summary>
internal sealed class SpanInfo {
    private readonly int _start;
    private readonly int _end;
    private readonly int _depth;
    private readonly RandomSource _owner;
    private readonly int _index;
    /// <summary>
    /// The shorter constructor stores -1 as the index, so callers can tell these instances apart
    /// from ones given an explicit index.
    /// </summary>
    public SpanInfo(int start, int end, int depth, RandomSource owner) : this(start, end, depth, owner, -1) {
    }
    public SpanInfo(int start, int end, int depth, RandomSource owner, int index) {
        _start = start;
        _end = end;
        _depth = depth;
        _owner = owner;
        _index = index;
    }
    public int GetStart() {
        return _start;
    }
    public int GetEnd() {
        return _end;
    }
    public int GetIndex() {
        return _index;
    }
    public int GetDepth() {
        return _depth;
    }
    public RandomSource GetOwner() {
        return _owner;
    }
}
/// <summary>
/// Each instance is private and single-use. Build creates it, runs one traversal and returns the
/// root. The fields below are traversal state that the Visit overloads read and restore as the walk
/// goes up and down the tree.
/// </summary>
internal sealed class ScopeVisitor : INodeVisitor2 {
    private readonly ContextSource _context;
    private ScopeNode _root;
    /// <summary>
    /// The scope node that formatting elements attach to. It is null only before the first
    /// LayoutNode2 is visited, so the other Visit overloads need to run inside a layout node.
    /// </summary>
    private ScopeNode _current;
    /// <summary>
    /// The key that nested lookups resolve against. Repeat changes it for each iteration and puts
    /// it back afterwards.
    /// </summary>
    private ComparisonKey _currentKey;
    /// <summary>
    /// Properties of the root node's resolved style. They are computed once and are the starting
    /// point of every GetEffectiveProperties merge.
    /// </summary>
    private Properties _baseProperties;
    private ScopeVisitor(ContextSource context) {
        _context = context;
    }
    public static ScopeNode Build(ContextSource context) {
        ScopeVisitor visitor = new ScopeVisitor(context);
        LayoutNode2 root = context.GetLayout().GetRootNode();
        visitor._currentKey = context.GetKeys().GetCurrent();
        // The root key is found in the current key's scope by the root node's title, the same
        // lookup Visit later repeats for the root itself.
        ComparisonKey rootKey = context.GetKeys().Find(context.GetKeys().GetCurrent().GetScope(), root.Title2());
        visitor._baseProperties = GetProperties(rootKey);
        root.Accept(visitor);
        return visitor._root;
    }
    /// <summary>
    /// Pushes a new scope for the node, visits its children with that scope as _current, then pops
    /// back. Nested layout nodes become children and other elements fill fields of the scope.
    /// </summary>
    void INodeVisitor2.Visit(LayoutNode2 node) {
        ScopeNode scope = new ScopeNode();
        scope.Key = _currentKey;
        scope.ResolvedKey = _context.GetKeys().Find(_currentKey.GetScope(), node.Title2());
        scope.Node = node;
        scope.Properties = GetProperties(scope.ResolvedKey);
        // The first layout node reached has no enclosing scope and becomes the tree root. Every
        // later one is linked both ways to its parent.
        if (_current == null) {
            _root = scope;
        } else {
            _current.Children.Add(scope);
            scope.Parent = _current;
        }
        // Saving and restoring _current lets sibling nodes after this one attach to the correct
        // parent once the recursion returns.
        ScopeNode previous = _current;
        _current = scope;
        foreach (Element3 child in node.Children2()) {
            child.Accept(this);
        }
        _current = previous;
    }
    void INodeVisitor2.Visit(RecordState state) {
        _current.State = state;
    }
    /// <summary>
    /// Rows are tested in order, and the first row whose expected value matches the evaluated
    /// result wins. For example, if rows two and three would both match, only row two's children
    /// are visited. The fallback runs only when no row matched.
    /// </summary>
    void INodeVisitor2.Visit(Table2 table) {
        foreach (Row2 row in table.GetRows()) {
            // Evaluation uses the current key and the properties merged for the current scope, so
            // it depends on elements already visited in this node, such as Properties.
            int actual = _context.GetEvaluator().Evaluate(row.GetFirstOperand(), row.GetSecondOperand(), row.GetMode(), _currentKey, this.GetEffectiveProperties());
            int comparison = Border2.ParseOperator(row.GetOperator());
            if (Border2.Matches(row.GetExpected(), actual, comparison)) {
                this.VisitAll(row.GetChildren());
                return;
            }
        }
        if (table.GetFallback() != null) {
            this.VisitAll(table.GetFallback().GetChildren());
        }
    }
    /// <summary>
    /// A null sequence is treated as empty, so rows or fallbacks without children visit nothing.
    /// </summary>
    private void VisitAll(System.Collections.Generic.IEnumerable<Element3> elements) {
        if (elements == null) {
            return;
        }
        foreach (Element3 element in elements) {
            element.Accept(this);
        }
    }
    void INodeVisitor2.Visit(Shading2 shading) {
        _current.Shading = shading;
    }
    void INodeVisitor2.Visit(Spacing2 spacing) {
        _current.Spacing = spacing;
    }
    void INodeVisitor2.Visit(Numbering numbering) {
        _current.Numbering = numbering;
    }
    /// <summary>
    /// The children are visited once per resolved key, with _currentKey set to that key, so layout
    /// nodes created inside are stamped with the iteration's key. With three keys and two children,
    /// six Accept calls happen. No key means the children are skipped.
    /// </summary>
    void INodeVisitor2.Visit(Repeat repeat) {
        System.Collections.Generic.List<ComparisonKey> keys = _context.GetResolver().ResolveAll(repeat.GetSource(), _currentKey);
        ComparisonKey savedKey = _currentKey;
        foreach (ComparisonKey key in keys) {
            _currentKey = key;
            foreach (Element3 child in repeat.GetChildren()) {
                child.Accept(this);
            }
        }
        // Restoring the saved key keeps elements after the repeat resolving against the outer key.
        _currentKey = savedKey;
    }
    void INodeVisitor2.Visit(Properties properties) {
        _current.OwnProperties = properties;
    }
    /// <summary>
    /// A later Tabs element in the same scope overwrites the earlier list rather than adding to it.
    /// </summary>
    void INodeVisitor2.Visit(Tabs tabs) {
        _current.TabKeys = _context.GetResolver().ResolveAll(tabs.GetSource(), _currentKey);
    }
    /// <summary>
    /// Starts from the root style properties and, when the scope has its own properties, merges
    /// them into a clone so the shared base object is not changed. When the scope's style
    /// properties are a different object from the base, a clone of them receives that merged result
    /// instead.
    /// </summary>
    private Properties GetEffectiveProperties() {
        Properties merged = _baseProperties;
        if (_current.OwnProperties != null) {
            merged = merged.Clone();
            merged.Merge(_current.OwnProperties);
        }
        Properties result = merged;
        if (!ReferenceEquals(_current.Properties, _baseProperties)) {
            result = _current.Properties.Clone();
            result.Merge(merged);
        }
        return result;
    }
    /// <summary>
    /// Any missing link in key, style or style properties yields a fresh empty Properties object,
    /// so callers never get null.
    /// </summary>
    private static Properties GetProperties(ComparisonKey key) {
        if (key == null || key.GetStyle() == null || key.GetStyle().GetProperties() == null) {
            return new Properties();
        }
        return key.GetStyle().GetProperties();
    }
}
/// <summary>
/// Passes five table-resolved strings to the base constructor and adds no behaviour of its own.
/// </summary>
internal sealed class DefaultSettings : BaseSettings {
    internal DefaultSettings() : base(StringTable.GetString(1247620293), StringTable.GetString(1247620372), StringTable.GetString(1247620337), StringTable.GetString(1247620962), StringTable.GetString(1247620537)) {
    }
}
internal sealed partial class CertificateRequest : Asn1Encodable {
    /// <summary>
    /// The encoded value from the byte array, an algorithm identifier, and optional attributes and
    /// extras. The shorter constructors leave the optional parts null.
    /// </summary>
    private readonly Asn1Converter _value;
    private readonly AlgorithmId _identifier;
    private readonly AttributeSet _attributes;
    private readonly PairedWrapper _extras;
    /// <summary>
    /// Chains to the four-argument constructor with null attributes and extras.
    /// </summary>
    public CertificateRequest(byte[] data, BigNumber algorithm) : this(data, algorithm, null, null) {
    }
    public CertificateRequest(byte[] data, AlgorithmId identifier) {
        _value = ByteSourceBase.Create(data);
        _identifier = identifier;
        _attributes = null;
        _extras = null;
    }
    public CertificateRequest(byte[] data, BigNumber algorithm, AttributeSet attributes) {
        _value = ByteSourceBase.Create(data);
        _identifier = new AlgorithmId(algorithm);
        _attributes = attributes;
        _extras = null;
    }
    public CertificateRequest(byte[] data, BigNumber algorithm, AttributeSet attributes, PairedWrapper extras) {
        _value = ByteSourceBase.Create(data);
        _identifier = new AlgorithmId(algorithm);
        _attributes = attributes;
        _extras = extras;
    }
    /// <summary>
    /// Returns null for null input and the same instance when given one. Anything else is read as
    /// an ASN.1 sequence and parsed by the sequence constructor.
    /// </summary>
    public static CertificateRequest FromObject(object obj) {
        if (obj == null) {
            return null;
        }
        CertificateRequest request = obj as CertificateRequest;
        if (request != null) {
            return request;
        }
        return new CertificateRequest(Asn1Sequence.GetInstance(obj));
    }
    public static CertificateRequest FromBytes(Source2 source, bool isExplicit) {
        return new CertificateRequest(Asn1Sequence.GetInstance(source, isExplicit));
    }
    /// <summary>
    /// Differs from FromBytes only in calling GetInstanceDirect instead of GetInstance on the
    /// sequence.
    /// </summary>
    public static CertificateRequest FromEncodedBytes(Source2 source, bool isExplicit) {
        return new CertificateRequest(Asn1Sequence.GetInstanceDirect(source, isExplicit));
    }
    public Asn1Converter GetValue() {
        return _value;
    }
    public AlgorithmId GetIdentifier() {
        return _identifier;
    }
    public AttributeSet GetAttributes() {
        return _attributes;
    }
    public PairedWrapper GetExtras() {
        return _extras;
    }
    /// <summary>
    /// Writes value and identifier first, then the possibly-null attributes through AddOptional,
    /// and the extras through AddOptionalTagged with tag number 0 and flag true. The result is a
    /// DER sequence.
    /// </summary>
    public override Asn1Object ToPrimitive() {
        Asn1Vector vector = new Asn1Vector(4);
        vector.Add(_value, _identifier);
        vector.AddOptional(_attributes);
        vector.AddOptionalTagged(true, 0, _extras);
        return new DerSequence(vector);
    }
}
internal sealed class PointAnchor : Control {
    private System.Drawing.PointF _position;
    public PointAnchor() {
    }
    /// <summary>
    /// Each refresh copies the context's current point, so GetPosition returns the point as of the
    /// last refresh.
    /// </summary>
    protected override void Refresh() {
        SetPosition(GetContext().GetCurrentPoint());
    }
    public System.Drawing.PointF GetPosition() {
        return _position;
    }
    private void SetPosition(System.Drawing.PointF position) {
        _position = position;
    }
}
/// <summary>
/// Static-only wrapper around System.Convert. The private constructor blocks instances.
/// </summary>
internal sealed class Base64Helper {
    private Base64Helper() {
    }
    public static string EncodeToString(byte[] data) {
        return System.Convert.ToBase64String(data, 0, data.Length);
    }
    public static string EncodeToString(byte[] data, int offset, int length) {
        return System.Convert.ToBase64String(data, offset, length);
    }
    public static byte[] Decode(byte[] data) {
        return Decode(data, 0, data.Length);
    }
    /// <summary>
    /// Converts the selected byte range to Base64 text and returns that text's ASCII bytes.
    /// </summary>
    public static byte[] Decode(byte[] data, int offset, int length) {
        return ByteStringConverter.AsciiStringToBytes(System.Convert.ToBase64String(data, offset, length));
    }
    /// <summary>
    /// Writes the bytes produced by Decode for the whole array to the stream and returns how many
    /// bytes were written.
    /// </summary>
    public static int EncodeToStream(byte[] data, System.IO.Stream output) {
        byte[] encoded = Decode(data);
        output.Write(encoded, 0, encoded.Length);
        return encoded.Length;
    }
    public static int EncodeToStream(byte[] data, int offset, int length, System.IO.Stream output) {
        byte[] encoded = Decode(data, offset, length);
        output.Write(encoded, 0, encoded.Length);
        return encoded.Length;
    }
    /// <summary>
    /// Reads the bytes as ASCII text and parses that text as Base64. Malformed text makes
    /// Convert.FromBase64String throw FormatException.
    /// </summary>
    public static byte[] DecodeFromBase64Bytes(byte[] data) {
        return System.Convert.FromBase64String(ByteStringConverter.AsciiBytesToString(data));
    }
    public static byte[] DecodeString(string data) {
        return System.Convert.FromBase64String(data);
    }
    public static int DecodeToStream(string data, System.IO.Stream output) {
        byte[] decoded = DecodeString(data);
        output.Write(decoded, 0, decoded.Length);
        return decoded.Length;
    }
}
/// <summary>
/// A fixed interval with a growing item list. Width and center are computed once, for example min 2
/// and max 6 give width 4 and center 4.
/// </summary>
internal sealed class ValueRange {
    private readonly System.Collections.Generic.List<Item> _items;
    private readonly float _min;
    private readonly float _max;
    private readonly float _width;
    private readonly float _center;
    public ValueRange(float min, float max) {
        _min = min;
        _max = max;
        _width = max - min;
        _center = (min + max) * 0.5f;
        _items = new System.Collections.Generic.List<Item>();
    }
    public float GetMin() {
        return _min;
    }
    public float GetMax() {
        return _max;
    }
    public float GetWidth() {
        return _width;
    }
    public float GetCenter() {
        return _center;
    }
    /// <summary>
    /// Returns the live list through a read-only interface, so later Add calls show up to holders
    /// of the returned collection.
    /// </summary>
    public System.Collections.Generic.IReadOnlyCollection<Item> GetItems() {
        return _items;
    }
    public void Add(Item item) {
        _items.Add(item);
    }
}
internal abstract partial class Record {
    /// <summary>
    /// Static and mutable, so every record shares one value, and GetName reads it rather than
    /// anything per instance.
    /// </summary>
    public static int DefaultValue;
    public static readonly string NewLineText = System.Environment.NewLine;
    public int Size;
    protected internal IStreamAccessor Stream;
    protected internal int Offset;
    protected internal int EndOffset;
    protected internal int DataOffset;
    /// <summary>
    /// Positions the stream at the record start, calls WriteBytes for the first 8 bytes of the
    /// buffer, and takes Size from the first four buffer bytes. For offset 100 and size 40,
    /// DataOffset becomes 108 and EndOffset 140.
    /// </summary>
    public Record(IStreamAccessor stream, int offset) {
        byte[] header = new byte[16];
        Stream = stream;
        Offset = offset;
        Stream.SetValue(Offset);
        Stream.WriteBytes(header, 0, 8);
        DataOffset = offset + 8;
        Size = BitConverter2.ToInt32(header, 0);
        EndOffset = offset + Size;
        // A size of exactly 1 is rejected with FormatException after all fields have been set.
        if (Size == 1) {
            throw new System.FormatException(StringTable.GetString(1247435663));
        }
    }
    public static string LookupName(int type) {
        return Record.NameTable2.Lookup(type);
    }
    /// <summary>
    /// Looks up the shared DefaultValue, so subclasses that do not override this all report the
    /// same name.
    /// </summary>
    public virtual string GetName() {
        return Record.NameTable2.Lookup(DefaultValue);
    }
    protected internal sealed partial class NameTable2 : System.Collections.Generic.Dictionary<int, string> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static System.Collections.Generic.Dictionary<int, string> Names;
        /// <summary>
        /// Fills the static Names table once, on first use of the type, pairing each integer type
        /// code with a table-resolved string.
        /// </summary>
        static NameTable2() {
            Names = new System.Collections.Generic.Dictionary<int, string>();
            Register(1651532643, StringTable.GetString(1247438160));
            Register(1919251299, StringTable.GetString(1247438131));
            Register(1667523942, StringTable.GetString(1247438110));
            Register(1668246642, StringTable.GetString(1247438073));
            Register(1668112752, StringTable.GetString(1247438042));
            Register(1785737827, StringTable.GetString(1247438022));
            Register(1919251300, StringTable.GetString(1247437990));
            Register(1718909296, StringTable.GetString(1247437945));
            Register(1768449138, StringTable.GetString(1247437933));
            Register(1685074537, StringTable.GetString(1247437910));
            Register(1785737832, StringTable.GetString(1247437878));
            Register(1783636000, StringTable.GetString(1247437849));
            Register(1885564018, StringTable.GetString(1247437825));
            Register(1919251232, StringTable.GetString(1247435767));
            Register(1970433056, StringTable.GetString(1247435738));
            Register(1970628964, StringTable.GetString(1247435732));
            Register(1969843814, StringTable.GetString(1247435717));
            Register(1969451892, StringTable.GetString(1247435689));
            Register(2020437024, StringTable.GetString(1247435677));
        }
        public NameTable2() {
        }
    }
}
internal static class TableStyleHelper {
    /// <summary>
    /// Walks from the style named in the properties up through each base style. It reports true as
    /// soon as either the table or row properties of any style in the chain contain the key, and
    /// false once the chain ends. A found style that is not a TableStyle makes the cast throw.
    /// </summary>
    internal static bool HasConditionalFormat(ZenbeMex.DocumentBase document, TableProperties properties, int key) {
        for (ZenbeMex.TableStyle style = (ZenbeMex.TableStyle)document.Styles.FindByName(properties.GetStyleName(), false); style != null; style = (ZenbeMex.TableStyle)style.GetBaseStyle()) {
            if (style.GetTableProperties().Contains(key)) {
                return true;
            }
            if (style.GetRowProperties().Contains(key)) {
                return true;
            }
        }
        return false;
    }
    internal static int ToInt(ZenbeMex.Tables.TableStyleOptions options) {
        return (int)TableProperties.ConvertStyleOptions(options);
    }
    /// <summary>
    /// Both directions go through ConvertStyleOptions, casting the integer to the enum before the
    /// call.
    /// </summary>
    internal static ZenbeMex.Tables.TableStyleOptions ToOptions(int value) {
        return TableProperties.ConvertStyleOptions((ZenbeMex.Tables.TableStyleOptions)value);
    }
    /// <summary>
    /// Stores value minus one under the key, for example 3 becomes 2. A zero value leaves the
    /// property unchanged rather than storing -1.
    /// </summary>
    internal static void Decrement(TableProperties properties, int key, int value) {
        if (value != 0) {
            properties[key] = value - 1;
        }
    }
}
/// <summary>
/// Stack of doubles stored bottom-first in _items, with _count marking the top. The array grows by
/// doubling.
/// </summary>
internal sealed class DoubleStack {
    private double[] _items;
    private int _count;
    /// <summary>
    /// Shared zero-length array, so the parameterless constructor allocates nothing until the first
    /// Push.
    /// </summary>
    private static readonly double[] EmptyArray = new double[0];
    private static double DefaultItem;
    public DoubleStack() {
        _items = EmptyArray;
    }
    public DoubleStack(int capacity) {
        ObjectComparer.CheckNotNegative(capacity, StringTable.GetString(1247038791));
        _items = new double[capacity];
    }
    public DoubleStack(double[] values) {
        ObjectComparer.CheckNotNull(values, StringTable.GetString(1247038768));
        _count = values.Length;
        _items = new double[_count];
        values.CopyTo(_items, 0);
    }
    public DoubleStack(DoubleStack other) {
        ObjectComparer.CheckNotNull(other, StringTable.GetString(1247036246));
        _count = other._count;
        _items = new double[_count];
        System.Array.Copy(other._items, 0, _items, 0, _count);
    }
    private void ThrowIfEmpty() {
        if (_count == 0) {
            throw new System.InvalidOperationException(StringTable.GetString(1247036226));
        }
    }
    public void Clear() {
        System.Array.Clear(_items, 0, _count);
        _count = 0;
    }
    public bool Contains(double value) {
        if (_count == 0) {
            return false;
        }
        // Searches only the live slots, backwards from the top, so cleared capacity beyond _count
        // cannot produce a match.
        return System.Array.LastIndexOf(_items, value, _count - 1, _count) >= 0;
    }
    /// <summary>
    /// Copies in pop order, top first. For a stack built by pushing 1, 2 and 3, array[index] gets 3
    /// and array[index+2] gets 1. Throws when the range would run past the array end.
    /// </summary>
    public void CopyTo(double[] array, int index) {
        ObjectComparer.CheckNotNull(array, StringTable.GetString(1247038768));
        ObjectComparer.CheckNotNegative(index, StringTable.GetString(1247036200));
        if (index + _count > array.Length) {
            throw new System.ArgumentException(StringTable.GetString(1247036191));
        }
        for (int i = 0; i < _count; i++) {
            array[i + index] = _items[_count - i - 1];
        }
    }
    public double Peek() {
        ThrowIfEmpty();
        return _items[_count - 1];
    }
    public double Pop() {
        ThrowIfEmpty();
        _count--;
        double value = _items[_count];
        // Resets the freed slot to DefaultItem, so a later Contains or equality check never sees
        // stale values.
        _items[_count] = DefaultItem;
        return value;
    }
    public void Push(double value) {
        if (_count == _items.Length) {
            // The first growth allocates 4 slots and each later one doubles the capacity: 4, 8,
            // 16.
            double[] grown = new double[_items.Length == 0 ? 4 : _items.Length * 2];
            System.Array.Copy(_items, 0, grown, 0, _count);
            _items = grown;
        }
        _items[_count++] = value;
    }
    public double[] ToArray() {
        double[] result = new double[_count];
        CopyTo(result, 0);
        return result;
    }
    /// <summary>
    /// Shrinks to exactly _count only when use is below 90% of capacity. For capacity 10 the
    /// threshold is 9, so 8 items trigger a trim and 9 do not.
    /// </summary>
    public void TrimExcess() {
        int threshold = (int)(_items.Length * 0.9);
        if (_count < threshold) {
            double[] trimmed = new double[_count];
            System.Array.Copy(_items, 0, trimmed, 0, _count);
            _items = trimmed;
        }
    }
    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (ReferenceEquals(this, obj)) {
            return true;
        }
        // Requires the exact DoubleStack type rather than a compatible one before comparing
        // contents.
        if (obj.GetType() != typeof(DoubleStack)) {
            return false;
        }
        return ContentEquals((DoubleStack)obj);
    }
    private bool ContentEquals(DoubleStack other) {
        if (other == null) {
            return false;
        }
        if (ReferenceEquals(this, other)) {
            return true;
        }
        if (Count() != other.Count()) {
            return false;
        }
        // Compares bottom-up over live slots with ==, so two stacks are equal when they have the
        // same count and the same values in the same order.
        for (int i = 0; i < Count(); i++) {
            if (_items[i] != other._items[i]) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Seeds with the count and folds in each live item's hash bottom-up with multiplier 397,
    /// matching the slots ContentEquals compares.
    /// </summary>
    public override int GetHashCode() {
        int hash = Count();
        for (int i = 0; i < Count(); i++) {
            hash = hash * 397 + _items[i].GetHashCode();
        }
        return hash;
    }
    public int Count() {
        return _count;
    }
}
internal sealed class PrimeGenerator {
    public PrimeGenerator() {
    }
    private static readonly int[][] PrimeLists = BigNumber.PrimeLists;
    private static readonly int[] PrimeProducts = BigNumber.PrimeProducts;
    private static readonly BigNumber[] BigPrimeProducts = System.Array.ConvertAll(PrimeProducts, new System.Converter<int, BigNumber>(BigNumber.ValueOf));
    /// <summary>
    /// Returns {p, q} with p = 2q + 1, q having size - 1 bits, and p passing the primality checks.
    /// Large sizes also require the weight check to pass.
    /// </summary>
    internal static BigNumber[] GenerateSafePrime(int size, int certainty, RandomSource random) {
        BigNumber halfPrime;
        BigNumber safePrime;
        int halfLength = size - 1;
        // For size 1024, candidates need a weight of at least 256.
        int minWeight = size >> 2;
        // Small sizes retry whole random candidates until p is probably prime. When certainty is
        // above 2, q must pass as well.
        if (size <= 32) {
            do {
                halfPrime = new BigNumber(halfLength, 2, random);
                safePrime = halfPrime.ShiftLeft(1).Add(BigNumber.One);
            } while (!safePrime.IsProbablePrime(certainty, true) || certainty > 2 && !halfPrime.IsProbablePrime(certainty, true));
        } else {
            while (true) {
                halfPrime = new BigNumber(halfLength, 0, random);
                bool retry;
                do {
                    retry = false;
                    for (int i = 0; i < PrimeLists.Length && !retry; i++) {
                        // test is q reduced by the i-th prime product. Taking it modulo a listed
                        // prime gives q's remainder for that prime when the product is a multiple
                        // of it.
                        int test = halfPrime.Remainder(BigPrimeProducts[i]).IntValue();
                        // Only on the first pass, q is pushed to 2 mod 3 by adding 2r + 2 when q
                        // mod 3 is r. For r = 0, adding 2 gives 2. For r = 1, adding 4 gives 5,
                        // which is 2 mod 3. Then 2q + 1 is also not divisible by 3, and later
                        // steps of 6 keep that residue.
                        if (i == 0) {
                            int remainderOfThree = test % 3;
                            if (remainderOfThree != 2) {
                                int difference = 2 * remainderOfThree + 2;
                                halfPrime = halfPrime.Add(BigNumber.ValueOf(difference));
                                test = (test + difference) % PrimeProducts[i];
                            }
                        }
                        foreach (int prime in PrimeLists[i]) {
                            int remainder = test % prime;
                            // A remainder of 0 means the prime divides q. A remainder of (prime -
                            // 1) / 2 means it divides 2q + 1. For prime 7 and q mod 7 = 3, 2q + 1
                            // is 0 mod 7.
                            if (remainder == 0 || remainder == prime >> 1) {
                                // Steps by 6 to keep the mod-3 residue, then restarts the sieve
                                // from the first list because every remainder has changed.
                                halfPrime = halfPrime.Add(BigNumber.Six);
                                retry = true;
                                break;
                            }
                        }
                    }
                } while (retry);
                // The additions can carry q past halfLength bits. Such a candidate is dropped and
                // a fresh random one is drawn.
                if (halfPrime.BitLength() != halfLength) {
                    continue;
                }
                // A two-round test on q is a cheap early filter. The full certainty test on p
                // follows, and then certainty - 2 more rounds on q.
                if (!halfPrime.RabinMillerTest(2, random, true)) {
                    continue;
                }
                safePrime = halfPrime.ShiftLeft(1).Add(BigNumber.One);
                if (!safePrime.RabinMillerTest(certainty, random, true)) {
                    continue;
                }
                if (certainty > 2 && !halfPrime.RabinMillerTest(certainty - 2, random, true)) {
                    continue;
                }
                if (ProviderRegistry.GetZenmetraWeight(safePrime) >= minWeight) {
                    break;
                }
            }
        }
        return new BigNumber[]{safePrime, halfPrime};
    }
    /// <summary>
    /// Draws a random value between 2 and prime - 2, squares it modulo prime, and retries while the
    /// result is 1, so the result is a square other than 1. When prime is 2q + 1 with q prime, such
    /// a square has order q.
    /// </summary>
    internal static BigNumber GenerateCoprimePrime(BigNumber prime, BigNumber order, RandomSource random) {
        BigNumber upper = prime.Subtract(BigNumber.Two);
        BigNumber result;
        do {
            result = BigIntegerConverter.CreateRandomInRange(BigNumber.Two, upper, random).Square().Mod(prime);
        } while (result.Equals(BigNumber.One));
        return result;
    }
}
internal static class SeriesFactory {
    /// <summary>
    /// Extended charts must report IsExtended and map histogram, waterfall and funnel series to
    /// their renderers. Any other Extended series type falls into the switch. No case there names
    /// Extended, so it reaches the default branch and throws.
    /// </summary>
    internal static ChartRendererBase CreateSeries(ChartGroup group) {
        if (group.GetChartType() == ChartType.Extended) {
            if (!group.IsExtended()) {
                throw new System.ArgumentException(StringTable.GetString(1247163794));
            }
            if (group.GetSeriesType() == ZenbeMex.Drawing.Charts.ChartSeriesType.Histogram) {
                return new HistogramRenderer(group);
            }
            if (group.GetSeriesType() == ZenbeMex.Drawing.Charts.ChartSeriesType.Waterfall) {
                return new WaterfallRenderer(group);
            }
            if (group.GetSeriesType() == ZenbeMex.Drawing.Charts.ChartSeriesType.Funnel) {
                return new FunnelRenderer(group);
            }
        }
        // Several chart types share one renderer, for example the 2D and 3D variants, and pie
        // together with doughnut.
        switch (group.GetChartType()) {
        case ChartType.Line:
        case ChartType.Line3D:
            return new LineSeriesRenderer(group);
        case ChartType.Bubble:
            return new BubbleSeriesRenderer(group);
        case ChartType.Pie:
        case ChartType.Pie3D:
        case ChartType.Doughnut:
            return new PieSeriesLayout(group);
        case ChartType.OfPie:
            return new OfPieSeriesRenderer(group);
        case ChartType.Area:
        case ChartType.Area3D:
            return new AreaSeriesRenderer(group);
        case ChartType.Bar:
        case ChartType.Bar3D:
            return new BarSeriesRenderer(group);
        case ChartType.Scatter:
            return new ChartSeriesRenderer(group);
        case ChartType.Stock:
            return new StockSeriesRenderer(group);
        case ChartType.Radar:
            return new RadarSeriesRenderer(group);
        case ChartType.Surface:
        case ChartType.Surface3D:
            return new SurfaceSeriesRenderer(group);
        default:
            throw new System.ArgumentException(StringTable.GetString(1247163794));
        }
    }
}
/// <summary>
/// Base class for reading a cell's property child elements into numbered keys. Subclasses decide
/// about names this class does not recognise.
/// </summary>
internal abstract class TableCellPropertyReader {
    private readonly Context3 _context;
    protected abstract bool HandleUnknownProperty(string name, Cell2 cell, CellPropertyBag properties);
    protected TableCellPropertyReader(Context3 context) {
        _context = context;
    }
    /// <summary>
    /// Reads every child of the current element and dispatches on its name. The reader must be on
    /// the cell's properties element, since MoveToContent is called first and the loop ends at that
    /// element's end.
    /// </summary>
    internal void ReadProperties(Cell2 cell, CellPropertyBag properties) {
        WordsFieldReader reader = cell.GetReader();
        reader.MoveToContent();
        // In merge-only mode only the two text-related children are applied, and everything else
        // produces a base warning.
        if (cell.GetOptions().IsMergeOnly()) {
            ReadMergeOnly(reader, properties);
            return;
        }
        string parentName = reader.GetLocalName();
        while (reader.ReadNextChild(parentName)) {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247652963)) {
                reader.ReportBaseWarning();
            } else if (name == StringTable.GetString(1247784980)) {
                properties.ApplyPreferredWidth(reader.ReadPreferredWidth(cell.GetFixer()));
            } else if (name == StringTable.GetString(1247785017)) {
                // A span of 0 is stored as 1, while other values are stored unchanged.
                int span = reader.ReadIntValue();
                properties.Set(3900, span == 0 ? 1 : span);
            } else if (name == StringTable.GetString(1247784962) || name == StringTable.GetString(1247787005)) {
                ReadText(reader, properties);
            } else if (name == StringTable.GetString(1247786984) || name == StringTable.GetString(1247786971)) {
                // A missing value is replaced by a table default before ParseMerge, so the parser
                // never receives null.
                string value = reader.ReadCurrentValue();
                if (value == null) {
                    value = StringTable.GetString(1247802026);
                }
                properties.Set(3030, CellValueParser.ParseMerge(value));
            } else if (name == StringTable.GetString(1247786940)) {
                ReadBorders(cell, properties, cell.GetFixer());
            } else if (name == StringTable.GetString(1247104922) || name == StringTable.GetString(1247259707) || name == StringTable.GetString(1247104941) || name == StringTable.GetString(1247259727)) {
                properties.Set(ValueConverters.MapNameToCode(reader.GetLocalName()), reader.ReadBorder());
            } else if (name == StringTable.GetString(1247650496)) {
                properties.Set(3170, reader.ReadShading());
            } else if (name == StringTable.GetString(1247786966)) {
                // The stored flag is the inverse of the boolean read.
                properties.Set(3180, !reader.ReadBoolValue());
            } else if (name == StringTable.GetString(1247785002)) {
                properties.Set(3220, reader.ReadBoolValue());
            } else if (name == StringTable.GetString(1247786908)) {
                ReadMargins(reader, properties, cell.GetFixer());
            } else if (name == StringTable.GetString(1247784987) || name == StringTable.GetString(1247786888)) {
                properties.Set(3050, StyleConverter.ParseTextFlow(reader.ReadCurrentValue(), cell.GetFixer()));
            } else if (name == StringTable.GetString(1247786924)) {
                properties.Set(3190, reader.ReadBoolValue());
            } else if (name == StringTable.GetString(1247786945)) {
                properties.Set(3060, CellValueParser.ParseVerticalAlignment(reader.ReadCurrentValue()));
            } else if (name == StringTable.GetString(1247024177)) {
                _context.ReadChange(cell);
            } else if (name == StringTable.GetString(1247650788)) {
                cell.RowProperties.Set(4040, reader.ReadBoolValue());
            } else if (name == StringTable.GetString(1247568828)) {
                // A nested properties element is read by calling this method again with the same
                // cell and bag. Its children land in the same properties and may overwrite earlier
                // values.
                this.ReadProperties(cell, properties);
            } else if (!HandleUnknownProperty(reader.GetLocalName(), cell, properties)) {
                reader.ReportFormattingLoss();
            }
        }
        // When the horizontal merge ends up as Previous, key 3020 is removed, even if an element
        // set it earlier.
        if (properties.GetHorizontalMerge() == ZenbeMex.Tables.CellMerge.Previous) {
            properties.Remove(3020);
        }
    }
    /// <summary>
    /// Applies only the text-related children through ReadText and reports every other child as a
    /// base warning.
    /// </summary>
    private static void ReadMergeOnly(WordsFieldReader reader, CellPropertyBag properties) {
        string parentName = reader.GetLocalName();
        while (reader.ReadNextChild(parentName)) {
            if (reader.GetLocalName() == StringTable.GetString(1247784962) || reader.GetLocalName() == StringTable.GetString(1247787005)) {
                ReadText(reader, properties);
            } else {
                reader.ReportBaseWarning();
            }
        }
    }
    internal static void ReadText(WordsFieldReader reader, CellPropertyBag properties) {
        string value = reader.ReadCurrentValue();
        if (value == null) {
            value = StringTable.GetString(1247802026);
        }
        properties.Set(3040, CellValueParser.ParseMerge(value));
    }
    /// <summary>
    /// Loops over the children of the borders element. Each recognised side name is mapped to its
    /// code by MapNameToCode and its border read.
    /// </summary>
    private static void ReadBorders(Cell2 cell, CellPropertyBag properties, CompatibilityFixer fixer) {
        WordsFieldReader reader = cell.GetReader();
        while (reader.ReadNextChild(StringTable.GetString(1247786940))) {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247104922) || name == StringTable.GetString(1247259727) || name == StringTable.GetString(1246911048) || name == StringTable.GetString(1246911044) || name == StringTable.GetString(1246911024) || name == StringTable.GetString(1246911010) || name == StringTable.GetString(1247259707) || name == StringTable.GetString(1247104941)) {
                properties.Set(ValueConverters.MapNameToCode(name), reader.ReadBorder());
            } else if (name == StringTable.GetString(1247105901) || name == StringTable.GetString(1246911068)) {
                fixer.MarkLogicalSides();
                properties.Set(ValueConverters.MapNameToCode(name), reader.ReadBorder());
            } else {
                reader.ReportFormattingLoss();
            }
        }
    }
    /// <summary>
    /// Maps side names to margin keys. The two alternate names reuse keys 3090 and 3100 after
    /// marking logical sides. Anything else is reported as a formatting loss.
    /// </summary>
    private static void ReadMargins(WordsFieldReader reader, CellPropertyBag properties, CompatibilityFixer fixer) {
        while (reader.ReadNextChild(StringTable.GetString(1247786908))) {
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247104922)) {
                ReadMargin(reader, properties, 3070, fixer);
            } else if (name == StringTable.GetString(1247104941)) {
                ReadMargin(reader, properties, 3090, fixer);
            } else if (name == StringTable.GetString(1246911068)) {
                fixer.MarkLogicalSides();
                ReadMargin(reader, properties, 3090, fixer);
            } else if (name == StringTable.GetString(1247259707)) {
                ReadMargin(reader, properties, 3080, fixer);
            } else if (name == StringTable.GetString(1247259727)) {
                ReadMargin(reader, properties, 3100, fixer);
            } else if (name == StringTable.GetString(1247105901)) {
                fixer.MarkLogicalSides();
                ReadMargin(reader, properties, 3100, fixer);
            } else {
                reader.ReportFormattingLoss();
            }
        }
    }
    /// <summary>
    /// A width whose type is 0 is read but not stored, so any existing value under the key is kept.
    /// </summary>
    private static void ReadMargin(WordsFieldReader reader, CellPropertyBag properties, int key, CompatibilityFixer fixer) {
        ZenbeMex.Tables.PreferredWidth width = reader.ReadPreferredWidth(fixer);
        if (width.GetWidthType() != 0) {
            properties.Set(key, width.GetRawValue());
        }
    }
}
/// <summary>
/// Table display options, packed into an integer by ToBitmask. _styleA and _styleB are not part of
/// the mask.
/// </summary>
internal sealed class DisplayFlags {
    internal bool HasShading;
    internal bool HasBorders;
    internal bool IsHeader;
    internal bool IsFirstColumn;
    internal bool IsLastColumn;
    internal bool IsBanded;
    internal bool IsTotalRow;
    internal ReferenceValue _styleA;
    internal ReferenceValue _styleB;
    internal FlaggedValue _borderTop = new FlaggedValue();
    internal FlaggedValue _borderBottom = new FlaggedValue();
    internal FlaggedValue _borderLeft = new FlaggedValue();
    internal FlaggedValue _borderRight = new FlaggedValue();
    internal FlaggedValue _borderInside = new FlaggedValue();
    internal FlaggedValue _borderOutside = new FlaggedValue();
    public DisplayFlags() {
    }
    internal int ToBitmask() {
        // Each flag maps to one bit from 1 (IsBanded) up to 8192 (HasShading), and 64 is never
        // set. For example, IsHeader and IsBanded alone give 16 + 1 = 17.
        return 0 | (HasShading ? 8192 : 0) | (_borderBottom.IsMarked() ? 4096 : 0) | (_borderTop.IsMarked() ? 2048 : 0) | (_borderOutside.IsMarked() ? 1024 : 0) | (_borderInside.IsMarked() ? 512 : 0) | (_borderRight.IsMarked() ? 256 : 0) | (_borderLeft.IsMarked() ? 128 : 0) | (HasBorders ? 32 : 0) | (IsHeader ? 16 : 0) | (IsFirstColumn ? 8 : 0) | (IsLastColumn ? 4 : 0) | (IsTotalRow ? 2 : 0) | (IsBanded ? 1 : 0);
    }
}
/// <summary>
/// Forwards each call to the wrapped source without changing or caching results.
/// </summary>
internal sealed class SourceAdapter {
    private readonly Source3 _source;
    public SourceAdapter(Source3 source) {
        _source = source;
    }
    public Document4 GetDocument() {
        return _source.GetDocument();
    }
    public CharContext GetHeaderStory() {
        return _source.GetHeaderStory();
    }
    public CharContext GetFooterStory() {
        return _source.GetFooterStory();
    }
    public CharContext GetNotesStory() {
        return _source.GetNotesStory();
    }
    public bool IsEnabled() {
        return _source.IsEnabled();
    }
    public IRandomBytes GetOptions() {
        return _source.GetOptions();
    }
}
internal sealed partial class ItemCollection4 {
    /// <summary>
    /// Starts as an empty list. SetItems replaces the reference, so GetItems and Count always
    /// reflect the latest collection assigned.
    /// </summary>
    private System.Collections.Generic.ICollection<LayoutContext2> _items = new System.Collections.Generic.List<LayoutContext2>();
    public ItemCollection4() {
    }
    public System.Collections.Generic.ICollection<LayoutContext2> GetItems() {
        return _items;
    }
    public void SetItems(System.Collections.Generic.ICollection<LayoutContext2> items) {
        _items = items;
    }
    /// <summary>
    /// Maps each item through Cache.Instance.GetKey, removes duplicates, and orders what remains
    /// using the int overload of GetKey. Both delegates are built on first use and kept in static
    /// fields.
    /// </summary>
    public System.Collections.Generic.IEnumerable<int> GetDistinctKeys() {
        return System.Linq.Enumerable.OrderBy<int, int>(System.Linq.Enumerable.Distinct<int>(System.Linq.Enumerable.Select<LayoutContext2, int>(GetItems(), ItemCollection4.Cache.KeySelector ?? (ItemCollection4.Cache.KeySelector = new System.Func<LayoutContext2, int>(ItemCollection4.Cache.Instance.GetKey)))), ItemCollection4.Cache.OrderSelector ?? (ItemCollection4.Cache.OrderSelector = new System.Func<int, int>(ItemCollection4.Cache.Instance.GetKey)));
    }
    public int Count() {
        return GetItems().Count;
    }
    [System.Serializable]
    private sealed partial class Cache {
        /// <summary>
        /// Delegates created lazily by GetDistinctKeys and reused across all instances.
        /// </summary>
        public static System.Func<LayoutContext2, int> KeySelector;
        public static System.Func<int, int> OrderSelector;
        public static readonly ItemCollection4.Cache Instance = new ItemCollection4.Cache();
        public Cache() {
        }
    }
}
