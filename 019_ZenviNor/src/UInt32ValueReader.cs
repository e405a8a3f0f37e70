/// <summary>
/// Reads one unsigned 32-bit value from the stream, casts it to Mapper2, stores it in a
/// MetafileHandleHolder built from the incoming key, replaces the caller's key and always returns
/// true.
/// </summary>
internal sealed class UInt32ValueReader : FrameReader
{
    
    
    
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        
        MetafileHandleHolder holder = new MetafileHandleHolder(key);
        
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        
        holder.SetHandle((Mapper2)reader.ReadUInt32());
        
        key = holder;
        
        return true;
        
    }
    
}
