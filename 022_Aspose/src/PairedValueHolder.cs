internal sealed partial class PairedValueHolder : PairedValueBase
{
    private int id;
    private long offset;
    /// <summary>
    /// Stores both values through SetId and SetOffset, not by direct field assignment.
    /// </summary>
    public PairedValueHolder(int id, long offset)
    {
        this.SetId(id);
        this.SetOffset(offset);
    }
}
