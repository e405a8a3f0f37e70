/// <summary>
/// Removes unused glyphs in the font.
/// </summary>
internal sealed class LazyOffsetTable : LocaTable, IObserver, IValueSetter, IChangeListener {
    private ChangeTrackingWrapper tracker;

    private LocaTable.OffsetsList offsets;

    private LocaTable source;

    private object syncRoot = new object();

    /// <summary>
    /// Starts true so the first GetOffsets builds the list; every change notification sets it true
    /// again.
    /// </summary>
    private bool dirty = true;

    internal LazyOffsetTable(LocaTable source) : base(source.GetContainer(), 0u, 0u, 0u)
    {
        // Has the same entry count as the source, all zero until the first rebuild.
        offsets = new LocaTable.OffsetsList(source.GetOffsets().Count);
        for (int index = 0; index < source.GetOffsets().Count; index++)
        {
            offsets.Add(0);
        }

        this.source = source;
    }

    /// <summary>
    /// Registers this table on three notification lists of the wrapper's first item. EnsureOffsets
    /// reads tracker, so Attach must run before GetOffsets.
    /// </summary>
    internal void Attach(ChangeTrackingWrapper wrapper)
    {
        tracker = wrapper;
        wrapper.GetFirst().bymh.Add(this);
        wrapper.GetFirst().bymi.Add(this);
        wrapper.GetFirst().bymj.Add(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override LocaTable.OffsetsList GetOffsets()
    {
        EnsureOffsets();
        return offsets;
    }

    private void EnsureOffsets()
    {
        // Double-checked: the outer test skips the lock once the list is built, and the inner test
        // stops a second waiting thread from rebuilding it.
        if (dirty)
        {
            lock (syncRoot)
            {
                if (dirty)
                {
                    uint offset = 0u;
                    for (int glyph = 0; glyph < offsets.Count; glyph++)
                    {
                        offsets[glyph] = offset;
                        // Glyphs that csnz rejects add no length, so each one's entry equals the
                        // next entry. Source offsets 0, 10, 30, 45 with glyph 1 rejected give 0,
                        // 10, 10, 25.
                        if (tracker.GetCacheIndex().csnz(glyph))
                        {
                            offsets[glyph] = offset;
                            uint start = source.GetOffsets()[glyph];
                            uint length = source.GetOffsets()[glyph + 1] - start;
                            offset += length;
                        }
                    }

                    dirty = false;
                }
            }
        }
    }

    void IChangeListener.atba(object sender, ChangeArgs args)
    {
        dirty = true;
    }

    void IValueSetter.SetValue(object value)
    {
        dirty = true;
    }

    void IObserver.OnChanged(object sender, ChangeArgs args)
    {
        dirty = true;
    }
}
