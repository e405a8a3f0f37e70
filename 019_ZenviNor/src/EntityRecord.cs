/// <summary>
/// Element record with an owner kind.
/// </summary>
internal sealed class EntityRecord : ElementSource2
{
    /// <summary>
    /// The owner
    /// </summary>
    private MagicKind owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityRecord" /> class.
    /// </summary>
    /// <param name="dataLength">Resource length.</param>
    /// <param name="data">The data.</param>
    /// <param name="owner">The owner.</param>
    internal EntityRecord(long dataLength, byte[] data, MagicKind owner)
        : base(dataLength, data)
    {
        // The owner is set once here; the setter is private, so it cannot change afterwards.
        this.SetOwner(owner);
    }

    /// <summary>
    /// Gets the element kind.
    /// </summary>
    internal override NodeKind6 GetElement()
    {
        // Every record of this type reports the User element kind, whatever its owner.
        return NodeKind6.User;
    }

    /// <summary>
    /// Gets the owner.
    /// </summary>
    /// <returns>The owner.</returns>
    internal MagicKind Owner()
    {
        return this.owner;
    }

    /// <summary>
    /// Sets the owner.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetOwner(MagicKind value)
    {
        this.owner = value;
    }
}
