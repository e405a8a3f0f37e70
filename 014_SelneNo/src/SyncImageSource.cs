internal sealed partial class SyncImageSource : ImageChunk, IFontContext, DataSource, IInvalidatable, IObjectReceiver, IEventSink
{
    private ImageChunk decoded;
    private NotifyingEntryList cache;
    private StringSet decodingCollector;
    private bool decoderInit;
    private object decoderLock = new object();

    /// <summary>
    /// The base is built from the source's GetSource result. The source is then stored, the entry
    /// list is created with this object registered for its add, remove and clear notifications, and
    /// the key set starts frozen.
    /// </summary>
    internal SyncImageSource(ImageChunk source) : base(source.GetSource())
    {
        Initialize(source);
        cache = new NotifyingEntryList();
        cache.addedHandlers.Add((IInvalidatable)this);
        cache.removedHandlers.Add((IEventSink)this);
        cache.clearedHandlers.Add((IObjectReceiver)this);
        decodingCollector = new StringSet();
        decodingCollector.Freeze();
    }

    /// <summary>
    /// Several overrides read differently named members of the wrapped source: the display name
    /// comes from its caption, the description from its title, and the title from its description.
    /// </summary>
    public override string GetDisplayName()
    {
        return decoded.GetCaption();
    }

    public override string GetDescription()
    {
        return decoded.GetTitle();
    }

    public override FontMetrics3 GetSettings()
    {
        return decoded.GetFlags();
    }

    public override string GetTitle()
    {
        return decoded.GetDescription();
    }

    public override LocaleNameMap GetLocaleNames()
    {
        return decoded.GetLocaleNames();
    }

    public override CharMap GetCreator()
    {
        return decoded.GetTextEncoding();
    }

    public NotifyingEntryList GetFamilyInfo()
    {
        return cache;
    }

    internal StringSet GetHandlers()
    {
        return decodingCollector;
    }

    public DocumentBase GetStyleInfo()
    {
        return GetInitializedSource();
    }

    /// <summary>
    /// Only entries already held in the entry list are served; any other entry returns null without
    /// reaching the base.
    /// </summary>
    public override CachedPage FindEntry(GlyphBase entry)
    {
        NotifyingEntryList entries = GetFamilyInfo();
        if (!entries.ContainsEntry(entry))
        {
            return null;
        }

        return base.GetEntryStream(entry);
    }

    internal void Initialize(ImageChunk source)
    {
        decoded = source;
        decoderInit = true;
    }

    /// <summary>
    /// A removal from the entry list removes its resolved key. The set is unfrozen only for the
    /// change and refrozen in finally even if Remove throws.
    /// </summary>
    void IEventSink.OnEvent(object sender, ChangeArgs args)
    {
        try
        {
            decodingCollector.Unfreeze();
            decodingCollector.Remove(ResolveKey(args.Entry));
        }
        finally
        {
            decodingCollector.Freeze();
        }
    }

    /// <summary>
    /// An addition to the entry list adds its resolved key under the same unfreeze and refreeze
    /// pattern.
    /// </summary>
    void IInvalidatable.OnEntryAdded(object sender, ChangeArgs args)
    {
        try
        {
            decodingCollector.Unfreeze();
            decodingCollector.AddKey(ResolveKey(args.Entry));
        }
        finally
        {
            decodingCollector.Freeze();
        }
    }

    /// <summary>
    /// PackedColor entries resolve through the character map from GetCreator and yield null unless
    /// it returns a StringKey. A StringKey yields its own value, and any other entry yields the
    /// default key's value.
    /// </summary>
    internal string ResolveKey(GlyphBase entry)
    {
        PackedColor packed = entry as PackedColor;
        if (packed != null)
        {
            // The cast to ushort keeps only the low 16 bits, so a packed value of 65537 looks up
            // 1.
            StringKey key = GetCreator().Lookup((ushort)packed.GetValue()) as StringKey;
            if (key != null)
            {
                return key.GetValue();
            }

            return null;
        }

        StringKey stringKey = entry as StringKey;
        if (stringKey != null)
        {
            return stringKey.GetValue();
        }

        return StringKey.GetDefault().GetValue();
    }
}
