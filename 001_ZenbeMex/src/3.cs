/*
 * Gathers unrelated internal helpers of a document library: fixed metric presets, plain data
 * holders, an HTML insertion job that saves the current section's layout and puts it back after
 * the insert, and a package container whose With* methods build new containers from the old one's
 * package slots. Loading progress is pushed to a callback, and any exception the callback throws
 * is wrapped before it propagates. Byte blobs round-trip through a count-prefixed table of UTF-16
 * lengths. Format readers and writers are looked up through a fixed chain of registries, where the
 * first non-null answer wins.
 */
using ZenbeMex;
using ZenbeMex.Loading;

/// <summary>
/// Immutable metric set; each instance also builds its BlockTransform once, so every GetGeometry
/// call returns the same object.
/// </summary>
internal sealed class FontMetrics3 : ICipherParameters2
{
    private string name;

    private int ascent;
    private int descent;
    private int metric9;
    private bool italic;
    private int metric1;
    private int metric10;
    private int metric2;
    private int metric3;
    private int metric4;
    private int metric5;
    private int metric6;
    private int metric7;
    private int metric8;
    /// <summary>
    /// Set from the last constructor argument; the geometry receives only an eighth of it.
    /// </summary>
    private int unitsPerEm;
    private BlockTransform geometry;

    /// <summary>
    /// Arguments arrive as ascent, descent, italic, then metric1 to metric10, then unitsPerEm. The
    /// presets below rely on this positional order, so reordering parameters silently shifts every
    /// preset value.
    /// </summary>
    private FontMetrics3(string name, int ascent, int descent, bool italic, int metric1, int metric2, int metric3, int metric4, int metric5, int metric6, int metric7, int metric8, int metric9, int metric10, int unitsPerEm)
    {
        this.name = name;
        this.ascent = ascent;
        this.descent = descent;
        this.italic = italic;
        this.metric1 = metric1;
        this.metric2 = metric2;
        this.metric3 = metric3;
        this.metric4 = metric4;
        this.metric5 = metric5;
        this.metric9 = metric9;
        this.metric10 = metric10;
        this.metric6 = metric6;
        this.metric7 = metric7;
        this.metric8 = metric8;
        // Built before unitsPerEm is stored, using the parameter directly; for the presets' 256
        // the geometry gets 256 / 8 = 32. Integer division drops any remainder, so 260 would also
        // give 32.
        geometry = new BlockTransform(ascent, descent, italic, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, metric10, unitsPerEm / 8);
        this.unitsPerEm = unitsPerEm;
    }
    /// <summary>
    /// Each preset passes -1 for metric2 to metric5 and 256 for unitsPerEm; only the name, ascent,
    /// descent, metric1 and metric6 to metric10 differ between presets. In this first preset
    /// metric1 is 288, metric6 is 1518 and metric10 is 994.
    /// </summary>
    public static FontMetrics3 MetricsFirst = new FontMetrics3(StringTable.cgza(1246115088), 653, 4621, false, 288, -1, -1, -1, -1, 1518, 994, 897, 865, 994, 256);
    public static FontMetrics3 MetricsSecond = new FontMetrics3(StringTable.cgza(1246115066), 761, 4591, false, 286, -1, -1, -1, -1, 1763, 1158, 1039, 1007, 1158, 256);
    public static FontMetrics3 MetricsThird = new FontMetrics3(StringTable.cgza(1246115052), 857, 5167, false, 322, -1, -1, -1, -1, 1999, 1322, 1184, 1152, 1322, 256);
    public static FontMetrics3 MetricsFourth = new FontMetrics3(StringTable.cgza(1246115030), 953, 6343, false, 396, -1, -1, -1, -1, 2254, 1505, 1349, 1317, 1505, 256);
    public static FontMetrics3 MetricsFifth = new FontMetrics3(StringTable.cgza(1246115000), 1013, 7177, false, 448, -1, -1, -1, -1, 2417, 1623, 1455, 1423, 1623, 256);
    public static FontMetrics3 MetricsSixth = new FontMetrics3(StringTable.cgza(1246114977), 1277, 7879, false, 492, -1, -1, -1, -1, 3059, 2067, 1847, 1815, 2067, 256);

    public int GetAscent()
    {
        return ascent;
    }

    public bool IsItalicFace()
    {
        return italic;
    }

    public int GetDescent()
    {
        return descent;
    }

    public int GetUnitsPerEm()
    {
        return unitsPerEm;
    }

    internal BlockTransform GetGeometry()
    {
        return geometry;
    }
}

/// <summary>
/// Holds a title and six fxx slots. Every accessor stores or returns the field as is, with no
/// checks and no defaults beyond null.
/// </summary>
internal sealed class ThemeSet : BaseEntity
{
    private string title;
    private fxx primary;
    private fxx secondary;
    private fxx tertiary;
    private fxx quaternary;
    private fxx quinary;
    private fxx senary;

