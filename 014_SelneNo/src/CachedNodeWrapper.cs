internal sealed partial class CachedNodeWrapper : FontTypeface, IDualCollection, IReportBuilder, IObserver, IValueSetter, IChangeListener
{
    /// <summary>
    /// Wraps another typeface and forwards the text and table getters to it. It also keeps an
    /// interned name table in step with an observable item list. Adding, removing or clearing items
    /// fires handlers on this object, and each handler unfreezes the table, changes it, and
    /// refreezes it in a finally block. That way the table is frozen again even when the change
    /// throws. Find only searches for keys that are in the list.
    /// </summary>
    private FontTypeface inner;
    private ObservableList items;
    private InternedNameTable nameTable;
    private bool initialized;
    private object syncRoot = new object();

    internal CachedNodeWrapper(FontTypeface source) : base(source.GetFont())
    {
        SetInner(source);
        items = new ObservableList();
        items.ItemAddedHandlers.Add((IObserver)this);
        items.ItemRemovedHandlers.Add((IChangeListener)this);
        items.ClearedHandlers.Add((IValueSetter)this);
        nameTable = new InternedNameTable();
        // The table starts frozen. It is only changed inside the unfreeze/freeze handlers that
        // follow.
        nameTable.Freeze();
    }

    public override string GetFooter()
    {
        return inner.GetFooter();
    }

    public override string GetTitle()
    {
        return inner.GetTitle();
    }

    public override FontFlags GetBody()
    {
        return inner.GetBody();
    }

    public override string GetHeader()
    {
        return inner.GetHeader();
    }

    public override LocaleTable GetLeftMargin()
    {
        return inner.GetLeftMargin();
    }

    public override IHandleTable GetCreator()
    {
        return inner.GetCreator();
    }

    public ObservableList GetFirst()
    {
        return items;
    }

    internal InternedNameTable GetCache()
    {
        return nameTable;
    }

    public DocumentBase GetSecond()
    {
        return EnsureInner();
    }

    public override Drawable Find(ValueObjectBase key)
    {
        // A key missing from the item list gives null without consulting the base lookup.
        return GetFirst().ContainsItem(key) ? base.Find(key) : null;
    }

    internal void SetInner(FontTypeface source)
    {
        inner = source;
        initialized = true;
    }

    void IValueSetter.SetValue(object value) {
        try
        {
            nameTable.Unfreeze();
            nameTable.Clear();
        } finally
        {
            nameTable.Freeze();
        }
    }

    void IChangeListener.OnRemoved(object sender, ChangeArgs args) {
        try
        {
            nameTable.Unfreeze();
            nameTable.Remove(ResolveKey(args.Item));
        }
        finally
        {
            nameTable.Freeze();
        }
    }

    void IObserver.OnChanged(object sender, ChangeArgs args) {
        try
        {
            nameTable.Unfreeze();
            nameTable.AddName(ResolveKey(args.Item));
        }
        finally
        {
            nameTable.Freeze();
        }
    }

    /// <summary>
    /// A numeric key is cast to 16 bits and looked up in the creator's table, and it yields null
    /// unless that entry is a Label. A Label key yields its own text, and any other key yields the
    /// default label's text.
    /// </summary>
    internal string ResolveKey(ValueObjectBase key)
    {
        UIntValue index = key as UIntValue;
        if (index != null)
        {
            Label label = GetCreator().Find((ushort)index.GetValue()) as Label;
            if (label == null)
            {
                return null;
            }
            return label.GetText();
        }

        Label named = key as Label;
        if (named != null)
        {
            return named.GetText();
        }
        return Label.GetDefault().GetText();
    }
}
