internal sealed class PairRecord : Chunk2
{
    private short firstValue;
    
    private short secondValue;
    
    public short GetSecondValue() {
        return this.secondValue;
    }
    
    public void SetSecondValue(short value) {
        this.secondValue = value;
    }
    
    public short GetFirstValue() {
        return this.firstValue;
    }
    
    public void SetFirstValue(short value) {
        this.firstValue = value;
    }
    
    internal override void WriteBody(System.IO.BinaryWriter writer) {
        // Field order is index, second, first, version, owner; a reader must follow this order,
        // not the declaration order.
        writer.Write(this.GetIndex());
        writer.Write(this.secondValue);
        writer.Write(this.firstValue);
        writer.Write(this.GetVersion());
        writer.Write(((short)(this.GetOwner())));
    }
}
