internal sealed partial class TrackedDocument : FontFile, IAccessor, IElementWriter, IEventListener, IReceiver, IEventRaiser
{
	#region Fields

	/// <summary>
	/// Wrapped document; the overridden name, format, flags, child, glyph table and text are all
	/// read from it.
	/// </summary>
	private FontFile source;

	private ObservableItemList events;

	/// <summary>
	/// Entry indexes, kept frozen between updates. Each handler unfreezes the set only around its
	/// one change and refreezes it in finally, even if the change throws.
	/// </summary>
	private IntegerSet pendingChanges;

	private object syncRoot;

	private bool isSourceLoaded;

	#endregion

	#region Constructors

	/// <summary>
	/// The base is built from the source's font format and from ProcessingContext.CloneContext
	/// applied to the source's context. This instance then observes add, remove and clear on its
	/// own event list.
	/// </summary>
	internal TrackedDocument(FontFile document) : base(((LayerBase)document).FontFormat, ProcessingContext.CloneContext(document.GetContext()))
	{
        SetSource(document);
        events = new ObservableItemList();
        events.addObservers.Add(this);
        events.removeObservers.Add(this);
        events.clearObservers.Add(this);
        pendingChanges = new IntegerSet();
        pendingChanges.Freeze();
        ((SelectiveCopier)((FontFile)this).GetContext().GetResolutionData()).SetSelection(this);
        ((ObjectPool)((FontFile)this).GetContext().GetComponentData()).Register(this);
	}

	#endregion

	#region Properties

	public override string FamilyName
	{
		get
		{
			return ((LayerBase)source).FamilyName;
		}
	}

	public override string FontFormat
	{
		get
		{
			return ((LayerBase)source).FontFormat;
		}
	}

	public override CellFlags Flags
	{
		get { return ((LayerBase)source).Flags; }
	}

    public override ChildItem Child
    {
        get { return ((LayerBase)source).Child; }
    }

    public override IGlyphTable GlyphTable
    {
        get { return ((LayerBase)source).GlyphTable; }
    }

    public ObservableItemList Events
	{
		get
		{
			return events;
		}
	}

	public LayerBase SourceLayer
	{
		get
		{
			return ResolveSource();
		}
	}

	#endregion

	#region Methods

	public override string GetText()
	{
		return source.GetText();
	}

	internal IntegerSet GetPendingChanges()
	{
		return pendingChanges;
	}

	/// <summary>
	/// A key that is absent from Events gives null without consulting the base lookup.
	/// </summary>
	public override Canvas FindEntry(EquatableKey key)
    {
		if (Events.ContainsItem(key))
        {
			return base.FindEntry(key);
		}
		return null;
    }

	internal void SetSource(FontFile document)
    {
		source = document;
		isSourceLoaded = true;
	}

    void IReceiver.Receive(object sender)
    {
        try
        {
            pendingChanges.Unfreeze();
            // Empties the whole set.
            pendingChanges.Clear();
        }
        finally
        {
            pendingChanges.Freeze();
        }
    }

    void IEventRaiser.Raise(object sender, PayloadEventArgs e)
    {
        try
        {
            pendingChanges.Unfreeze();
            // Removes the index of the event's payload, which OnEvent adds; GetEntryIndex maps the
            // payload to that index.
            pendingChanges.Remove((System.Int32)GetEntryIndex(e.Payload));
        }
        finally
        {
            pendingChanges.Freeze();
        }
    }

    void IEventListener.OnEvent(object sender, PayloadEventArgs e)
    {
        try
        {
            pendingChanges.Unfreeze();
            pendingChanges.AddKey((System.Int32)GetEntryIndex(e.Payload));
        }
        finally
        {
            pendingChanges.Freeze();
        }
    }

    #endregion
}
