/// <summary>
/// Checksum available as bytes, copied into a buffer at an offset, or as an int.
/// </summary>
internal interface IChecksum
{
    byte[] GetBytes();

    int CopyTo(byte[] buffer, int offset);

    int GetValue();
}
