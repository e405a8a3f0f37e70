/// <summary>
/// Writes the shared payload header for the key, then writes the key's resource through
/// BrushWriter2. The key must be a ResourceReference or the cast throws, and the result is always
/// true.
/// </summary>
internal sealed class MetadataWriter2 : BinaryPayloadWriter
{
    
    
    
    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer)
    {
        
        BinaryPayloadWriter.WriteHeader(key, writer);
        
        ResourceReference reference = (ResourceReference)key;
        
        new BrushWriter2().WriteTo(writer, reference.GetResource());
        
        return true;
        
    }
    
}
