/// <summary>
/// Groups small internal helpers that share no state with one another: a measure-source holder, a
/// staged big-number computation, a formula-cell resolver, a builder that turns keyed entries into
/// a signer wrapper, caches of image, font-key and character-map results, chart plot spacing
/// arithmetic, a tag lookup over packets, a variance accumulator and a length-prefixed string
/// record. Several keep results in fields between calls, so call order matters. ShapeSolver checks
/// its fields for null to force its steps into sequence. ResourceKeyProvider fills each cache on
/// the first miss and reuses the stored result after that.
/// </summary>
internal sealed class TemplateEntry : IMeasureSource {
    private System.Collections.Hashtable nodeTable = new System.Collections.Hashtable();
    private System.Collections.Hashtable valueTable = new System.Collections.Hashtable();
    internal System.Collections.Hashtable PendingNodes = new System.Collections.Hashtable();
    internal System.Collections.Hashtable PendingValues = new System.Collections.Hashtable();
    /// <summary>
    /// MinScale and MaxScale start at -1, and GetValue reports MinScale, so it yields -1 until some
    /// code assigns the field.
    /// </summary>
    internal float MinScale = -1f;
    internal float MaxScale = -1f;
    private string title = string.Empty;
    private string subtitle = string.Empty;
    public TemplateEntry() {
    }
    public string GetUnit() {
        return string.Empty;
    }
    public float GetValue() {
        return MinScale;
    }
    public System.Collections.Hashtable GetNodeTable() {
        return nodeTable;
    }
    /// <summary>
    /// The table is stored by reference, so later changes the caller makes to it show through
    /// GetNodeTable; SetValueTable behaves the same way for the value table.
    /// </summary>
    public void SetNodeTable(System.Collections.Hashtable table) {
        nodeTable = table;
    }
    public System.Collections.Hashtable GetValueTable() {
        return valueTable;
    }
    public void SetValueTable(System.Collections.Hashtable table) {
        valueTable = table;
    }
    public string GetTitle() {
        return title;
    }
    public void SetTitle(string value) {
        title = value;
    }
    public string GetSubtitle() {
        return subtitle;
    }
    public void SetSubtitle(string value) {
        subtitle = value;
    }
    /// <summary>
    /// A static constant of 8 that does not depend on any instance's MinScale or MaxScale.
    /// </summary>
    public static float DefaultScale() {
        return 8f;
    }
    public IMeasureSource SetUnit(float unit) {
        return new TemplateEntry();
    }
    /// <summary>
    /// Returns zero for any pair of indices; GetRatio below does the same.
    /// </summary>
    public float GetDifference(int first, int second) {
        return 0f;
    }
    public float GetRatio(int first, int second) {
        return 0f;
    }
}
/// <summary>
/// Runs a fixed sequence over one set of inputs: SetInputs or SetSource, then BuildFirstTerm,
/// BuildSecondTerm, TryCommit, ComputeAlpha and ComputeBeta. Each step stores its result in a field
/// that later steps read, and the last three steps throw when a field they need is still null.
/// </summary>
internal sealed class ShapeSolver {
    protected BigNumber2 Base;
    protected BigNumber2 Factor;
    protected BigNumber2 Seed;
    protected RandomSource3 Context;
    protected BlockCipher Evaluator;
    /// <summary>
    /// These fields hold the results of one run; SetInputs does not clear them, so a second
    /// SetInputs leaves the earlier run's values in place until each step overwrites them.
    /// </summary>
    protected BigNumber2 FirstTerm;
    protected BigNumber2 MidTerm;
    protected BigNumber2 FirstResult;
    protected BigNumber2 Intermediate;
    protected BigNumber2 SecondResult;
    protected BigNumber2 Confirmed;
    protected BigNumber2 Alpha;
    protected BigNumber2 Beta;
    public void SetInputs(BigNumber2 baseValue, BigNumber2 factor, BigNumber2 seed, BlockCipher evaluator, RandomSource3 context) {
        Base = baseValue;
        Factor = factor;
        Seed = seed;
        Context = context;
        Evaluator = evaluator;
    }
    /// <summary>
    /// Base comes from the pair's first element and Factor from its second.
    /// </summary>
    public void SetSource(LookupPair pair, BigNumber2 seed, BlockCipher evaluator, RandomSource3 context) {
        SetInputs(pair.GetFirst(), pair.GetSecond(), seed, evaluator, context);
    }
    /// <summary>
    /// Must run before BuildSecondTerm, because it stores MidTerm and FirstResult, which
    /// BuildSecondTerm and ComputeSecondTerm read without a null check.
    /// </summary>
    public BigNumber2 BuildFirstTerm() {
        BigNumber2 digest = SignatureHelper.SignDigest(Evaluator, Base, Factor);
        // MidTerm is kept in a field because ComputeSecondTerm passes it to anvv again later.
        MidTerm = BuildMidTerm();
        FirstResult = digest.anwk(Seed).anwa(Base).anvv(Factor.anvv(MidTerm, Base)).anwa(Base);
        return FirstResult;
    }
    public BigNumber2 BuildSecondTerm(BigNumber2 value) {
        // FirstTerm is the incoming value reduced against Base; TryCommit and ComputeAlpha both
        // require it to be non-null.
        FirstTerm = SignatureHelper.ReduceModulo(Base, value);
        Intermediate = SignatureHelper.SignWithNonce(Evaluator, Base, FirstTerm, FirstResult);
        SecondResult = ComputeSecondTerm();
        return SecondResult;
    }
    protected BigNumber2 BuildMidTerm() {
        return SignatureHelper.DeriveSecret(Evaluator, Base, Factor, Context);
    }
    private BigNumber2 ComputeSecondTerm() {
        return Seed.anvv(Intermediate, Base).anwk(FirstTerm).anwa(Base).anvv(MidTerm, Base);
    }
    /// <summary>
    /// Confirmed is set only when the recomputed value equals the argument; on a mismatch the
    /// method returns false and leaves Confirmed as it was, so ComputeAlpha still throws if no
    /// earlier call matched.
    /// </summary>
    public bool TryCommit(BigNumber2 value) {
        if (FirstTerm == null || FirstResult == null || SecondResult == null) {
            throw new djp(StringPool.Lookup(-188391133));
        }
        if (SignatureHelper.SignWithTwoNonces(Evaluator, Base, FirstTerm, FirstResult, SecondResult).Equals(value)) {
            Confirmed = value;
            return true;
        }
        return false;
    }
    public BigNumber2 ComputeAlpha() {
        if (FirstTerm == null || Confirmed == null || SecondResult == null) {
            throw new djp(StringPool.Lookup(-188390967));
        }
        Alpha = SignatureHelper.SignWithThreeTerms(Evaluator, Base, FirstTerm, Confirmed, SecondResult);
        return Alpha;
    }
    /// <summary>
    /// Alpha is checked although the computation does not use it, which forces ComputeAlpha to have
    /// run first.
    /// </summary>
    public BigNumber2 ComputeBeta() {
        if (SecondResult == null || Confirmed == null || Alpha == null) {
            throw new djp(StringPool.Lookup(-188387699));
        }
        Beta = SignatureHelper.SignRaw(Evaluator, Base, SecondResult);
        return Beta;
    }
}
/// <summary>
/// Built with formula bytes, it replaces each matching formula cell with a new cell holding a copy
/// of those bytes; built with null, it removes the matching cell and writes the cell's stored value
/// back into the buffer.
/// </summary>
internal sealed class FormulaRecordResolver : IMatchTest {
    private CellCollection3 cells;
    private IItemStore itemStore;
    private byte[] formulaData;
    /// <summary>
    /// A single CellValue2 instance is reused for every match and handed to buffer.SetItem each
    /// time.
    /// </summary>
    private CellValue2 cellValue = new CellValue2();
    public FormulaRecordResolver(Worksheet2 sheet, byte[] data) {
        cells = sheet.aier;
        itemStore = sheet.aihd().bctj;
        formulaData = data;
        // The shared value is marked as a formula only when bytes were given; in the null case,
        // Matches sets the kind from each removed cell instead.
        if (formulaData != null) {
            cellValue.akts = ValueKind11.Formula;
        }
    }
    public bool Matches(ValueBuffer buffer, int index) {
        if (buffer.GetHandle(index) == ValueKind11.Formula) {
            // The cell's position in the collection is read through buffer.GetLength at the same
            // index.
            int cellIndex = buffer.GetLength(index);
            FormulaCell2 cell = cells.Cells[cellIndex];
            if (formulaData != null) {
                // Each replacement gets its own copy, so no two cells share a byte array and none
                // shares the caller's array.
                byte[] copy = new byte[formulaData.Length];
                System.Array.Copy(formulaData, 0, copy, 0, formulaData.Length);
                FormulaCell2 replacement = new FormulaCell2(cell.auqm, (int)cell.auqn, copy);
                replacement.auqu(false);
                cells.Replace(cellIndex, replacement);
                // The buffer entry changes only when IsFull is true; otherwise only the cell
                // collection is updated.
                if (buffer.IsFull()) {
                    cellValue.aktt = replacement;
                    buffer.SetItem(index, cellValue);
                }
            } else {
                // The cell was read before removal, so its kind and value are still available
                // below.
                cells.RemoveAt(cellIndex);
                cellValue.akts = cell.auqk;
                // String values go into the buffer as the result of a name lookup in the item
                // store, not as the raw string.
                if (cell.auqk == ValueKind11.String) {
                    cellValue.aktt = itemStore.FindName((string)cell.auql);
                } else {
                    cellValue.aktt = cell.auql;
                }
                buffer.SetItem(index, cellValue);
            }
            // True means the entry was a formula and was handled; an entry of any other kind is
            // left untouched and false is returned.
            return true;
        }
        return false;
    }
}
internal sealed class ColorProvider {
    internal int Percent;
    internal double[] FirstValues;
    internal double[] SecondValues;
    internal double FirstTotal;
    internal double SecondTotal;
    internal int FirstIndex;
    internal int SecondIndex;
    internal int ThirdIndex;
    internal int FourthIndex;
    internal System.Collections.ArrayList Items;
    internal System.Drawing.SizeF Size = new System.Drawing.SizeF(0f, 0f);
    internal ColorProvider() {
    }
    /// <summary>
    /// Float division with no clamping: a Percent of 35 gives 0.35 and 150 gives 1.5.
    /// </summary>
    internal float GetFraction() {
        return Percent / 100f;
    }
}
internal sealed class ContainerBuilder {
    private ObjectIdentifier identifier;
    private NullFilter filter;
    /// <summary>
    /// entries maps each identifier to its entry, while order keeps the keys in insertion order for
    /// the attribute block built in CreateWithExpression.
    /// </summary>
    private System.Collections.IDictionary entries = StreamUtil.CreateDictionary();
    private System.Collections.IList order = StreamUtil.CreateArrayList();
    public ContainerBuilder() {
    }
    public void SetName(string name) {
        identifier = new ObjectIdentifier(name);
    }
    public void SetOptions(bool enabled) {
        filter = NullFilter.agii(enabled);
    }
    public void AddEntryFromStream(string name, bool critical, SerializableBase value) {
        AddEntry(name, critical, value.Serialize());
    }
    /// <summary>
    /// Assigns through the indexer, so adding a name again replaces the stored entry while its key
    /// is appended to order once more.
    /// </summary>
    public void AddEntry(string name, bool critical, byte[] value) {
        ObjectIdentifier key = new ObjectIdentifier(name);
        entries[key] = new EffectEntry(critical, new AsnOctetString(value));
        order.Add(key);
    }
    public void AddKeyedEntryFromStream(ObjectIdentifier key, bool critical, SerializableBase value) {
        AddKeyedEntry(key, critical, value.Serialize());
    }
    /// <summary>
    /// Unlike AddEntry, this goes through IDictionary.Add rather than the indexer.
    /// </summary>
    public void AddKeyedEntry(ObjectIdentifier key, bool critical, byte[] value) {
        entries.Add(key, new EffectEntry(critical, new AsnOctetString(value)));
        order.Add(key);
    }
    public SignerInfoWrapper CreateFromName(string name, byte[] data) {
        return CreateWithExpression(name, data, null);
    }
    /// <summary>
    /// identifier and filter stay null unless SetName and SetOptions were called first, and they
    /// are passed on as they are.
    /// </summary>
    public SignerInfoWrapper CreateWithExpression(string name, byte[] data, BigNumber2 expression) {
        // A null name throws before anything is built; data is not checked here.
        if (name == null) {
            throw new System.ArgumentException(StringPool.Lookup(-188454397));
        }
        EncodedPair2 pair = new EncodedPair2(new Algorithm(new ObjectIdentifier(name), (SerializableBase)Defaults.kdx), data);
        AlertData attributes = null;
        // With no added entries the attribute block is null rather than empty.
        if (order.Count != 0) {
            attributes = new AlertData(order, entries);
        }
        // A header is included only when an expression is supplied; CreateFromName and
        // CreateFromKey pass null.
        Header header = expression == null ? null : new Header(expression);
        return new SignerInfoWrapper(new PackageWriter4(pair, identifier, header, filter, attributes));
    }
    public SignerInfoWrapper CreateFromKey(ObjectIdentifier key, byte[] data) {
        return CreateFromName(key.GetIdentifier(), data);
    }
    public SignerInfoWrapper CreateFromKeyWithExpression(ObjectIdentifier key, byte[] data, BigNumber2 expression) {
        return CreateWithExpression(key.GetIdentifier(), data, expression);
    }
}
internal abstract class ResourceKeyProvider {
    private int nameCounter;
    private int imageCounter;
    /// <summary>
    /// Every generated image name and font key is joined onto this path through CombinePath.
    /// </summary>
    private readonly string basePath;
    /// <summary>
    /// One buffer shared by all BuildFilteredText calls and cleared at the start of each.
    /// </summary>
    private readonly System.Text.StringBuilder textBuilder = new System.Text.StringBuilder();
    private readonly System.Collections.Hashtable imageCache = new System.Collections.Hashtable();
    private readonly System.Collections.Hashtable convertedImages = new System.Collections.Hashtable();
    private readonly System.Collections.Hashtable cmapCache = new System.Collections.Hashtable();
    private readonly System.Collections.Hashtable fontKeys = new System.Collections.Hashtable();
    private readonly System.Collections.Hashtable uniqueNames = new System.Collections.Hashtable();
    private RecordInfo state = new RecordInfo();
    protected ResourceKeyProvider(string basePath) {
        this.basePath = basePath;
    }
    internal virtual string ComputeKeyName(TextMeasurer4 font) {
        return GetFontKey(font);
    }
    /// <summary>
    /// Converts the bytes first, then looks up the part by a hash of the converted bytes; on a miss
    /// it builds and stores a new part, so the image counter advances only for content not seen
    /// before.
    /// </summary>
    internal virtual CachedPart GetCachedResult(byte[] data) {
        data = ConvertImage(data);
        int hash = Hasher2.abhq(data);
        CachedPart part = (CachedPart)imageCache[hash];
        if (part == null) {
            part = new CachedPart(BuildImageName(data), BiffStreamReader.adlq(data), data);
            imageCache[hash] = part;
        }
        return part;
    }
    [ToggleAttribute(true)]
    internal virtual void Reset() {
    }
    /// <summary>
    /// A known key returns its stored name. A new key gets the prefix plus the counter value before
    /// incrementing: the first new key gets the prefix with 0, the next the prefix with 1, and
    /// repeating the first key gives the prefix with 0 again.
    /// </summary>
    internal string GetUniqueName(string key) {
        string name = (string)uniqueNames[key];
        if (name != null) {
            return name;
        }
        string prefix = StringPool.Lookup(-187838494);
        int index = nameCounter;
        nameCounter = index + 1;
        name = prefix + index.ToString();
        uniqueNames[key] = name;
        return name;
    }
    private byte[] ConvertImage(byte[] data) {
        // Keyed by the array instance, so one array instance is converted only once, while an
        // equal array from elsewhere is converted again.
        byte[] converted = (byte[])convertedImages[data];
        if (converted == null) {
            converted = StreamUtil2.buzh(data);
            convertedImages[data] = converted;
        }
        return converted;
    }
    /// <summary>
    /// Keeps only the code points whose index in the font's character map is zero or more, in input
    /// order. For three code points where only the second maps to a negative index, the result
    /// holds the first and third.
    /// </summary>
    internal string BuildFilteredText(TextMeasurer4 font, string text) {
        CmapTableData cmap = GetCmap(font);
        textBuilder.Length = 0;
        IndexRange2[] codePoints = CharMapper.GetInstance().ToCodePoints(text);
        for (int i = 0; i < codePoints.Length; i++) {
            if (cmap.aapf(codePoints[i].Start) >= 0) {
                string chars = CharMapper.GetInstance().CodePointToString(codePoints[i].Start);
                textBuilder.Append(chars);
            }
        }
        return textBuilder.ToString();
    }
    /// <summary>
    /// This is the same lookup BuildFilteredText tests; a negative result means the filter drops
    /// that code point.
    /// </summary>
    internal int GetIndexOf(TextMeasurer4 font, int codePoint) {
        return GetCmap(font).aapf(codePoint);
    }
    /// <summary>
    /// Cached by font key, so fonts that report the same active file share one map.
    /// </summary>
    private CmapTableData GetCmap(TextMeasurer4 font) {
        string key = GetFontKey(font);
        CmapTableData cmap = (CmapTableData)cmapCache[key];
        if (cmap == null) {
            cmap = new CmapTableData(font, false, true);
            cmapCache[key] = cmap;
        }
        return cmap;
    }
    /// <summary>
    /// The name is the pooled prefix, then a running index starting at 1, then the text adlr
    /// returns for the detected format, all joined onto the base path.
    /// </summary>
    private string BuildImageName(byte[] data) {
        ImageFormatCode format = BiffStreamReader.adlt(data);
        System.Text.StringBuilder name = new System.Text.StringBuilder(16);
        name.Append(StringPool.Lookup(-187815425));
        name.Append(NextImageIndex());
        name.Append(BiffStreamReader.adlr(format));
        return CombinePath(name.ToString());
    }
    /// <summary>
    /// The first request for an active file creates a key from a new GUID. Later requests for that
    /// file return the same key, so keys stay stable within one provider but differ between
    /// providers.
    /// </summary>
    private string GetFontKey(TextMeasurer4 font) {
        string key = (string)fontKeys[font.ActiveFile()];
        if (key == null) {
            System.Guid guid = System.Guid.NewGuid();
            string guidText = guid.ToString(StringPool.Lookup(-187799626));
            key = CombinePath(guidText + StringPool.Lookup(-187838478));
            fontKeys.Add(font.ActiveFile(), key);
        }
        return key;
    }
    private string CombinePath(string name) {
        return UriPathHelper.JoinPath(basePath, name);
    }
    /// <summary>
    /// Pre-increment, so the first image gets 1, while the counter in GetUniqueName begins at 0.
    /// </summary>
    private int NextImageIndex() {
        return ++imageCounter;
    }
    internal RecordInfo GetState() {
        return state;
    }
    internal void SetState(RecordInfo value) {
        state = value;
    }
    /// <summary>
    /// Returns the character-map cache, keyed by font key.
    /// </summary>
    internal System.Collections.Hashtable GetNameCache() {
        return cmapCache;
    }
    /// <summary>
    /// Returns the image part cache, keyed by the hash of converted bytes.
    /// </summary>
    protected System.Collections.Hashtable GetHashCache() {
        return imageCache;
    }
}
/// <summary>
/// Holds the margins and gap that the bar-width and bottom calculations read. It owns a brush set
/// that Dispose releases.
/// </summary>
internal sealed class PlotMetrics : IScopeSource, System.IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private ChartArea area;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BrushSet brushes;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ChartLineStyle lineStyle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float leftMargin;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float topMargin;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float rightMargin;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float bottomMargin;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float gap;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool disposed;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.ArrayList Entries = new System.Collections.ArrayList();
    internal PlotMetrics(ChartArea chartArea) {
        area = chartArea;
        // Both style objects are set to fill style 1 and Color.Empty right after they are created.
        lineStyle = new ChartLineStyle(chartArea, (RenderContext2)6);
        brushes = new BrushSet(chartArea, this, (CellKind4)4);
        brushes.bcgm((FillStyle4)1);
        brushes.bcgl(System.Drawing.Color.Empty);
        lineStyle.aede((FillStyle4)1);
        lineStyle.aedh(System.Drawing.Color.Empty);
    }
    internal ChartArea GetOwner() {
        return area;
    }
    /// <summary>
    /// GetAxis and GetScope return the same line style object under different types, and GetPane
    /// and GetContext do the same for the brush set.
    /// </summary>
    public ChartLineStyle GetAxis() {
        return lineStyle;
    }
    public CellBorder GetScope() {
        return lineStyle;
    }
    internal BrushSet GetPane() {
        return brushes;
    }
    public CellFormat5 GetContext() {
        return brushes;
    }
    internal float GetLeftMargin() {
        return leftMargin;
    }
    internal void SetLeftMargin(float value) {
        leftMargin = value;
    }
    internal float GetTopMargin() {
        return topMargin;
    }
    internal void SetTopMargin(float value) {
        topMargin = value;
    }
    internal float GetRightMargin() {
        return rightMargin;
    }
    internal void SetRightMargin(float value) {
        rightMargin = value;
    }
    internal float GetBottomMargin() {
        return bottomMargin;
    }
    internal void SetBottomMargin(float value) {
        bottomMargin = value;
    }
    internal float GetGap() {
        return gap;
    }
    internal void SetGap(float value) {
        gap = value;
    }
    /// <summary>
    /// With a left value of 10 and a right value of 40 the result is 30; only the right value is
    /// halved.
    /// </summary>
    internal float GetCenterX() {
        return GetLeftMargin() + GetRightMargin() / 2f;
    }
    /// <summary>
    /// Example: right 300, groupCount 3, barCount 2 and adcv 50 give a span of 100 and an overlap
    /// of 0.5, so the width is 100 / 2.5 = 40. useGap takes the span from the gap instead. The
    /// division is floating point, so a groupCount of zero yields infinity or NaN rather than an
    /// exception.
    /// </summary>
    internal float ComputeBarWidth(bool useGap, int groupCount, int barCount) {
        float overlap = area.adcv() / 100f;
        float span = 0f;
        if (useGap) {
            span = GetGap() / groupCount;
        } else {
            span = GetRightMargin() / groupCount;
        }
        return span / (barCount + overlap);
    }
    /// <summary>
    /// A bottom of 120 with adcu 20 gives 120 / 1.2 = 100; with adcu 0 the bottom is returned
    /// unchanged.
    /// </summary>
    internal float ComputeScaledBottom() {
        float scale = area.adcu() / 100f;
        return GetBottomMargin() / (1f + scale);
    }
    public void Dispose() {
        DisposeCore(true);
        System.GC.SuppressFinalize(this);
    }
    /// <summary>
    /// The disposed flag turns repeat calls into no-ops. Brushes are disposed only when disposing
    /// is true, and the line style is not disposed here.
    /// </summary>
    protected void DisposeCore(bool disposing) {
        if (!disposed) {
            if (disposing && brushes != null) {
                brushes.Dispose();
            }
            disposed = true;
        }
    }
}
internal sealed class ExtensionProvider {
    private readonly Packet2[] packets;
    internal ExtensionProvider(Packet2[] items) {
        packets = items;
    }
    /// <summary>
    /// A linear scan that returns the first packet with the tag, or null when none has it.
    /// </summary>
    public Packet2 FindByKind(AlphaMode kind) {
        for (int i = 0; i != packets.Length; i++) {
            if (packets[i].GetTag() == kind) {
                return packets[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns null when no packet has tag 1; the cast throws InvalidCastException if the packet
    /// found is not a ResourcePacket.
    /// </summary>
    public ResourcePacket FindDefault() {
        Packet2 packet = FindByKind((AlphaMode)1);
        if (packet != null) {
            return (ResourcePacket)(object)packet;
        }
        return null;
    }
    internal Packet2[] GetItems() {
        return packets;
    }
    /// <summary>
    /// Order-sensitive: two providers holding the same packets in a different order are not equal.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj == this) {
            return true;
        }
        ExtensionProvider other = obj as ExtensionProvider;
        if (other == null) {
            return false;
        }
        if (other.packets.Length != packets.Length) {
            return false;
        }
        for (int i = 0; i != packets.Length; i++) {
            if (!other.packets[i].Equals(packets[i])) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// XOR does not depend on order, so providers that Equals calls equal always hash alike, and so
    /// do arrays holding the same packets in another order; an empty array hashes to 0.
    /// </summary>
    public override int GetHashCode() {
        int hash = 0;
        foreach (object packet in packets) {
            hash ^= packet.GetHashCode();
        }
        return hash;
    }
}
internal sealed class NullCancellationChecker : ProcessStep {
    /// <summary>
    /// A shared instance whose HasWork always reports false.
    /// </summary>
    internal static readonly NullCancellationChecker Instance = new NullCancellationChecker();
    public override bool HasWork() {
        return false;
    }
}
internal sealed class CcittFilter : BuilderBase {
    private RandomSource3 random;
    /// <summary>
    /// Must be called before BuildResult; otherwise KeyBlock is given a null source.
    /// </summary>
    public void SetSource(BitLayout layout) {
        random = layout.ajgq();
    }
    public KeyPair BuildResult() {
        // The pair holds both the block's blob form and the block itself.
        KeyBlock block = new KeyBlock(random);
        return new KeyPair(block.ToBlob(), block);
    }
}
internal sealed class CountCollector : Accumulator {
    /// <summary>
    /// Selects the divisor: count when true, count - 1 when false.
    /// </summary>
    private readonly bool population;
    private int count;
    private double sumOfSquares;
    private double sum;
    /// <summary>
    /// first and second pass through to the base constructor, whose middle argument is fixed to
    /// false.
    /// </summary>
    public CountCollector(bool population, bool first, bool second) : base(first, false, second) {
        this.population = population;
    }
    /// <summary>
    /// Row and column are ignored; all three totals return to zero.
    /// </summary>
    public override void Reset(int row, int column) {
        count = 0;
        sumOfSquares = 0d;
        sum = 0d;
    }
    protected override bool AcceptsNull() {
        return false;
    }
    protected override bool AcceptsNaN() {
        return false;
    }
    /// <summary>
    /// AddOne and AddCount raise only the count, so the items they add enter the variance as zeros.
    /// </summary>
    protected override Cell2 AddOne() {
        count++;
        return null;
    }
    protected override Cell2 AddCount(int amount) {
        count += amount;
        return null;
    }
    /// <summary>
    /// A zero value adds nothing to the sums but is still counted; flag is not read.
    /// </summary>
    protected override Cell2 AddValue(double value, bool flag) {
        count++;
        if (value != 0d) {
            sum += value;
            sumOfSquares += value * value;
        }
        return null;
    }
    /// <summary>
    /// Adding value v with weight w matches calling AddValue w times: the sum grows by v*w and the
    /// sum of squares by v*v*w.
    /// </summary>
    protected override Cell2 AddWeightedValue(double value, int weight) {
        count += weight;
        if (value != 0d) {
            double weighted = value * weight;
            sum += weighted;
            sumOfSquares += value * weighted;
        }
        return null;
    }
    /// <summary>
    /// For values 1, 2 and 3: count 3, sum 6, sum of squares 14. Population: 14/3 - 4 ≈ 0.667.
    /// Sample: (14 - 12) / 2 = 1. Population needs at least one item and sample at least two;
    /// otherwise DivByZero is returned.
    /// </summary>
    public override Cell2 ComputeVariance() {
        double variance = 0d;
        if (population) {
            if (count > 0) {
                double mean = sum / count;
                variance = sumOfSquares / count - mean * mean;
            } else {
                return ErrorValue.DivByZero;
            }
        } else if (count > 1) {
            variance = (sumOfSquares - sum / count * sum) / (count - 1);
        } else {
            return ErrorValue.DivByZero;
        }
        return new NumberValue(variance);
    }
}
internal sealed class StringRecord : PayloadRecord {
    internal StringRecord(string text) {
        SetKind((short)4109);
        // Null or empty text produces a 4-byte payload of zeros.
        if (string.IsNullOrEmpty(text)) {
            SetSize((short)4);
            payload = new byte[4];
            return;
        }
        // Cut to 255 characters because the length is stored in the single byte payload[2].
        if (text.Length > 255) {
            text = text.Substring(0, 255);
        }
        // UTF-16 little-endian uses two bytes per char: "abc" gives 6 bytes, a size of 10 and
        // payload[2] = 3, while the first two payload bytes stay zero.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text);
        SetSize((short)(4 + bytes.Length));
        payload = new byte[GetSize()];
        payload[2] = (byte)text.Length;
        payload[3] = 1;
        System.Array.Copy(bytes, 0, payload, 4, bytes.Length);
    }
}
