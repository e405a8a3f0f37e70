/// <summary>
/// Holds one public byte array, left null by the empty constructor.
/// </summary>
internal sealed class DataBuffer
{
    public byte[] Data;
    
    public DataBuffer() 
    {
        
    }
}