    internal string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }

    internal fxx GetPrimary()
    {
        return primary;
    }

    internal void SetPrimary(fxx value)
    {
        primary = value;
    }

    internal fxx GetSecondary()
    {
        return secondary;
    }

    internal void SetSecondary(fxx value)
    {
        secondary = value;
    }

    internal fxx GetTertiary()
    {
        return tertiary;
    }

    internal void SetTertiary(fxx value)
    {
        tertiary = value;
    }

    internal fxx GetQuaternary()
    {
        return quaternary;
    }

    internal void SetQuaternary(fxx value)
    {
        quaternary = value;
    }

    internal fxx GetQuinary()
    {
        return quinary;
    }

    internal void SetQuinary(fxx value)
    {
        quinary = value;
    }

    internal fxx GetSenary()
    {
        return senary;
    }

    internal void SetSenary(fxx value)
    {
        senary = value;
    }
}

/// <summary>
/// The class that allows to insert external HTML code.
/// </summary>
internal sealed partial class HtmlInsertJob : IStreamHandle
{
    /// <summary>
    /// Flag set, tested bitwise in Open to choose the reader's behaviour and passed unchanged to
    /// the reader's insert call.
    /// </summary>
    private readonly ZenbeMex.HtmlInsertOptions options;
    private readonly string html;
    private readonly ZenbeMex.DocumentBuilder builder;
    /// <summary>
    /// May be null; Open passes the reader a flag that is true exactly when this is null.
    /// </summary>
    private readonly UniqueSet<string> resources;

    internal HtmlInsertJob(string html, ZenbeMex.HtmlInsertOptions options, ZenbeMex.DocumentBuilder builder, UniqueSet<string> resources)
    {
        this.options = options;
        this.html = html;
        this.builder = builder;
        this.resources = resources;
    }

    /// <summary>
    /// Runs the whole insertion synchronously. The section state is captured by fans() before the
    /// reader touches the builder and is restored afterwards, so whatever page setup and
    /// headers/footers the insert produces are overwritten by the captured ones. If bilp throws,
    /// RestoreSection is skipped.
    /// </summary>
    public void Open()
    {
        ZenbeMex.Document document = builder.Document;
        LinkOptions linkOptions = new LinkOptions(document.ResourceLoadingCallback, document.WarningCallback);
        // The reader's settings flag is on only when options include PreserveBlocks. Links inside
        // the HTML resolve through the document's own resource-loading and warning callbacks.
        fhe reader = new fhe(new mpw { cwab = (options & HtmlInsertOptions.PreserveBlocks) != 0 }, LoadFormat.Html, linkOptions, resources);
        HtmlInsertJob.SectionState state = fans();
        reader.bilp(html, builder, options, resources == null);
        RestoreSection(state);
    }

    /// <summary>
    /// Always reports closed, and GetStream always returns null; this handle exists only for its
    /// Open side effects.
    /// </summary>
    public bool IsOpen()
    {
        return false;
    }

    public System.IO.Stream GetStream()
    {
        return null;
    }

    /// <summary>
    /// True when the builder is not in a Body or the body has no parent section. Otherwise false
    /// when the section fails fina() or any header/footer is not linked to the previous section.
    /// Only after both checks does the body's fisw() decide.
    /// </summary>
    private bool CanReplaceSection()
    {
        ZenbeMex.Body body = builder.CurrentStory as ZenbeMex.Body;
        if (body == null)
            return true;

        ZenbeMex.Section section = body.ParentSection;
        if (section == null)
            return true;

        if (!section.fina())
            return false;

        foreach (ZenbeMex.HeaderFooter headerFooter in section.HeadersFooters)
        {
            if (!headerFooter.IsLinkedToPrevious)
                return false;
        }

        return body.fisw();
    }

    /// <summary>
    /// A null state or a builder with no current section leaves the document untouched.
    /// </summary>
    private void RestoreSection(HtmlInsertJob.SectionState state)
    {
        if (state == null)
            return;

        ZenbeMex.Section section = builder.CurrentSection;
        if (section == null)
            return;

        ZenbeMex.Document document = builder.Document;
        // Paired with fcsb in the finally block, so the second call runs even when restoring the
        // page setup or the headers/footers throws.
        document.fcsa(nqi.None);
        try
        {
            section.fimu(state.pageSetup);
            // Cleared first so that the saved headers/footers replace the current ones instead of
            // being appended next to them.
            section.HeadersFooters.Clear();
            foreach (ZenbeMex.HeaderFooter headerFooter in state.headersFooters)
                section.HeadersFooters.Add(headerFooter);
        }
        finally
        {
            document.fcsb(nqi.None);
        }
    }

    /// <summary>
    /// Snapshot taken before the insert: the page setup and the array of headers/footers that
    /// RestoreSection puts back, in their saved order.
    /// </summary>
    private sealed class SectionState
    {
        internal PageSetup2 pageSetup;
        internal ZenbeMex.HeaderFooter[] headersFooters;
    }
}

internal sealed partial class DocumentContainer
{
    /// <summary>
    /// The parsed source; the other two read-only fields are derived from or supplied alongside it
    /// at construction.
    /// </summary>
    private readonly ContentSource2 content;
    private readonly FieldOutput package;
    private readonly ConnectionHandle provider;
    /// <summary>
    /// Only set by the constructor that takes partData; every other constructor, including the
    /// private ones used by the With* methods, leaves it null.
    /// </summary>
    private readonly System.Collections.Generic.IDictionary<string, byte[]> partData;
    /// <summary>
    /// Cached result of GetParts. It stays null until first built, unless a constructor or
    /// WithParts supplies it.
    /// </summary>
    private NodeSource3 parts;

