/// <summary>
/// Proxy with two slots, payload and metadata, both typed as IIdentityProperties. The setters cast
/// their argument, so null is accepted but any other type throws InvalidCastException.
/// </summary>
internal class SlotPair : ObjectProxy
{
    private IIdentityProperties payload;
    private IIdentityProperties metadata;

    public override object GetPayload()
    {
        return payload;
    }

    public override void SetPayload(object value)
    {
        payload = (IIdentityProperties)value;
    }

    public override object GetMetadata()
    {
        return metadata;
    }

    public override void SetMetadata(object value)
    {
        metadata = (IIdentityProperties)value;
    }
}
