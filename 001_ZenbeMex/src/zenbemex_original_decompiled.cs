/// <summary>
/// Groups several small helper types: a revision tracker that collects revisions in a SymbolTree
/// and then turns the tree into RevisionNode objects, a six-slot story cache indexed by story type,
/// a cursor that reads single bits from a row-major bitmap, a five-item value tuple with ordering
/// and equality, and a resolver that turns indexed FontLookup2 results into FlagBuilder and
/// FontStyle2 values. In RevisionTracker, BuildRevisionTree must run after the tracking calls and
/// before AppendRevisionMark or GetAuthorName, because rootNode stays null until it does.
/// FormatResolver keeps one FontDescriptor4 per Guid, so repeated lookups reuse the descriptor
/// built on first request. The other types are an attribute, a singleton string comparer, a
/// visitable node carrying a role and a holder for two byte arrays.
/// </summary>
internal sealed class RevisionTracker
{
    private readonly ExportContext6 exportContext;
    /// <summary>
    /// Null until BuildRevisionTree runs; after that it holds the tree as of the most recent build,
    /// so revisions tracked later are not included until the tree is built again.
    /// </summary>
    private RevisionNode rootNode;
    private readonly SymbolTree<Revision2> revisionTree;
    internal RevisionTracker(ExportContext6 context)
    {
        exportContext = context;
        revisionTree = new SymbolTree<Revision2>(context.GetExportOptions().cloo());
    }
    /// <summary>
    /// This overload takes the revision's third constructor argument from the author
    /// (author.crvn()) and stores the entry through bdux, whereas the ChangeTarget overload takes
    /// it from the target and stores through TryAdd.
    /// </summary>
    internal void TrackTextChange(ObjectRecord record, RevisionAuthor author)
    {
        Revision2 revision = new Revision2(record.dgqw(), author, author.crvn());
        revisionTree.bdux(record, revision);
    }
    internal void TrackTextChange(ChangeTarget target, RevisionAuthor author)
    {
        Revision2 revision = new Revision2(target.daao(), author, target.daap());
        revisionTree.TryAdd(target, revision);
    }
    /// <summary>
    /// Throws NullReferenceException if BuildRevisionTree has not been called yet.
    /// </summary>
    internal void AppendRevisionMark(RenderContext3 context)
    {
        rootNode.dibz(context);
    }
    internal void BuildRevisionTree()
    {
        TreeNode5<Revision2> root = revisionTree.Build();
        // Only the top node is built with isRoot true; CreateNode passes false for every
        // descendant.
        rootNode = CreateNode(root, true);
    }
    /// <summary>
    /// Depth-first copy: each child subtree is built completely and then appended with epps, so the
    /// children keep the order returned by GetChildren.
    /// </summary>
    private RevisionNode CreateNode(TreeNode5<Revision2> node, bool isRoot)
    {
        RevisionNode result = new RevisionNode(exportContext, node.GetValue(), node.IsExpanded(), isRoot);
        foreach (TreeNode5<Revision2> child in node.GetChildren())
        {
            result.epps(CreateNode(child, false));
        }
        return result;
    }
    /// <summary>
    /// Reads the symbol tree directly, so the answer is correct even before BuildRevisionTree has
    /// been called.
    /// </summary>
    internal bool HasRevisions()
    {
        return !revisionTree.IsEmpty();
    }
    /// <summary>
    /// Depends on rootNode, so it fails with NullReferenceException before the first
    /// BuildRevisionTree call.
    /// </summary>
    internal string GetAuthorName()
    {
        return rootNode.acvz();
    }
    internal System.Collections.Generic.IList<Revision2> GetRevisions()
    {
        return revisionTree.GetValues();
    }
}

