internal sealed partial class WrappedNodeProxy : CffFont, IFontContext, DataSource, IInvalidatable, IObjectReceiver, IEventSink {
    /// <summary>
    /// Wrapped font to which the caption, title, flags, description and encoding getters delegate.
    /// </summary>
    private CffFont inner;
    private NotifyingEntryList entries;
    private StringSet pendingKeys;
    private bool innerLoaded;
    private object syncRoot = new object();
    internal WrappedNodeProxy(CffFont source) : base(source.GetSource()) {
        SetInner(source);
        entries = new NotifyingEntryList();
        // The proxy listens for added, removed and cleared events of its own entry list.
        entries.addedHandlers.Add(this);
        entries.removedHandlers.Add(this);
        entries.clearedHandlers.Add(this);
        pendingKeys = new StringSet();
        // The key set stays frozen except inside the two event handlers, which unfreeze it
        // briefly.
        pendingKeys.Freeze();
    }
    public override string GetCaption() {
        return inner.GetCaption();
    }
    public override string GetTitle() {
        return inner.GetTitle();
    }
    public override FontMetrics3 GetFlags() {
        return inner.GetFlags();
    }
    public override string GetDescription() {
        return inner.GetDescription();
    }
    public override LocaleNameMap __n1eeada5e24a5cc62dcdd53eb() {
        return inner.__n1eeada5e24a5cc62dcdd53eb();
    }
    public override CharMap GetTextEncoding() {
        return inner.GetTextEncoding();
    }
    public NotifyingEntryList GetFamilyInfo() {
        return entries;
    }
    internal StringSet GetPendingQueue() {
        return pendingKeys;
    }
    public DocumentBase GetStyleInfo() {
        return LoadInner();
    }
    public override CachedPage GetEntryStream(GlyphBase entry) {
        // Entries missing from the family list yield null rather than falling through to the base
        // lookup.
        if (!GetFamilyInfo().ContainsEntry(entry)) {
            return null;
        }
        return base.GetEntryStream(entry);
    }
    internal void SetInner(CffFont value) {
        inner = value;
        // innerLoaded is set to true on every assignment, including the one in the constructor.
        innerLoaded = true;
    }
    void IEventSink.OnEvent(object sender, ChangeArgs args) {
        try {
            pendingKeys.Unfreeze();
            pendingKeys.Remove(ResolveKey(args.booj));
        } finally {
            // Refreezing in finally keeps the set frozen even if Remove or ResolveKey throws.
            pendingKeys.Freeze();
        }
    }
    void IInvalidatable.__n01abf9ef811a211076e9b4cd(object sender, ChangeArgs args) {
        try {
            pendingKeys.Unfreeze();
            // Adds the key of the affected entry; the finally block refreezes the set as in
            // OnEvent.
            pendingKeys.AddKey(ResolveKey(args.booj));
        } finally {
            pendingKeys.Freeze();
        }
    }
    internal string ResolveKey(GlyphBase entry) {
        // A PackedColor's value is cast to ushort and mapped through the text encoding; a result
        // that is not a StringKey gives null.
        if (entry is PackedColor packed) {
            StringKey mapped = GetTextEncoding().__ncbca34adb3805ad711a66f79((ushort)packed.GetValue()) as StringKey;
            if (mapped is not null) {
                return mapped.GetValue();
            }
            return null;
        }
        if (entry is StringKey key) {
            return key.GetValue();
        }
        // Any entry that is neither a PackedColor nor a StringKey resolves to the default key's
        // value.
        return StringKey.GetDefault().GetValue();
    }
}
