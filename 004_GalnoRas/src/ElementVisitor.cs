/// <summary>
/// Apply makes a single ReadBufferedBits call on the given inflater and returns nothing.
/// </summary>
internal sealed class ElementVisitor : ObjectFactory
{
    public override void Apply(StreamInflater inflater)
    {
        int bits = inflater.ReadBufferedBits();
    }
}