internal sealed class StoryCache
{
    /// <summary>
    /// One slot per story type, holding the types whose numeric values are 12 through 17; GetIndex
    /// maps each type to its slot.
    /// </summary>
    private readonly Story3[] stories = new Story3[6];
    public StoryCache()
    {
    }
    /// <summary>
    /// IndexerName makes the compiled indexer property "Story" instead of "Item". The getter
    /// returns null for a type whose story was never added, and throws for a type outside the six
    /// slots.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Story")]
    internal Story3 this[ZenbeMex.StoryType storyType]
    {
        get
        {
            int index = GetIndex(storyType);
            return stories[index];
        }
    }
    /// <summary>
    /// A null store is ignored without an error. The first story added for a type wins: later calls
    /// for the same type leave the existing Story3 in place.
    /// </summary>
    internal void AddStory(DocumentStore store, ZenbeMex.StoryType storyType)
    {
        if (store == null)
        {
            return;
        }
        int index = GetIndex(storyType);
        if (stories[index] == null)
        {
            stories[index] = new Story3(store, storyType);
        }
    }
    /// <summary>
    /// Returns null when no story exists for the type. Otherwise it builds a new Story3 from the
    /// source's acsi() with the same type and lets StoryCopier.bsiu fill it from the source. The
    /// copy is returned to the caller and not stored in the cache.
    /// </summary>
    internal Story3 CloneStory(ZenbeMex.StoryType storyType)
    {
        Story3 source = this[storyType];
        if (source == null)
        {
            return null;
        }
        Story3 copy = new Story3(source.acsi(), storyType);
        StoryCopier.bsiu((DocumentContext2)source, (DocumentContext2)copy);
        return copy;
    }
    private int GetIndex(ZenbeMex.StoryType storyType)
    {
        // Example: a story type with value 12 maps to slot 0 and 17 to slot 5; 11 gives -1 and 18
        // gives 6, and both throw ArgumentOutOfRangeException.
        int index = (int)storyType - 12;
        if (0 > index || index >= stories.Length)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246951370));
        }
        return index;
    }
}

/// <summary>
/// Can be applied at most once per type, and derived types do not inherit it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Interface | System.AttributeTargets.Delegate, Inherited = false, AllowMultiple = false)]
internal sealed class OwnerTypeAttribute : System.Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Type targetType;
    public OwnerTypeAttribute(System.Type type)
    {
        targetType = type;
    }
    public System.Type GetTargetType()
    {
        return targetType;
    }
}

internal sealed class VersionedRecordList : ItemBag<FillSettings>
{
    private readonly FillFactory fillFactory;
    public VersionedRecordList(Collection2 collection, DocumentContext5 context, FillFactory factory) : base(collection, context)
    {
        fillFactory = factory;
    }
}

/// <summary>
/// Reads one bit at a time from the source's array of long words, treating the bitmap as rows of
/// width bits laid end to end. Coordinates outside the bitmap read as 0 instead of throwing.
/// </summary>
internal sealed class BitmapCursor
{
    private long column;
    private long row;
    private long width;
    private long height;
    private BitSource source;
    private long[] bits;
    /// <summary>
    /// Set only by Seek and never cleared by ReadBit: when it is true, every read returns 0 until
    /// the next Seek.
    /// </summary>
    private bool outOfRange;
    private long bitIndex;
    public BitmapCursor(BitSource bitSource)
    {
        source = bitSource;
        height = bitSource.balx();
        width = bitSource.balw();
    }
    /// <summary>
    /// Must be called before the first ReadBit, because bits is only assigned here. The word array
    /// is fetched again on every seek. Example: with width 10, Seek(3, 2) starts at bitIndex 2*10+3
    /// = 23.
    /// </summary>
    public void Seek(long x, long y)
    {
        column = x;
        row = y;
        // A row outside [0, height) or an x at or beyond the row end makes the whole read sequence
        // return zeros. A negative x is allowed, and ReadBit handles it per bit.
        outOfRange = y < 0L || y >= height || !(x < width);
        bitIndex = y * width + x;
        bits = source.bals.cdij;
    }
    /// <summary>
    /// Each call advances one column, including calls that return 0 for a column outside the row,
    /// so bitIndex and column stay in step. Example: width 4, Seek(-2, 0): the first two reads
    /// return 0 and move column from -2 to 0, and the third read returns bit 0. Reads past the row
    /// end also return 0 rather than continuing on the next row.
    /// </summary>
    public int ReadBit()
    {
        if (outOfRange)
        {
            return 0;
        }
        if (column < 0L || column >= width)
        {
            bitIndex++;
            column++;
            return 0;
        }
        // Reached only when row and column are both in range, so bitIndex is non-negative and the
        // cast to ulong keeps its value; the shift by BitConstants.cdik selects the word.
        ulong wordIndex = (ulong)bitIndex >> BitConstants.cdik;
        // C# masks the shift count of a long shift to its low six bits, so the bit tested is
        // bitIndex mod 64 within the word, with bit 0 as the least significant.
        bool isSet = (bits[wordIndex] & 1L << (int)bitIndex) != 0L;
        bitIndex++;
        column++;
        return isSet ? 1 : 0;
    }
}

