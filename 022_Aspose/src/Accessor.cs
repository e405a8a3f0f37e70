/*
 * Wraps a target report item and forwards its name, binder, flags, text, child and glyph table to
 * that target, while keeping its own subscription list and a change log of keyword keys. The
 * accessor registers itself as an add, remove and clear observer of the subscription list. Its
 * three handlers keep the change log in step by adding a key, removing a key or clearing all keys.
 * The change log stays locked except inside those handlers, which unlock it, apply one change and
 * relock it in a finally block. FindEntry only succeeds for keys present in the subscriptions.
 */
using System;

internal sealed partial class Accessor : ReportItemBase, IAccessor, IElementWriter, IEventListener, IReceiver, IEventRaiser
{
    private ReportItemBase target;
    private ObservableItemList subscriptions;
    private KeywordMap changeLog;
    private object syncRoot;
    private bool targetSet;

    /// <summary>
    /// The base constructor reads target.Binder first, so a null target throws before any field is
    /// set; the change log is locked at the end so it starts read-only.
    /// </summary>
    internal Accessor(ReportItemBase target) : base(target.Binder)
    {
        SetTarget(target);
        subscriptions = new ObservableItemList();
        subscriptions.addObservers.Add(this);
        subscriptions.removeObservers.Add(this);
        subscriptions.clearObservers.Add(this);
        changeLog = new KeywordMap();
        changeLog.Lock();
    }

    public override string Name
    {
        get { return this.target.Name; }
    }

    public override string Binder
    {
        get { return this.target.Binder; }
    }

    public override CellFlags Flags
    {
        get { return this.target.Flags; }
    }

    public override string GetText()
    {
        return this.target.GetText();
    }

    public override ChildItem Child
    {
        get { return this.target.Child; }
    }

    public override IGlyphTable GlyphTable
    {
        get { return this.target.GlyphTable; }
    }

    public ObservableItemList Subscriptions
    {
        get { return subscriptions; }
    }

    internal KeywordMap GetChangeLog()
    {
        return changeLog;
    }

    public LayerBase Target
    {
        get { return LoadTarget(); }
    }

    public override Canvas FindEntry(EquatableKey key)
    {
        if (Subscriptions.ContainsItem(key))
        {
            return base.FindEntry(key);
        }
        return null;
    }

    internal void SetTarget(ReportItemBase value)
    {
        target = value;
        targetSet = true;
    }

    void IReceiver.Receive(object sender)
    {
        try
        {
            changeLog.Unlock();
            changeLog.Clear();
        }
        finally
        {
            changeLog.Lock();
        }
    }

    void IEventRaiser.Raise(object sender, PayloadEventArgs e)
    {
        try
        {
            changeLog.Unlock();
            changeLog.Remove(ResolveKey(e.Payload));
        }
        finally
        {
            changeLog.Lock();
        }
    }

    void IEventListener.OnEvent(object sender, PayloadEventArgs e)
    {
        try
        {
            changeLog.Unlock();
            changeLog.AddKey(ResolveKey(e.Payload));
        }
        finally
        {
            changeLog.Lock();
        }
    }

    /// <summary>
    /// Turns a key into keyword text: an offset is narrowed to ushort and looked up in the glyph
    /// table, a named token gives its own text, and any other key gives the empty token's text.
    /// </summary>
    internal string ResolveKey(EquatableKey key)
    {
        OffsetValue offset = key as OffsetValue;
        if (offset != null)
        {
            NamedToken token = this.GlyphTable.GetEntryById((ushort)offset.GetRawValue()) as NamedToken;
            if (token == null)
            {
                // An offset whose glyph entry is missing or is not a named token resolves to null.
                return null;
            }
            return token.GetText();
        }
        NamedToken named = key as NamedToken;
        if (named != null)
        {
            return named.GetText();
        }
        return NamedToken.GetEmpty().GetText();
    }
}
