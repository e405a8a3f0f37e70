/// <summary>
/// Reads four 16-bit signed integers from the stream into an Int16Quartet built from the incoming
/// record, replaces the caller's record with it and always returns true.
/// </summary>
internal sealed class QuadrupleReader : RecordReaderBase
{
    
    
    
    internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream)
    {
        
        Int16Quartet quartet = new Int16Quartet(record);
        
        // The reader is not disposed, so the caller's stream stays open.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        
        quartet.SetFirstShort(reader.ReadInt16());
        
        quartet.SetSecondShort(reader.ReadInt16());
        
        quartet.SetThirdShort(reader.ReadInt16());
        
        quartet.SetFourthShort(reader.ReadInt16());
        
        record = quartet;
        
        return true;
        
    }
    
}
