/// <summary>
/// Factory for TIFF tags: each call creates a new TiffByteType for the given tag id and returns it
/// as a TiffDataType.
/// </summary>
internal sealed class TiffByteTagCreator : ZenviNor.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    
    
    
    public ZenviNor.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId)
    {
        
        ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffByteType tag = new ZenviNor.FileFormats.Tiff.TiffTagTypes.TiffByteType(tagId);
        
        return tag;
        
    }
    
}
