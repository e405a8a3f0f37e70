/// <summary>
/// Holds a slice of a byte array with a creation time one tick after the UTC clock read.
/// </summary>
internal sealed class ReadBuffer
{
    public byte[] Data;

    public int Offset;

    public int Length;

    public System.DateTime CreatedUtc = System.DateTime.UtcNow.AddTicks(1L);
}
