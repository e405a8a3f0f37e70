/// <summary>
/// Reads a pen style into a PenKey built from the incoming key, replaces the caller's key with it
/// and always returns true.
/// </summary>
internal sealed class UShortValueReader : FrameReader
{
    
    
    
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        
        PenKey pen = new PenKey(key);
        
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        
        // Four bytes are consumed but only the low 16 bits are kept: a read of 0x00010002 becomes
        // 2 before the cast to RasterOp.
        pen.SetPenStyle((RasterOp)(ushort)(reader.ReadUInt32()));
        
        key = pen;
        
        return true;
        
    }
    
}
