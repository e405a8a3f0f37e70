/// <summary>
/// Wraps a CellStyle3 taken from the workbook's styles, either newly added under a name or found by
/// name. Alongside it, it keeps an ElementCollection4 of LinkRecords that map ItemKind2 values to
/// CellFormat7. Both constructors call bqzn(false) and bqzm(false) on the style. Bind copies
/// another binding's style, using the given CopyContext, and merges in its links.
/// </summary>
internal sealed class SheetBinding
{
    private ElementCollection4 bindings;
    [Tracked]
    private TypeList context;
    [Tracked]
    private CellStyle3 source;

    internal SheetBinding(StyleCollection styles, string name, TypeList context)
    {
        // AddEntry returns the index of the new entry, which is then read back from the
        // collection.
        int i = styles.AddEntry(name);
        this.source = styles[i];
        this.source.bqzn(false);
        this.source.bqzm(false);
        this.context = context;
        this.bindings = new ElementCollection4(this);
    }

    internal SheetBinding(string spreadSheet, TypeList book)
    {
        this.context = book;
        this.bindings = new ElementCollection4(this);
        // The style is looked up by name through the context.
        this.source = this.context.aweq().bcyq().FindByName(spreadSheet);
        this.source.bqzn(false);
        this.source.bqzm(false);
    }

    internal void Bind(SheetBinding other, CopyContext copyContext)
    {
        this.source.bqzm(other.GetSource(), copyContext);
        this.bindings.bpbb(other.Bindings());
    }

    internal TypeList GetContext()
    {
        return this.context;
    }

    public ElementCollection4 Bindings() => this.bindings;

    internal string GetName() => this.source.bqzn();

    internal CellStyle3 GetSource() => this.source;

    internal CellFormat7 this[Context3 key]
    {
        get
        {
            // Returns null when the style holds no state for the key.
            SelectionState state = this.source.bqzo().bhnf(key);
            return state == null ? null : state.ResolveItem();
        }
    }

    internal CellFormat7 GetValue(ItemKind2 kind)
    {
        // Returns null when no link exists for the kind.
        LinkRecord link = this.Bindings().bpbb(kind);

        if (link == null)
        {
            return null;
        }

        return link.acbl();
    }

    internal void SetValue(Context3 key, int index, CellFormat7 format)
    {
        this.source.bqzm(key, index, format);
    }

    internal void SetValue(ItemKind2 kind, CellFormat7 format)
    {
        // Recreates the collection if it is null before adding.
        if (this.bindings == null)
        {
            this.bindings = new ElementCollection4(this);
        }

        // Each call creates and adds a new link for the kind.
        LinkRecord link = new LinkRecord(this.bindings, kind);
        link.acbl(format);
        this.bindings.bpbb(link);
    }
}