/// <summary>
/// Auto layout lets the runtime reorder the five fields in memory. Equality, hashing and ordering
/// all look at every item, in order from Item1 to Item5.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct FiveTuple<T0, T1, T2, T3, T4> : System.IEquatable<FiveTuple<T0, T1, T2, T3, T4>>, System.Collections.IStructuralEquatable, System.Collections.IStructuralComparable, System.IComparable, System.IComparable<FiveTuple<T0, T1, T2, T3, T4>>, IKeyed
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public T0 Item1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public T1 Item2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public T2 Item3;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public T3 Item4;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public T4 Item5;
    public FiveTuple(T0 item1, T1 item2, T2 item3, T3 item4, T4 item5)
    {
        Item1 = item1;
        Item2 = item2;
        Item3 = item3;
        Item4 = item4;
        Item5 = item5;
    }
    /// <summary>
    /// Cached once per closed generic type so that Equals and GetHashCode use the same comparers;
    /// this keeps equal tuples hashing to equal values.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.EqualityComparer<T0> comparer1 = System.Collections.Generic.EqualityComparer<T0>.Default;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.EqualityComparer<T1> comparer2 = System.Collections.Generic.EqualityComparer<T1>.Default;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.EqualityComparer<T2> comparer3 = System.Collections.Generic.EqualityComparer<T2>.Default;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.EqualityComparer<T3> comparer4 = System.Collections.Generic.EqualityComparer<T3>.Default;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.EqualityComparer<T4> comparer5 = System.Collections.Generic.EqualityComparer<T4>.Default;
    public override bool Equals(object obj)
    {
        // False for null and for boxed values of any other type, including a FiveTuple with
        // different type arguments.
        return obj is FiveTuple<T0, T1, T2, T3, T4> && Equals((FiveTuple<T0, T1, T2, T3, T4>)obj);
    }
    public bool Equals(FiveTuple<T0, T1, T2, T3, T4> other)
    {
        // Short-circuits: once one item pair differs, the later items are not compared.
        return FiveTuple<T0, T1, T2, T3, T4>.comparer1.Equals(Item1, other.Item1) && FiveTuple<T0, T1, T2, T3, T4>.comparer2.Equals(Item2, other.Item2) && FiveTuple<T0, T1, T2, T3, T4>.comparer3.Equals(Item3, other.Item3) && FiveTuple<T0, T1, T2, T3, T4>.comparer4.Equals(Item4, other.Item4) && FiveTuple<T0, T1, T2, T3, T4>.comparer5.Equals(Item5, other.Item5);
    }
    /// <summary>
    /// Same item-by-item check as Equals, but with the caller's comparer applied to the boxed items
    /// instead of the default comparers.
    /// </summary>
    bool System.Collections.IStructuralEquatable.Equals(object obj, System.Collections.IEqualityComparer comparer)
    {
        if (obj == null || !(obj is FiveTuple<T0, T1, T2, T3, T4>))
        {
            return false;
        }
        FiveTuple<T0, T1, T2, T3, T4> other = (FiveTuple<T0, T1, T2, T3, T4>)obj;
        return comparer.Equals((object)Item1, (object)other.Item1) && comparer.Equals((object)Item2, (object)other.Item2) && comparer.Equals((object)Item3, (object)other.Item3) && comparer.Equals((object)Item4, (object)other.Item4) && comparer.Equals((object)Item5, (object)other.Item5);
    }
    /// <summary>
    /// Null sorts before any tuple (this returns 1); an object of another type throws
    /// ArgumentException.
    /// </summary>
    int System.IComparable.CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }
        if (!(obj is FiveTuple<T0, T1, T2, T3, T4>))
        {
            throw new System.ArgumentException(ErrorMessages.aqln(), StringTable.cgza(1246174994));
        }
        return CompareTo((FiveTuple<T0, T1, T2, T3, T4>)obj);
    }
    /// <summary>
    /// Lexicographic order: the first item pair that compares unequal decides the result. Example:
    /// (1, 5, …) against (1, 7, …) ties on Item1, and Item2 then gives a negative result, so Item3
    /// to Item5 are never compared.
    /// </summary>
    public int CompareTo(FiveTuple<T0, T1, T2, T3, T4> other)
    {
        int result = System.Collections.Generic.Comparer<T0>.Default.Compare(Item1, other.Item1);
        if (result != 0)
        {
            return result;
        }
        result = System.Collections.Generic.Comparer<T1>.Default.Compare(Item2, other.Item2);
        if (result != 0)
        {
            return result;
        }
        result = System.Collections.Generic.Comparer<T2>.Default.Compare(Item3, other.Item3);
        if (result != 0)
        {
            return result;
        }
        result = System.Collections.Generic.Comparer<T3>.Default.Compare(Item4, other.Item4);
        if (result != 0)
        {
            return result;
        }
        return System.Collections.Generic.Comparer<T4>.Default.Compare(Item5, other.Item5);
    }
    /// <summary>
    /// Same lexicographic rule as the typed CompareTo, with every item comparison delegated to the
    /// caller's comparer.
    /// </summary>
    int System.Collections.IStructuralComparable.CompareTo(object obj, System.Collections.IComparer comparer)
    {
        if (obj == null)
        {
            return 1;
        }
        if (!(obj is FiveTuple<T0, T1, T2, T3, T4>))
        {
            throw new System.ArgumentException(ErrorMessages.aqln(), StringTable.cgza(1246174991));
        }
        FiveTuple<T0, T1, T2, T3, T4> other = (FiveTuple<T0, T1, T2, T3, T4>)obj;
        int result = comparer.Compare((object)Item1, (object)other.Item1);
        if (result != 0)
        {
            return result;
        }
        result = comparer.Compare((object)Item2, (object)other.Item2);
        if (result != 0)
        {
            return result;
        }
        result = comparer.Compare((object)Item3, (object)other.Item3);
        if (result != 0)
        {
            return result;
        }
        result = comparer.Compare((object)Item4, (object)other.Item4);
        if (result != 0)
        {
            return result;
        }
        return comparer.Compare((object)Item5, (object)other.Item5);
    }
    /// <summary>
    /// Combines the five item hashes taken from the same default comparers that Equals uses.
    /// </summary>
    public override int GetHashCode()
    {
        return VoidValue.CombineHashCodes(FiveTuple<T0, T1, T2, T3, T4>.comparer1.GetHashCode(Item1), FiveTuple<T0, T1, T2, T3, T4>.comparer2.GetHashCode(Item2), FiveTuple<T0, T1, T2, T3, T4>.comparer3.GetHashCode(Item3), FiveTuple<T0, T1, T2, T3, T4>.comparer4.GetHashCode(Item4), FiveTuple<T0, T1, T2, T3, T4>.comparer5.GetHashCode(Item5));
    }
    int System.Collections.IStructuralEquatable.GetHashCode(System.Collections.IEqualityComparer comparer)
    {
        return ComputeHashCore(comparer);
    }
    /// <summary>
    /// Shared by the structural hash and the IKeyed hash, so both give the same value for the same
    /// comparer.
    /// </summary>
    private int ComputeHashCore(System.Collections.IEqualityComparer comparer)
    {
        return VoidValue.CombineHashCodes(comparer.GetHashCode((object)Item1), comparer.GetHashCode((object)Item2), comparer.GetHashCode((object)Item3), comparer.GetHashCode((object)Item4), comparer.GetHashCode((object)Item5));
    }
    int IKeyed.ComputeHash(System.Collections.IEqualityComparer comparer)
    {
        return ComputeHashCore(comparer);
    }
    public override string ToString()
    {
        // Builds the text as a leading StringTable entry, then the five items with the same entry
        // between each pair, then a closing entry. A null item adds nothing, because string.Concat
        // treats null elements as empty.
        string[] parts = new string[11];
        parts[0] = StringTable.cgza(1247083904);
        parts[1] = Item1?.ToString();
        parts[2] = StringTable.cgza(1247083913);
        parts[3] = Item2?.ToString();
        parts[4] = StringTable.cgza(1247083913);
        parts[5] = Item3?.ToString();
        parts[6] = StringTable.cgza(1247083913);
        parts[7] = Item4?.ToString();
        parts[8] = StringTable.cgza(1247083913);
        parts[9] = Item5?.ToString();
        parts[10] = StringTable.cgza(1247083896);
        return string.Concat(parts);
    }
    string IKeyed.GetKeyText()
    {
        // Same layout as ToString but without the leading entry.
        string[] parts = new string[10];
        parts[0] = Item1?.ToString();
        parts[1] = StringTable.cgza(1247083913);
        parts[2] = Item2?.ToString();
        parts[3] = StringTable.cgza(1247083913);
        parts[4] = Item3?.ToString();
        parts[5] = StringTable.cgza(1247083913);
        parts[6] = Item4?.ToString();
        parts[7] = StringTable.cgza(1247083913);
        parts[8] = Item5?.ToString();
        parts[9] = StringTable.cgza(1247083896);
        return string.Concat(parts);
    }
    int IKeyed.ComputeHashDefault()
    {
        return 5;
    }
}

