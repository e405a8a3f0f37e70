/// <summary>
/// Reads four consecutive 16-bit signed integers, eight bytes in all, into a new Int16Bounds as
/// left, top, right and bottom in that order.
/// </summary>
internal sealed class BlockReader3 : EntityReader
{
    
    
    
    internal override ShallowCloneable ReadEntity(System.IO.BinaryReader reader)
    {
        
        Int16Bounds bounds = new Int16Bounds();
        
        bounds.SetLeft(reader.ReadInt16());
        
        bounds.SetTop(reader.ReadInt16());
        
        bounds.SetRight(reader.ReadInt16());
        
        bounds.SetBottom(reader.ReadInt16());
        
        return bounds;
        
    }
    
}