    /// <summary>
    /// Copies everything except partData. A copy whose parts are not yet built therefore loads them
    /// through the provider path of GetParts, not from the byte map.
    /// </summary>
    private DocumentContainer(DocumentContainer other)
    {
        content = other.content;
        package = other.package;
        provider = other.provider;
        partData = null;
        parts = other.parts;
    }

    /// <summary>
    /// Wraps a ready package in a fresh ContentSource2 keyed by contentType. This is how the With*
    /// methods produce a new container while keeping the provider and cached parts.
    /// </summary>
    private DocumentContainer(ItemKey2 contentType, FieldOutput package, ConnectionHandle provider, NodeSource3 parts)
    {
        content = new ContentSource2(contentType, package);
        this.package = package;
        this.provider = provider;
        partData = null;
        this.parts = parts;
    }

    /// <summary>
    /// The MemoryStream is created non-writable over the caller's array, and the parsed content
    /// goes to the matching overload.
    /// </summary>
    public DocumentContainer(byte[] data)
        : this(PackageLoader.dfpn(new System.IO.MemoryStream(data, false)))
    {
    }

    public DocumentContainer(ConnectionHandle provider, byte[] data)
        : this(provider, PackageLoader.dfpn(new System.IO.MemoryStream(data, false)))
    {
    }

    public DocumentContainer(System.Collections.Generic.IDictionary<string, byte[]> partData, byte[] data)
        : this(partData, PackageLoader.dfpn(data))
    {
    }

    public DocumentContainer(ConnectionHandle provider, System.IO.Stream stream)
        : this(provider, PackageLoader.dfpn(stream))
    {
    }

    public DocumentContainer(System.IO.Stream stream)
        : this(PackageLoader.dfpn(stream))
    {
    }

    /// <summary>
    /// The provider comes from the caller; partData stays null, so GetParts hands this provider to
    /// every Extension.
    /// </summary>
    public DocumentContainer(ConnectionHandle provider, ContentSource2 content)
    {
        this.content = content;
        package = FieldOutput.bmmf(content.bwba());
        this.provider = provider;
    }

    /// <summary>
    /// With no provider, GetParts must find every part's bytes in partData or it throws.
    /// </summary>
    public DocumentContainer(System.Collections.Generic.IDictionary<string, byte[]> partData, ContentSource2 content)
    {
        this.content = content;
        package = FieldOutput.bmmf(content.bwba());
        provider = null;
        this.partData = partData;
    }

    /// <summary>
    /// Picks a provider from the package's inner content. An Asn1Factory item yields a DataStore
    /// over its egcf() value, any other non-null item yields an fhf keyed by the inner bwaz(), and
    /// a missing item leaves provider null.
    /// </summary>
    public DocumentContainer(ContentSource2 content)
    {
        this.content = content;
        package = FieldOutput.bmmf(content.bwba());

        ContentSource2 inner = package.bmmh();
        DocumentHandleBase item = inner.bwba();
        if (item is Asn1Factory)
            provider = new DataStore((item as Asn1Factory).egcf());
        else if (item != null)
            provider = new fhf(inner.bwaz(), item);
        else
            provider = null;
    }

    public ContentSource2 GetSource()
    {
        return content;
    }

    /// <summary>
    /// Reads the bmmi() slot, which WithLists fills from its signatures and certificates arguments;
    /// GetContentTypes reads the same slot through a different conversion.
    /// </summary>
    public ItemCollection5<Certificate2> GetRelationships()
    {
        return NameResolver2.ekkm(GetPackage().bmmi());
    }

    public ItemCollection5<DigitalSignature2> GetContentTypes()
    {
        return NameResolver2.ekkn(GetPackage().bmmi());
    }

    /// <summary>
    /// Reads the bmmj() slot, which WithLists fills from documentSignatures and footers.
    /// </summary>
    public ItemCollection5<DocumentSignature> GetExtendedProperties()
    {
        return NameResolver2.ekko(GetPackage().bmmj());
    }

    public byte[] GetSourceBytes()
    {
        return content.ToByteArray();
    }

    public byte[] GetPartBytes(string name)
    {
        return content.ToByteArray(name);
    }

    /// <summary>
    /// Filters the same bmmj() slot by key.
    /// </summary>
    public ItemCollection5<DocumentHandleBase> ListRelated(ItemKey2 key)
    {
        return NameResolver2.ekkm(package.bmmj(), key);
    }

