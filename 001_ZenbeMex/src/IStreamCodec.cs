/// <summary>
/// Declares a configurable transform with a name, block size, readiness check and reset; Transform
/// reads input at one offset, writes output at another and returns an int.
/// </summary>
internal interface IStreamCodec
{
    string GetCodecName();
    void Configure(bool forEncryption, ICipherParameters parameters);
    int GetBlockSize();
    bool IsReady();
    int Transform(byte[] input, int inputOffset, byte[] output, int outputOffset);
    void Reset();
}
