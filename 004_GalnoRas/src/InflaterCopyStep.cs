/// <summary>
/// Reads buffered bits from the inflater and pushes them through PushFromFirstSource, unless the
/// read left an error.
/// </summary>
internal sealed class InflaterCopyStep : ObjectFactory
{
    public override void Apply(StreamInflater inflater)
    {
        var bits = inflater.ReadBufferedBits();
        if (inflater.HasError())
            return;
        inflater.PushFromFirstSource(bits);
    }
}
