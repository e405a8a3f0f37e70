/// <summary>
/// Versioned value with settable previous and next links that can chain both ways, an int revision,
/// a long timestamp, and a validity check with invalidation.
/// </summary>
internal interface IVersionedValue
{
    IVersionedValue Previous();

    void SetPrevious(IVersionedValue value);

    IVersionedValue Next();

    void SetNext(IVersionedValue value);

    int Revision();

    void SetRevision(int revision);

    long Timestamp();

    void SetTimestamp(long timestamp);

    bool IsValid();

    void Invalidate();
}
