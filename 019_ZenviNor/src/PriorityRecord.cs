/// <summary>
/// File priority update block.
/// </summary>
internal sealed class PriorityRecord : TreeNode9
{
    private uint priority;

    /// <summary>
    /// The constructor tags the block as a file priority update.
    /// </summary>
    public PriorityRecord(U3dScene scene) : base(scene)
    {
        this.SetInfo(U3dBlockType.FilePriorityUpdateU3D);
    }

    public uint GetPriority()
    {
        return this.priority;
    }

    public void SetPriority(uint value)
    {
        this.priority = value;
    }

    /// <summary>
    /// Fills the priority field from the arithmetic reader. BuildCore emits the same single uint32.
    /// </summary>
    protected override void WriteCore(ArithmeticBitReader reader)
    {
        reader.ReadUInt32(out this.priority);
    }

    protected override void BuildCore(RangeEncoder writer)
    {
        writer.WriteUInt32(this.priority);
    }
}
