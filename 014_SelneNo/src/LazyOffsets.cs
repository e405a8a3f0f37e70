/// <summary>
/// A glyph location table whose offsets are rebuilt lazily from a source table. Only glyphs
/// selected in the attached OffsetTable2 keep their length, packed one after another, while
/// unselected glyphs get zero length. Attach must come before the first GetOffsets, because
/// recalculation reads the selection. The three notifier callbacks only mark the offsets dirty.
/// </summary>
internal sealed class LazyOffsets : GlyphLocationTable, IInvalidatable, IObjectReceiver, IEventSink
{
    private OffsetTable2 offsetTable;
    private GlyphLocationTable.OffsetsList offsets;
    private GlyphLocationTable source;
    private object syncRoot = new object();
    private bool isDirty = true;

    internal LazyOffsets(GlyphLocationTable source) : base(source.GetContext(), 0u, 0u, 0u)
    {
        offsets = new GlyphLocationTable.OffsetsList(source.GetOffsets().Count);
        for (int i = 0; i < source.GetOffsets().Count; i++)
        {
            offsets.Add(0);
        }

        this.source = source;
    }

    internal void Attach(OffsetTable2 table)
    {
        offsetTable = table;
        table.GetNotifier().InvalidationListeners.Add(this);
        table.GetNotifier().EventSinks.Add(this);
        table.GetNotifier().Receivers.Add(this);
    }

    public override GlyphLocationTable.OffsetsList GetOffsets()
    {
        Recalculate();
        return offsets;
    }

    /// <summary>
    /// The dirty flag is checked again under syncRoot so that only one thread rebuilds. Source
    /// offsets 0, 10, 30, 45 with only glyph 1 selected give 0, 0, 20, 20.
    /// </summary>
    private void Recalculate()
    {
        if (isDirty)
        {
            lock (syncRoot)
            {
                if (isDirty)
                {
                    uint offset = 0u;
                    for (int i = 0; i < offsets.Count; i++)
                    {
                        offsets[i] = offset;
                        if (offsetTable.GetSelection().Contains(i))
                        {
                            offsets[i] = offset;
                            uint start = source.GetOffsets()[i];
                            uint length = source.GetOffsets()[i + 1] - start;
                            offset += length;
                        }
                    }

                    isDirty = false;
                }
            }
        }
    }

    void IEventSink.OnEvent(object sender, ChangeArgs args)
    {
        isDirty = true;
    }

    void IObjectReceiver.Receive(object value)
    {
        isDirty = true;
    }

    void IInvalidatable.Invalidate(object sender, ChangeArgs args)
    {
        isDirty = true;
    }
}
