/// <summary>
/// Base for writers that gather items before output. Certificates and digital signatures go to
/// PrimaryItems; document signatures, footer sources and keyed items go to SecondaryItems;
/// extensions go to Extensions; and raw data goes to Blobs keyed by ItemKey2. The Add methods route
/// items by type through PackageLoader, so a method's Header or Footer name does not decide the
/// list. Subclasses react to extensions through ProcessExtension and shape parameter maps through
/// the virtual Build methods. The dotted key-name strings are computed once, when the type is first
/// initialized, and are shared by all writers.
/// </summary>
internal abstract class WriterBase
{
    internal System.Collections.Generic.List<DocumentHandleBase> PrimaryItems = new System.Collections.Generic.List<DocumentHandleBase>();

    internal System.Collections.Generic.List<DocumentHandleBase> SecondaryItems = new System.Collections.Generic.List<DocumentHandleBase>();

    internal System.Collections.Generic.List<Extension> Extensions = new System.Collections.Generic.List<Extension>();

    /// <summary>
    /// GetBlobsByName re-keys these arrays by id.
    /// </summary>
    internal System.Collections.Generic.Dictionary<ItemKey2, byte[]> Blobs = new System.Collections.Generic.Dictionary<ItemKey2, byte[]>();

    /// <summary>
    /// Defaults to the shared TypeMapRegistry instance; SetPolicy refuses null.
    /// </summary>
    internal IPathResolver policy = TypeMapRegistry.Instance;

    /// <summary>
    /// Plain flags with getters and setters; no logic in this class depends on them.
    /// </summary>
    internal bool IsDirty;

    internal bool IsRendering;

    /// <summary>
    /// Set once by the constructor and never null, since both constructors pass through the null
    /// check.
    /// </summary>
    protected readonly RandomSource Context;

    /// <summary>
    /// Each KeyName holds the dotted-string form of one identifier constant.
    /// </summary>
    public static readonly string EykvKeyName = ContentTypes.Key01.DottedValue();

    public static readonly string DfnsKeyName = AliasTags.Alias01.DottedValue();

    public static readonly string ZynKeyName = ColorModes.Mode04.DottedValue();

    public static readonly string ZykKeyName = ColorModes.Mode01.DottedValue();

    public static readonly string ZylKeyName = ColorModes.Mode02.DottedValue();

    public static readonly string ZymKeyName = ColorModes.Mode03.DottedValue();

    public static readonly string ZyoKeyName = ColorModes.Mode05.DottedValue();

    public static readonly string ZypKeyName = ColorModes.Mode06.DottedValue();

    public static readonly string ZyqKeyName = ColorModes.Mode07.DottedValue();

    public static readonly string ZyrKeyName = ColorModes.Mode08.DottedValue();

    public static readonly string ZysKeyName = ColorModes.Mode09.DottedValue();

    public static readonly string ZytKeyName = ColorModes.Mode10.DottedValue();

    public static readonly string ZyuKeyName = ColorModes.Mode11.DottedValue();

    public static readonly string ZyvKeyName = ColorModes.Mode12.DottedValue();

    public static readonly string CbyiKeyName = StyleKeys.StyleKey037.DottedValue();

    public static readonly string AuyxKeyName = PropertyIdentifiers.SettingKey01.DottedValue();

    public static readonly string BwgxKeyName = ObjectIdentifiers.SubBChildB.DottedValue();

    public static readonly string BwgwKeyName = ObjectIdentifiers.SubBChildA.DottedValue();

    public static readonly string BwgyKeyName = ObjectIdentifiers.SubBChildC.DottedValue();

    public static readonly string DdouKeyName = FieldKinds.Kind01.DottedValue();

    public static readonly string CbwzKeyName = StyleKeys.StyleKey002.DottedValue();

    public static readonly string CojtKeyName = CoreTags.Tag02.DottedValue();

    public static readonly string CoigKeyName = CoreTags.Tag01.DottedValue();

    public static readonly string CbxiKeyName = StyleKeys.StyleKey011.DottedValue();

    public static readonly string AuziKeyName = PropertyIdentifiers.SettingKey12.DottedValue();

    public static readonly string AuzjKeyName = PropertyIdentifiers.SettingKey13.DottedValue();

    public static readonly string DcenKeyName = ObjectIdentifiers3.BaseLeafFive.DottedValue();

    public static readonly string DceoKeyName = ObjectIdentifiers3.BaseLeafSix.DottedValue();

    /// <summary>
    /// Chains to the context constructor with ObjectFactory.CreateDefault(), so the null check
    /// there still applies.
    /// </summary>
    protected WriterBase() : this(ObjectFactory.CreateDefault())
    {
    }

