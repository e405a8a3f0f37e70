/// <summary>
/// Builds its text from two pooled strings together with head and tail.
/// </summary>
internal sealed class CompositeLabel
{
    public string head;
    public string body;
    public string tail;
    public override string ToString()
    {
        return StringPool.Lookup(-187815285) + this.head + StringPool.Lookup(-187815266) + this.tail;
    }
}
