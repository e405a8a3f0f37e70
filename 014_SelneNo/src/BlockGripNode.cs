/// <summary>
/// Represents XY grip
/// </summary>
[TagAttribute]
internal sealed class BlockGripNode : BlockElementBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BlockGripNode"/> class.
    /// </summary>
    public BlockGripNode() : base()
    {
        // Tags the record as a block XY grip. The visitor sends it to VisitRecord100.
        SetStyleRef(ObjectType.BLOCKXYGRIP);
    }

    /// <summary>
    /// Calls visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
        => visitor.VisitRecord100(this);
}