    /// <summary>
    /// The identifier entry is added only for a non-null key, while the binding is stored even when
    /// null. data must not be null because Clone is called on it; the map holds that clone, so
    /// later changes to the caller's array do not reach it.
    /// </summary>
    protected internal virtual System.Collections.Generic.IDictionary<NodeKey, object> BuildParameters(ItemKey2 key, Binding binding, byte[] data)
    {
        System.Collections.Generic.Dictionary<NodeKey, object> parameters = new System.Collections.Generic.Dictionary<NodeKey, object>();
        if (key != null) {
            parameters[NodeKey.Identifier] = key;
        }
        parameters[NodeKey.Binding] = binding;
        parameters[NodeKey.Data] = data.Clone();
        return parameters;
    }

    protected internal virtual AlgorithmParameters BuildRangeSet(KeyedValueCollection values)
    {
        // Null maps to null; any other collection must also implement
        // IReadOnlyCollection<DocumentHandleBase>, or the cast throws InvalidCastException.
        if (values != null) {
            return ItemList7.FromCollection((System.Collections.Generic.IReadOnlyCollection<DocumentHandleBase>)values);
        }
        return null;
    }

    public void AddHeaderItem(Certificate2 item)
    {
        PackageLoader.AddItems(PrimaryItems, item);
    }

    /// <summary>
    /// Despite its name, this collection overload fills PrimaryItems, as AddHeaderItem does.
    /// </summary>
    public void AddFooterItem(ItemCollection5<Certificate2> items)
    {
        PackageLoader.AddItems(PrimaryItems, items);
    }

    public void AddHeaderItem(DigitalSignature2 item)
    {
        PackageLoader.AddItems(PrimaryItems, item);
    }

    public void AddFooterItem(ItemCollection5<DigitalSignature2> items)
    {
        PackageLoader.AddItems(PrimaryItems, items);
    }

    public void AddFooterItem(DocumentSignature item)
    {
        PackageLoader.AddItems(SecondaryItems, item);
    }

    public void AddFooterItem(ItemCollection5<DocumentSignature> items)
    {
        PackageLoader.AddItems(SecondaryItems, items);
    }

    public void AddFooterItem(FooterSource item)
    {
        PackageLoader.AddItems(SecondaryItems, item);
    }

    /// <summary>
    /// The key is passed to PackageLoader along with the item, and the item goes to SecondaryItems.
    /// </summary>
    public void AddKeyedItem(ItemKey2 key, DocumentHandleBase item)
    {
        PackageLoader.AddItems(SecondaryItems, key, item);
    }

    public void AddFooterItem(ItemCollection5<FooterSource> items)
    {
        PackageLoader.AddItems(SecondaryItems, items);
    }

    public void AddKeyedItem(ItemKey2 key, ItemCollection5<DocumentHandleBase> items)
    {
        PackageLoader.AddItems(SecondaryItems, key, items);
    }

    public void AddNodes(NodeSource3 source)
    {
        // Each extension is appended before ProcessExtension runs, so an override already sees it
        // in Extensions; an exception thrown by the hook leaves the remaining extensions unadded.
        foreach (Extension extension in source.GetExtensions()) {
            Extensions.Add(extension);
            ProcessExtension(extension);
        }
    }

    public IPathResolver GetPolicy()
    {
        return policy;
    }

    public void SetPolicy(IPathResolver value)
    {
        policy = value ?? throw new System.ArgumentNullException(StringTable.Get(1246068277));
    }

    /// <summary>
    /// Builds a new map on each call, keyed case-insensitively by ordinal comparison, holding the
    /// same byte array instances as Blobs. Two ids that differ only in case make Add throw
    /// ArgumentException.
    /// </summary>
    public System.Collections.Generic.IDictionary<string, byte[]> GetBlobsByName()
    {
        System.Collections.Generic.Dictionary<string, byte[]> result = new System.Collections.Generic.Dictionary<string, byte[]>(System.StringComparer.OrdinalIgnoreCase);
        foreach (System.Collections.Generic.KeyValuePair<ItemKey2, byte[]> entry in Blobs) {
            result.Add(entry.Key.GetId(), entry.Value);
        }
        return result;
    }

    protected WriterBase(RandomSource context)
    {
        // A null context throws ArgumentNullException.
        Context = context ?? throw new System.ArgumentNullException(StringTable.Get(1246068280));
    }

    public bool GetIsDirty()
    {
        return IsDirty;
    }

    public void SetIsDirty(bool value)
    {
        IsDirty = value;
    }

    public bool GetIsRendering()
    {
        return IsRendering;
    }

    public void SetIsRendering(bool value)
    {
        IsRendering = value;
    }

    /// <summary>
    /// Empty by default; AddNodes calls it once for each extension.
    /// </summary>
    internal virtual void ProcessExtension(Extension extension)
    {
    }

    /// <summary>
    /// Static helpers that leave the writer's state untouched and only forward to PackageLoader.
    /// </summary>
    internal static DocumentSource4 ToSource(DigitalSignature2 signature)
    {
        return PackageLoader.CreateSource(signature);
    }

    internal static DocumentSource4 ToSource(byte[] data)
    {
        return PackageLoader.CreateSource(data);
    }
}
