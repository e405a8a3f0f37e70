/// <summary>
/// Holds an unsigned 16-bit code and a signed 16-bit offset on top of StateBase, whose constructor
/// receives the parent state.
/// </summary>
internal sealed class CompactRecord : StateBase
{
    private ushort code;
    /// <summary>
    /// Signed, so the stored range is -32768 to 32767.
    /// </summary>
    private short offset;
    
    internal CompactRecord(StateBase parent) : 
            base(parent)
    {
    }
    
    internal ushort GetCode()
    {
        return this.code;
    }
    
    internal void SetCode(ushort value)
    {
        this.code = value;
    }
    
    internal short GetOffset()
    {
        return this.offset;
    }
    
    internal void SetOffset(short value)
    {
        this.offset = value;
    }
}