    /// <summary>
    /// Lazily builds the parts once and caches them. Each package item becomes an Extension that
    /// carries either the provider, with no bytes, or bytes looked up from partData, with no
    /// provider.
    /// </summary>
    public NodeSource3 GetParts()
    {
        if (parts == null)
        {
            System.Collections.Generic.List<Extension> extensions = new System.Collections.Generic.List<Extension>();
            foreach (DocumentHandleBase item in GetPackage().bmmk())
            {
                SignatureInfo info = SignatureInfo.FromObject(item);
                // Recomputed on every iteration but does not depend on the item, so every
                // Extension gets the same container key.
                ItemKey2 key = GetPackage().bmmh().bwaz();
                if (partData == null)
                    extensions.Add(new Extension(info, key, GetProvider(), null));
                else
                {
                    byte[] data;
                    // A missing entry aborts the whole build with InvalidOperationException.
                    // Because parts is assigned only after the loop, the cache stays null and the
                    // next call rebuilds from scratch.
                    if (partData.TryGetValue(info.GetSource().eelh().czgd(), out data))
                        extensions.Add(new Extension(info, key, null, data));
                    else
                        throw new System.InvalidOperationException();
                }
            }
            parts = new NodeSource3(extensions);
        }
        return parts;
    }

    public ConnectionHandle GetProvider()
    {
        return provider;
    }

    public ItemKey2 GetContainerUri()
    {
        return GetPackage().bmmh().bwaz();
    }

    public FieldOutput GetPackage()
    {
        return package;
    }

    public int GetFormatVersion()
    {
        return GetPackage().bmmf().dbxm();
    }

    /// <summary>
    /// Uses the shared TypeMapRegistry as the resolver.
    /// </summary>
    public static DocumentContainer WithOptions(DocumentContainer container, Binding binding)
    {
        return WithOptions(container, binding, (IPathResolver)TypeMapRegistry.Instance);
    }

    /// <summary>
    /// Returns the same instance when AddResolved rejects the binding. Otherwise it builds a new
    /// container whose first package slot is rebuilt from the existing bindings plus the new one,
    /// with the other slots, provider and cached parts reused.
    /// </summary>
    public static DocumentContainer WithOptions(DocumentContainer container, Binding binding, IPathResolver resolver)
    {
        UniqueItemCollector collector = new UniqueItemCollector(resolver);
        collector.AddRange(container.faog());
        if (!collector.AddResolved(binding))
            return container;

        FieldOutput current = container.GetPackage();
        FieldOutput updated = new FieldOutput(
            collector.ToResult(!(current.bmmg() is vg)),
            current.bmmh(), current.bmmi(), current.bmmj(), current.bmmk());
        return new DocumentContainer(container.GetSource().bwaz(), updated, container.provider, container.parts);
    }

    public static DocumentContainer WithParts(DocumentContainer container, NodeSource3 parts)
    {
        return WithParts(container, parts, (IPathResolver)TypeMapRegistry.Instance);
    }

    /// <summary>
    /// Replaces all currently existing parts with the specified ones.
    /// </summary>
    public static DocumentContainer WithParts(DocumentContainer container, NodeSource3 parts, IPathResolver resolver)
    {
        // The caller's resolver is wrapped with this container's existing bindings, so extensions
        // in the new parts can resolve against them.
        resolver = new DocumentContainer.MappedOptions(resolver, container.faog());

        UniqueItemCollector collector = new UniqueItemCollector(resolver);
        System.Collections.Generic.List<Extension> extensions = parts.awww();
        System.Collections.Generic.List<SignatureInfo> list = new System.Collections.Generic.List<SignatureInfo>(extensions.Count);
        foreach (Extension extension in extensions)
        {
            // Registers each extension with the collector while its cmlr() value is gathered in
            // the same order, so the first and last package slots are rebuilt from the same parts
            // list.
            PackageLoader.dfpn(collector, extension);
            list.Add(extension.cmlr());
        }

        FieldOutput current = container.GetPackage();
        AlgorithmParameters algorithms = collector.ToResult(!(current.bmmg() is vg));
        AlgorithmParameters infos = PackageLoader.dfpn(list, false, !(current.bmmk() is vg));
        FieldOutput updated = new FieldOutput(algorithms, current.bmmh(), current.bmmi(), current.bmmj(), infos);
        // The supplied parts become the new container's cache, so GetParts on it returns them
        // without reading the package.
        return new DocumentContainer(container.GetSource().bwaz(), updated, container.provider, parts);
    }

    public static DocumentContainer WithLists(DocumentContainer container, ItemCollection5<DigitalSignature2> signatures, ItemCollection5<DocumentSignature> documentSignatures)
    {
        return WithLists(container, signatures, documentSignatures, null, null);
    }

    public static DocumentContainer WithLists(DocumentContainer container, ItemCollection5<DigitalSignature2> signatures, ItemCollection5<DocumentSignature> documentSignatures, ItemCollection5<Certificate2> certificates)
    {
        return WithLists(container, signatures, documentSignatures, certificates, null);
    }

