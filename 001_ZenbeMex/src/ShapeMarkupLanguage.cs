/*
 * Unrelated helpers that share no state with one another. A codec factory dispatches on a
 * descriptor's kind. A stream encryptor pairs a key with either a preset or a freshly random
 * initialization vector. A navigation subclass copies its binding and flags into paragraph info. A
 * keyed node serializes a key with optional settings and ranges. A paragraph adapter supplies its
 * computed list label as replacement text or a run, and a string metric scores two strings by how
 * their keyword counts differ.
 */
using System;
using System.Security.Cryptography;
using ZenbeMex;
using ZenbeMex.Lists;

internal abstract class CodecBase2
{
    protected CodecBase2() { }

    /// <summary>
    /// Returns the codec for the kind given by the descriptor.
    /// </summary>
    /// <exception cref="System.InvalidOperationException">Thrown on an unknown kind.</exception>
    public static CodecBase2 Create(CodecDescriptor mgr, int thresholdVersion)
    {
        // Only kinds 0 and 3 are supported, and the threshold version is passed through unchanged.
        // Every other kind throws InvalidOperationException.
        switch (mgr.GetKind())
        {
            case 0:
                return ByteCodec.Create(mgr, thresholdVersion);
            case 3:
                return StreamCodec.Create(mgr, thresholdVersion);
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076910776));
        }
    }

    public abstract int Count();

    public abstract void Assign(AttributeSet2 reader);

    public abstract int Read(int index);
}

internal sealed class StreamEncryptor2
{
    /// <summary>
    /// Null when the instance is built from an IRowSource; that null is still passed on to every
    /// LockedRandom created.
    /// </summary>
    private readonly RandomSource3 random;

    private IRowSource rowSource;

    /// <summary>
    /// The initialization vector.
    /// </summary>
    private byte[] iv;

    public StreamEncryptor2() : this(KeyFactory.GetDefaultRandom(), false)
    {
    }

    /// <exception cref="ArgumentNullException">
    /// <paramref name="factory"/> is <c>null</c>.
    /// </exception>
    public StreamEncryptor2(RandomSource3 factory, bool securityAlgorithms)
    {
        // A null random source is rejected. The CbcEngine built here becomes the row source and
        // receives the securityAlgorithms flag.
        if (factory == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077783894));

        this.random = factory;
        this.rowSource = new CbcEngine(this.random, securityAlgorithms);
    }

    public StreamEncryptor2(IRowSource helper)
    {
        this.random = null;
        this.rowSource = helper;
    }

    /// <summary>
    /// Sets the initialization vector.
    /// </summary>
    public StreamEncryptor2 SetIv(byte[] saltValue)
    {
        // Stores the array reference and returns this for chaining. Every stream created
        // afterwards reuses this vector, and setting null restores a random vector for each
        // stream.
        iv = saltValue;
        return this;
    }

    public LockedRandom CreateEncryptingStream(IHashSource key, KeyParameter parameters, bool ignoreErrors)
    {
        byte[] vector = iv;
        if (vector == null)
        {
            // Without a preset vector, a fresh one sized to the hash is filled with random bytes
            // for this stream only.
            vector = new byte[key.GetHashSize()];

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(vector);
        }

        // The key is initialized with the parameters before it is wrapped in the cipher output.
        key.Initialize(true, parameters);

        // The row is requested in bits. GetHashSize counts bytes, as the vector size above shows,
        // so a hash size of 16 gives a 16-byte vector and row 128.
        return new LockedRandom(this.random, new CipherOutput(key, vector, this.rowSource.GetRow(key.GetHashSize() * 8)), ignoreErrors);
    }
}

internal sealed class ContextBuilder2 : NavigationController
{
    public ContextBuilder2(ContextOptions reader) : base(reader, new DefaultOptions7())
    {
    }

    public DrawingBuilder CreateResult()
    {
        return GetPosition();
    }

