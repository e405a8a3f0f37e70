internal sealed partial class NamedResourceRef : ValueNodeBase
{
    private readonly string label;
    private readonly ResourcePayload payload;

    /// <summary>
    /// Passes the value to the one-argument constructor; label and payload are readonly, so they
    /// are fixed once construction ends.
    /// </summary>
    internal static NamedResourceRef Create(ValueBase value)
    {
        return new NamedResourceRef(value);
    }

    public ResourcePayload GetPayload()
    {
        return payload;
    }

    public string GetLabel()
    {
        return label;
    }
}