    /// <summary>
    /// Rebuilds the third and fourth package slots from scratch: the third from signatures plus
    /// certificates, the fourth from documentSignatures plus footers. A null or empty group becomes
    /// a null slot, so passing null for both inputs of a group clears that slot instead of keeping
    /// the current one.
    /// </summary>
    public static DocumentContainer WithLists(DocumentContainer container, ItemCollection5<DigitalSignature2> signatures, ItemCollection5<DocumentSignature> documentSignatures, ItemCollection5<Certificate2> certificates, ItemCollection5<FooterSource> footers)
    {
        AlgorithmParameters firstSet = null;
        AlgorithmParameters secondSet = null;
        if (signatures != null || certificates != null)
        {
            System.Collections.Generic.List<DocumentHandleBase> items = new System.Collections.Generic.List<DocumentHandleBase>();
            if (signatures != null)
                PackageLoader.dfpn(items, signatures);
            if (certificates != null)
                PackageLoader.dfpn(items, certificates);

            AlgorithmParameters collected = PackageLoader.dfpn(items);
            // An empty result is stored as null rather than as an empty set.
            if (collected.Count > 0)
                firstSet = collected;
        }

        if (documentSignatures != null || footers != null)
        {
            System.Collections.Generic.List<DocumentHandleBase> items = new System.Collections.Generic.List<DocumentHandleBase>();
            if (documentSignatures != null)
                PackageLoader.dfpn(items, documentSignatures);
            if (footers != null)
                PackageLoader.dfpn(items, footers);

            AlgorithmParameters collected = PackageLoader.dfpn(items);
            if (collected.Count > 0)
                secondSet = collected;
        }

        FieldOutput current = container.GetPackage();
        // Only the first, second and last slots are taken from the current package; the middle two
        // always come from this call's arguments.
        FieldOutput updated = new FieldOutput(current.bmmg(), current.bmmh(), firstSet, secondSet, current.bmmk());
        return new DocumentContainer(container.GetSource().bwaz(), updated, container.provider, container.parts);
    }

    private sealed partial class MappedOptions : IPathResolver
    {
        private readonly IPathResolver inner;
        private readonly System.Collections.Generic.Dictionary<ItemKey2, Binding> bindings;

        internal MappedOptions(IPathResolver inner, System.Collections.Generic.IEnumerable<Binding> bindings)
        {
            // Both arguments are required; null for either throws ArgumentNullException at
            // construction.
            this.inner = inner ?? throw new System.ArgumentNullException(StringTable.cgza(1246067019));
            this.bindings = faop(bindings ?? throw new System.ArgumentNullException(StringTable.cgza(1246067008)));
        }
    }
}

/// <summary>
/// Handles the document loading callback.
/// </summary>
internal class LoadingProgressNotifier : CallbackNotifier<IDocumentLoadingCallback, DocumentLoadingArgs>
{
    /// <summary>
    /// Count of steps reported so far. It is not reset, and nothing caps it at total.
    /// </summary>
    private int current;
    protected int total;

    internal LoadingProgressNotifier(DocumentBase document, IDocumentLoadingCallback callback, LoadingStageType stage, int total)
        : base(document, callback, (int)stage)
    {
        this.total = total;
    }

    /// <summary>
    /// Steps the counter and pushes one progress event. For example, with total 4, three calls with
    /// completed false move current to 1, 2 and 3, and a call with true jumps it to 4. No event is
    /// sent, and the counter is not moved, when CanNotify or eizq() is false.
    /// </summary>
    internal void NotifyProgress(bool completed)
    {
        if (!CanNotify() || !eizq())
            return;

        StageWeightTable weights = new StageWeightTable();
        current = !completed ? current + 1 : total;

        // When eizj yields no stage, the counter has still moved but no event is dispatched.
        irj stage = eizj(current, total, weights);
        DispatchLoadingArgs(stage != null
            ? new DocumentLoadingArgs(stage, weights)
            : null);
    }

    protected override void DispatchLoadingArgs(DocumentLoadingArgs args)
    {
        if (args == null)
            return;

        // Any exception from the user callback surfaces wrapped in WrappedException, so callers
        // can tell it apart from loading errors.
        try
        {
            eizg.Notify(args);
        }
        catch (System.Exception ex)
        {
            throw new WrappedException(ex);
        }
    }

    /// <summary>
    /// Adds a check on the document's original load format to the base rule.
    /// </summary>
    protected override bool CanNotify()
    {
        return base.CanNotify() && psv.dlus(eizf.OriginalLoadFormat);
    }
}

/// <summary>
/// Limited to constructors and allowed at most once on each.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Constructor, AllowMultiple = false)]
internal sealed class ConstructorOnlyAttribute : AttributeBase
{
}

/// <summary>
/// List of raw byte blobs; the text helpers treat each blob as UTF-16 little-endian via
/// Encoding.Unicode.
/// </summary>
internal sealed class ByteChunkList
{
    private readonly System.Collections.Generic.List<byte[]> blobs = new System.Collections.Generic.List<byte[]>();

    internal int GetCount()
    {
        return blobs.Count;
    }

    internal byte[] GetBlob(int index)
    {
        return blobs[index];
    }

    internal string GetText(int index)
    {
        return System.Text.Encoding.Unicode.GetString(GetBlob(index));
    }

    internal void AddText(string text)
    {
        AddBlob(System.Text.Encoding.Unicode.GetBytes(text));
    }

    internal void AddBlob(byte[] data)
    {
        blobs.Add(data);
    }