    public void ApplyRequest(ParagraphInfo textBoxes)
    {
        // The binding is copied into a fresh builder. Flags are set on textBoxes before the built
        // records are copied into its items.
        RecordBuilder txbxReader = new RecordBuilder();
        GetBinding().AcceptCopy(txbxReader);
        textBoxes.SetFlags(context.GetFlags());
        txbxReader.Build().CopyTo(textBoxes.GetItems());
    }
}

internal sealed partial class KeyedSequence : NodeBase2
{
    private readonly ChildKey key;
    private readonly RenderSettings settings;
    private readonly ArgumentList arguments;

    public KeyedSequence(ChildKey key, RenderSettings settings, DataRange[] ranges)
    {
        // Only the key is required. When ranges is null, arguments stays null; otherwise the
        // ranges are wrapped in a ValueCollection2.
        this.key = key ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928003));
        this.settings = settings;
        this.arguments = ranges == null ? (ArgumentList)null : new ValueCollection2(ranges);
    }

    public static KeyedSequence FromObject(object obj)
    {
        if (obj == null) return null;
        // A null input gives null, and an existing KeyedSequence is returned unchanged rather than
        // wrapped again.
        if (obj is KeyedSequence op) return op;
        return new KeyedSequence(ArgumentList.GetInstance(obj));
    }

    public static KeyedSequence FromSource(SourceStream obj, bool explicitly)
    {
        return new KeyedSequence(ArgumentList.GetInstance(obj, explicitly));
    }

    public static KeyedSequence FromSourceRaw(SourceStream obj, bool expPar)
    {
        return new KeyedSequence(ArgumentList.GetTaggedInstance(obj, expPar));
    }

    public ChildKey GetPrimary() { return key; }

    public RenderSettings GetSecondary()
    {
        return settings;
    }

    /// <summary>
    /// Returns the same settings object as GetSecondary.
    /// </summary>
    public RenderSettings GetSecondaryReference()
    {
        return settings;
    }

    public override AsnObject ToCollection()
    {
        // The key always comes first; settings and arguments are added through AddOptional.
        ItemList5 items = new ItemList5(3);
        items.Add(key);
        items.AddOptional(settings, arguments);

        return new ValueCollection2(items);
    }
}

internal sealed class ListLabelParagraph : IParagraphSource2
{
    private readonly Paragraph paragraph;
    private readonly int endOffset;

    internal ListLabelParagraph(Paragraph para, int endOff)
    {
        paragraph = para;
        endOffset = endOff;
    }

    NodeRange IParagraphSource2.InsertBookmark(string name)
    {
        BookmarkStart bookmarkStart = new BookmarkStart(GetDocument(), name);
        BookmarkEnd bookmarkEnd = new BookmarkEnd(GetDocument(), name);

        // Both bookmark nodes are appended, adjacent, at the end of the paragraph. NodeRange.Empty
        // is returned rather than a range covering them.
        paragraph.AppendChild(bookmarkStart);
        paragraph.AppendChild(bookmarkEnd);

        return NodeRange.Empty;
    }

    int IParagraphSource2.GetEndOffset()
    {
        return endOffset;
    }

    bool IParagraphSource2.get_OmitPageNumber()
    {
        return false;
    }

    Paragraph IParagraphSource2.OwnerParagraph
    {
        get { return paragraph; }
    }

    string IParagraphSource2.GetReplacementText()
    {
        return GetListLabel();
    }

    NodeRange IParagraphSource2.CreateReplacementNodes()
    {
        Run run = new Run(GetDocument(), GetListLabel());
        return new NodeRange(run, run);
    }

    /// <summary>
    /// Returns the computed list label of the paragraph.
    /// </summary>
    /// <returns>A piece of text.</returns>
    private string GetListLabel()
    {
        // The list id is read under key 1120 and the level index under key 1110, each cast from
        // GetLength to int.
        int listId = (int)((ILegacyCollection)paragraph).GetLength(1120);
        int levelIndex = (int)((ILegacyCollection)paragraph).GetLength(1110);

        List list = paragraph.Document.Lists.FindList(listId);
        // A new tracker is built on every call, so no numbering state carries over between labels.
        ListNumberTracker tracker = new ListNumberTracker(list);
        tracker.AdvanceToList(list, levelIndex);

        return ListLabeler.GetLabel(tracker, null, null);
    }

