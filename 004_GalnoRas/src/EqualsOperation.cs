/// <summary>
/// Reads two values from the inflater and pushes 1 if they are equal, otherwise 0.
/// </summary>
internal sealed class EqualsOperation : ObjectFactory
{
    public override void Apply(StreamInflater inflater)
    {
        int second;
        int first;
        first = inflater.ReadBufferedBits();
        second = inflater.ReadBufferedBits();
        inflater.PushBits((second == first) ? 1 : 0);
    }
}
