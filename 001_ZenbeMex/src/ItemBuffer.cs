internal abstract class ItemBuffer
{
    public abstract bool Process(IntGrid grid, QuadTreeNode node, int passIndex, int textureHandle);
    public abstract void Process(QuadTreeNode node, int vertexOffset, int normalOffset);

    protected internal RangeDescriptor2[] slots;
    protected internal int slotCount;
    protected internal bool[] slotFlags;
    protected internal bool processed;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="slots">List of slots</param>
    /// <param name="slotCount">Number of slots</param>
    public ItemBuffer(RangeDescriptor2[] slots, int slotCount)
    {
        this.slots = slots;
        this.slotCount = slotCount;
        // One flag per counted slot, all false at the start. ResetSlots returns the flags to that
        // state and leaves the processed field alone.
        slotFlags = new bool[slotCount];
    }

    /// <summary>
    /// Get list of slots
    /// </summary>
    /// <returns></returns>
    public virtual RangeDescriptor2[] GetSlots()
    {
        return slots;
    }

    /// <summary>
    /// Reset internal flags that have been set to true during processing
    /// </summary>
    public virtual void ResetSlots()
    {
        for (int i = 0; i < slotCount; ++i)
        {
            slotFlags[i] = false;
        }
    }
}
