/// <summary>
/// Collects warning messages about an element and writes each one through the context's
/// SetPropertyWithValue at Warning level, under one string-table property key. The Queue methods
/// read the host state from the context on each call and add a string-table message to mMessages
/// only when that state matches. Report can log one message at once, then may walk the node with a
/// NoticeVisitor that is given this collector, and finally logs everything queued so far. Messages
/// queued before Report, or during its visit, are logged. Report never clears mMessages.
/// </summary>
internal sealed class NoticeCollector
{
    public NoticeCollector(ElementContext context)
    {
        this.mContext = context;
    }

    public void Report(IDeepCopyable node)
    {
        if (!StringHelper.IsValid(this.mContext.GetThemeSet().GetName()) && GetState().HasAnyFlag())
            Log(StringTable2.Lookup(-2076953874));

        if (this.mContext.IsHostEnabled() && GetState().IsPairOrFlagged())
        {
            // The visit runs before the loop below, so any message added during it is logged in
            // this same call.
            NoticeVisitor visitor = new NoticeVisitor(this);
            node.Accept(visitor);
        }

        // Queued messages stay in the set, so a second Report call logs them again.
        foreach (string eachMessage in this.mMessages)
            Log(eachMessage);
    }

    public void QueueFirstNotice()
    {
        if (!GetState().IsInlineKind())
            return;

        Queue(StringTable2.Lookup(-2076953331));
    }

    public void QueueSecondNotice()
    {
        if (!GetState().IsContainerKind())
            return;

        Queue(StringTable2.Lookup(-2076953263));
    }

    private void Queue(string message)
    {
        this.mMessages.Add(message);
    }

    private void Log(string message)
    {
        this.mContext.SetPropertyWithValue(LogLevel.Warning, StringTable2.Lookup(-2076953235), message);
    }

    /// <summary>
    /// State is read fresh on each call, so a change to the context between Queue calls changes
    /// which notices are added.
    /// </summary>
    private ElementState GetState()
    {
        return this.mContext.GetHostInfo();
    }

    public void QueueHint()
    {
        if (GetState().IsPairOrHasFlag())
            Queue(StringTable2.Lookup(-2076953145));
    }

    public void QueueTip()
    {
        if (GetState().IsPairOrHasFlag())
            Queue(StringTable2.Lookup(-2076953586));
    }

    public void QueueNote()
    {
        if (GetState().HasFlagOnly())
            Queue(StringTable2.Lookup(-2076953515));
    }

    public void QueueCaution()
    {
        if (GetState().IsPrimaryFlagged())
            Queue(StringTable2.Lookup(-2076953456));
    }

    public void QueueInfo()
    {
        if (GetState().IsPrimaryFlag())
            Queue(StringTable2.Lookup(-2076953386));
    }

    /// <summary>
    /// This queues with no state check, and it uses the same lookup key as QueueFallbackNotice, so
    /// both add the same text.
    /// </summary>
    public void QueueNotice()
    {
        Queue(StringTable2.Lookup(-2076952817));
    }

    public void QueueFallbackNotice()
    {
        if (GetState().IsPrimaryFlagged())
            Queue(StringTable2.Lookup(-2076952817));
    }

    private readonly ElementContext mContext;
    private readonly UniqueSet<string> mMessages = new UniqueSet<string>();
}
