/// <summary>
/// Produces bytes either as a new array or written into a caller's array at an offset, returning an
/// int.
/// </summary>
internal interface ByteResult
{
    byte[] GetBytes();
    int WriteTo(byte[] output, int offset);
}
