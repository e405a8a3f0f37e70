/// <summary>
/// GetBounds passes the source element, and then its number with the resulting count, to the zw
/// helper on every call, and wraps that result in a new ByteSequence.
/// </summary>
internal sealed class ShapeBoundsProvider : NodeBase2
{
    public ShapeBoundsProvider(FieldElement source)
    {
        this._source = source;
    }

    public FieldElement GetBoundsSource()
    {
        return this._source;
    }

    public override AsnObject GetBounds()
    {
        int count = zw.aapm(this._source);
        return new ByteSequence(zw.aapm(this._source.GetNumber(), count));
    }

    private FieldElement _source;
}
