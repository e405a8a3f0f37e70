/// <summary>
/// Mutable holder for one public byte array, Data, which starts out null.
/// </summary>
internal sealed class ByteBuffer3
{
    #region Fields

    public byte[] Data;
    #endregion
}
