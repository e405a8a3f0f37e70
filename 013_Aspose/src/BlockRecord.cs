/*
 * Holds a block's header, data bytes, checksum bytes and label on top of the FileHeader3 base,
 * with value equality over all of them. Equals demands the same runtime type and then compares
 * every field, and GetHashCode mixes the same fields so equal records hash alike.
 */
using System;

internal class BlockRecord : FileHeader3
{
    private BlockHeader header;
    private byte[] data;
    private byte[] checksum;
    private string label;
    
    /// <summary>
    /// Starts with an empty BlockHeader; data, checksum and label stay null.
    /// </summary>
    internal BlockRecord(FileHeader3 source) : base(source)
    {
        Header(new BlockHeader());
    }
    
    /// <summary>
    /// Copies references through the setters, so the copy shares the header object and both byte
    /// arrays with the original.
    /// </summary>
    internal BlockRecord(BlockRecord other) : base((FileHeader3)other)
    {
        Label(other.Label());
        Checksum(other.Checksum());
        Header(other.Header());
        Data(other.Data());
    }
    
    /// <summary>
    /// Leaves every field of this class null, including the header.
    /// </summary>
    internal BlockRecord(RenderSource source) : base(source)
    {
    }
    
    public BlockHeader Header()
    {
        return header;
    }
    
    public void Header(BlockHeader value)
    {
        header = value;
    }
    
    internal byte[] Data()
    {
        return this.data;
    }
    
    internal void Data(byte[] value)
    {
        this.data = value;
    }
    
    internal byte[] Checksum()
    {
        return this.checksum;
    }
    
    internal void Checksum(byte[] value)
    {
        this.checksum = value;
    }
    
    internal string Label()
    {
        return this.label;
    }
    
    internal void Label(string value)
    {
        this.label = value;
    }
    
    public override string ToString()
    {
        return string.Format(StringTable.Get(2013527035), base.ToString(), this.header, this.data, this.checksum, this.label);
    }

    /// <summary>
    /// Header and label use object.Equals, which treats two nulls as equal; the byte arrays go
    /// through DrawingHelpers.ArrayEquals.
    /// </summary>
    protected bool IsEqualTo(BlockRecord other)
    {
        return base.IsEqualTo((FileHeader3)other) &&
               object.Equals(this.header, other.header) &&
               DrawingHelpers.ArrayEquals<byte>(this.data, other.data) &&
               DrawingHelpers.ArrayEquals<byte>(this.checksum, other.checksum) &&
               object.Equals(this.label, other.label);
    }
    
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
            
        if (System.Object.ReferenceEquals(this, obj))
            return true;
            
        // An exact type match keeps a subclass instance from equaling a base instance, so Equals
        // stays symmetric.
        if (obj.GetType() != this.GetType())
            return false;
                    
        return this.IsEqualTo((BlockRecord)obj);
    }
    
    /// <summary>
    /// Multiplying by 397 before each XOR makes the result depend on field order; null fields
    /// contribute 0.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        hash = (hash * 397) ^ (header != null ? header.GetHashCode() : 0);
        hash = (hash * 397) ^ ArrayHash(data);
        hash = (hash * 397) ^ ArrayHash(this.checksum);
        hash = (hash * 397) ^ (this.label != null ? this.label.GetHashCode() : 0);
        return hash;
    }

    /// <summary>
    /// Content-based hash, so arrays with the same bytes hash alike; unchecked lets the multiply
    /// wrap. Example: {1, 2} gives (0*31)^1 = 1, then (1*31)^2 = 29. Null and empty arrays both
    /// give 0.
    /// </summary>
    private static int ArrayHash(byte[] value)
    {
        if (value == null)
            return 0;
        int h = 0;
        unchecked
        {
            foreach (byte b in value)
                h = (h * 31) ^ b;
        }
        return h;
    }
}
