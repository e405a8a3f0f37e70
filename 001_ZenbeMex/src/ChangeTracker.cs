/*
 * Holds a hyperlink's URL, handle and start and end indexes, and relays four kinds of change
 * events while keeping the border metrics carried by the latest event. Each Raise method stores
 * the event's border snapshot before it invokes its handlers, so the value getters, the indexer
 * and the delta methods read the state of the most recent event. Handlers are added and removed
 * through lock-free compare-and-swap loops on the four delegate fields. Each delta method compares
 * the snapshot with a remembered previous value and then stores the new one, so a call reports the
 * change since the previous call.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ChangeTracker : IHyperlinkInfo
{
    [SpecialName]
    public string GetUrl()
    {
        return url;
    }

    internal void SetUrl(string value)
    {
        url = value;
    }

    [SpecialName]
    public LinkTarget GetTarget()
    {
        return LinkTarget.Blank;
    }

    /// <summary>
    /// The three Create methods draw from LockedGenerator and read no state of this instance;
    /// CreateMetricsFor passes its mask on as the bound.
    /// </summary>
    public CellBorders2 CreateDefaultMetrics()
    {
        return LockedGenerator.Next();
    }

    public CellBorders2 CreateMetricsFor(int iFlagsMask)
    {
        return LockedGenerator.NextBounded(iFlagsMask);
    }

    public CellBorders2 CreateEmptyMetrics()
    {
        return LockedGenerator.NextLong();
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    internal void SetStartIndex(int value)
    {
        startIndex = value;
    }

    public int GetEndIndex()
    {
        return endIndex;
    }

    internal void SetEndIndex(int value)
    {
        endIndex = value;
    }

    public IntPtr GetHandle()
    {
        return handle;
    }

    internal void SetHandle(IntPtr value)
    {
        handle = value;
    }

    /// <summary>
    /// The value getters read whatever border snapshot the latest Raise call stored, so they change
    /// only when an event is raised.
    /// </summary>
    public int GetLeftValue()
    {
        return borders.RoundedExtent();
    }

    public float GetScaleValue()
    {
        return borders.Extent();
    }

    public int GetTopValue()
    {
        return borders.LeftEdge();
    }

    public int GetBottomValue()
    {
        return borders.TopEdge();
    }

    /// <summary>
    /// The indexer is exposed under the name "Flag" to other .NET languages, and its setter is
    /// internal, so only this assembly can change a flag on the current snapshot.
    /// </summary>
    [IndexerName("Flag")]
    public bool this[BorderEdge key]
    {
        get => borders[key];
        internal set => borders[key] = value;
    }

    /// <summary>
    /// The snapshot is stored before the handlers run, so a handler that calls the getters already
    /// sees the new borders; handlers receive this tracker as sender, not obj.
    /// </summary>
    internal void RaiseContentChanged(object obj, BoundedSpan e)
    {
        borders = e.GetBorder();
        contentChanged(this, e);
    }

    internal void RaiseFormatChanged(object obj, BoundedSpan e)
    {
        borders = e.GetBorder();
        formatChanged(this, e);
    }

    internal void RaiseSelectionChanged(object obj, IndexRange2 e)
    {
        borders = e.GetBorder();
        selectionChanged(this, e);
    }

    internal void RaiseStateChanged(object obj, StateEventArgs e)
    {
        borders = e.GetBorder();
        stateChanged(this, e);
    }

    /// <summary>
    /// The loop reads the current list, builds a combined list and publishes it only if the field
    /// still holds what was read; if another thread changed it in between, it retries with the
    /// newer list, so no concurrent add or remove is lost.
    /// </summary>
    public void AddSelectionChanged(EventHandler<IndexRange2> evt)
    {
        EventHandler<IndexRange2> eventHandler = selectionChanged;
        EventHandler<IndexRange2> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<IndexRange2> value = (EventHandler<IndexRange2>)Delegate.Combine(eventHandler2, evt);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref selectionChanged, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    /// <summary>
    /// Delegate.Remove returns the list unchanged when evt was never added, so the swap then
    /// succeeds on the first pass and nothing changes.
    /// </summary>
    public void RemoveSelectionChanged(EventHandler<IndexRange2> evt)
    {
        EventHandler<IndexRange2> eventHandler = selectionChanged;
        EventHandler<IndexRange2> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<IndexRange2> value = (EventHandler<IndexRange2>)Delegate.Remove(eventHandler2, evt);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref selectionChanged, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public void AddContentChanged(EventHandler<BoundedSpan> evt)
    {
        EventHandler<BoundedSpan> eventHandler = contentChanged;
        EventHandler<BoundedSpan> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<BoundedSpan> value = (EventHandler<BoundedSpan>)Delegate.Combine(eventHandler2, evt);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref contentChanged, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public void RemoveContentChanged(EventHandler<BoundedSpan> evt)
    {
        EventHandler<BoundedSpan> eventHandler = contentChanged;
        EventHandler<BoundedSpan> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<BoundedSpan> value = (EventHandler<BoundedSpan>)Delegate.Remove(eventHandler2, evt);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref contentChanged, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public void AddFormatChanged(EventHandler<BoundedSpan> evt)
    {
        EventHandler<BoundedSpan> eventHandler = this.formatChanged;
        EventHandler<BoundedSpan> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<BoundedSpan> value = (EventHandler<BoundedSpan>)Delegate.Combine(eventHandler2, evt);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref this.formatChanged, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public void RemoveFormatChanged(EventHandler<BoundedSpan> evt)
    {
        EventHandler<BoundedSpan> eventHandler = formatChanged;
        EventHandler<BoundedSpan> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<BoundedSpan> value = (EventHandler<BoundedSpan>)Delegate.Remove(eventHandler2, evt);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref formatChanged, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public void AddStateChanged(EventHandler<StateEventArgs> evt)
    {
        EventHandler<StateEventArgs> eventHandler = stateChanged;
        EventHandler<StateEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<StateEventArgs> value = (EventHandler<StateEventArgs>)Delegate.Combine(eventHandler2, evt);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref stateChanged, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public void RemoveStateChanged(EventHandler<StateEventArgs> evt)
    {
        EventHandler<StateEventArgs> eventHandler = stateChanged;
        EventHandler<StateEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<StateEventArgs> value = (EventHandler<StateEventArgs>)Delegate.Remove(eventHandler2, evt);
            eventHandler = System.Threading.Interlocked.CompareExchange(ref stateChanged, value, eventHandler2);
        } while (eventHandler != eventHandler2);
    }

    public override int GetHashCode()
    {
        // A URL that has not been set contributes zero to the hash.
        return startIndex ^ endIndex ^ handle.GetHashCode() ^ (url?.GetHashCode() ?? 0);
    }

    /// <summary>
    /// The four values fill the placeholders in order: handle, URL, start index and end index.
    /// </summary>
    public override string ToString()
    {
        return string.Format("Result = (double){0}, Text = '{1}', Row = {2}, Column = {3}", new object[]
        {
            GetHandle(),
            GetUrl(),
            GetStartIndex(),
            GetEndIndex()
        });
    }

    /// <summary>
    /// The float extent is compared with the stored int value and rounded away from zero, e.g.
    /// extent 12.5 with lastExtent 10 gives 2.5, returned as 3 (and -2.5 would give -3); lastExtent
    /// then takes the rounded extent for the next call.
    /// </summary>
    public int ComputeDeltaOne()
    {
        int result = (int)Math.Round(borders.Extent() - lastExtent, MidpointRounding.AwayFromZero);
        lastExtent = borders.RoundedExtent();
        return result;
    }

    /// <summary>
    /// Returns the left-edge change since the anchor was last set, then moves the anchor: anchor 10
    /// and edge 14 return 4, and a second call with the same edge returns 0.
    /// </summary>
    public int ComputeDeltaTwo()
    {
        int result = borders.LeftEdge() - anchor.GetLeft();
        anchor.SetLeft(borders.LeftEdge());
        return result;
    }

    /// <summary>
    /// Same as ComputeDeltaTwo but for the top edge and the anchor's top value.
    /// </summary>
    public int ComputeDeltaThree()
    {
        int result = borders.TopEdge() - anchor.GetTop();
        anchor.SetTop(borders.TopEdge());
        return result;
    }

    private string url;
    private IntPtr handle;
    private int startIndex;
    private int endIndex;
    private CellBorders2 borders;
    private int lastExtent;
    private AnchorRef anchor;

    /// <summary>
    /// Each event starts with a no-op handler, so the Raise methods can invoke the field without a
    /// null check.
    /// </summary>
    private EventHandler<IndexRange2> selectionChanged = (sender, e) => { };

    private EventHandler<BoundedSpan> contentChanged = (sender, e) => { };

    private EventHandler<BoundedSpan> formatChanged = (sender, e) => { };

    private EventHandler<StateEventArgs> stateChanged = (sender, e) => { };
}
