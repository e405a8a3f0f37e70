/// <summary>
/// Pops two buffered values and pushes the second minus the first, so reading 5 then 8 pushes 3.
/// </summary>
internal sealed class LengthDifferenceCodec : ObjectFactory
{
    /// <inheritdoc />
    public override void Apply(StreamInflater inflater)
    {
        int first = inflater.ReadBufferedBits();
        int second = inflater.ReadBufferedBits();
        inflater.PushBits(second - first);
    }
}