    /// <summary>
    /// Appends to any blobs already held, without clearing. Layout per table: a skipped ushort, an
    /// Int16 count, a skipped ushort, then for each entry an Int16 length in UTF-16 units, that
    /// many times two bytes, and a skipped ushort. A zero length returns before the stream position
    /// is touched; any other length is otherwise unused.
    /// </summary>
    internal void ReadBlobs(System.IO.BinaryReader reader, int offset, int length)
    {
        if (length == 0) return;

        reader.BaseStream.Position = offset;

        reader.ReadUInt16();

        int count = reader.ReadInt16();

        reader.ReadUInt16();

        for (int i = 0; i < count; i++)
        {
            // The stored value counts two-byte units, so a stored 3 reads 6 bytes.
            int size = reader.ReadInt16() * 2;

            byte[] data = reader.ReadBytes(size);

            reader.ReadUInt16();

            blobs.Add(data);
        }
    }

    /// <summary>
    /// Mirrors ReadBlobs and returns the number of bytes written. An empty list writes nothing and
    /// returns 0. Example: one blob of 4 bytes writes a 6-byte header plus 2 + 4 + 2 bytes for the
    /// entry, and returns 14.
    /// </summary>
    internal int WriteBlobs(System.IO.BinaryWriter writer)
    {
        int count = blobs.Count;

        if (count == 0)
            return 0;

        long position = writer.BaseStream.Position;

        // Header and trailer constants are written here, but ReadBlobs skips them without checking
        // their values.
        writer.Write((ushort)0xFFFF);

        writer.Write((short)count);

        writer.Write((short)2);

        for (int j = 0; j < count; j++)
        {
            byte[] data = blobs[j];

            // Halved to UTF-16 units to match the doubling in ReadBlobs.
            int size = data.Length / 2;

            writer.Write((short)size);

            writer.Write(data);

            writer.Write((short)1);
        }

        return (int)(writer.BaseStream.Position - position);
    }
}

internal sealed class ScaledBox : ceg
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float thickness;

    public ScaledBox()
    {
    }

    /// <summary>
    /// The width is handed to the inherited state object rather than stored here; only thickness
    /// lives in this class.
    /// </summary>
    public ScaledBox(int left, int top, int width, int thickness) : base(left, top)
    {
        WindowEntryState state = aozb();
        state.eizy(aozb().ejac().bldj(), width);
        this.thickness = thickness;
    }

    /// <summary>
    /// Copies through the rounded getters, so fractional values are lost: a width of 2.4 and a
    /// thickness of 1.5 become 2 and 2.
    /// </summary>
    public ScaledBox(ScaledBox other) : this(other.aoyy(), other.aoyz(), other.GetWidth(), other.GetRoundedThickness())
    {
    }

    /// <summary>
    /// Rounds half away from zero, so 2.5 gives 3 and -2.5 gives -3, unlike the default banker's
    /// rounding, which would give 2.
    /// </summary>
    public int GetWidth()
    {
        return (int)System.Math.Round(aozb().ejac().bldk(), System.MidpointRounding.AwayFromZero);
    }

    public int GetRoundedThickness()
    {
        return (int)System.Math.Round(thickness, System.MidpointRounding.AwayFromZero);
    }

    public float GetExactWidth()
    {
        return aozb().ejac().bldk();
    }

    public float GetThickness()
    {
        return thickness;
    }

    internal void SetThickness(float value)
    {
        thickness = value;
    }
}

/// <summary>
/// The getters hand out the live lists, so callers add and remove items directly; there is no copy
/// or lock.
/// </summary>
internal sealed class ModelCollections
{
    private readonly System.Collections.Generic.List<SpanStyle> styles = new System.Collections.Generic.List<SpanStyle>();
    private readonly System.Collections.Generic.List<ListStyle> fields = new System.Collections.Generic.List<ListStyle>();
    private readonly System.Collections.Generic.List<ElementVisitor3> observers = new System.Collections.Generic.List<ElementVisitor3>();

    public ModelCollections()
    {
    }

    public System.Collections.Generic.List<SpanStyle> GetStyles()
    {
        return styles;
    }

    public System.Collections.Generic.List<ListStyle> GetFields()
    {
        return fields;
    }

    public System.Collections.Generic.List<ElementVisitor3> GetObservers()
    {
        return observers;
    }

    /// <summary>
    /// Visits observers in list order with the same sink. Changing the observers list from inside a
    /// Visit makes the List enumerator throw InvalidOperationException.
    /// </summary>
    public void NotifyObservers(IEventSink sink)
    {
        foreach (ElementVisitor3 observer in GetObservers())
            observer.Visit(sink);
    }
}

internal sealed class KeyPair4 : DocumentHandleBase
{
    private readonly Asn1Factory first;
    private readonly Asn1Factory second;

    /// <summary>
    /// Both byte arrays go through BinaryValue.FromBytesChecked before being stored.
    /// </summary>
    public KeyPair4(byte[] firstBytes, byte[] secondBytes)
    {
        first = BinaryValue.FromBytesChecked(firstBytes);
        second = BinaryValue.FromBytesChecked(secondBytes);
    }