    bool IParagraphSource2.HasLabel
    {
        get { return true; }
    }

    bool IParagraphSource2.IsResultOnly()
    {
        return true;
    }

    bool IParagraphSource2.IsUpdatable()
    {
        return false;
    }

    /// <summary>
    /// This adapter has no field index; both overloads throw InvalidOperationException.
    /// </summary>
    int IParagraphSource2.GetFieldIndex(string newName)
    {
        throw new InvalidOperationException();
    }

    int IParagraphSource2.GetFieldIndex()
    {
        throw new InvalidOperationException();
    }

    private Document GetDocument()
    {
        return paragraph.FetchDocument();
    }
}

internal sealed class TokenSimilarityMetric : StringMetric
{
    private readonly double scale;
    private readonly IKeywordIndex keywordIndex;
    private readonly CollectionMerger<string> merger;

    public TokenSimilarityMetric() : this(new ReferenceDescriptor())
    {
    }

    public TokenSimilarityMetric(IKeywordIndex awareOfStopWords)
    {
        // Scale for GetAverage: two strings of lengths 100 and 50 give 100 × 50 × scale ≈ 0.67.
        scale = 0.0001340000017080456;
        keywordIndex = awareOfStopWords;
        merger = new CollectionMerger<string>();
    }

    private double CountDifference(System.Collections.ObjectModel.Collection<string> s1, System.Collections.ObjectModel.Collection<string> s2)
    {
        System.Collections.ObjectModel.Collection<string> commonWords = merger.Union(s1, s2);

        int differenceValue = 0;

        // For each word the merger's union yields, the absolute difference of its counts in the
        // two lists is added. If the union yields a, b and c once each for [a, a, b] and [a, c],
        // the sum is 1 + 1 + 1 = 3.
        foreach (string commonWord in commonWords)
        {
            int countW1by1 = 0;
            for (int i1 = 0; i1 < s1.Count; i1++)
            {
                if (s1[i1].Equals(commonWord))
                    countW1by1++;
            }
            int countW2by1 = 0;
            for (int i2 = 0; i2 < s2.Count; i2++)
            {
                if (s2[i2].Equals(commonWord))
                    countW2by1++;
            }
            if (countW1by1 > countW2by1)
                differenceValue = differenceValue + (countW1by1 - countW2by1);
            else
                differenceValue = differenceValue + (countW2by1 - countW1by1);
        }
        return differenceValue;
    }

    public override double GetRatio(string w1, string w2)
    {
        if (w1 != null && w2 != null)
        {
            // GetTotal passes both keyword lists to merger.Concatenate before the merger's totals
            // are read here. The ratio is (total − difference) / total, so totals 3 + 2 with
            // difference 3 give 0.4. A null input or zero totals give 0.
            double d = GetTotal(w1, w2);
            int maxSub = merger.GetTotalCountA() + merger.GetTotalCountB();
            if (maxSub != 0)
                return ((double)(maxSub - d) / (double)maxSub);
        }

        return 0;
    }

    public override string GetLabel(string w1, string w2)
    {
        throw new NotSupportedException();
    }

    public override double GetAverage(string s1, string s2)
    {
        if (s1 != null && s2 != null)
        {
            double lengthW1 = s1.Length;
            double lengthW2 = s2.Length;
            return lengthW1 * lengthW2 * scale;
        }
        return 0;
    }

    public override double GetTotal(string w1, string w2)
    {
        System.Collections.ObjectModel.Collection<string> s1 = keywordIndex.GetKeywords(w1);
        System.Collections.ObjectModel.Collection<string> s2 = keywordIndex.GetKeywords(w2);

        merger.Concatenate(s1, s2);
        return CountDifference(s1, s2);
    }

    public override string GetDefaultRatio()
    {
        return StringTable2.Lookup(-2077839499);
    }

    public override string GetDefaultAverage()
    {
        return StringTable2.Lookup(-2077839870);
    }
}
