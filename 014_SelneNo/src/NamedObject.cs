internal sealed class NamedObject : EntityBase, LabelNode, IPacket
{
    private string payload;

    /// <summary>
    /// The 2 passed to the base is kept as it is.
    /// </summary>
    public NamedObject(ExecutionScope2 scope, IPacket parent) : base(scope, parent, 2)
    {
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public override string GetPayload()
    {
        return payload;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    public override void SetPayload(string value)
    {
        payload = value;
    }
}
