/// <summary>
/// A byte source that holds its bytes in one buffer, so ExtendedBinaryReader can decode text and
/// read integers in place.
/// </summary>
internal interface IBufferSource
{
    byte[] GetBuffer();

    int GetOffset();

    /// <summary>
    /// Moves past up to count bytes and returns how many were available.
    /// </summary>
    int Advance(int count);

    int ReadInt32();
}