/// <summary>
/// The private constructor limits the class to the shared Instance; every comparison is delegated
/// to StringHelper.dwld with the strings boxed.
/// </summary>
internal sealed class NameComparer : System.Collections.Generic.IComparer<string>
{
    private NameComparer()
    {
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NameComparer Instance = new NameComparer();
    public int Compare(string x, string y)
    {
        return StringHelper.dwld((object)x, (object)y);
    }
}

internal sealed class FormatResolver : DataTable2
{
    private readonly StringRegistry stringRegistry = new StringRegistry();
    /// <summary>
    /// Filled lazily by GetDescriptor and never cleared, so each Guid's descriptor is built once
    /// for the lifetime of the resolver.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<System.Guid, FontDescriptor4> descriptors = new System.Collections.Generic.Dictionary<System.Guid, FontDescriptor4>();
    public FormatResolver()
    {
    }
    /// <summary>
    /// If conditions.dahs() is false, the default FlagBuilder is returned untouched. Otherwise two
    /// epog calls come first, and then each descriptor entry is dispatched on its parameter kind
    /// and then on its value kind. Entries whose kind matches none of the cases add nothing.
    /// </summary>
    public FlagBuilder ResolveFormat(int index)
    {
        ConditionSet conditions = FontLookup2.ebvc(index);
        FlagBuilder result = default(FlagBuilder);
        if (!conditions.dahs())
        {
            return result;
        }
        result.epog(true);
        result.epog(conditions.daht());
        FontDescriptor4 descriptor = GetDescriptor(FontLookup2.ebvd(index));
        using (System.Collections.Generic.List<PropertyEntry>.Enumerator entries = descriptor.dclu())
        {
            while (entries.MoveNext())
            {
                PropertyEntry entry = entries.Current;
                ParameterEntry parameter = entry.clly();
                switch (parameter.avsk())
                {
                    case ValueKind5.Numeric:
                        {
                            short level = conditions.dahs(parameter.avsl());
                            TaggedUnion value = entry.cllz();
                            switch (value.GetKind())
                            {
                                case ValueKind5.Numeric:
                                    result.epog(value.GetDhwValue(), level);
                                    break;
                                case ValueKind5.Boolean:
                                    // A numeric condition level drives a boolean value: it counts
                                    // as true when its magnitude is at least 16383. Example:
                                    // -20000 gives true and 10000 gives false. Widening to int
                                    // before Math.Abs avoids the OverflowException that Math.Abs
                                    // throws for a short of -32768.
                                    result.epog(value.GetGttValue(), System.Math.Abs((int)level) >= 16383);
                                    break;
                            }
                            break;
                        }
                    case ValueKind5.Boolean:
                        {
                            // The condition counts as met only when dahr reports
                            // CompareResult.Equal; every other comparison result counts as not
                            // met.
                            bool matches = conditions.dahr(parameter.avsm()) == CompareResult.Equal;
                            TaggedUnion value = entry.cllz();
                            switch (value.GetKind())
                            {
                                case ValueKind5.Numeric:
                                    result.epog(value.GetDhwValue(), ToLevel(matches, value.GetDhwValue()));
                                    break;
                                case ValueKind5.Boolean:
                                    result.epog(value.GetGttValue(), matches);
                                    break;
                            }
                            break;
                        }
                    case ValueKind5.Flags:
                        {
                            FlagTester tester = conditions.dahr(parameter.avsn());
                            bool isSet = false;
                            // The parameter's WeightKind chooses which FlagTester check is used;
                            // any other weight kind leaves isSet false.
                            switch (parameter.avso())
                            {
                                case WeightKind.Medium:
                                    isSet = tester.euxu();
                                    break;
                                case WeightKind.Thin:
                                    isSet = tester.euxt();
                                    break;
                                case WeightKind.Bold:
                                    isSet = tester.euxv();
                                    break;
                                case WeightKind.Regular:
                                    isSet = tester.euxw();
                                    break;
                            }
                            TaggedUnion value = entry.cllz();
                            switch (value.GetKind())
                            {
                                case ValueKind5.Numeric:
                                    result.epog(value.GetDhwValue(), ToLevel(isSet, value.GetDhwValue()));
                                    break;
                                case ValueKind5.Boolean:
                                    result.epog(value.GetGttValue(), isSet);
                                    break;
                            }
                            break;
                        }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Turns a boolean outcome into a level for numeric values. Example: true gives 32767. False
    /// gives -32768 if the modifiers include Negate or Invert, and 0 otherwise.
    /// </summary>
    private static short ToLevel(bool isSet, ModifierFlags modifiers)
    {
        if (isSet)
        {
            return 32767;
        }
        return (modifiers & (ModifierFlags.Negate | ModifierFlags.Invert)) != 0 ? (short)(-32768) : (short)0;
    }
    /// <summary>
    /// Returns the default FontStyle2 when query.bygb() is false. Otherwise it ORs every numeric
    /// entry value into modifiers and every boolean entry value into flags, so the order of entries
    /// does not change the result. The last constructor argument is true when the descriptor's name
    /// differs from a fixed StringTable entry.
    /// </summary>
    public FontStyle2 ResolveFontStyle(int index)
    {
        FontQuery query = FontLookup2.ebvb(index);
        if (!query.bygb())
        {
            return default(FontStyle2);
        }
        FontDescriptor4 descriptor = GetDescriptor(FontLookup2.ebvd(index));
        ModifierFlags modifiers = 0;
        FlagBits flags = 0;
        using (System.Collections.Generic.List<PropertyEntry>.Enumerator entries = descriptor.dclu())
        {
            while (entries.MoveNext())
            {
                TaggedUnion value = entries.Current.cllz();
                switch (value.GetKind())
                {
                    case ValueKind5.Numeric:
                        modifiers = modifiers | value.GetDhwValue();
                        break;
                    case ValueKind5.Boolean:
                        flags = flags | value.GetGttValue();
                        break;
                }
            }
        }
        return new FontStyle2(SlotKind.Font, modifiers, flags, query.bygb(), descriptor.dclt() != StringTable.cgza(1246023080));
    }
    /// <summary>
    /// Returns string.Empty rather than null when query.bygb() is false, and the descriptor is only
    /// looked up when it is needed.
    /// </summary>
    public string ResolveFontName(int index)
    {
        FontQuery query = FontLookup2.ebvb(index);
        string name = string.Empty;
        if (query.bygb())
        {
            FontDescriptor4 descriptor = GetDescriptor(FontLookup2.ebvd(index));
            name = descriptor.dclt();
        }
        return name;
    }
    public bool HasCustomSpacing(int index, float before, float after)
    {
        return false;
    }
    /// <summary>
    /// Builds a descriptor from the registry text on the first request for an id and returns the
    /// cached instance after that, so callers that share an id share one FontDescriptor4 object.
    /// </summary>
    private FontDescriptor4 GetDescriptor(System.Guid id)
    {
        if (!descriptors.ContainsKey(id))
        {
            string text = stringRegistry[id];
            FontDescriptor4 descriptor = new FontDescriptor4(text);
            descriptors.Add(id, descriptor);
        }
        return descriptors[id];
    }
}

internal sealed class NodeWithRole : VisitableNode2
{
    private readonly ParentNode container;
    private readonly FrameLayout role;
    public NodeWithRole(ParentNode parent, FrameLayout layout, string text)
    {
        container = parent;
        role = layout;
        cndi(text);
    }
    /// <summary>
    /// The visitor's aita call runs before base.ahgu and aitb runs after it, so these two calls
    /// bracket whatever the base traversal visits.
    /// </summary>
    public override void ahgu(ElementVisitor visitor)
    {
        visitor.aita(this);
        base.ahgu(visitor);
        visitor.aitb(this);
    }
    public ParentNode GetContainer()
    {
        return container;
    }
    public FrameLayout GetNodeRole()
    {
        return role;
    }
}

internal sealed class BinaryKeyPair : IDigestPair
{
    protected readonly byte[] primaryBytes;
    protected readonly byte[] secondaryBytes;
    /// <summary>
    /// Byte input passes through ByteUtil.bxfv, while the string overload converts its inputs with
    /// AsciiEncoder.awnp.
    /// </summary>
    public BinaryKeyPair(byte[] digest, byte[] salt)
    {
        primaryBytes = ByteUtil.bxfv(digest);
        secondaryBytes = ByteUtil.bxfv(salt);
    }
    public BinaryKeyPair(string digest, string salt)
    {
        primaryBytes = AsciiEncoder.awnp(digest);
        secondaryBytes = AsciiEncoder.awnp(salt);
    }
    /// <summary>
    /// Returns the stored array itself, so a caller that changes its contents changes the pair as
    /// well; Salt behaves the same way.
    /// </summary>
    public byte[] Digest()
    {
        return primaryBytes;
    }
    public byte[] Salt()
    {
        return secondaryBytes;
    }
}