    /// <summary>
    /// Requires exactly two elements. Any other count throws ArgumentException whose message ends
    /// with the actual count; element 0 becomes first and element 1 becomes second.
    /// </summary>
    private KeyPair4(ValueList2 values)
    {
        int count = values.Count;
        if (count != 2)
        {
            throw new System.ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1246117640));
        }
        first = Asn1Factory.egcd(values[0]);
        second = Asn1Factory.egcd(values[1]);
    }

    /// <summary>
    /// Null gives null, an existing KeyPair4 is returned as is, and anything else is parsed through
    /// ValueList2.brye, so a wrong element count throws.
    /// </summary>
    public static KeyPair4 FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        if (obj is KeyPair4)
        {
            return (KeyPair4)obj;
        }
        return new KeyPair4(ValueList2.brye(obj));
    }

    public static KeyPair4 FromEncoded(ValueSource2 source, bool isExplicit)
    {
        return new KeyPair4(ValueList2.brye(source, isExplicit));
    }

    /// <summary>
    /// Unlike FromObject, null input throws, and a null parse result returns null instead of
    /// reaching the two-element check.
    /// </summary>
    public static KeyPair4 FromItem(DocumentHandleBase item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException(StringTable.cgza(1246117637));
        }
        if (item is KeyPair4)
        {
            return (KeyPair4)item;
        }
        ValueList2 values = ValueList2.brye(item);
        if (values != null)
        {
            return new KeyPair4(values);
        }
        return null;
    }

    public static KeyPair4 FromEncodedPrivate(ValueSource2 source, bool isExplicit)
    {
        return new KeyPair4(ValueList2.bryf(source, isExplicit));
    }

    public byte[] GetSecondBytes()
    {
        return ByteUtil.bxfv(second.egcf());
    }

    public byte[] GetFirstBytes()
    {
        return ByteUtil.bxfv(first.egcf());
    }

    /// <summary>
    /// Emits first then second, the same order the list constructor reads them, so encoding and
    /// parsing round-trip.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        return new ItemList2(first, second);
    }
}

