/// <summary>
/// Read-only pair of an int tag and an object payload, fixed at construction and returned
/// unchanged.
/// </summary>
internal sealed class TaggedValue3
{
    private readonly int tag;

    private readonly object payload;

    internal TaggedValue3(int tag, object payload)
    {
        this.tag = tag;
        this.payload = payload;
    }

    internal int GetTag()
    {
        return tag;
    }

    internal object GetPayload()
    {
        return payload;
    }
}
