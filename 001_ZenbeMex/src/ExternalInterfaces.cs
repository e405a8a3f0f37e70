/// <summary>
/// Declares three small contracts: applying a FrameSet, returning a string name, and adding
/// TrackedEntry items with an optional index and count.
/// </summary>
internal interface Orientation3
{
    void Apply(FrameSet frames);
}

internal interface IStringName
{
    string Name();
}

internal interface IEntryTracker
{
    void Add(TrackedEntry entry);
    void Add(TrackedEntry entry, int index);
    void Add(TrackedEntry entry, int index, int count);
    int GetPosition();
    int GetCount();
}
