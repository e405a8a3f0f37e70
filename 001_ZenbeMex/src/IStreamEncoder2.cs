/// <summary>
/// Initialized contract that reports an identifier, an offset and a size, and computes bytes from
/// an input range.
/// </summary>
internal interface IStreamEncoder2
{
    string Identifier();

    void Initialize(bool forEncryption, ICipherParameters2 parameters);

    int Offset();

    int Size();

    byte[] ComputeShare(byte[] data, int offset, int length);
}