internal abstract class FieldCode4 : DataPoint
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string text;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<object> arguments = new System.Collections.Generic.List<object>();

    protected FieldCode4(int type, AxisKind2 storyRanges)
        : base(type, storyRanges)
    {
    }

    /// <summary>
    /// Gives the clone its own argument list holding the same element references, so adding
    /// arguments to the clone leaves this instance's list unchanged.
    /// </summary>
    internal override DataPoint CloneCode()
    {
        FieldCode4 clone = (FieldCode4)base.CloneCode();
        clone.arguments = new System.Collections.Generic.List<object>();
        foreach (object obj in arguments)
            clone.arguments.Add(obj);

        return clone;
    }

    /// <summary>
    /// A non-negative index pads with nulls up to that slot and then overwrites it: on an empty
    /// list, index 3 adds four nulls and sets slot 3. A negative index appends. After either,
    /// aamk() runs.
    /// </summary>
    internal void AddArgument(object content, int index)
    {
        if (index >= 0)
        {
            while (arguments.Count <= index)
                arguments.Add(null);

            arguments[index] = content;
        }
        else
        {
            arguments.Add(content);
        }

        string str = content as string;
        // Prepends with fcxi as separator. Text starts null, so adding "b" then "a" gives "a" +
        // fcxi + "b" + fcxi, because the null tail concatenates as empty. Non-string or empty
        // content leaves the text unchanged.
        if (!string.IsNullOrEmpty(str))
            text = str + ZenbeMex.ControlChar.fcxi + text;

        aamk();
    }

    internal System.Collections.Generic.IList<object> GetArguments()
    {
        return arguments;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int ArgumentCount()
    {
        return GetArguments().Count;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string Text()
    {
        return text;
    }
}

internal sealed class DefaultFieldHandler2 : AttributeWriterBase
{
    public DefaultFieldHandler2()
        : base()
    {
    }

    /// <summary>
    /// Writes a single fixed rule entry; the tree argument is not read.
    /// </summary>
    protected override void WriteMarker(IEditableNameTree tree, AttributeBuilder builder)
    {
        builder.crqa(new RuleEntry(StringTable.cgza(1247207573), Value2.TextSymbol020));
    }
}

internal sealed class FormatResolver2
{
    public FormatResolver2()
    {
    }

    /// <summary>
    /// Asks SymbolRegistry first, then ktm, wnu, oxa, pnz, ryx and aox in that order, returning the
    /// first non-null reader. Null means no registry knows the name.
    /// </summary>
    public static ContentWrapper ResolveReader(string name)
    {
        ContentWrapper reader = SymbolRegistry.GetResult(name);
        if (reader == null)
            reader = ktm.cldg(name);

        if (reader == null)
            reader = wnu.euvw(name);

        if (reader == null)
            reader = oxa.dgoj(name);

        if (reader == null)
            reader = pnz.dkip(name);

        if (reader == null)
            reader = ryx.dvru(name);

        if (reader == null)
            reader = aox.aeja(name);

        return reader;
    }

    public static LayoutProvider ResolveWriter(string name)
    {
        LayoutProvider writer = SymbolRegistry.GetDescriptor(name);
        if (writer == null)
            writer = ktm.cldh(name);

        if (writer == null)
            writer = wnu.euvx(name);

        if (writer == null)
            writer = oxa.dgok(name);

        if (writer == null)
            writer = pnz.dkiq(name);

        if (writer == null)
            writer = ryx.dvrv(name);

        if (writer == null)
            writer = aox.aejb(name);

        return writer;
    }

    /// <summary>
    /// Same first-hit rule, but this chain has no wnu step.
    /// </summary>
    public static ContentWrapper ResolveReaderByType(ItemKey2 type)
    {
        ContentWrapper reader = SymbolRegistry.GetResultForKey(type);
        if (reader == null)
            reader = ktm.cldf(type);

        if (reader == null)
            reader = oxa.dgoi(type);

        if (reader == null)
            reader = pnz.dkio(type);

        if (reader == null)
            reader = ryx.dvrt(type);

        if (reader == null)
            reader = aox.aeiz(type);

        return reader;
    }

    /// <summary>
    /// Same first-hit rule; this chain also has no wnu step.
    /// </summary>
    public static LayoutProvider ResolveWriterByType(ItemKey2 type)
    {
        LayoutProvider writer = SymbolRegistry.cgbl(type);
        if (writer == null)
            writer = ktm.cldg(type);

        if (writer == null)
            writer = oxa.dgoj(type);

        if (writer == null)
            writer = pnz.dkip(type);

        if (writer == null)
            writer = ryx.dvru(type);

        if (writer == null)
            writer = aox.aeja(type);

        return writer;
    }

    public static string ResolveNameOf(ItemKey2 type)
    {
        string name = SymbolRegistry.cgbm(type);
        if (name == null)
            name = ktm.cldh(type);

        if (name == null)
            name = wnu.euvy(type);

        if (name == null)
            name = oxa.dgok(type);

        if (name == null)
            name = pnz.dkiq(type);

        if (name == null)
            name = ryx.dvrv(type);

        if (name == null)
            name = aox.aejb(type);

        return name;
    }

    public static ItemKey2 ResolveTypeOf(string name)
    {
        ItemKey2 type = SymbolRegistry.cgbn(name);
        if (type == null)
            type = ktm.cldi(name);

        if (type == null)
            type = wnu.euvy(name);

        if (type == null)
            type = oxa.dgol(name);

        if (type == null)
            type = pnz.dkir(name);

        if (type == null)
            type = ryx.dvrw(name);

        if (type == null)
            type = aox.aejc(name);

        return type;
    }

    /// <summary>
    /// Concatenates every registry's names in lookup order without removing duplicates, so a name
    /// known to two registries appears twice.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<string> ListReaderNames()
    {
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        names.AddRange(SymbolRegistry.cgbk());
        names.AddRange(ktm.cldf());
        names.AddRange(wnu.euvw());
        names.AddRange(oxa.dgoi());
        names.AddRange(pnz.dkio());
        names.AddRange(ryx.dvrt());
        names.AddRange(aox.aeiz());
        return names;
    }
}

internal sealed class EncryptedPayloadWriter : jdn
{
    private readonly string name;
    private readonly string baseName;
    private readonly BlockKind3 kind;
    private readonly byte[] data;
    private readonly ImageData3 image;

    /// <summary>
    /// The block kind and image data are derived from the bytes once here and reused by every
    /// WriteEncrypted call.
    /// </summary>
    internal EncryptedPayloadWriter(string name, string baseName, byte[] data, ImageRenderer2 renderer)
        : base(renderer)
    {
        this.name = name;
        this.baseName = baseName;
        this.data = data;
        kind = ByteTransform.abom(data);
        image = ByteTransform.abon(data);
    }

    /// <summary>
    /// Writes one element with four attributes: name, source, and two integers taken from the image
    /// data. When dqwf() is false, the bytes are stored as a separate file named from baseName and
    /// the kind's extension, and the source is whatever enly returns. Otherwise the source embeds
    /// the bytes as Base64 text together with awaa(kind).
    /// </summary>
    internal void WriteEncrypted()
    {
        string fileName;

        string source;
        if (!cevm().enlx().dqwf())
        {
            fileName = string.Format(StringTable.cgza(1247030589), baseName, StyleRegistry.awab(kind));
            source = cevm().enly(fileName, data, false);
        }
        else
        {
            source = string.Format(StringTable.cgza(1247103264), StyleRegistry.awaa(kind), System.Convert.ToBase64String(data));
        }

        // Opens the element; the parameterless brdo call at the end closes it, so attributes must
        // be written between the two calls.
        cevn().brdo(StringTable.cgza(1247211506));

        cevn().brdp(StringTable.cgza(1247139446), name);
        cevn().brdp(StringTable.cgza(1247210880), source);
        cevn().brdp(StringTable.cgza(1247139337), AttributeFormatter.FormatInt(image.evve()));
        cevn().brdp(StringTable.cgza(1247139313), AttributeFormatter.FormatInt(image.evvf()));

        cevn().brdo();
    }

    internal string GetLabel()
    {
        return name;
    }
}
