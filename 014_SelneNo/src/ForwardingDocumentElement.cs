internal sealed partial class ForwardingDocumentElement : CodeSource, IDualCollection, IReportBuilder, IObserver, IValueSetter, IChangeListener
{
    /// <summary>
    /// Every forwarded getter below reads this field. The constructor calls element.GetFont()
    /// before anything else, so a null element throws before this is set.
    /// </summary>
    private CodeSource inner;

    private ObservableList items;

    /// <summary>
    /// Stays frozen except inside the three change handlers. Each handler unfreezes it, edits it
    /// and refreezes it in a finally block, so a failed edit still leaves it frozen.
    /// </summary>
    private InternedNameTable names;

    private bool initialized;

    private object syncRoot = new object();

    /// <summary>
    /// Registers this object with three handler collections of the new list, then creates the name
    /// table and freezes it.
    /// </summary>
    internal ForwardingDocumentElement(CodeSource element) : base(element.GetFont())
    {
        this.SetInnerElement(element);
        this.items = new ObservableList();
        this.items.ItemAddedHandlers.Add(this);
        this.items.bymi.Add(this);
        this.items.ClearedHandlers.Add(this);
        this.names = new InternedNameTable();
        this.names.Freeze();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetFooter() => inner.GetFooter();

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTitle() => inner.GetTitle();

    [System.Runtime.CompilerServices.SpecialName]
    public override FontFlags GetBody() => inner.GetBody();

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetHeader() => inner.GetHeader();

    [System.Runtime.CompilerServices.SpecialName]
    public override LocaleTable GetLeftMargin() => inner.GetLeftMargin();

    [System.Runtime.CompilerServices.SpecialName]
    public override IHandleTable GetCreator() => inner.GetCreator();

    [System.Runtime.CompilerServices.SpecialName]
    public ObservableList GetFirst() => items;

    internal InternedNameTable GetChangeGate() => names;

    [System.Runtime.CompilerServices.SpecialName]
    public DocumentBase GetSecond() => this.GetInnerElement();

    /// <summary>
    /// Values not in items return null without reaching the base lookup; only contained values go
    /// to base.TryGetItem.
    /// </summary>
    public override Drawable TryGetItem(ValueObjectBase value)
    {
        if (!this.GetFirst().ContainsItem(value))
            return null;
        return base.TryGetItem(value);
    }

    internal void SetInnerElement(CodeSource element)
    {
        this.inner = element;
        this.initialized = true;
    }

    void IValueSetter.SetValue(object sender)
    {
        try
        {
            this.names.Unfreeze();
            this.names.Clear();
        }
        finally
        {
            this.names.Freeze();
        }
    }

    void IChangeListener.OnRemoved(object sender, ChangeArgs args)
    {
        try
        {
            this.names.Unfreeze();
            this.names.Remove(this.GetElementName(args.azbz));
        }
        finally
        {
            this.names.Freeze();
        }
    }

    void IObserver.OnChanged(object sender, ChangeArgs args)
    {
        try
        {
            this.names.Unfreeze();
            this.names.AddName(this.GetElementName(args.azbz));
        }
        finally
        {
            this.names.Freeze();
        }
    }

    /// <summary>
    /// Resolves a display name. A UIntValue is looked up as a handle in the creator table, a Label
    /// gives its own text, and anything else gives the default label's text.
    /// </summary>
    internal string GetElementName(ValueObjectBase value)
    {
        if (value is UIntValue handleValue)
        {
            // The cast keeps the low 16 bits in an unchecked context, so 0x10005 looks up handle
            // 5. A result that is null or not a Label yields null, which the handlers then pass to
            // AddName or Remove.
            var label = this.GetCreator().Find((ushort)handleValue.GetValue()) as Label;
            if (label is null)
                return null;
            return label.GetText();
        }
        if (value is Label directLabel)
            return directLabel.GetText();
        return Label.GetDefault().GetText();
    }
}
