/// <summary>
/// Once initialized with a direction flag and ICipherParameters2, it turns byte ranges into
/// BigNumber2 values, maps one such value to another, and turns values back into bytes.
/// </summary>
internal interface IBufferSegment
{
    void Initialize(bool forEncryption, ICipherParameters2 parameters);

    int GetInputSize();

    int GetOutputSize();

    BigNumber2 Convert(byte[] data, int offset, int length);

    BigNumber2 Process(BigNumber2 value);

    byte[] ToBytes(BigNumber2 value);
}
