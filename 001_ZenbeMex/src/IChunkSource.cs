/// <summary>
/// Describes a byte slice as an array, an offset and a count.
/// </summary>
internal interface IChunkSource
{
    byte[] GetData();
    
    int Offset();
    
    int Count();
}
