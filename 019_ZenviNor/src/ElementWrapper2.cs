internal sealed partial class ElementWrapper2 : TextFont3, ISurfaceSource, IShapeDocument, IEventSink, IPushable, IStateApplier
{
    /// <summary>
    /// The wrapped font that every descriptive getter delegates to; Initialize sets it, and the
    /// constructor calls Initialize before anything else.
    /// </summary>
    private TextFont3 inner;
    /// <summary>
    /// Key collection returned by GetSurface; Render draws only the keys this collection contains.
    /// </summary>
    private ListenerCollection listeners;
    /// <summary>
    /// Names resolved from event payload keys; it stays frozen except during the single edit made
    /// by Publish or ApplyState.
    /// </summary>
    private NameSet names;
    private bool initialized;
    private object syncRoot = new object();

    /// <summary>
    /// The base receives the source's settings, and Initialize runs first so that the delegating
    /// getters have a font to forward to.
    /// </summary>
    internal ElementWrapper2(TextFont3 source)
        : base(source.GetSettings())
    {
        Initialize(source);
        listeners = new ListenerCollection();
        // Subscribing this instance to the added, removed and cleared handler lists routes changes
        // in the collection to its event interfaces.
        listeners.AddedHandlers.Subscribe(this);
        listeners.RemovedHandlers.Subscribe(this);
        listeners.ClearedHandlers.Subscribe(this);
        names = new NameSet();
        // The set is frozen at rest, so only the two event handlers, which unfreeze it briefly,
        // can change it.
        names.Freeze();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDescription()
    {
        return inner.GetDescription();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return inner.GetName();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FontStyle2 GetTemplate()
    {
        return inner.GetTemplate();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTitle()
    {
        return inner.GetTitle();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override SpellingDictionary GetStartPoint()
    {
        return inner.GetStartPoint();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override IEntryTable GetPalette()
    {
        return inner.GetPalette();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ListenerCollection GetSurface()
    {
        return listeners;
    }

    internal NameSet GetStateStore()
    {
        return names;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public CadDocument GetParameters()
    {
        return EnsureDocument();
    }

    /// <summary>
    /// Returns null for any key not in the listener collection; only contained keys are rendered
    /// through the base class.
    /// </summary>
    public override DrawingModel Render(EquatableKey key, TransformSettings settings)
    {
        if (GetSurface().Contains(key))
            return base.Render(key, settings);
        return null;
    }

    internal void Initialize(TextFont3 source)
    {
        inner = source;
        initialized = true;
    }

    /// <summary>
    /// Removes the payload's resolved name, and the finally block refreezes the set even when
    /// resolving or removing throws.
    /// </summary>
    void IStateApplier.ApplyState(object sender, PayloadEventArgs2 e)
    {
        try
        {
            names.Unfreeze();
            names.Remove(ResolveName(e.Payload));
        }
        finally
        {
            names.Freeze();
        }
    }

    /// <summary>
    /// Adds the payload's resolved name, and the finally block refreezes the set even when
    /// resolving or adding throws.
    /// </summary>
    void IEventSink.Publish(object sender, PayloadEventArgs2 e)
    {
        try
        {
            names.Unfreeze();
            names.Add(ResolveName(e.Payload));
        }
        finally
        {
            names.Freeze();
        }
    }

    /// <summary>
    /// An integer key indexes the palette after a cast to ushort and yields that entry's text, or
    /// null when the entry is not a StringToken. A string token yields its own text, and any other
    /// key yields StringToken.Empty's value. For example, an IntegerKey of 70000 wraps to palette
    /// entry 4464.
    /// </summary>
    internal string ResolveName(EquatableKey key)
    {
        IntegerKey integerKey = key as IntegerKey;
        if (!(integerKey is null))
        {
            StringToken entry = GetPalette().GetEntryCopy((ushort)integerKey.GetValue()) as StringToken;
            if (entry is null)
                return null;
            return entry.GetValue();
        }
        StringToken token = key as StringToken;
        if (!(token is null))
            return token.GetValue();
        return StringToken.Empty.GetValue();
    }
}
